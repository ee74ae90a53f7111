/*
 * Builds a pyramid of coin objects standing for the mine's gold and hides them from the top down
 * as GrabGold removes gold. Mines register in a static list so NearestMine can pick the closest
 * one along x that still holds more than 4 gold. A grab larger than what is left drains and
 * destroys the mine.
 */
using Game;
using System.Collections.Generic;
using UnityEngine;

public class GoldMine : MonoBehaviour {
	public static List<GoldMine> instances;

	[HideInInspector]
	public int goldPerCoin = 10;

	[HideInInspector]
	public float goldleft; 

	public int amountOfGoldInMine = 250;

	private GameObject[] coins;

	public static GoldMine NearestMine(float fromXPos) {

		if (instances == null)
			return null;

		GoldMine closestMine = null;
		float dist = 99999;

		for (int i = 0; i < instances.Count; i++) {
			if (instances[i] != null) {
				float d = Mathf.Abs(instances[i].transform.position.x - fromXPos);
				if (d < dist && instances[i].goldleft > 4) {
					closestMine = instances[i];
					dist = d;
					}
				}
			}

		return closestMine;
		}

	public const float distBetweenCoins = 0.6f;

	private void Awake() {
		if (instances == null) {
			instances = new List<GoldMine>();
			}

		instances.Add(this);

		transform.SetZ(1.56375f);
		}

	// Use this for initialization
	void Start() {

		if (SkirmishModeBalance.instance) {
			goldPerCoin = SkirmishModeBalance.instance.balanceData.buildingBalance.goldDepotVariables.mineGoldPerVisualCoin;
			}

		// 250 gold at 10 per coin gives 25 coins.
		int totalCoins = amountOfGoldInMine / goldPerCoin;

		int height = 0;

		int count = totalCoins;

		int widthAtBottom = 1;

		// Adds rows of width 1, 2, 3 ... until the coins fit: 25 coins take 7 rows with room for
		// 28, and widthAtBottom ends at 7 after the decrement.
		for (; widthAtBottom < 30 && count > 0; widthAtBottom++) {
			count -= widthAtBottom;
			height++;
			}

		widthAtBottom--;

		coins = new GameObject[totalCoins];

		transform.SetY(-3.9223762f);
		// Fills from the last index along the bottom row upward, so low indices sit at the top,
		// and the top row stops once indices run out.
		int coinIndex = totalCoins - 1;

		for (int j = 0; j < height; j++) {
			int width = widthAtBottom - j;
			float w = (width -1) * distBetweenCoins;

			float x = -w / 2;

			for (int i = 0; i < width; i++) {

				if(coinIndex < 0) {
					break;
					}

				coins[coinIndex] = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetSkirmishMineCoin();

				coins[coinIndex].transform.parent = this.transform;

				coins[coinIndex].transform.localPosition = new Vector3(x + (i *  distBetweenCoins), j * distBetweenCoins, GameMath.Map(j, 0, height, 0, -0.01f));

				coinIndex--;
				}
			}

		goldleft = amountOfGoldInMine;

		SpriteRenderer rend = GetComponent<SpriteRenderer>();
		rend.enabled = false;
		}

	/// <summary>
	/// Returns the gold actually taken: with 30 left, a request of 50 returns 30.
	/// </summary>
	public float GrabGold(float gold) {

		if(gold > goldleft) {
			float tmp = goldleft;

			Destroy(gameObject);

			goldleft = 0;
			UpdateCoins();

			return tmp;
			}else {
			goldleft -= gold;
			UpdateCoins();

			return gold;
			}
		}

	private void UpdateCoins() {

		// Hides indices below the emptied-coin count: 200 of 250 gold keeps 20 coins and hides
		// indices 0 to 4, the top of the pyramid.
		int removeCoins = (int)(goldleft / goldPerCoin);

		for (int i = 0; i < coins.Length - removeCoins && i < coins.Length; i++) {
			if(coins[i] != null)
				coins[i].gameObject.SetActive(false);

			}
		}


	void OnDrawGizmosSelected() {

		SpriteRenderer s = GetComponent<SpriteRenderer>();

		s.size = Vector2.one * amountOfGoldInMine / 70;
		}	
	}
