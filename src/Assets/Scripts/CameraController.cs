/*
 * Keeps the view on the jumper and widens the field of view on demand. Start targets the scene's
 * JumperController. LateUpdate copies the target's x and y each frame and keeps the camera's own
 * z. SetIncreaseCameraAnimation raises the flag that Update uses to grow Camera.main's field of
 * view toward onFlyCameraFOV. resetCameraFOV restores the initial value and clears the flag.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
    public float interpVelocity;
    public float minDistance;
    public float followDistance;

    
    public GameObject target;
    public Vector3 offset;
    Vector3 targetPos;

    JumperController jumperController;

    protected bool playIncreaseCameraAnimation;
    private float changeFOVSpeed = 1f;
    protected float initialCameraFOV = 35;
    protected float onFlyCameraFOV = 70;

    void Start() {
        targetPos = transform.position;
        jumperController = FindObjectOfType<JumperController>();
        target = jumperController.gameObject;
    }

    void Update() {
        if (playIncreaseCameraAnimation) {
            PlayIncreaseCameraAnimation();
        }
    }

    void LateUpdate() {
        if (target) {
            Vector3 posNoZ = transform.position;
            posNoZ.z = target.transform.position.z;

            Vector3 targetDirection = (target.transform.position - posNoZ);

            interpVelocity = targetDirection.magnitude * 10f;

            targetPos = target.transform.position;
            targetPos.z = transform.position.z;

            // A Lerp factor of 1 returns targetPos outright, so the camera snaps to the jumper
            // instead of easing.
            transform.position = Vector3.Lerp(transform.position, targetPos, 1f);
        }
    }

    protected void PlayIncreaseCameraAnimation() {

        float distanceToTarget = Mathf.Abs(Camera.main.fieldOfView - onFlyCameraFOV);

        // Each step adds the remaining gap times twice the frame time: from 35 toward 70 at 0.02 s
        // per frame it adds 35 × 0.02 × 2 = 1.4.
        Camera.main.fieldOfView = Camera.main.fieldOfView + (distanceToTarget * Time.deltaTime * 2);

        if (Camera.main.fieldOfView >= onFlyCameraFOV) {
            Camera.main.fieldOfView = onFlyCameraFOV;
            playIncreaseCameraAnimation = false;
        }
    }

    public void SetIncreaseCameraAnimation() {
        playIncreaseCameraAnimation = true;
    }

    public void resetCameraFOV() {
        Camera.main.fieldOfView = initialCameraFOV;
        playIncreaseCameraAnimation = false;
    }
}
