/*
 * Provides Yarn commands that each play one AudioSource after a short fixed delay: 0.75, 0.2,
 * 0.05, 0.5, 1.5 or 0.1 seconds. Each command only starts a coroutine and returns, so the dialogue
 * runs on while the wait runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Yarn.Unity;

public class dialogueSFX : MonoBehaviour
{
    public AudioSource radioOutOfServiceAS;
    public AudioSource whatWereYouDoingAS;
    public AudioSource subtleTensionAS;
    public AudioSource scaryViolin;
    public AudioSource eerieStrings;
    public AudioSource lowAndDeep;

    void Start()
    {
        
    }


    void Update()
    {
        
    }

    [YarnCommand("RadioOutOfService")]
    public void RadioOutOfService()
    {
        StartCoroutine(_RadioOutOfService());
    }

    IEnumerator _RadioOutOfService()
    {
        yield return new WaitForSeconds(0.75f);
        radioOutOfServiceAS.Play();
    }

    [YarnCommand("WhatWereYouDoing")]
    public void WhatWereYouDoing()
    {
        StartCoroutine(_WhatWereYouDoing());
    }

    IEnumerator _WhatWereYouDoing()
    {
        yield return new WaitForSeconds(0.2f);
        whatWereYouDoingAS.Play();
    }

    [YarnCommand("SubtleTension")]
    public void SubtleTension()
    {
        StartCoroutine(_SubtleTension());
    }

    IEnumerator _SubtleTension()
    {
        yield return new WaitForSeconds(0.05f);
        subtleTensionAS.Play();
    }

    [YarnCommand("ScaryViolin")]
    public void ScaryViolin()
    {
        StartCoroutine(_ScaryViolin());
    }
    IEnumerator _ScaryViolin()
    {
        yield return new WaitForSeconds(0.5f);
        scaryViolin.Play();
    }

    [YarnCommand("EerieStrings")]
    public void EerieStrings()
    {
        StartCoroutine (_EerieStrings());
    }

    IEnumerator _EerieStrings()
    {
        yield return new WaitForSeconds(1.5f);
        eerieStrings.Play();
    }

    [YarnCommand("LowAndDeep")]
    public void LowAndDeep()
    {
        StartCoroutine(_LowAndDeep());
    }

    IEnumerator _LowAndDeep()
    {
        yield return new WaitForSeconds(0.1f);
        lowAndDeep.Play();
    }
}
