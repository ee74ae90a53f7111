/*
 * Applies one tint colour to every SpriteRenderer under the listed parents and multiplies the main
 * camera's background by it. Both are reapplied each frame, so changes to col show at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MapTinter : MonoBehaviour
{
    public Color col;

    public Transform[] parentsOfTintables;

    [HideInInspector]
    public List<SpriteRenderer> spriteRends;
    [HideInInspector]
    public Color originalCamColor;

    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < parentsOfTintables.Length; i++)
        {
            spriteRends.AddRange(parentsOfTintables[i].GetComponentsInChildren<SpriteRenderer>());
        }

        for (int i = 0; i < spriteRends.Count; i++)
        {
            spriteRends[i].color = col;
        }

        // Saved once, before any Update runs, so each frame multiplies the untinted background
        // instead of compounding. For example, grey 0.5 times col 0.5 stays 0.25 rather than
        // falling to 0.125 and beyond.
        originalCamColor = Camera.main.backgroundColor;
    }

    // Update is called once per frame
    void Update()
    {

        Camera.main.backgroundColor = originalCamColor * col;

        for (int i = 0; i < spriteRends.Count; i++)
        {
            spriteRends[i].color = col;
        }


    }
}
