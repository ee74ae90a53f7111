/*
 * Keeps a static registry of depots so callers can find the one nearest along x, and adds
 * delivered gold to the player's gold.
 */
using Game;
using System.Collections.Generic;
using UnityEngine;

public class GoldDepot : MonoBehaviour {
	public static List<GoldDepot> instances;


	/// <summary>
	/// Skips destroyed entries; returns null with no registry or nothing within 99999 units.
	/// </summary>
	public static GoldDepot NearestDepot(float fromXPos) {

		if (instances == null)
			return null;

		GoldDepot closestDepot = null;
		float dist = 99999;

		for (int i = 0; i < instances.Count; i++) {
			if (instances[i] != null) {
				float d = Mathf.Abs(instances[i].transform.position.x - fromXPos);
				if (d < dist) {
					closestDepot = instances[i];
					dist = d;
					}
				}
			}

		return closestDepot;
		}

	private void Awake() {
		if (instances == null) {
			instances = new List<GoldDepot>();
			}

		instances.Add(this);
		}

	public void ConsumeGold(float gold) {
		PlayerScript.currentGold += gold;
		}
	}
