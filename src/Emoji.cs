using UnityEngine;

/// <summary>The chat's emoji panel.</summary>
public class Emoji : MonoBehaviour
{
}
