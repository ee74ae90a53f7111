using UnityEngine;

public class SunflowerGoldHouse : MonoBehaviour
{
    /// <summary>
    /// Amount of gold this home grants per minute.
    /// </summary>
    public float avgGoldPerMin = 25;

    float moneyAlong;
    int moneySoFar;
	// Update is called once per frame
	void Update ()
    {
        //charge add money, could be optimized by stacking everything first then doing the if statement, but current form is just a bit nicer to read.
        moneyAlong += Time.deltaTime * (avgGoldPerMin/60);
        // At most one gold is paid per frame. moneySoFar then jumps to the full total, so a long
        // frame can drop part of what was owed.
        if(moneySoFar < (int)moneyAlong)
        {
            PlayerScript.currentGold += 1;
            moneySoFar = (int)moneyAlong;
            //lil coin pop up
            PopupSprite.SpawnCoinAtPoint(transform.position + Vector3.up * 3);
        }
	}
}
