/*
 * Sets the main camera's orthographic size once at start so an 800x1280 layout fits, showing the
 * full height on wider screens and a constant width on narrower ones.
 */
using UnityEngine;

public class ResizeCamera : MonoBehaviour
{

    void Start()
    {
        float targetWidth = 800;
        float targetHeight = 1280;
        float pixelsPerUnit = 72f;

        float targetAspect = targetWidth / targetHeight;
        float deviceWidth = Screen.width;
        float deviceHeight = Screen.height;
        float deviceAspect = deviceWidth / deviceHeight;

        if(deviceAspect >= targetAspect)
        {
            Camera.main.orthographicSize = targetHeight / 4f / pixelsPerUnit;
        }
        else
        {
            // For a 1080x2340 screen (aspect 0.4615), the ratio 0.625/0.4615 ≈ 1.354 raises the
            // base size of 4.44 to about 6.02, so the visible width stays near 5.56 units.
            float constantWidthSize = targetAspect / deviceAspect;
            Camera.main.orthographicSize = targetHeight / 4f / pixelsPerUnit * constantWidthSize;
        }
    }
}
