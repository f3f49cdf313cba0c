/*
 * Wraps a Spine SkeletonAnimation so body motions play on track 0 and emotion animations on track
 * 1, letting both run at once. The WithIdle variants play a one-shot animation, then loop a
 * follow-up animation once its duration has passed. Each track has one stored coroutine, which a
 * new request cancels.
 */
using Spine;
using Spine.Unity;
using System.Collections;
using UnityEngine;

public class JumperSpineAnimationsController : MonoBehaviour
{
    [SpineAnimation] public string sitIdle;
    [SpineAnimation] public string downHillAnimation;
    [SpineAnimation] public string jump;
    [SpineAnimation] public string fly_idle;
    [SpineAnimation] public string landfallTelemark;
    [SpineAnimation] public string landfallTelemarkWeak;
    [SpineAnimation] public string landfall;
    [SpineAnimation] public string landfallWeak;
    [SpineAnimation] public string happy;

    private SkeletonAnimation skeletonAnimation;

    private const int animationTrack = 0;
    private const int emotionTrack = 1;

    private Coroutine animationCoroutine;
    private Coroutine emotionCoroutine;

    private void Start()
    {
        skeletonAnimation = GetComponent<SkeletonAnimation>();
    }

    public void PlayAnimation(string animationName, bool loop = false)
    {
        skeletonAnimation.state.SetAnimation(animationTrack, animationName, loop);
    }

    public void PlayEmotion(string emotionName, bool loop = false)
    {
        skeletonAnimation.state.SetAnimation(emotionTrack, emotionName, loop);
    }

    /// <summary>
    /// Stopping the previous coroutine keeps an earlier pending idle switch from replacing the new
    /// animation when its timer ends. Direct PlayAnimation calls do not cancel it.
    /// </summary>
    public void PlayAnimationWithIdle(string animationName, string afterAnimation = "default")
    {
        if (animationCoroutine != null)
        {
            StopCoroutine(animationCoroutine);
        }

        animationCoroutine = StartCoroutine(PlayAnimationCorutine(animationName, afterAnimation, animationTrack));
    }

    private IEnumerator PlayAnimationCorutine(string animationName, string afterAnimation, int track)
    {
        var animation = skeletonAnimation.state.SetAnimation(track, animationName, false);

        // WaitForSeconds uses scaled time, so the switch is held back while Time.timeScale is 0.
        // With the "default" follow-up, "jump" is followed by a looping "jump_idle", so this path
        // expects a matching _idle animation in the skeleton.
        yield return new WaitForSeconds(animation.Animation.Duration);
        string afterAnimationName = string.Empty;
        if (afterAnimation == "default")
        {
            afterAnimationName = animationName + "_idle";
        }
        else
        {
            afterAnimationName = afterAnimation;
        }

        skeletonAnimation.state.SetAnimation(track, afterAnimationName, true);
    }

    public void PlayEmotionsWithIdle(string animationName, string afterAnimation = "default")
    {
        if (emotionCoroutine != null)
        {
            StopCoroutine(emotionCoroutine);
        }

        emotionCoroutine = StartCoroutine(PlayAnimationCorutine(animationName, afterAnimation, emotionTrack));
    }

    /// <summary>
    /// Only cancels pending idle switches on both tracks; animations already set keep playing.
    /// </summary>
    public void StopAllAnimations()
    {
        StopAllCoroutines();
    }
}
