/*
 * Sets a random SoldierUpgrader start level from 0 to the upgrade count inclusive.
 */
using UnityEngine;

public class RandomUpgraderLevel : MonoBehaviour {
    void Awake(){
        Game.AI.Upgrades.SoldierUpgrader upgrader=GetComponent<Game.AI.Upgrades.SoldierUpgrader>();
        upgrader.startLevel=(uint)Random.Range(0,upgrader.upgrades.Length+1);
    }
}
