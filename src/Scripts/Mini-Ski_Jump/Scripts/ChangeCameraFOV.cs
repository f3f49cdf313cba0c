/*
 * Once SetIncreaseCameraAnimation is called, each frame widens the main camera's field of view by
 * changeFOVSpeed degrees per second until it reaches onFlyCameraFOV, then stops.
 */
using UnityEngine;

public class ChangeCameraFOV : MonoBehaviour
{
    protected bool playIncreaseCameraAnimation = false;
    private float changeFOVSpeed = 10;
    protected float initialCameraFOV = 35;
    protected float onFlyCameraFOV = 70;

    private void Update()
    {
        if (playIncreaseCameraAnimation)
        {
            PlayIncreaseCameraAnimation();
        }
    }
    protected void PlayIncreaseCameraAnimation()
    {
        Camera.main.fieldOfView += changeFOVSpeed * Time.deltaTime;
        // Clamping stops overshoot: from 69.9 with a 0.02 s frame the value would reach 70.1, so
        // it is pinned at 70 and the flag cleared.
        if (Camera.main.fieldOfView >= onFlyCameraFOV)
        {
            Camera.main.fieldOfView = onFlyCameraFOV;
            playIncreaseCameraAnimation = false;
        }
    }

    public void SetIncreaseCameraAnimation()
    {
        playIncreaseCameraAnimation = true;
    }
}
