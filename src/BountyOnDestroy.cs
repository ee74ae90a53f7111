/*
 * Pays goldOnDestroy to the player when the object is destroyed, unless the application is
 * quitting, and sprays up to 50 coin popups around it.
 */
using UnityEngine;

public class BountyOnDestroy : MonoBehaviour {

	public float goldOnDestroy = 50;

	void OnDestroy() {
		if (!BunnyManager.applicationQuitting) {
			PlayerScript.currentGold += goldOnDestroy;
			for (int i = 0; i < goldOnDestroy && i < 50; i++) {

				PopupSprite.SpawnCoinAtPoint(transform.position + UnityEngine.Random.insideUnitSphere * 2 + Vector3.up * 2.8f);
			}
		}
	}
}
