/*
 * Polls each frame until both players are ready and the loading screen allows the pre-game screen.
 * It then fires onGameLoaded once and removes itself.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnLoadFinished : MonoBehaviour
{
    public UnityEvent onGameLoaded;

   

    void Awake()
    {
        if (onGameLoaded == null)
            onGameLoaded = new UnityEvent();
    }

    void Update()
    {
        if (NetworkingPlayer.BothPlayersLoadingReady() && NetworkLoadingScreen.StartPreGameScreenAllowed())
        {
            onGameLoaded.Invoke();
            Destroy(this);
        }
    }
}
