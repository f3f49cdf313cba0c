/*
 * Passes each 2D trigger entry here to the nearest JumperController, which decides whether the
 * contact ends the jump.
 */
using UnityEngine;

public class JumperGroundTrigger : MonoBehaviour
{
    JumperController jumperController;

    void Start()
    {
        jumperController = GetComponentInParent<JumperController>();
    }

    void OnTriggerEnter2D(Collider2D collider){
        jumperController.OnGroundColliderEnter(collider);
    }

    void OnTriggerLeave2D(Collider2D collider){

    }
}
