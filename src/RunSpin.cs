using System.Collections;
using UnityEngine;

/// <summary>Turns the spin wheel and grants its reward.</summary>
public class RunSpin : MonoBehaviour
{
    public IEnumerator GetReward(bool isAd)
    {
        yield return null;
    }
}
