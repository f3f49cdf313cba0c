/*
 * Holds no state or logic; the scene controller only finds it by object name.
 */
using UnityEngine;

public class PickCharacterController : MonoBehaviour {

	// Use this for initialization
	void Start () {
        DefineConnections();
	}
	
	void Update () {

	}



    private void DefineConnections()
    {
        
    }
}
