/*
 * Plays a sound and fires an Animator trigger to show or hide the locked-hill panel, and spawns
 * the purchase panel prefab from Resources on button click.
 */
using UnityEngine;

public class HillJumpInfoLocked : MonoBehaviour {

    private Animator animator;

    void Start()
    {
        animator = GetComponent<Animator>();
    }

    public void ShowLockedHillInfo()
    {
        FindObjectOfType<AudioController>().Play("button_and_swipe");
        animator.SetTrigger("ShowLockedHillPanel");
    }
    
    public void HideLockedHillInfo()
    {
        FindObjectOfType<AudioController>().Play("snd_button");
        animator.SetTrigger("HideLockedHillPanel");
    }


    public void OnButtonClick()
    {
        Instantiate(Resources.Load("UI/IAPpanel"));
    }

}
