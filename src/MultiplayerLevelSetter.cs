/*
 * Declares an empty component that also runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MultiplayerLevelSetter : MonoBehaviour {
}
