/*
 * Shows the jumper's onInroadSpeed in a child Text named SpeedValue. A coroutine refreshes it
 * every 0.1 s for the object's lifetime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CurrentCharacterSpeedController : MonoBehaviour {
    private JumperController jumperController;
    private Text speedValue;
    private string speedOffset = " km/h";
    private string formatType = "N1";
    private float mpsToKmph = 3.6f;

    void Awake() {
        jumperController = FindObjectOfType<JumperController>();

        Transform speedValueTransform = transform.Find("SpeedValue");
        speedValue = speedValueTransform.gameObject.GetComponent<Text>();
    }

    IEnumerator Start() {
        while (true) {
            // Converts m/s to km/h with one decimal, e.g. 25 m/s × 3.6 gives "90.0 km/h".
            speedValue.text = ((jumperController.onInroadSpeed * mpsToKmph).ToString(formatType) + speedOffset);
            yield return new WaitForSeconds(0.1f);
        }
    }
}
