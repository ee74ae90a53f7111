using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(AudioSource))]
public class EventAfterPlay : MonoBehaviour
{

	
	[HideInInspector]
	public AudioSource source;

	public float offsetFromEnd;

	public UnityEvent onAfterPlay;
	public UnityEvent onPlay;
	float eventTime;

	// Use this for initialization
	void Awake ()
	{
		source = gameObject.GetComponent<AudioSource> ();
	}

	void Start ()
	{
		
		// Fires offsetFromEnd seconds after the clip ends; a negative value fires before the end.
		eventTime = Time.time + source.clip.length+offsetFromEnd;
		if (onPlay != null)
		{
			onPlay.Invoke ();
		}
		source.Play();
	}



	// Update is called once per frame
	void Update ()
	{
		//in the very unlikely event that time is sped up withing the clip time this wont be caught
		source.pitch = Time.timeScale;
		if (Time.time > eventTime)
		{
			onAfterPlay.Invoke ();
			// Removes only this component, leaving the AudioSource and object in place.
			Destroy (this);//needs to be here because static classes rely on audio manager and update order start times
		}
	}
}
