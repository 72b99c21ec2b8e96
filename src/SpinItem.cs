using UnityEngine;

/// <summary>A slot of the spin wheel; SpinWindow deals each one an id.</summary>
public class SpinItem : MonoBehaviour
{
    public int spinId;
}
