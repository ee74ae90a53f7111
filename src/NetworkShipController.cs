/*
 * Forwards a direction change for shipID to the local networking player, and does nothing when
 * there is none.
 */
using Game.Audio;
using UnityEngine;
using UnityEngine.Networking;

public class NetworkShipController
{

    public int shipID;

    public NetworkShipController()
    {

    }
	
    

    public void SetDirection(bool movingLeft)
    {
        if(NetworkingBGControl.localPlayer)
            NetworkingBGControl.localPlayer.IntiateShipDirectionChange(shipID, movingLeft);
    }
}
