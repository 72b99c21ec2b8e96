/*
 * Defines a Unity component class with no members, so it adds no behavior of its own.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class WindowTrigger : MonoBehaviour
{

}
