/*
 * Cycles the jukebox through `songs` in order. It starts with the first, and when a clip's length
 * has passed it plays a click and moves on after 2 seconds. Clicking the jukebox cancels the
 * pending timer and skips ahead the same way. NextSong, NextSongWithWait and OnNextSong start one
 * another in a loop that passes through `songIndex`.
 */
using System.Collections;
using UnityEngine;

public class JukeBox : MonoBehaviour
{
    public AudioClip[] songs;
    AudioSource AS;
    int songIndex;
    float distance;
    Ray ray;
    public AudioClip dinerSongChange;
    public AudioSource jukeboxClick;
    void Start()
    {
        AS = GetComponent<AudioSource>();
        // `songs` must have at least one clip; playback starts at index 0, matching `songIndex`'s
        // default.
        AS.clip = songs[0];
        AS.Play();
        StartCoroutine(NextSong());
    }

    IEnumerator NextSong()
    {
        // Waits the full length of the current clip before moving on.
        yield return new WaitForSeconds(AS.clip.length);
        StartCoroutine(NextSongWithWait());
    }

    private void Update()
    {
        ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out RaycastHit raycastHit))
        {
            if (raycastHit.collider.gameObject == this.gameObject)
            {
                if (Input.GetButtonDown("Fire1"))
                {
                    // Stopping every coroutine cancels the NextSong timer, so a click does not
                    // also trigger the automatic advance later.
                    StopAllCoroutines();
                    AS.Stop();
                    StartCoroutine(NextSongWithWait());
                }
            }
        }
    }

    IEnumerator NextSongWithWait()
    {
        // The click sound plays first, then there are 2 seconds of silence before the next song.
        jukeboxClick.PlayOneShot(dinerSongChange);
        yield return new WaitForSeconds(2f);
        OnNextSong();
    }

    void OnNextSong()
    {
        // The index wraps at the end. With 3 songs, index 2 goes back to 0; otherwise it moves up
        // by one.
        if (songIndex == songs.Length - 1)
        {
            print("playing first song");
            songIndex = 0;
            AS.clip = songs[songIndex];
            AS.Play();
            StartCoroutine(NextSong());
        }
        else
        {
            print("playing next song");
            songIndex++;
            AS.clip = songs[songIndex];
            AS.Play();
            StartCoroutine(NextSong());
        }
    }
}
