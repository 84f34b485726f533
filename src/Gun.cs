/*
 * Runs a hitscan gun that holds two rounds. Each frame, a left click while `state` is Idle fires
 * one ray from the camera. The tag of the object hit chooses the impact effects. A Zombie found on
 * the hit object or its parents is then hit, killed, or killed by a headshot, and the score is
 * raised through MinigameManager. A right click while Idle reloads. `state` is written from
 * outside through GunParent.SetState, so whatever calls that decides when firing and reloading are
 * allowed. CreateParticles spawns shell ejection and is reached through GunParent.ShellParticles.
 */
using System.Collections.Generic;
using UnityEngine;

public class Gun : MonoBehaviour
{
    public float damage = 10f;
    public float range = 10f;
    /// <summary>
    /// Rounds left. Shoot reloads this to 2 as soon as it reaches 0, so it never stays at 0 after a
    /// shot.
    /// </summary>
    int bullets = 2;
    /// <summary>
    /// Countdown used while `waiting` is true. Update subtracts frame time and, once it reaches 0,
    /// clears `waiting` and puts this back to 0.5.
    /// </summary>
    float waitTime = .5f;

    public Camera fpsCam;
    public AudioSource GunShotAS;
    public AudioSource GunReloadAS;
    public Animator animator;
    bool waiting;

    public enum State { Idle, Shoot, Reload }
    public State state;

    public ParticleSystem shellPrefab;
    public ParticleSystem shellPS;
    public ParticleSystem muzzleShotPS;
    public GameObject fleshEffectPrefab;
    public GameObject dustEffectPrefab;
    public GameObject woodEffectPrefab;
    public GameObject sparkEffectPrefab;
    public GameObject headshotPrefab;
    public List<GameObject> bloodSplatterGameobject = new List<GameObject>();
    public GameObject[] bloodSplatterPrefabs;

    private void Start()
    {
        state = State.Idle;
    }
    void Update()
    {
        // Shoot sets `waiting`, so every shot restarts a 0.5 second countdown.
        if (waiting)
        {
            waitTime -= Time.deltaTime;

            if (waitTime <= 0f)
            {
                waiting = false;
                waitTime = .5f;
            }
        }

        // Only the frame the button goes down counts. Both branches need Idle, so nothing fires or
        // reloads while `state` is Shoot or Reload.
        if (Input.GetMouseButtonDown(0) && state == State.Idle)
        {
            Shoot();
        }
        else if (Input.GetMouseButtonDown(1) && state == State.Idle)
        {
            // A manual reload refills to 2 at once, however many rounds remain.
            animator.SetTrigger("Reload");
            GunReloadAS.Play();
            bullets = 2;
        }
    }

