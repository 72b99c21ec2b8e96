using UnityEngine;

/// <summary>A player's turn clock ring.</summary>
public class CircleTimer : MonoBehaviour
{
    public void ResetTimer()
    {
    }
}
