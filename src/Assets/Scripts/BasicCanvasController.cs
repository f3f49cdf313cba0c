/*
 * Fades a CanvasGroup between minAlpha and maxAlpha over time. Show activates the object and
 * starts a fade-in, and Hide starts a fade-out. Update advances whichever fade is pending each
 * frame, and a finished fade-out deactivates the object.
 */
using UnityEngine;

public class BasicCanvasController : MonoBehaviour 
{
	public float minAlpha;
	public float maxAlpha = 1;
	public float alphaSpeedFadeIn = 2;					//alpha per second when fading in
	public float alphaSpeedFadeOut = 2;					//alpha per second when fading out

	/* Local Components */
	private CanvasGroup canvasGroup;

	private bool fadeInAnimation = false;
	private bool fadeOutAnimation = false;

	public void Start()
	{
		canvasGroup = gameObject.GetComponent<CanvasGroup>();

		canvasGroup.alpha = minAlpha;
	}

	public void Show()
	{
        gameObject.SetActive(true);
		fadeOutAnimation = false;
		fadeInAnimation = true;
	}

	public void Hide()
	{	
		fadeOutAnimation = true;
	}

	void Update () 
	{

		// Fade-out is checked first, so Hide during a fade-in takes over at once.
		if (fadeOutAnimation) {
			fadeOut();
		} else if (fadeInAnimation) {
			fadeIn();
		}
	}

	private void fadeIn()
	{
		// Example: at 2 alpha per second and 60 frames per second, each frame adds about 0.033.
		canvasGroup.alpha = Mathf.Min(this.maxAlpha, canvasGroup.alpha + alphaSpeedFadeIn * Time.deltaTime);

		if (canvasGroup.alpha >= this.maxAlpha)
		{
			fadeInAnimation = false;
		}
	}

	private void fadeOut()
	{
		canvasGroup.alpha = Mathf.Max(minAlpha, canvasGroup.alpha - alphaSpeedFadeOut * Time.deltaTime);

		if (canvasGroup.alpha <= minAlpha)
		{
			fadeOutAnimation = false;
			gameObject.SetActive (false);
		}
	}
}
