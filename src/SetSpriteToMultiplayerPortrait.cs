/*
 * Every frame, picks a player name according to portraitOwner and shows the multiplayer portrait
 * looked up for that name.
 */
using UnityEngine;

public class SetSpriteToMultiplayerPortrait : MonoBehaviour
{
    public PortraitOwner portraitOwner;
    [System.Serializable]
    public enum PortraitOwner
    {
        thisPlayer,
        clientPlayer,
        serverPlayer,
        otherPlayer,
    }

    SpriteRenderer spriteRend;

    void Awake()
    {
        spriteRend = GetComponent<SpriteRenderer>();
    }

    void UpdateBasedOnName()
    {
        string playerName = string.Empty;

        if (portraitOwner == PortraitOwner.thisPlayer)
        {
            // For thisPlayer, the login menu's lobby field wins whenever a menu exists, so the
            // portrait follows what is typed there.
            if (NetworkingMenu.instance)
                playerName = NetworkingMenu.instance.loginMenu.lobbyField.text;
            else if (NetworkingPlayer.localPlayer)
                playerName = NetworkingPlayer.localPlayer.playerName;
            else
                return;
        }
        else if (portraitOwner == PortraitOwner.otherPlayer)
        {
            // Each branch leaves the current sprite unchanged when its player is not there yet.
            if (NetworkingPlayer.otherPlayer)
                playerName = NetworkingPlayer.otherPlayer.playerName;
            else
                return;
        }
        else if (portraitOwner == PortraitOwner.clientPlayer)
        {
            if (NetworkingPlayer.clientPlayer)
                playerName = NetworkingPlayer.clientPlayer.playerName;
            else
                return;
        }
        else if (portraitOwner == PortraitOwner.serverPlayer)
        {
            if (NetworkingPlayer.serverPlayer)
                playerName = NetworkingPlayer.serverPlayer.playerName;
            else
                return;
        }
        spriteRend.sprite = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetMultiplayerPortrait(playerName);
    }

    /// <summary>
    /// Re-evaluates every frame, so the sprite follows name changes and players who arrive later.
    /// </summary>
    void Update()
    {
        UpdateBasedOnName();
    }
}