    public void Shoot()
    {
        waiting = true;
        if (bullets > 0)
        {
            animator.SetTrigger("Shoot");
            GunShotAS.Play();
            muzzleShotPS.Play();

            // The ray goes from the camera along its forward axis and stops at `range`. A miss
            // spawns no effects but still uses a round below.
            if (Physics.Raycast(fpsCam.transform.position, fpsCam.transform.forward, out RaycastHit raycastHit, range))
            {
                Debug.Log(raycastHit.transform.name);

                if (raycastHit.transform.gameObject != null)
                {
                    //If Enemy
                    if (raycastHit.transform.gameObject.tag == "Zombie")
                    {
                        //Create Flesh Particles
                        GameObject flesh = Instantiate(fleshEffectPrefab, raycastHit.point, Quaternion.LookRotation(raycastHit.normal));
                        // Parenting the effect to the hit transform makes it follow a target that
                        // moves.
                        flesh.transform.parent = raycastHit.transform;

                        // The int overload of Random.Range excludes its upper bound, so any
                        // splatter index from 0 to Length-1 can be picked. Splatters are not
                        // parented; they are kept in the list instead.
                        GameObject bloodSplat = Instantiate(bloodSplatterPrefabs[Random.Range(0, bloodSplatterPrefabs.Length)], raycastHit.point, Quaternion.LookRotation(raycastHit.normal));
                        bloodSplatterGameobject.Add(bloodSplat);
                    }
                    else if (raycastHit.transform.gameObject.tag == "Dust")
                    {
                        // Dust-tagged surfaces get both a dust effect and a spark effect.
                        GameObject dust = Instantiate(dustEffectPrefab, raycastHit.point, Quaternion.LookRotation(raycastHit.normal));
                        dust.transform.parent = raycastHit.transform;
                        GameObject spark = Instantiate(sparkEffectPrefab, raycastHit.point, Quaternion.LookRotation(raycastHit.normal));
                        spark.transform.parent = raycastHit.transform;

                    }
                    else if (raycastHit.transform.gameObject.tag == "Spark")
                    {
                        GameObject spark = Instantiate(sparkEffectPrefab, raycastHit.point, Quaternion.LookRotation(raycastHit.normal));
                        spark.transform.parent = raycastHit.transform;
                    }
                    else if (raycastHit.transform.gameObject.tag == "Wood")
                    {
                        // Wood-tagged surfaces get the wood effect plus a spark.
                        GameObject dust = Instantiate(woodEffectPrefab, raycastHit.point, Quaternion.LookRotation(raycastHit.normal));
                        dust.transform.parent = raycastHit.transform;
                        GameObject spark = Instantiate(sparkEffectPrefab, raycastHit.point, Quaternion.LookRotation(raycastHit.normal));
                        spark.transform.parent = raycastHit.transform;

                    }

                    // This searches the hit transform and then its parents, so a child collider
                    // such as a head part still finds the Zombie. It runs whatever the tag was.
                    Zombie zombie = raycastHit.transform.GetComponentInParent<Zombie>();

                    if (zombie != null)
                    {

                        // A headshot is decided by the hit object's name containing "Head". It
                        // kills at once for 15 points, whatever `shotsHit` is.
                        if (raycastHit.transform.gameObject.name.Contains("Head"))
                        {
                            zombie.Die();
                            zombie.headshotAS.Play();
                            GameObject headshotgib = Instantiate(headshotPrefab, raycastHit.point, Quaternion.LookRotation(raycastHit.normal));
                            headshotgib.transform.parent = raycastHit.transform;
                            // The gib is raised 0.5 units on world Y after it spawns at the hit
                            // point.
                            headshotgib.transform.position = headshotgib.transform.position + new Vector3(0, 0.5f, 0);

                            MinigameManager.instance.IncreaseScore(15);
                        }
                        else
                        {
                            // Two body shots kill. The first, with `shotsHit` at 0, calls Hit and
                            // raises it to 1. The second, with `shotsHit` at 1, calls Die and
                            // scores 10.
                            if (zombie.shotsHit == 1)
                            {
                                zombie.Die();
                                MinigameManager.instance.IncreaseScore(10);
                            }
                            else if (zombie.shotsHit < 1)
                            {
                                zombie.Hit();
                                zombie.shotsHit += 1;
                            }


                        }
                    }
                }
            }
            // A round is used whether or not the ray hit anything.
            bullets--;

            // Starting from 2 rounds, the second shot brings this to 0. It plays the reload and
            // sets 2 in the same call.
            if (bullets == 0)
            {
                animator.SetTrigger("Reload");
                GunReloadAS.Play();
                bullets = 2;
            }
        }
    }

    public void CreateParticles()
    {
        // The new shell system is parented under `shellPS`, and its local position and rotation
        // are zeroed so it emits from that point.
        ParticleSystem shellParticles = Instantiate(shellPrefab).GetComponent<ParticleSystem>();
        shellParticles.transform.parent = shellPS.transform;
        shellParticles.transform.localPosition = Vector3.zero;
        shellParticles.transform.localEulerAngles = Vector3.zero;
        shellParticles.Play();
    }
    
}
