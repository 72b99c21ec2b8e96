/*
 * At start, an aspect of 0.49 or less (1080×2400 ≈ 0.45) enables the forced camera ratio and
 * width-matched canvas scaling.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResolutionManager : MonoBehaviour
{
    public LetterboxCamera.ForceCameraRatio forceCamera;
    public CanvasScaler canvasScaler;


    void Start()
    {
        if (Camera.main.aspect <= 0.49f)
        {
            forceCamera.enabled = true;
            canvasScaler.matchWidthOrHeight = 0f;
        }
        Camera.main.ResetAspect();
    }




}
