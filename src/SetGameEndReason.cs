/*
 * Records the serialized win or loss as the game result in Awake.
 */
using UnityEngine;

public class SetGameEndReason : MonoBehaviour
{
    [SerializeField]
    private bool won; 
    private void Awake()
    {
        PlayerScript.EndGameInformation.won = won;
    }
}
