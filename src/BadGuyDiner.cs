using UnityEngine;
using UnityEngine.AI;
using Yarn.Unity;

/// <summary>
/// The stranger in the diner. A click on his collider within reach starts his conversation; after
/// the player's meal he gets up and walks to the washroom.
/// </summary>
[RequireComponent(typeof(BoxCollider), typeof(NavMeshAgent))]
[RequireComponent(typeof(Animator))]
public class BadGuyDiner : MonoBehaviour
{
    public string dialogueNode = "Stranger";
    public LayerMask layerMask = ~0;
    public bool conversing;
    public bool wentToWashroom;

    public Transform washroomWaypoint;
    public AudioSource creepyAS;
    public AudioSource footstepsAS;

    NavMeshAgent navMeshAgent;
    Animator animator;
    bool walking;

    void Start()
    {
        navMeshAgent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
        //SIT: 1
        //WALK: 0
        animator.SetInteger("State", 1);
    }

    void Update()
    {
        if (walking && Vector3.Distance(transform.position, washroomWaypoint.position) <= 0.5f)
        {
            walking = false;
            wentToWashroom = true;
            footstepsAS.Stop();
            animator.SetInteger("State", 2);
        }

        if (!conversing && !GameManager.instance.isConversing && GameManager.instance.inputHandler.mouseLeftClickDown
            && Physics.Raycast(Camera.main.ScreenPointToRay(GameManager.instance.inputHandler.mousePosition), out RaycastHit hit, 20f, layerMask)
            && hit.distance < 1.5f && hit.collider.gameObject == gameObject)
        {
            conversing = true;
            GameManager.instance.phone.ClosePhone();
            GameManager.instance.firstPersonController.enabled = false;
            GameManager.instance.ShowCursor();
            GameManager.instance.isConversing = true;
            GameManager.instance.uIManager.controlsText.text = "";
            GameManager.instance.uIManager.StartDialogue(dialogueNode);
        }
    }

    /// <summary>
    /// Leaves his seat for the washroom. His collider goes off so he can't be talked to on the way.
    /// </summary>
    public void GetUp()
    {
        GetComponent<BoxCollider>().enabled = false;
        animator.SetInteger("State", 0);
        animator.applyRootMotion = false;
        navMeshAgent.SetDestination(washroomWaypoint.position);
        footstepsAS.Play();
        walking = true;
    }

    [YarnCommand("ExitConversationBG")]
    public void ExitConversation()
    {
        conversing = false;
        GameManager.instance.firstPersonController.enabled = true;
        GameManager.instance.HideCursor();
        GameManager.instance.isConversing = false;
        GameManager.instance.uIManager.EndDialogue();
    }

    /// <summary>
    /// He keeps staring after the talk: a sting, and the player's thought a moment later.
    /// </summary>
    [YarnCommand("HeStared")]
    public void HeStared()
    {
        creepyAS.Play();
        GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "HeStared"), 4f, 2f);
    }
}
