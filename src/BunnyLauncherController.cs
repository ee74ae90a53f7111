/*
 * Declares an empty component with no fields or behaviour of its own.
 */
using Game.AI;
using Game.Animal;
using UnityEngine;

public class BunnyLauncherController : MonoBehaviour
{
}
