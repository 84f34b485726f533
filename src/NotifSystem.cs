using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The phone's message threads. A new notification shows the thread's next hidden message and a
/// pending badge until the phone is opened.
/// </summary>
public class NotifSystem : MonoBehaviour
{
    [System.Serializable]
    public class Thread
    {
        public string contact;
        public GameObject[] messages;
    }

    public List<Thread> list = new List<Thread>();

    /// <summary>
    /// The thread that holds Kayla's messages.
    /// </summary>
    public int kaylaThread;

    public GameObject badge;
    public AudioSource notifAS;
    public AudioClip notifClip;

    public int pending;

    void Start()
    {
        badge.SetActive(pending > 0);
    }

    /// <summary>
    /// Shows the next hidden message of the thread. A null sound plays the usual notification.
    /// </summary>
    public void CreateNotif(int thread, AudioClip sound)
    {
        foreach (GameObject message in list[thread].messages)
        {
            if (!message.activeSelf)
            {
                message.SetActive(true);
                break;
            }
        }
        Notify(sound);
    }

    public void CreateNotifKayla(int message)
    {
        list[kaylaThread].messages[message].SetActive(true);
        Notify(null);
    }

    void Notify(AudioClip sound)
    {
        pending++;
        badge.SetActive(true);
        notifAS.clip = sound != null ? sound : notifClip;
        notifAS.Play();
    }

    public void OpenPhone()
    {
        pending = 0;
        badge.SetActive(false);
    }
}
