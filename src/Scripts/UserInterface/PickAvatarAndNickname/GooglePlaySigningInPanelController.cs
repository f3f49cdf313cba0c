using UnityEngine;


public class GooglePlaySigningInPanelController : MonoBehaviour
{
	void Start () {
		
	}

	void Update () {
		
	}

    //Wywoływane ze zdarzenia w animacji 
    public void DestroySigningInPanel()
    {
        // Removes the whole panel object when its animation calls this.
        Destroy(gameObject);
    }
}
