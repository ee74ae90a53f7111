/*
 * Each frame, the sibling Text shows the name of the player chosen by portraitOwner, or the
 * literal "PlayerName" when that player's source is missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetTextToPlayerName : MonoBehaviour
{
    private SpriteRenderer spriteRend;

    [System.Serializable]
    public enum PortraitOwner
    {
        thisPlayer,
        clientPlayer,
        serverPlayer,
        otherPlayer,
    }

    public PortraitOwner portraitOwner;

    [HideInInspector]
    public Text text;

    void Awake()
    {
        // Cached once, and UpdateName writes text.text without a null check, so this object needs
        // a Text component.
        text = GetComponent<Text>();
    }

    void UpdateName()
    {
        // Fallback kept when the chosen source is absent, e.g. serverPlayer being null leaves
        // "PlayerName" displayed.
        string playerName = "PlayerName";


        if (portraitOwner == PortraitOwner.thisPlayer)
        {
            // While the networking menu exists, its lobby field wins over
            // NetworkingPlayer.localPlayer.
            if(NetworkingMenu.instance)
            {
                playerName = NetworkingMenu.instance.loginMenu.lobbyField.text;
            }
            else if(NetworkingPlayer.localPlayer != null)
            {
                playerName = NetworkingPlayer.localPlayer.playerName;
            }
        }
        else if (portraitOwner == PortraitOwner.otherPlayer)
        {
            if (NetworkingPlayer.otherPlayer)
            {
                playerName = NetworkingPlayer.otherPlayer.playerName;
            }
        }
        else if (portraitOwner == PortraitOwner.clientPlayer)
        {
            if (NetworkingPlayer.clientPlayer != null)
            {
                playerName = NetworkingPlayer.clientPlayer.playerName;
            }
        }
        else if (portraitOwner == PortraitOwner.serverPlayer)
        {
            if (NetworkingPlayer.serverPlayer != null)
            {
                playerName = NetworkingPlayer.serverPlayer.playerName;
            }
        }

        text.text = playerName;
    }


    // Update is called once per frame
    void Update()
    {
        // Runs every frame, so name changes show up without any event.
        UpdateName();
    }
}
