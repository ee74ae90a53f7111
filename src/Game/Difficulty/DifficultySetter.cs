/*
 * Lets the player step through difficulty values and slides a strip of labels so that the label
 * for the selected value lines up with this object's x position. Left and Right change the value
 * by wrapping over 0 to 3 and then fire OnChange. Update recomputes the target x each frame and
 * moves the strip toward it in unscaled time. The value is stored locally, and it is also written
 * to GameDifficulty when autoUpdateGameDifficulty is on; otherwise UpdateGameDifficulty commits
 * the value and RevertToGameDifficulty discards it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Game.Difficulty {
	public class DifficultySetter : MonoBehaviour {
		[SerializeField]
		public UnityEvent OnChange;
		
		[SerializeField]
		Text easyIndicator, mediumIndicator, hardIndicator, unfairIndicator;
		
		[SerializeField]
		RectTransform contents;

		[SerializeField]
		float speed, slowDistance;
		
		[HideInInspector]
		float targetContentsX;
		
		[HideInInspector]
		DifficultyLevel difficultyLevel;
		
		[HideInInspector]
		public DifficultyLevel currentDiffcultyLevel { //This is a wrapper for DifficultyLevel
			get {
				return difficultyLevel;
			}
			set{
				if (autoUpdateGameDifficulty)
					GameDifficulty.gameDifficulty = value;
				difficultyLevel = value;
			}
		}
		[SerializeField]
		private bool autoUpdateGameDifficulty = true;
		public Text targetDifficulty { //Target text to skew to width
			get {
				// Any value without a label, such as Story, yields null.
				switch (currentDiffcultyLevel) {
				case DifficultyLevel.Easy:
					return easyIndicator;
				case DifficultyLevel.Medium:
					return mediumIndicator;
				case DifficultyLevel.Hard:
					return hardIndicator;
				case DifficultyLevel.Unfair:
					return unfairIndicator;
				default:
					return null;
				}
			}
		}
		public DifficultyLevel difficulty {
			set {
				// The assigned value is not read; the target label is chosen from
				// currentDiffcultyLevel, and a value with no label leaves the previous target in
				// place.
				switch (currentDiffcultyLevel) {
				case DifficultyLevel.Easy:
					targetRectTransform (easyIndicator.rectTransform);
					break;
				case DifficultyLevel.Medium:
					targetRectTransform (mediumIndicator.rectTransform);
					break;
				case DifficultyLevel.Hard:
					targetRectTransform (hardIndicator.rectTransform);
					break;
				case DifficultyLevel.Unfair:
					targetRectTransform (unfairIndicator.rectTransform);
					break;
				default:
					break;
				}
			}
		}
		
		void Awake () {
			// Starts from the global difficulty; with auto-update on, the setter writes the same
			// value back.
			currentDiffcultyLevel = GameDifficulty.gameDifficulty;
		}
		
		void Start () {
			// Start snaps the strip into place; Update slides it from then on. Story has no label and
			// aims at none.
			difficulty = currentDiffcultyLevel;
			Vector3 pos = contents.position;
			pos.x = targetContentsX;
			contents.position = pos;
		}
		
		void Update () {
			difficulty = currentDiffcultyLevel;
			
			Vector3 pos = contents.position;
			pos.x = targetContentsX;
			
			// The vector has only an x part, because pos copies the strip's current y and z.
			Vector3 direction = pos - contents.position;
			
			float length = direction.magnitude;
			
			// Beyond slowDistance the strip moves a fixed speed per second. Inside it, the step
			// shrinks in proportion to the gap and is clamped to ±15. For example, with
			// slowDistance 10, a gap of 5, speed 100 and a frame of 0.02 s, the step is 5/10·2 = 1
			// unit. Unscaled time keeps the strip moving while timeScale is zero.
			if (length > slowDistance) {
				length = speed * Time.unscaledDeltaTime;
			} else {
				length = Mathf.Clamp (length / slowDistance * (speed * Time.unscaledDeltaTime), -15, 15);
			}
			
			// At the target the direction is zero, and its normalized form is also zero, so the
			// strip stays still.
			direction = (direction.normalized * length);
			
			contents.position += direction;
		}
		
		void targetRectTransform (RectTransform rectTransform) {
			// The offset of the strip from the label; placing the strip at this object's x plus
			// that offset brings the label to this object's x. For example, with the strip at 0,
			// the label at 3 and this object at 1, the target is -2 and the label ends at 1.
			float value = contents.position.x - rectTransform.position.x;
			targetContentsX = transform.position.x + value;
		}
		
		public void UpdateGameDifficulty () { 
			// Commits the local value without going through the property, so this works even with
			// auto-update off.
			GameDifficulty.gameDifficulty = difficultyLevel;
		}
		public void RevertToGameDifficulty () {
			// Writes the field directly, so the global value is not touched again.
			difficultyLevel = GameDifficulty.gameDifficulty;
		}
		
		public void Right () {
			// Wraps upward, e.g. 3 + 1 = 4, and 4 % 4 gives 0.
			currentDiffcultyLevel = (DifficultyLevel)(((int)currentDiffcultyLevel + 1) % 4);
			
			OnChange.Invoke ();
		}
		
		public void Left () {
			// C# % keeps the sign of the left operand, so 0 - 1 gives -1, which the check below
			// turns into 3.
			int previousLevel = ((int) currentDiffcultyLevel - 1) % 4;
			
			if (previousLevel < 0)
				previousLevel = 4 + previousLevel;
			
			currentDiffcultyLevel = (DifficultyLevel)previousLevel;
			
			OnChange.Invoke ();
		}
	}
}
