/*
 * Runs timed color fades for sprite renderers. A single host steps a static list of TintOverTime
 * jobs each fixed update and drops the finished ones. AddSprite and LeaveSpriteRemnant create the
 * host on demand, and destroying the host snaps every pending job to its target color.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpriteTinter : MonoBehaviour
{
    public static SpriteTinter instance;
    
    private void Awake()
    {
        // A second SpriteTinter removes itself, leaving the first instance and its list in place.
        if(instance != null)
        {
            Destroy(this);
            return;
        }

        tintQueues = new List<TintOverTime>();
        instance = this;
    }

    public class TintOverTime
    {
        SpriteRenderer renderer;
        Color originalColor;
        Color targetColor;
        float time;
        float maxTime;
        bool destroyOnEnd;

        public static TintOverTime instance;

        public TintOverTime(SpriteRenderer renderer, Color targetColor, float time, bool destroyOnEnd = false)
        {
            this.renderer = renderer;
            this.originalColor = renderer.color;
            this.targetColor = targetColor;
            this.maxTime = time;
            this.time = 0f;
            this.destroyOnEnd = destroyOnEnd;

            if (instance == null)
                instance = this;
        }

        public bool Update()
        {
            // A renderer destroyed elsewhere ends the job.
            if (!renderer)
                return true;
            // In FixedUpdate, Time.deltaTime gives the fixed step: with maxTime 1 and 0.02 steps,
            // time reaches 0.96 after 48 steps, which is within 0.05 of the end, so the job
            // finishes there.
            time = Mathf.MoveTowards(time, maxTime, Time.deltaTime);
            renderer.color = Color.Lerp(originalColor, targetColor, time / maxTime);
            // Finishing within 0.05 of the end snaps the renderer to the exact target
            // color.
            if (Mathf.Abs(time - maxTime) < .05f)
            {
                renderer.color = targetColor;
                if (destroyOnEnd)
                    Destroy(renderer.gameObject);
                return true;
            }
            return false;
        }

        public void End()
        {
            if (renderer)
                renderer.color = Color.Lerp(renderer.color, targetColor, 1f);
        }
    }

    public static List<TintOverTime> tintQueues;

    public void FixedUpdate()
    {
        // Walking backward lets RemoveAt run without skipping an entry.
        for (int i = tintQueues.Count - 1; i >= 0; i--)
        {
            if (tintQueues[i].Update())
                tintQueues.RemoveAt(i);
        }
    }

    private void OnDestroy()
    {
        for (int i = tintQueues.Count - 1; i >= 0; i--)
        {
            tintQueues[i].End();
        }
    }

    public static void AddSprite(SpriteRenderer rend, Color color, Color targetColor, float time = 1f)
    {
        if (instance == null)
            new GameObject("SpriteTinter").AddComponent<SpriteTinter>();

        // Set before the job is built, because the constructor captures the renderer's current
        // color as the fade start.
        rend.color = color;
        tintQueues.Add(new TintOverTime(rend, targetColor, time, false));
    }

    public static void LeaveSpriteRemnant(SpriteRenderer rend, float disapearOverTime = 1f)
    {
        if (instance == null)
            new GameObject("SpriteTinter").AddComponent<SpriteTinter>();

        SpriteRenderer renderer = new GameObject(string.Empty).AddComponent<SpriteRenderer>();
        renderer.sprite = rend.sprite;
        renderer.transform.position = rend.transform.position;
        renderer.color = rend.color;
        renderer.transform.localScale = rend.transform.localScale;
        renderer.flipX = rend.flipX;

        // The copy fades to clear, and its object is destroyed when the fade ends.
        tintQueues.Add(new TintOverTime(renderer, Color.clear, disapearOverTime, true));
    }
}
