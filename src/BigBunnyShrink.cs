using UnityEngine;
/// <summary>
/// Adds no behaviour; Start and Update are both empty.
/// </summary>
public class BigBunnyShrink : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
	{

	}
	// Update is called once per frame
	void Update()
	{

	}
}
