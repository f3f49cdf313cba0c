/*
 * Handles the hot-seat menu button and ignores clicks unless this object's Animator is in the
 * Idle2 state on layer 0; an accepted click plays the button sound, slides the main overlay out,
 * then initializes, shows and fades in the hot-seat canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class RivalryController : MonoBehaviour {
		private GameObject UI_HotSeat;
		
        private Animator anim;

		// Use this for initialization
		void Start () {
			UI_HotSeat = GameObject.Find("UI_HotSeat");

			anim = GameObject.Find("UI_Canvas_Overlay").GetComponent<Animator>();
		}
		
		public void onClickHotSeat(){
			if (!GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle2")){
				return;
			}
			Object.FindObjectOfType<AudioController>().Play("snd_button", null, true, false);
			
			anim.SetTrigger("MainMenuOverlaySlideOut");
			
			UI_HotSeat.GetComponent<HotSeatController>().init();		
			UI_HotSeat.GetComponent<Canvas>().enabled = true;	
			UI_HotSeat.GetComponent<Animator>().SetTrigger("FadeIn");
		}
		
		public void endAnimation(){
			GetComponent<Canvas>().enabled = false;
		}
}
