using System.Collections;
using UnityEngine;

/// <summary>Counts the scratch passes over a card.</summary>
public class DynamicAnimation : MonoBehaviour
{
    public int Counter;

    public IEnumerator StepByStep()
    {
        yield return null;
    }
}
