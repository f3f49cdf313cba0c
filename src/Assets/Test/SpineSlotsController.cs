/*
 * Test driver that endlessly cycles the SpineAttachmentController on the same object. Every half
 * second it switches helmet, torso, then foot between skin ids 1 and 2, so one full cycle takes
 * three seconds. Awake fetches the controller before the Start coroutine first uses it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpineSlotsController : MonoBehaviour
{
    SpineAttachmentController attachmentsController;

    void Awake()
    {
        attachmentsController = GetComponent<SpineAttachmentController>();
    }

    /// <summary>
    /// Unity runs an IEnumerator Start as a coroutine, so this loop runs until the component stops.
    /// </summary>
    IEnumerator Start()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            attachmentsController.SetAttachment(1, SkinParts.Helmet);

            yield return new WaitForSeconds(0.5f);
            attachmentsController.SetAttachment(2, SkinParts.Helmet);

            yield return new WaitForSeconds(0.5f);
            attachmentsController.SetAttachment(1, SkinParts.Torso);

            yield return new WaitForSeconds(0.5f);
            attachmentsController.SetAttachment(2, SkinParts.Torso);

            yield return new WaitForSeconds(0.5f);
            attachmentsController.SetAttachment(1, SkinParts.Foot);

            yield return new WaitForSeconds(0.5f);
            attachmentsController.SetAttachment(2, SkinParts.Foot);
        }
    }
}
