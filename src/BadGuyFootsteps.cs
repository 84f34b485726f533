/*
 * Plays a random grass footstep clip through this object's AudioSource every 0.5 to 1.5 seconds
 * until stopped, with playingFootsteps keeping repeat start calls from adding loops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BadGuyFootsteps : MonoBehaviour
{
    AudioSource audioSource; 
    public AudioClip[] grassFootsteps;
    public bool playingFootsteps;

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void StartFootsteps()
    {
        if (playingFootsteps) { return; }
        StartCoroutine(_Footsteps());
        playingFootsteps = true;
    }
    public IEnumerator _Footsteps()
    {

        float randomTime = UnityEngine.Random.Range(0.5f, 1.5f);
        yield return new WaitForSeconds(randomTime);
        int stepType = Random.Range(0, grassFootsteps.Length);
        audioSource.clip = grassFootsteps[stepType];
        audioSource.Play();
        // Each pass schedules the next as a new coroutine, so StopAllCoroutines ends the chain.
        StartCoroutine(_Footsteps());
    }
    public void StopFootsteps()
    {
        StopAllCoroutines();
        playingFootsteps = false;
    }
}
