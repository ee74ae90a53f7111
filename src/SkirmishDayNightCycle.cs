/*
 * Drives the skirmish clock. normalizedTime runs 0 to 1 through the day and 1 to 2 through the
 * night, advancing by each phase's length, and wraps to a new day number past 2. Static accessors
 * give spawners and UI the phase, a day-curve spawn scale, fractional days and a UI day/hour
 * clock, with fallbacks when no instance exists.
 */
using Game;
using Game.Audio;
using System;
using UnityEngine;

public class SkirmishDayNightCycle : MonoBehaviour {

	public static SkirmishDayNightCycle instance;

	public static int dayNum;

	public float dayLength = 90;
	public float nightLength = 60;

	[HideInInspector]
	public float timeOfOneDayHour, timeOfOneNightHour;

	[HideInInspector]
	public float timer;

	public static float daysCounter;

	public AnimationCurve daySpawnScale;

	public static float dayCycleScale {
		get {

			if (instance == null)
				return 1;

			// Night returns 0 regardless of the curve.
			if (instance.nightTime) {
				return 0;
				}

			return instance.daySpawnScale.Evaluate(instance.normalizedTime);
			}
		}

	[HideInInspector]
	public float _normalizedTime;

	public static int dayNumUI;
	[HideInInspector]
	public static int hour;

	public static bool isNight {
		get {
			if (!instance)
				return false;

			return instance.nightTime;
			}
		}

	public static float normTime {
		get {
			if (!instance)
				return 0.5f;

			return instance.normalizedTime;
			}
		}

	public float normalizedTime {
		get {
			return _normalizedTime;
			}
		set {
			
			// Tests the stored value, so the wrap happens on the first set after time has already
			// passed 2, and the new value is then kept modulo 2.
			if(_normalizedTime > 2) {
				dayNum++;
                UnitVoiceAudio.PlayShamanLaugh(CameraScript.instance.transform.position.x);

                daysCounter = dayNum;
				_normalizedTime = value % 2;
				}else {
				_normalizedTime = value;
				}
			}
		}

	private bool nightTime {
		get {
			return normalizedTime > 1;
			}
		}

	// Use this for initialization
	void Start () {
		instance = this;

		dayNum = 0;
		dayNumUI = dayNum;

		timeOfOneDayHour = dayLength/12;
		timeOfOneNightHour = nightLength/12;

		// Begins halfway through the night.
		normalizedTime = 0.5f + 1;

		hour = 0;

		Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetSkirmishSunMoon();
		}

	// Update is called once per frame
	void Update () {
		normalizedTime += Time.deltaTime / (nightTime ? nightLength : dayLength);

		if (!nightTime) {
			daysCounter += Time.deltaTime / dayLength;
			}

		// A near-zero night length pins time at midday every frame.
		if (nightLength < 0.1f) {
			normalizedTime = 0.5f;
			}

		if (DayNightControl.instance) {
			DayNightControl.instance.time = GameMath.Wrap(GameMath.Map(normalizedTime, 0, 2, 0, 24) + 6, 24);
			}

		if (!isNight) {
			timer += Time.deltaTime;
			// Convert.ToInt32 rounds, so with a 90 s day, giving 7.5 s hours, the hour advances
			// once the timer reaches 7.5, which rounds to 8.
			int seconds = System.Convert.ToInt32(timer % 60);

			if (seconds >= timeOfOneDayHour) {
				hour++;
				timer = 0;
				seconds = 0;
				}
			} else {

			timer += Time.deltaTime;
			int seconds = System.Convert.ToInt32(timer % 60);

			if (seconds >= timeOfOneNightHour) {
				hour++;
				if (hour >= 24) {
					hour -= 24;
					dayNumUI++;
					}
				timer = 0;
				seconds = 0;
				}
			}

		}
	}
