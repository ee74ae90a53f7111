/*
 * Declares a UI Button subtype that adds no members or behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoldierUIUpgrader : Button
{
}
