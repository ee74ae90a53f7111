using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System.Collections.Generic;


	/// <summary>
	/// Types text letter by letter and spawns one hidden child per character inside SHAKE tags,
	/// enabling each child once typing passes that character.
	/// </summary>
	public class TextTyper : MonoBehaviour
	{
		public const string ShakeTag = "<SHAKE>";//Start tag
		public const string ShakeTagClose = "</SHAKE>";//EndTag
		/// <summary>
		/// Fully transparent colour, so the letters under a shake tag keep their place in the
		/// layout but are only seen through the shaker children.
		/// </summary>
		public const string ShakeReplacmentTag = "<color=#00000000>"; //Replacment of the shakeStart tag
		public const string ShakeReplacmentTagClose = "</color>"; //Replacment of ShakeEnd text

		//Private fields
		private Text uiText;
		[HideInInspector]
		public int numbOfLetters = -1;
		private float startTime;
		//These two fields are kept on the class so they are not realloacted every time text changes 
		[HideInInspector]
		public int stringLength;
		private StringBuilder stringBuilder;
		private string typedText;

		//These 3 are kept in a list so building the final text is simple
		[HideInInspector]
		public List<int> indexesOfOpening;
		[HideInInspector]
		public List<int> indexesOfClosing;
		[HideInInspector]
		public List<string> tags;

		[HideInInspector]
		public List<int> indexesOfShakeTextStart;
		[HideInInspector]
		public List<int> indexesOfShakeTextEnd;
		[HideInInspector]
		public List<int> indexesToEnableShakers;

		[HideInInspector]
		public List<TextShaker> shakers;

		//Public fields
		public float timeBetweenLetters = 0.1f;
		/// <summary>
		/// Setting length spreads it over the current stringLength, so with 0 letters this divides
		/// by zero.
		/// </summary>
		public float length{ get{return stringLength*timeBetweenLetters;} set{timeBetweenLetters=value/stringLength;}}

		[Header("If no color than no change is applied")]
		public Color shakingTextColor = Color.clear;

		void Awake()
		{
			uiText = GetComponent<Text>();
			SetNewText(uiText.text);
		}

		void OnEnable()
		{
			startTime = Time.time;
		}

		void Update()
		{
			//Find out how much time has passed since the last frame, and devide it with whatever is the speed value.
			//This tells us an index of what text should be on screen by now.
			float temp = Time.time-startTime;
			// At 0.1 s per letter, 0.35 s since start gives index 3, so three letters are shown.
			int indexOfDisplay = (int)(temp / timeBetweenLetters);

			//Control the range of the value
			indexOfDisplay = Mathf.Clamp(indexOfDisplay, 0, stringLength);
			//Only change if the number of shown letters changed.
			//This ensures slow speeds and higher FPS won't slow down the game by asigning values that are not changing
			if(indexOfDisplay!=numbOfLetters)
			{
				//Save this value for next frame check
				numbOfLetters = indexOfDisplay;
				//We cannot modify the original string to be able to modify it, but we can cache and finally assign the string to uiText.text
				StringBuilder textSoFar=new StringBuilder(typedText.Substring(0, numbOfLetters));
				// Tags sit in pairs, even entries opening and odd entries closing, so both are
				// inserted together once typing passes the opening index; an odd tag count would
				// read past the end.
				for(int i=0; i<indexesOfOpening.Count; i+=2)
				{
					//When the index of tag is passed only then add it so as to not see the tag before its time
					if(numbOfLetters>indexesOfOpening[i])
					{
						textSoFar.Insert(indexesOfOpening[i], tags[i]);
						// The closing tag is clamped so that a partly typed span still gets closed
						// at the current end of the text.
						textSoFar.Insert(Mathf.Clamp(indexesOfOpening[i+1], 0, textSoFar.Length), tags[i+1]);
					}
				}

				uiText.text= textSoFar.ToString();
			}
			//Shaking
			if(indexesToEnableShakers.Count!=0)
			{
				// Only one shaker is enabled per frame, so several letters passed in a single
				// frame switch on over the next frames.
				if(indexesToEnableShakers[0]<indexOfDisplay)
				{
					shakers[0].gameObject.SetActive(true);
					indexesToEnableShakers.RemoveAt(0);
					shakers.RemoveAt(0);
				}
			}
		}

		void OnDestroy()
		{
			// Pushing the start far into the past makes this last Update show the full text.
			startTime = -5000;
			Update();
		}

		public void SetNewText(string newString)
		{
			indexesOfOpening = new List<int>();
			indexesOfClosing = new List<int>();

			indexesOfShakeTextStart = new List<int>();
			indexesOfShakeTextEnd = new List<int>();

			shakers = new List<TextShaker>();
			indexesToEnableShakers = new List<int>();

			tags = new List<string>();

			// Tag positions are found on the raw input before any tag is replaced.
			typedText = newString;//we do this so we at runtime show all letters of the input text and not what is within the tags
			uiText.text = string.Empty;
			//We add the the letter slowly but the final text is set right away in the begining which means the text box takes up the entire dimensions

			//Collect all the tags and keep track of where to insert them when time comes
			stringBuilder= new StringBuilder(typedText);
			// Each '<' is paired with the next '>' by index, so a literal '<' or '>' in the text
			// shifts every later pair.
			for(int i=0; i<stringBuilder.Length; i++)
			{
				if(stringBuilder[i]=='<')
				{
					indexesOfOpening.Add(i);
				}
				else if(stringBuilder[i]=='>')
				{
					indexesOfClosing.Add(i);
				}
			}
			//Replace the shake tags
			int removedCharCount = 0;
			for(int i=0; i<indexesOfOpening.Count; i++)
			{
				// Earlier replacements changed the text length, so the scanned positions are moved
				// by the total difference so far.
				indexesOfOpening[i]+=removedCharCount;
				indexesOfClosing[i]+=removedCharCount;
				//The text inside which we want to remove.
					//OPENING TAG
				int tagLength = indexesOfClosing[i]-indexesOfOpening[i]+1; //+1 becasuse we also want to include the '>' char

				string tagText = stringBuilder.ToString(indexesOfOpening[i], tagLength);
				if(tagText.StartsWith(ShakeTag))
				{
					tags.Add(ShakeReplacmentTag);
					// Negative when the replacement is shorter, for example a 7 character
					// "<SHAKE>" becomes 17 characters, a difference of +10.
					int lengthDifference = ShakeReplacmentTag.Length-tagLength;
					stringBuilder.Remove(indexesOfOpening[i], tagLength);
					stringBuilder.Insert(indexesOfOpening[i], ShakeReplacmentTag);
					indexesOfClosing[i]+=lengthDifference;
					removedCharCount+=lengthDifference;

					// Shaking letters start right after the replaced opening tag.
					indexesOfShakeTextStart.Add(indexesOfClosing[i]+1);

				}else if(tagText.StartsWith(ShakeTagClose))
				{
					tags.Add(ShakeReplacmentTagClose);
					int lengthDifference = ShakeReplacmentTagClose.Length-tagLength;
					stringBuilder.Remove(indexesOfOpening[i], tagLength);
					stringBuilder.Insert(indexesOfOpening[i], ShakeReplacmentTagClose);
					indexesOfClosing[i]+=lengthDifference;
					removedCharCount+=lengthDifference;

					// Shaking letters end just before the replaced closing tag; each start needs a
					// matching end, or the loop below reads past the list.
					indexesOfShakeTextEnd.Add(indexesOfOpening[i]);

				}else
				{
					tags.Add(tagText);
				}
			}

			typedText = stringBuilder.ToString();


			//Create objeccts for shaking
			TextGenerator generator = new TextGenerator(typedText.Length);
			Vector2 extents = uiText.rectTransform.rect.size;
			generator.Populate(typedText, uiText.GetGenerationSettings(extents));
			UICharInfo[] cinfo = generator.GetCharactersArray();
			// Positions are taken relative to the first character so that children line up with
			// the parent's local origin.
			Vector2 temp = cinfo[0].cursorPos;

			for(int j=0; j<indexesOfShakeTextStart.Count; j++)
			{
				for(int i=indexesOfShakeTextStart[j]; i<indexesOfShakeTextEnd[j];i++)
				{
					// A copy of this whole object, including its TextTyper, so each child repeats
					// SetNewText on its single letter.
					GameObject copy=Instantiate(gameObject, transform);
					foreach(Transform child in copy.transform)
						Destroy(child.gameObject);
					Text t=copy.GetComponent<Text>();
					t.transform.localScale = Vector3.one;

					//We find a specific location for the swinging text, taken from the original text.
					int start=i;
					t.text=typedText.Substring(start, 1);
					TextTyper son =t.GetComponent<TextTyper>();
					son.SetNewText(t.text);
					// A clear shakingTextColor keeps the copied colour.
					if(shakingTextColor.a>0.001f)
						t.color=shakingTextColor;

					t.transform.localPosition=(cinfo[start].cursorPos-temp);

					shakers.Add(t.gameObject.AddComponent<TextShaker>());
					indexesToEnableShakers.Add(start);
					son.gameObject.SetActive(false);
				}
			}

			//Remove the tags from the text and update all the remaining indexes
			for(int i=indexesOfOpening.Count - 1; i>= 0; i--)
			{
				int count = indexesOfClosing[i] - indexesOfOpening[i] + 1;
				for(int j=0; j<shakers.Count; j++)
				{
					// Shaker trigger indexes after a tag are moved back by that tag's length, so
					// they count only visible letters.
					if(indexesToEnableShakers[j]>indexesOfOpening[i])
					{
						indexesToEnableShakers[j]-=(count);
					}
				}

				stringBuilder.Remove(indexesOfOpening[i], count);
			}
			typedText = stringBuilder.ToString();
			stringLength = typedText.Length;
			startTime = Time.time;
		}
	}
