/*
 * Animates a shower of coin sprites that drifts diagonally across the camera view. Awake builds a
 * pool of maxNumOfCoins disabled child renderers. ResetCoin moves the object to the camera's
 * top-right corner, enables and scatters the first numberOfCoins coins, and disables the rest.
 * Update cycles coin frames and moves the whole group along movementVector. CreateCoinRain is the
 * static entry point and caps the count at the pool size.
 */
using UnityEngine;

public class RainCreator : MonoBehaviour 
{
    #region Overall
    public const int maxNumOfCoins = 500;
    public const float rainZPos = 5.14f;

    public static RainCreator instance;

	[HideInInspector]
	public SpriteRenderer[] spriteRends;
	public Sprite[] coinSprites;

	public int numberOfCoins = 100;

	Rect cameraRect;

    public float movementAngleOffset = 25;
    public float movementSpeed = 10;
    public float timePerSprite = .1f;

    public static void CreateCoinRain(int numOfCoins)
    {
        if (!instance)
            Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetDoublerRainVisual();
        instance.numberOfCoins = Mathf.Min(numOfCoins, maxNumOfCoins);
        instance.ResetCoin();
    }
    #endregion

    void Awake()
    {
        instance = this;

        transform.SetZ(rainZPos);
        CreateRain();
    }

	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.C))
		{
			ResetCoin();

		}

		for (int i = 0; i < numberOfCoins; i++)
		{
			// Offsetting each coin's frame by its index keeps the coins out of step. With 4
			// sprites and timePerSprite 0.1, at time 0.25 coin 0 shows frame 2 and coin 1 shows
			// frame 3.
			spriteRends[i].sprite = coinSprites[(int)(i + Time.time/timePerSprite) % (coinSprites.Length)];
		}


        transform.localPosition += (Vector3)movementVector * Time.deltaTime * movementSpeed;
	}

	public void ResetCoin()
	{
		cameraRect = CameraScript.instance.thisCamera.WorldRect();

		transform.SetXY(cameraRect.max);
		int numOfCoins = Mathf.Min(numberOfCoins, maxNumOfCoins);

		int i = 0;
        movementVector = GameMath.AClockWiseRotate(Vector2.down, movementAngleOffset);
        // The scatter width is the view width plus the extra horizontal run that the slant adds
        // across the view height.
        float movementMagintude = cameraRect.width + cameraRect.height * Mathf.Tan(movementAngleOffset * Mathf.Deg2Rad);
		for (; i < numOfCoins; i++)
		{
            Vector2 position = new Vector2(Random.Range(-movementMagintude, 0), Random.Range(2, cameraRect.height));
            position.x -= position.y * Mathf.Tan(movementAngleOffset*Mathf.Deg2Rad);


			spriteRends[i].transform.localPosition = position - movementVector * 1 ;
			spriteRends[i].enabled = true;
		}

		for (; i < spriteRends.Length; i++)
		{
			spriteRends[i].enabled = false;
			
		}
	}

    public Vector2 movementVector;


	public SpriteRenderer GetCoin()
	{
		SpriteRenderer newCoin = new GameObject("coin").AddComponent<SpriteRenderer>();
		newCoin.SetAlpha(.6f);
		newCoin.transform.SetParent(transform);
		newCoin.sprite = coinSprites[0];
		return newCoin;
	}


	private void CreateRain()
	{
		spriteRends = new SpriteRenderer[maxNumOfCoins];
		transform.DestroyAllChildrenImmideate();
		for (int i = 0 ; i < maxNumOfCoins; i ++)
		{
			spriteRends[i] = GetCoin();
			spriteRends[i].transform.SetParent(transform);
			spriteRends[i].enabled = false;
		}


	}
}
