/*
 * Empty component with no fields or behaviour.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class ElectricSettings : MonoBehaviour
{


}
