/*
 * Shows the upper-cased description of the parent DifficultySetter's current level, looked up by
 * level index in difficultyTexts. Awake disables the component when the PlayerPrefs key written by
 * EnableDifficultyExplainer is absent.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Game.Difficulty
{
	public class DifficultyExplainer : MonoBehaviour 
	{
		[HideInInspector] public DifficultySetter difficultySetter;

		[SerializeField] public List<string> difficultyTexts;

		[HideInInspector] public Text text;

		[SerializeField] public bool deletePlayerPrefs;

		public const string PlayerPrefsBoolName = "NotFirstGame";


		[HideInInspector] public int fontSize;
		void Awake()
		{
			text = GetComponent<Text>();
			difficultySetter = GetComponentInParent<DifficultySetter>();
			if (!PlayerPrefs.HasKey(PlayerPrefsBoolName))
			{
				enabled = false;
				return;
			}
		}

		public void EnableDifficultyExplainer()
		{
			PlayerPrefs.SetInt(PlayerPrefsBoolName , 1);
		}

		void Update ()
		{
			if (deletePlayerPrefs)
			{
				deletePlayerPrefs = false;
				PlayerPrefs.DeleteAll();
			}
			// This runs every frame, so difficultyTexts needs an entry for every level index that
			// can occur.
			text.text = difficultyTexts[(int)difficultySetter.currentDiffcultyLevel].ToUpper();
		}
	}
}
