/*
 * Bends the left ski relative to the jumper's tilt while it flies, by adjusting the Spine bone
 * named leftFootName after each animation update. startSkisRotaion adds UpdateFootsRotation to
 * SkeletonAnimation.UpdateLocal and stopSkisRotation removes it. Each call adds or removes one
 * handler, so starting twice runs the adjustment twice per frame. Update keeps the cached jumper
 * rotation current for the hook.
 */
using System.Runtime.CompilerServices;
using Spine;
using Spine.Unity;
using UnityEngine;

public class SkisRotationController : MonoBehaviour
{
    
    protected JumperController _jumperController;
    protected SkeletonAnimation _skeletonAnimation;
    [SpineBone]
    [SerializeField]
    protected string leftFootName;
    protected Vector3 _jumperRotation;

    private Bone _leftFoot;
    private Bone _rightFoot;

    private float leftFootRotation;
    private float rotationRatio = 1f;
    
	// Use this for initialization
	void Start () 
	{
	    _jumperController = GetComponent<JumperController>();
	    _skeletonAnimation = GetComponent<SkeletonAnimation>();
	    _jumperRotation = _jumperController.transform.rotation.eulerAngles;

        _leftFoot = _skeletonAnimation.skeleton.FindBone(leftFootName);
        leftFootRotation = _leftFoot.rotation;
	}

    private void Update()
    {
        _jumperRotation = _jumperController.transform.rotation.eulerAngles;
    }

    private void UpdateFootsRotation(ISkeletonAnimation animated)
    {
        if (!_jumperController.IsFlying())
        {
            return;
        }
        
        
        UpdateLeftFoot();
        // The bone was changed after the skeleton computed its world transforms, so they are
        // recomputed for the change to show this frame.
        _skeletonAnimation.skeleton.UpdateWorldTransform();
    }

    private void UpdateLeftFoot()
    {

        var currentLocalRotation = _leftFoot.WorldToLocalRotation(_leftFoot.rotation);
        // The target is 15° below the current angle minus the jumper's signed tilt, limited to 30°
        // below and 20° above the current angle. For example, current 0 with jumper z 10 gives
        // -25, and with jumper z 340 (-20) gives 5. The stored rotation then moves 2 * deltaTime
        // of the way toward the target, about 3.3% per frame at 60 fps.
        var newRotationRaw = -15f + currentLocalRotation - rotaionClamped();
        var newRotation = Mathf.Clamp(newRotationRaw, currentLocalRotation -30f, currentLocalRotation + 20f);

        leftFootRotation = Mathf.Lerp(leftFootRotation, newRotation, Time.deltaTime * 2);
        _leftFoot.rotation = leftFootRotation;
    }

    private float rotaionClamped()
    {
        // Maps the 0–360 Euler angle to a signed angle when rotationRatio is 1: 30 stays 30 and
        // 350 becomes -10.
        if (_jumperRotation.z < 180)
        {
            return _jumperRotation.z * rotationRatio;
        }

        return rotationRatio * _jumperRotation.z - 360;
        
    }

    public void stopSkisRotation()
    {
         _skeletonAnimation.UpdateLocal -= UpdateFootsRotation;
    }

    public void startSkisRotaion()
    {
        _skeletonAnimation.UpdateLocal += UpdateFootsRotation;
    }
}
