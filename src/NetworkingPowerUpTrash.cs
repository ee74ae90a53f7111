/*
 * A single drop zone that is shown only while a power-up is held. SetTrashEnabled toggles it and
 * makes its sprites transparent. Update sets them to full or half of their original alpha,
 * depending on where the mouse is.
 */
using UnityEngine;

public class NetworkingPowerUpTrash : MonoBehaviour
{
    public static NetworkingPowerUpTrash instance;
    [HideInInspector] public SpriteRenderer[] spriteRends;
    [HideInInspector] public float[] spriteTargetAlphas;
    public float distanceToCurveStart;
    public AnimationCurve alphaCurve;

    public static void SetTrashEnabled(bool enabled)
    {
        if (instance)
        {
            instance.gameObject.SetActive(enabled);
            instance.normAlpha = 0;
        }
    }

    /// <summary>
    /// Always false, so releasing a held power-up never counts as trashed.
    /// </summary>
    public static bool trashed
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Write-only. It scales each sprite's alpha by its own original alpha, so an original .8 at
    /// value .5 becomes .4.
    /// </summary>
    float normAlpha
    {
        set
        {
            for (int i = 0; i < spriteRends.Length; i++)
                spriteRends[i].SetAlpha(spriteTargetAlphas[i] * value);
        }
    }

    void Start()
    {
        // Registers only in Start, so SetTrashEnabled calls made before then do nothing.
        instance = this;
        spriteRends = GetComponentsInChildren<SpriteRenderer>();
        spriteTargetAlphas = new float[spriteRends.Length];
        for (int i = 0; i < spriteRends.Length; i++)
            spriteTargetAlphas[i] = spriteRends[i].color.a;

        SetTrashEnabled(false);
    }

    void Update()
    {
        // Negative when the mouse is above the point one y-scale below this object, which gives
        // full alpha.
        float dist = transform.position.y - transform.localScale.y - UnitControl.mousePos.y;
        if (dist < 0)
            normAlpha = 1;
        else
            normAlpha = .5f;

    }
}
