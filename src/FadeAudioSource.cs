/*
 * Coroutines that fade an AudioSource's volume linearly toward a target after an optional delay,
 * one step per frame; FadeToZeroAndReset then stops the source and restores its starting volume so
 * it plays at that level next time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class FadeAudioSource
{
    public static IEnumerator StartFade(AudioSource audioSource, float duration, float targetVolume, float delay = 0f)
    {
        yield return new WaitForSeconds(delay);

        float currentTime = 0;
        float start = audioSource.volume;
        // Lerp clamps its fraction at 1, so the last frame lands exactly on the target; a duration
        // of zero or less skips the loop.
        while (currentTime < duration)
        {
            currentTime += Time.deltaTime;
            audioSource.volume = Mathf.Lerp(start, targetVolume, currentTime / duration);
            yield return null;
        }
        yield break;
    }

    public static IEnumerator FadeToZeroAndReset(AudioSource audioSource, float duration, float delay = 0f)
    {
        yield return new WaitForSeconds(delay);

        float currentTime = 0;
        float start = audioSource.volume;
        float volumeAtStart = audioSource.volume;
        while (currentTime < duration)
        {
            currentTime += Time.deltaTime;
            audioSource.volume = Mathf.Lerp(start, 0, currentTime / duration);
            yield return null;
        }
        audioSource.Stop();
        audioSource.volume = volumeAtStart;
        yield break;
    }
}
