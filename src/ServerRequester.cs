/*
 * Inspector toggles that each fire one StatisticsManager request. Update checks the flags in
 * order, runs the first one that is set and clears it, so setting several sends one request per
 * frame.
 */
using UnityEngine;

public class ServerRequester : MonoBehaviour {

    /// <summary>
    /// This class is used to debug the methods of StatisticsManager from the Inspector
    /// </summary>
    public bool checkIfIDExists;
    public bool requestID;
    public uint player_id;
    public bool setPlayerInfo;

    public StatisticsManager.PlayerInfo playerInfo;

    public bool setEndOfGameInfo;

    public StatisticsManager.EndOfGameInfo endOfGameInfo;

    public bool setRestartInfo;

    public StatisticsManager.RestartInfo restartInfo;

    public void Update(){
        // Copied every frame so the Inspector shows the current ID; anything typed into this field
        // is overwritten.
        player_id = StatisticsManager.player_id;
        if(requestID){
            requestID = false;
            StatisticsManager.IdRequest request = new StatisticsManager.IdRequest();
            StatisticsManager.StartStat(request);
        }else if(checkIfIDExists){
            checkIfIDExists = false;
            StatisticsManager.IdCheck check = new StatisticsManager.IdCheck();
            StatisticsManager.StartStat(check);
        }else if(setPlayerInfo){
            setPlayerInfo = false;
            // Sends the Inspector-edited object itself, so its field values at this moment form
            // the packet.
            StatisticsManager.StartStat(playerInfo);
        }else if(setEndOfGameInfo){
            setEndOfGameInfo = false;
            StatisticsManager.StartStat(endOfGameInfo);
        }else if (setRestartInfo) {
            setRestartInfo = false;
            StatisticsManager.StartStat(restartInfo);
        }
    }
}
