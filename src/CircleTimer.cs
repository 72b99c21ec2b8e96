using UnityEngine;
using UnityEngine.UI;

/// <summary>A player's turn clock ring: full at the turn's start, empty when the turn's time is up.</summary>
public class CircleTimer : MonoBehaviour
{
    private float startTime;

    public void ResetTimer()
    {
        startTime = Time.time;
        GetComponent<Image>().fillAmount = 1;
    }

    void Update()
    {
        GetComponent<Image>().fillAmount = 1 - Mathf.Clamp01((Time.time - startTime) / Constants.turnDuration);
    }
}
