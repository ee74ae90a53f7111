/*
 * Drives a ParticleSystem's simulation speed from hSliderValue, reapplied every frame, so
 * newVelocity takes effect on the next Update. Each instance adds itself in Start to a static list
 * created on first use.
 */
using System.Collections.Generic;
using UnityEngine;
public class controlVelocityParticle : MonoBehaviour
{
	private ParticleSystem ps;
	public static List<controlVelocityParticle> instances;
	private float vel;
	public float hSliderValue = 0.1f;
	void Start()
	{
		ps = GetComponent<ParticleSystem>();
		if (instances == null)
		{
			instances = new List<controlVelocityParticle>();
		}
		instances.Add(this);
	}
	// Update is called once per frame
	void Update()
	{
		var main = ps.main;
		// The main module is a struct, but it writes through to the particle system, so setting a
		// copy still applies.
		main.simulationSpeed = hSliderValue;
	}
	public void newVelocity(float vel)
	{
		hSliderValue = vel;
	}
}
