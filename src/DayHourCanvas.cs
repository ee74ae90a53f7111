/*
 * Shows the day and hour from the skirmish cycle's static counters every frame. When the UI day
 * number changes, a day banner fades in to inColor and then out to clear, using coroutines.
 */
using Game;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class dayHourCanvas : MonoBehaviour {
	public Text day;
	public Text hour;
	public Text daysSurvived;

	public Color inColor;

	public float speedAppear = 0.5f;
	public float speedFade = 0.5f;

	private int dayspassed;
	private float timer;
	private int seconds;

	// Use this for initialization
	void Start () {

		day.text = "Day:  " + SkirmishDayNightCycle.dayNumUI;
		hour.text = "Hour: " + SkirmishDayNightCycle.hour + "h";

		dayspassed = 0;

		daysSurvived.color = Color.clear;

	}
	
	// Update is called once per frame
	void Update () {
		day.text = "Day:  " + SkirmishDayNightCycle.dayNumUI;
		hour.text = "Hour: " + SkirmishDayNightCycle.hour + "h";

		// dayspassed starts at 0, so the banner first appears once dayNumUI moves off 0.
		if (dayspassed != SkirmishDayNightCycle.dayNumUI) {
			dayspassed = SkirmishDayNightCycle.dayNumUI;
			daysSurvived.text = "Day: " + SkirmishDayNightCycle.dayNumUI;
			StartCoroutine(FadeIn());
		}

		// Once FadeIn has left the banner exactly at inColor, fading out begins.
		if (daysSurvived.color == inColor) {
			StartCoroutine(FadeOut());
        }
	}
	IEnumerator FadeIn() {

		// Alpha climbs by deltaTime * speedAppear per frame, so at 0.5 it takes about two seconds
		// to reach 1.
		for (float i = 0f; i < 1f; i += Time.deltaTime * speedAppear) {

			daysSurvived.color = new Color(inColor.r,inColor.g,inColor.b,i);

			if(i > 0.99) {
				daysSurvived.color = inColor;
				}

			yield return null;
			} 
			daysSurvived.color = inColor;

	}

	IEnumerator FadeOut() {
		for (float i = 1f; i > 0f; i -= Time.deltaTime * speedFade) {
			daysSurvived.color = new Color(inColor.r,inColor.g,inColor.b, i);

			if (i < 0.01) {
				daysSurvived.color = Color.clear;
			}

			yield return null;
	
			}
			daysSurvived.color = Color.clear;
	}

	}
