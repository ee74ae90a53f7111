/*
 * Declares a component whose empty Update gives it no per-frame effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class LosingAdvice : MonoBehaviour
{
    void Update()
    {
    }
}
