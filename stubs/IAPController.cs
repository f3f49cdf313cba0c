// Stand-in for in-app billing (not rebuilt): every purchase answers unpaid and grants nothing.
using UnityEngine;

public class IAPController : MonoBehaviour
{
    public void BuyProduct(string productId) { Debug.Log("IAP: " + productId + " not paid, nothing granted"); }
}
