/*
 * On Start, runs a coroutine that waits one frame and then calls StopCoroutine on a fresh
 * MyCoroutine enumerator.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GenerateBotDataTest : MonoBehaviour
{

    void Start()
    {
        
        StartCoroutine (MyCoroutine());
    }


    IEnumerator MyCoroutine() {

        yield return 0;
        StopCoroutine(MyCoroutine());
    }

}
