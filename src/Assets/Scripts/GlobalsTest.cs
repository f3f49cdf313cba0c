/*
 * On start, looks up the scene's Globals component into a local variable.
 */
using UnityEngine;


public class GlobalsTest : MonoBehaviour
{
	private void Start()
	{
		Globals globals = FindObjectOfType<Globals>();
	}
}
