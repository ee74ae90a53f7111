/*
 * Grows a pull radius outward from this object over time. Each listed sprite the radius reaches is
 * replaced by a physics copy carrying a Suckable component, which the black hole then pulls.
 * Suckable components in range are switched on. OnCowCollision converts its whole list at once,
 * regardless of distance.
 */
using System.Collections.Generic;
using UnityEngine;
public class SuckObjectsBasedOnDistance : MonoBehaviour
{
	public List<SpriteRenderer> objectsToSuck;
	public List<SpriteRenderer> peopleToSuck;
	public List<Suckable> enableWhenInRange;
	public List<SpriteRenderer> onCowCollision;
	public UnityEngine.Events.UnityEvent onCowColl;
	public float expansionSpeed = 3;
	private float range;
	public Rigidbody2D baseRigidbod;
	void Awake()
	{
		range = 0;
	}
	// Start is called before the first frame update
	void Start()
	{

	}
	// Update is called once per frame
	void Update()
	{
		// range starts at 0 from Awake. At the default 3 units per second, after 2 s everything
		// closer than 6 units gets taken.
		range += expansionSpeed * Time.deltaTime;
		// Iterating backwards lets RemoveAt drop an entry without skipping the next one. Removal
		// also ensures each sprite is converted only once.
		for (int i = objectsToSuck.Count - 1; i >= 0; i--)
		{
			if (DistanceTo(objectsToSuck[i].transform) < range)
			{
				SuckObject(objectsToSuck[i]);
				objectsToSuck.RemoveAt(i);
			}
		}
		for (int i = peopleToSuck.Count - 1; i >= 0; i--)
		{
			if (DistanceTo(peopleToSuck[i].transform) < range)
			{
				Rigidbody2D rigidBod = SuckObject(peopleToSuck[i]);
				// People become four times heavier than plain objects, so the same pull moves them
				// more slowly.
				rigidBod.mass *= 4;
				peopleToSuck.RemoveAt(i);
			}
		}
		for (int i = enableWhenInRange.Count - 1; i >= 0; i--)
		{
			if (DistanceTo(enableWhenInRange[i].transform) < range)
			{
				enableWhenInRange[i].enabled = true;
				enableWhenInRange.RemoveAt(i);
			}
		}
	}
	public void OnCowCollision()
	{
		// Every entry is converted here with no distance check, and each copy gets double mass and
		// 1.5 times drag.
		for (int i = onCowCollision.Count - 1; i >= 0; i--)
		{
			Rigidbody2D rigidBod = SuckObject(onCowCollision[i]);
			rigidBod.mass *= 2;
			rigidBod.drag *= 1.5f;
			onCowCollision.RemoveAt(i);
		}
		onCowColl.Invoke();
	}
	float DistanceTo(Transform spriteRend)
	{
		return (transform.position - spriteRend.transform.position).magnitude;
	}
	Rigidbody2D SuckObject(SpriteRenderer spriteRend)
	{
		// A fresh object is built rather than the original being moved. The original is
		// deactivated below, so only the copy is visible. It shares baseRigidbod's drag and
		// angular drag.
		SpriteRenderer newRend = new GameObject("suckable").AddComponent<SpriteRenderer>();
		Rigidbody2D rigidBod = newRend.gameObject.AddComponent<Rigidbody2D>();
		rigidBod.drag = baseRigidbod.drag;
		rigidBod.angularDrag = baseRigidbod.angularDrag;
		rigidBod.gameObject.AddComponent<Suckable>();
		newRend.sprite = spriteRend.sprite;
		newRend.color = spriteRend.color;
		newRend.transform.position = spriteRend.transform.position;
		newRend.transform.rotation = spriteRend.transform.rotation;
		newRend.transform.SetZ(-0.6f);
		spriteRend.gameObject.SetActive(false);
		return rigidBod;
	}
}
