/*
 * Loops through radioClips in order on one AudioSource. Stop only mutes the source and sets
 * isStopped, so the muted clip keeps playing, but Update does not move on when it ends; Play
 * restores the starting volume and resumes. audioSourceRadioMute plays on both Stop and Play, and
 * the renderer swaps materials when affectRadioRend is set.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Radio : MonoBehaviour
{
    public AudioClip[] radioClips;
    public AudioSource audioSource;
    public AudioSource audioSourceRadioMute;
    public int currentClip;
    private int maxClips;
    private float volumeAtStart;
    public Renderer renderer;
    public Material radioMaterialOn;
    public Material radioMaterialOff;
    public bool affectRadioRend;
    [HideInInspector]
    public bool isStopped = true;
    public bool turnOnTheButtonSoundLater;
    public AudioSource buttonSoundAS;

    void Start()
    {
        // The button sound source stays disabled for the first second of the scene.
        if(turnOnTheButtonSoundLater)
        {
            buttonSoundAS.enabled = false;
            StartCoroutine(TurnOnTheButtonSoundWait());
        }
        // radioClips needs at least one entry. maxClips is the last index, so with four clips
        // playback goes 0, 1, 2, 3 and back to 0.
        maxClips = radioClips.Length - 1;
        currentClip = 0;
        audioSource.clip = radioClips[currentClip];
        volumeAtStart = audioSource.volume;
        isStopped = true;
        // The radio plays at once except in the scenes named Watchtower and Trail End, where it
        // starts muted and stopped without the mute sound.
        if(SceneManager.GetActiveScene().name != "Watchtower" && SceneManager.GetActiveScene().name != "Trail End")
        {
            Play();
        }
        else
        {
            audioSource.volume = 0f;
            StopAtStart();
        }
    }
    private IEnumerator TurnOnTheButtonSoundWait()
    {
        yield return new WaitForSeconds(1f);
        buttonSoundAS.enabled = true;
    }

    void Update()
    {
        if (!audioSource.isPlaying && !isStopped)
        {
            if (currentClip == maxClips)
            {
                currentClip = 0;
            }
            else
            {
                currentClip++;
            }
            audioSource.clip = radioClips[currentClip];
            audioSource.Play();
        }
    }

    public void Stop()
    {
        Debug.Log("Stop");
        audioSource.volume = 0f;
        isStopped = true;
        audioSourceRadioMute.Play();
        if (affectRadioRend == true)
        {
            renderer.material = radioMaterialOn;
        }
    }
    public void StopAtStart()
    {
        Debug.Log("StopAtStart");
        audioSource.volume = 0f;
        isStopped = true;
        if (affectRadioRend == true)
        {
            renderer.material = radioMaterialOn;
        }
    }
    public void Play()
    {
        Debug.Log("Play");
        audioSource.volume = volumeAtStart;
        // A clip not yet started plays now, so Update does not take it for ended and skip it.
        if (!audioSource.isPlaying)
        {
            audioSource.Play();
        }
        isStopped = false;
        audioSourceRadioMute.Play();
        if (affectRadioRend == true)
        {
            renderer.material = radioMaterialOff;
        }
    }
    /// <summary>
    /// Jumps straight to clip index 2 and restarts it, so radioClips needs at least three clips.
    /// </summary>
    public void PlaySeq3()
    {
        Debug.Log("PlaySeq3");
        currentClip = 2;
        audioSource.clip = radioClips[currentClip];
        audioSource.volume = volumeAtStart;
        audioSource.Play();
        isStopped = false;
        audioSourceRadioMute.Play();
        if (affectRadioRend == true)
        {
            renderer.material = radioMaterialOff;
        }
    }
}
