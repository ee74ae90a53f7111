/*
 * Spawns rings of books around this object and reveals them one at a time. Start hides the
 * template and clones it once for each slot of every BookCircle into a queue of inactive books. It
 * then starts WaitLoop, which waits a delay shaped by bookSpawnCurve before activating each queued
 * book, in the order they were built.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;

public class BookManager : MonoBehaviour {
    [System.Serializable]
    public class BookCircle
    {
        public float rotOffset;
        public int numberOfBooks = 5;
        public float distFromWizard = 5;
    }
    /// <summary>
    /// Circles are queued in array order, so books of earlier entries appear first.
    /// </summary>
    public BookCircle[] bookCircles;
    public float baseTimeBetweenBookSpawns = 4;
    public float animationCurveLength = 7;
    public AnimationCurve bookSpawnCurve;
    public LoopedPartAnimation book;
    [HideInInspector] public List<GameObject> booksToActivate;
    float startTime;

    // Use this for initialization
    void Start ()
    {
        booksToActivate = new List<GameObject>();
        book.gameObject.SetActive(false);
        for (int i = 0; i < bookCircles.Length; i++)
        {
            BuildBookCircle(bookCircles[i]);
        }

       
        startTime = Time.time;
        StartCoroutine(WaitLoop());
    }

    void BuildBookCircle(BookCircle bookCircle)
    {
        // Even spacing, e.g. 5 books gives 72 degrees; with 0 books the loop below runs no times
        // and the circle adds nothing.
        float angleRot = 360 / (float) bookCircle.numberOfBooks;
        for (int i = 0; i < bookCircle.numberOfBooks; i++)
        {
            Vector2 offset = (Vector2.up * bookCircle.distFromWizard).AClockWiseRotate(angleRot * i + bookCircle.rotOffset);
            GameObject newBook = Instantiate(book.gameObject, transform);
            // Every clone sits at the centre; its ring position is handed to
            // WizardBookScript.offset rather than the transform.
            newBook.transform.SetLocalXY(Vector2.zero);
            WizardBookScript wizardBook = newBook.GetComponent<WizardBookScript>();
            wizardBook.GetComponent<LoopedPartAnimation>().SetSpeedMulti(1);
            wizardBook.offset = offset;
            newBook.gameObject.SetActive(false);
            booksToActivate.Add(newBook);
        }
    }

    IEnumerator WaitLoop()
    {
        while (booksToActivate.Count != 0)
        {
            float timeTaken = Time.time - startTime;
            // Elapsed time is normalised by animationCurveLength and scales
            // baseTimeBetweenBookSpawns, e.g. 3.5 s with length 7 samples the curve at 0.5.
            float timeToWait = bookSpawnCurve.Evaluate(timeTaken / animationCurveLength) * baseTimeBetweenBookSpawns;
            yield return new WaitForSeconds(timeToWait);
            booksToActivate[0].gameObject.SetActive(true);
            booksToActivate.RemoveAt(0);
        }
    }
}
