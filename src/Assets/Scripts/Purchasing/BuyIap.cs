/*
 * Forwards a product name to the scene's IAPController for purchase, logging and doing nothing if
 * none exists.
 */
using UnityEngine;

public class BuyIap : MonoBehaviour 
{
	public void BuyIapRequest(string iapName)
	{
		IAPController iapController = FindObjectOfType<IAPController>();
		if(iapController == null)
		{
			Debug.Log("No IAP Controller");
			return;
		}
		Debug.Log(iapName);
		iapController.BuyProduct(iapName);
	}
}
