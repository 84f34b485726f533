/*
 * Chases the first-person player with the NavMeshAgent and calls the minigame's GameOver once it
 * comes within attackDistance. Hit only gives sound and animation feedback. Die makes the zombie
 * inert and removes it.
 */
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// A zombie of the computer's game: it walks at the player, flinches when hit, and dies. Reaching
/// the player ends the game.
/// </summary>
[RequireComponent(typeof(NavMeshAgent), typeof(Animator))]
public class Zombie : MonoBehaviour
{
    public AudioSource headshotAS;
    public AudioSource hitAS;
    public int shotsHit;
    public float attackDistance = 1.2f;
    public bool isDead;

    NavMeshAgent navMeshAgent;
    Animator animator;

    void Start()
    {
        navMeshAgent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        // After Die the zombie neither moves on nor can end the game.
        if (isDead)
        {
            return;
        }
        Transform player = MinigameManager.instance.firstPersonController.transform;
        // The destination is renewed every frame so the agent follows a moving player.
        navMeshAgent.SetDestination(player.position);
        if (Vector3.Distance(transform.position, player.position) < attackDistance)
        {
            MinigameManager.instance.GameOver();
        }
    }

    public void Hit()
    {
        hitAS.Play();
        animator.SetTrigger("Hit");
    }

    public void Die()
    {
        isDead = true;
        navMeshAgent.isStopped = true;
        animator.SetTrigger("Die");
        // Switching off the colliders on it and its children means physics no longer finds the
        // dying zombie.
        foreach (Collider c in GetComponentsInChildren<Collider>())
        {
            c.enabled = false;
        }
        Destroy(gameObject, 3f);
    }
}
