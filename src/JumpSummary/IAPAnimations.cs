/*
 * Routes a shop tab button to Animator triggers, choosing by the button's label as read at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPAnimations : MonoBehaviour
{
    Animator anim;

    Button button;
    string buttonName;

    // Start is called before the first frame update
    void Start()
    {
        anim = gameObject.GetComponentInParent<Animator>();
        button = GetComponent<Button>();
        buttonName = GetComponentInChildren<Text>().text;

        button.onClick.AddListener(OnButtonClick);
    }

    private void OnButtonClick()
    {
        // Coins fires only while layer 0 is neither in InitialState nor CoinIdle and layer 1 is
        // not transitioning. The other two triggers are reset so only this one stays pending.
        if (buttonName == "MONETY")
        {
            if (!(anim.GetCurrentAnimatorStateInfo(0).IsName("InitialState")) && !(anim.GetCurrentAnimatorStateInfo(0).IsName("CoinIdle")) && !anim.IsInTransition(1))
            {
                anim.SetTrigger("Coins");
                anim.ResetTrigger("SP");
                anim.ResetTrigger("VIP");
            }
        }
        // SP fires while layer 1 is not in SPIdle and layer 0 is not transitioning. Any other
        // label does nothing.
        if (buttonName == "PUNKTY U.")
        {
            if (!(anim.GetCurrentAnimatorStateInfo(1).IsName("SPIdle")) && !anim.IsInTransition(0))
            {
                anim.SetTrigger("SP");
                anim.ResetTrigger("Coins");
                anim.ResetTrigger("VIP");
            }
        }
    }
}
