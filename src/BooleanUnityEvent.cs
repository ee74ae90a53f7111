/*
 * A serializable UnityEvent with one bool argument, so Inspector listeners can receive it.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class BooleanUnityEvent : UnityEvent<bool> 
{

}
