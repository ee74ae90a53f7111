/*
 * Runs the end-of-match choice screen for two players. Each side picks leave, rematch or another
 * level, and that choice moves the side's indicator, shows a speech bubble and enables its
 * fireflies. Local choices go to the local networking player, and remote ones arrive through
 * DecisionChange. When the local player is the server and both decisions match, ExecuteDecision
 * carries the choice out. A static singleton and the enemyDisconnected flag are shared state,
 * reset in Awake, and the flag blocks further decision handling once the other player counts as
 * gone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using static NetworkingUI;
using UnityEngine.UI;
using System;
using UnityEngine.Networking;

public class FinalMultiplayerScreenManager : MonoBehaviour
{
    public static FinalMultiplayerScreenManager instance;
    public static bool enemyDisconnected = false;

    public Button winnerMap;
    public Button winnerRematch;
    public Button winnerLeaveMatch;

    public Button loserMap;
    public Button loserRematch;
    public Button loserLeaveMatch;

    public GameObject thisButtonIndicator;
    public GameObject otherButtonIndicator;

    public Text thisPlayerDecision;
    public Text otherPlayerDecision;

    void Awake()
    {
        instance = this;
        // The flag is static and would otherwise keep its value from an earlier end screen.
        enemyDisconnected = false;
    }

    void Start()
    {
        FireFlyController.Intialize(thisButtonIndicator, otherButtonIndicator);

        // Without an active multiplayer session, the opponent is shown as leaving once the buttons
        // appear.
        if (!MultiplayerManager.isActive)
        {
            StartCoroutine(EnemyDisconnectedRoutine());
        }
    }

    IEnumerator EnemyDisconnectedRoutine()
    {
        // Polls every frame until the winner map button is active, then waits one real-time second
        // so the delay still passes when timeScale is zero.
        while (!winnerMap.isActiveAndEnabled)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSecondsRealtime(1);

        EnemyDisconnected();
    }

    public void SetLeaveDecision()
    {
        SetDecision(EndScreenDecision.leaveMatch);
        // Leaving does not wait for the other player; the local side leaves right after announcing
        // it.
        LeaveMatch();
    }

    public void SetRematchDecision()
    {
        SetDecision(EndScreenDecision.rematch);
    }

    public void SetNewLevelDecision()
    {
        SetDecision(EndScreenDecision.newLevel);
    }

    public void SetDecision(EndScreenDecision decision)
    {
        if (NetworkingUI.localPlayer != null)
        {
            NetworkingUI.localPlayer.MakeEndScreenDecision(decision);
        }
        PreAnyDecision();
        // The other player's current decision is passed so that the bubble text can reflect
        // whether both sides agree. With no other player it counts as no decision yet.
        SetDecision(true, thisButtonIndicator, decision, NetworkingUI.otherPlayer != null ? NetworkingUI.otherPlayer.currentEndscreenDecision : EndScreenDecision.dontMakeDecisionYet);
    }

    public void PreAnyDecision()
    {
        FireFlyController.Intialize(thisButtonIndicator, otherButtonIndicator);
    }

    /// <summary>
    /// Integer Random.Range excludes the maximum, so any index of the array can be picked. An empty
    /// array has no valid index.
    /// </summary>
    public static string RandomString(string[] array) => array[UnityEngine.Random.Range(0, array.Length)];

    public static string[] QRestart = new[] { "Rematch?" };
    public static string[] ARestart = new[] { "Rematch!" };
    public static string[] QLevelSelect = new[] { "Another level?" };
    public static string[] ALevelSelect = new[] { "Another level!" };
    public static string[] LeavingMatch = new[] { "Got to go :(" };

    public void SetEnemyDecision(EndScreenDecision decision)
    {
        PreAnyDecision();
        SetDecision(false, otherButtonIndicator, decision, NetworkingUI.localPlayer != null ? NetworkingUI.localPlayer.currentEndscreenDecision : EndScreenDecision.dontMakeDecisionYet);
    }

    public static void DecisionChange(bool thisPlayer, EndScreenDecision decision)
    {
        if (enemyDisconnected) return;

        // The second if is the only body of the first. The shared choice runs only when
        // multiplayer is active, the local player is the server player, and both decisions are
        // equal.
        if (MultiplayerManager.isActive)
        if (NetworkingUI.localPlayer == NetworkingUI.serverPlayer && NetworkingUI.localPlayer.currentEndscreenDecision == NetworkingUI.otherPlayer.currentEndscreenDecision)
        {
            ExecuteDecision();
        }

        // A remote change also updates this screen's enemy indicator and bubble when a screen
        // instance exists.
        if (instance && !thisPlayer)
        {
            instance.SetEnemyDecision(decision);
        }

    }

    public static void EnemyDisconnected()
    {
        Debug.Log("enemy dc");
        // The static flag makes later calls return early, so the leave bubble and the round-system
        // notice happen once per screen.
        if (enemyDisconnected) return;
        if (!instance) return;
        Debug.Log("enemy dcing");
        instance.SetEnemyDecision(EndScreenDecision.leaveMatch);
        enemyDisconnected = true;
        NetworkingRoundSystem.EnemyDisconnected();
    }

    public static void ExecuteDecision()
    {
        if (NetworkingUI.localPlayer.currentEndscreenDecision == EndScreenDecision.leaveMatch)
        {
            EnemyDisconnected();
        }
        else if (NetworkingUI.localPlayer.currentEndscreenDecision == EndScreenDecision.rematch)
        {
            ReMatch();
        }
        else if (NetworkingUI.localPlayer.currentEndscreenDecision == EndScreenDecision.newLevel)
        {
            BackToLevelSelection();
        }
    }

    public static void BackToLevelSelection()
    {
        PauseScript.Paused = false;
        PlayerScript.EndGame(PlayerScript.GameEndReason.NoReason);
        if (NetworkingUI.localPlayer)
        {
            NetworkingUI.localPlayer.LoadScene(LevelLoader.LevelStringName(LevelLoader.LevelName.LoginScreen));
        }
    }

    public static void ReMatch()
    {
        PauseScript.Paused = false;
        PlayerScript.EndGame(PlayerScript.GameEndReason.NoReason);
        if (NetworkingPlayer.localPlayer)
        {
            NetworkingPlayer.localPlayer.Restart(true);
        }
    }

    public static void LeaveMatch()
    {
        PauseScript.Paused = false;
        PlayerScript.EndGame(PlayerScript.GameEndReason.NoReason);

        CircleTransitionScript.LoadLevel(() =>
        {
            NetworkManager.singleton.StopHost();
            NetworkManager.singleton.StopClient();
            LevelLoader.LoadLevel(LevelLoader.LevelName.LoginScreen);
        }, false);
    }

    public static void SetDecision(bool thisPlayer, GameObject indicator, EndScreenDecision decision, EndScreenDecision enemyDecision)
    {
        // qc is true when both sides chose the same option other than leaving, for example both on
        // rematch. It selects the question-style text; otherwise the answer-style text is used.
        bool qc = decision == enemyDecision && decision != EndScreenDecision.leaveMatch;
        // A leave choice by either side disables the map and rematch buttons on both the winner
        // and loser panels.
        if (decision == EndScreenDecision.leaveMatch)
        {
            indicator.transform.SetXY(instance.winnerLeaveMatch.transform.position);
            FinalScreenBubbles.UpdateBubble(thisPlayer, RandomString(LeavingMatch));

            Debug.Log("disabled buttons");
            instance.winnerMap.SetIntractable(false);
            instance.loserMap.SetIntractable(false);

            instance.winnerRematch.SetIntractable(false);
            instance.loserRematch.SetIntractable(false);
        }
        else if (decision == EndScreenDecision.newLevel)
        {
            indicator.transform.SetXY(instance.winnerMap.transform.position);
            FinalScreenBubbles.UpdateBubble(thisPlayer, qc ? RandomString(QLevelSelect) : RandomString(ALevelSelect));
        }
        else if (decision == EndScreenDecision.rematch)
        {
            indicator.transform.SetXY(instance.winnerRematch.transform.position);
            FinalScreenBubbles.UpdateBubble(thisPlayer, qc ? RandomString(QRestart) : RandomString(ARestart));
        }
        else if (decision == EndScreenDecision.dontMakeDecisionYet)
        {
            indicator.transform.SetX(9000);
        }

        if (decision == EndScreenDecision.leaveMatch)
        {
            indicator.transform.SetXY(instance.winnerLeaveMatch.transform.position);
        }
        else if (decision == EndScreenDecision.newLevel)
        {
            indicator.transform.SetXY(instance.winnerMap.transform.position);
        }
        else if (decision == EndScreenDecision.rematch)
        {
            indicator.transform.SetXY(instance.winnerRematch.transform.position);
        }
        else if (decision == EndScreenDecision.dontMakeDecisionYet)
        {
            indicator.transform.SetX(9000);
        }

        if (thisPlayer)
        {
            FireFlyController.EnablePlayerFireFlies();
        }
        else
        {
            FireFlyController.EnableEnemyFireFlies();
        }
    }
}
