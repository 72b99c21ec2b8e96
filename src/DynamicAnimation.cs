using System.Collections;
using UnityEngine;

/// <summary>Counts the scratch passes over a card; each pass wears the cover a step further.</summary>
public class DynamicAnimation : MonoBehaviour
{
    public int Counter;

    public IEnumerator StepByStep()
    {
        Counter++;
        yield return null;
    }
}
