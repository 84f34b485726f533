/*
 * Publishes three parameterless events through a static instance, so callers can raise Dialogue1–3
 * without knowing who listens. Awake overwrites the instance each time it runs.
 */
using UnityEngine;

public class DialogueManager : MonoBehaviour
{
    public static DialogueManager instance;

    private void Awake()
    {
        instance = this;
    }



    public event System.Action onDialogue1;
    public event System.Action onDialogue2;
    public event System.Action onDialogue3;

    public void Dialogue1()
    {
        onDialogue1?.Invoke();
    }

    public void Dialogue2()
    {
        onDialogue2?.Invoke();
    }
    public void Dialogue3()
    {
        onDialogue3?.Invoke();
    }



}
