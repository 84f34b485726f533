/*
 * Keeps a cultist turning toward the first-person controller while facePlayer is set, and puts
 * only the leader into animator State 1 at Start.
 */
using UnityEngine;
using UnityEngine.AI;

public class CultistCampSeq8 : MonoBehaviour
{
    public Animator animator;
    public bool facePlayer;
    public UnityEngine.Animations.Rigging.Rig Head;
    public bool isLeader;
    public AudioSource gaspAS;

    public NavMeshAgent navMesh;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        if(isLeader)
        {
            animator.SetInteger("State", 1);
        }

        navMesh = GetComponent<NavMeshAgent>();
    }

    // Update is called once per frame
    void Update()
    {
        if(facePlayer)
        {
            FaceTarget(GameManager.instance.firstPersonController.transform.position);
        }
    }

    void FaceTarget(Vector3 destination)
    {
        Vector3 lookPos = destination - transform.position;
        lookPos.y = 0;
        Quaternion rotation = Quaternion.LookRotation(lookPos);
        // A Slerp factor of 7 × deltaTime eases rather than snaps: at 60 fps it is about 0.12, so
        // roughly 12% of the remaining angle is closed each frame.
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 7f * Time.deltaTime);
    }
}
