/*
 * Shows speech bubbles for both players on the end screen. Awake clones each player's template
 * bubble five times into a BubbleContainer. UpdateBubble then hands the text to the right
 * container, which reuses its clones in round-robin order.
 */
using System;
using UnityEngine;

public class FinalScreenBubbles : MonoBehaviour
{
    public static FinalScreenBubbles instance;

    [Serializable]
    public class Bubble
    {
        public MoveCurveAnimation moveCurveAnim;
        [HideInInspector]
        public SpriteRenderer bubble;
        public UnityEngine.UI.Text text;
    }

    public Bubble thisPlayerMoveCurveAnim;
    public Bubble otherPlayerMoveCurveAnim;

    public BubbleContainer thisPlayerContainer;
    public BubbleContainer otherPlayerContainer;

    public class BubbleContainer
    {
        public const int numberOfBubbles = 5;
        public Bubble[] bubbles;
        public int nextBubble = 0;
        public float previousZPos;

        public void Intialize(Bubble baseBubble)
        {
            bubbles = new Bubble[numberOfBubbles];

            for (int i = 0; i < bubbles.Length; i++)
            {
                bubbles[i] = new Bubble();
                bubbles[i].moveCurveAnim = UnityEngine.Object.Instantiate(baseBubble.moveCurveAnim.gameObject, baseBubble.moveCurveAnim.transform.parent).GetComponent<MoveCurveAnimation>();
                bubbles[i].text = bubbles[i].moveCurveAnim.GetComponentInChildren<UnityEngine.UI.Text>(true);
                bubbles[i].bubble = bubbles[i].moveCurveAnim.GetComponentInChildren<SpriteRenderer>(true);
            }

            // The starting depth is read from the template's sprite, so the first clone shown sits
            // just below it.
            previousZPos = baseBubble.moveCurveAnim.GetComponentInChildren<SpriteRenderer>().transform.localPosition.z;
        }

        public void CallNewBubble(string text)
        {
            // Ring buffer: with five bubbles, calls use indexes 0, 1, 2, 3, 4 and then 0 again,
            // which restarts the oldest bubble.
            Bubble bubble = bubbles[nextBubble];
            nextBubble++;
            if (nextBubble >= bubbles.Length) nextBubble = 0;

            bubble.moveCurveAnim.ResetTime();
            bubble.moveCurveAnim.transform.SetLocalX(-5000);
            Debug.Log(text, bubble.text);
            bubble.text.text = text;

            // Each call lowers the sprite depth by 0.001, so each new bubble sits at a lower z
            // than the one before. From a template z of 0, the third call sets -0.003.
            float zpos = previousZPos - 0.001f;
            bubble.bubble.transform.SetLocalZ(zpos);
            previousZPos = zpos;
        }
    }

    public static void UpdateBubble(bool thisPlayer, string text)
    {
        // Does nothing when no screen instance exists.
        if (instance)
        {
            Debug.Log(text);
            if (thisPlayer)
            {
                instance.thisPlayerContainer.CallNewBubble(text);
            }
            else
            {
                instance.otherPlayerContainer.CallNewBubble(text);
            }
        }
    }

    void Awake()
    {
        instance = this;

        thisPlayerContainer = new BubbleContainer();
        otherPlayerContainer = new BubbleContainer();

        // Both containers are built here, so UpdateBubble works only after this Awake has run.
        thisPlayerContainer.Intialize(thisPlayerMoveCurveAnim);
        otherPlayerContainer.Intialize(otherPlayerMoveCurveAnim);
    }
}
