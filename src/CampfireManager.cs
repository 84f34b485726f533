using System.Collections;
using UnityEngine;
using Yarn.Unity;

/// <summary>
/// Runs the campers' camp: the intro, the burning campfire, filling the bucket at the water,
/// putting the fire out, the talk that follows, and on to the fourth night.
/// </summary>
public class CampfireManager : MonoBehaviour
{
    public WaterPot waterPot;
    public GameObject waterColliderParent;
    public bool fixBucket;
    public float bucketX;

    public AudioSource WaterSplashAS;
    public AudioSource fireSizzleAS;
    public GameObject fireLight;
    public ParticleSystem fire;
    public ParticleSystem smoke;
    public ParticleSystem smokeFireOut;
    public Collider fireCollider;
    public bool campfireOn = true;

    public BearSpray bearSpray;

    public LayerMask layerMask = ~0;
    public string conversationNode = "Camp";

    void Start()
    {
        StartCoroutine(GameManager.instance.uIManager.FadeInWithCampIntro());
        campfireOn = true;
        fire.Play();
        smoke.Play();
        fireLight.SetActive(true);
        smokeFireOut.gameObject.SetActive(false);
        waterColliderParent.SetActive(false);
        // The bear spray taken along from the tower is in hand on arrival.
        GameManager.instance.itemPickUp.SprayInHand();
    }

    void Update()
    {
        if (GameManager.instance.uIManager.inTransition || GameManager.instance.isConversing || !GameManager.instance.inputHandler.mouseLeftClickDown)
        {
            return;
        }
        if (!Physics.Raycast(Camera.main.ScreenPointToRay(GameManager.instance.inputHandler.mousePosition), out RaycastHit hit, 20f, layerMask) || hit.distance > 2f)
        {
            return;
        }

        bool bucketInHand = GameManager.instance.itemPickUp.inHandBucket;
        if (bucketInHand && !waterPot.isfilled && hit.collider.transform.IsChildOf(waterColliderParent.transform))
        {
            StartCoroutine(GameManager.instance.uIManager.FadeGetWater());
        }
        else if (campfireOn && hit.collider == fireCollider)
        {
            if (bucketInHand && waterPot.isfilled)
            {
                campfireOn = false;
                StartCoroutine(PutOutFire());
            }
            else
            {
                GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "NeedWater"));
            }
        }
    }

    /// <summary>
    /// The bucket keeps the angle it was filled at while carried, so the water stays in.
    /// </summary>
    void LateUpdate()
    {
        if (fixBucket && waterPot.isfilled)
        {
            Vector3 angles = waterPot.transform.eulerAngles;
            waterPot.transform.eulerAngles = new Vector3(bucketX, angles.y, angles.z);
        }
    }

    IEnumerator PutOutFire()
    {
        yield return GameManager.instance.uIManager.FadePutoutFire();
        fixBucket = false;

        GameManager.instance.isConversing = true;
        GameManager.instance.firstPersonController.enabled = false;
        GameManager.instance.ShowCursor();
        GameManager.instance.uIManager.StartDialogue(conversationNode);
    }

    [YarnCommand("ExitConversationCamp")]
    public void ExitConversation()
    {
        GameManager.instance.uIManager.EndDialogue();
        GameManager.instance.isConversing = false;
        GameManager.instance.firstPersonController.enabled = true;
        GameManager.instance.HideCursor();

        // The fourth night starts with what is in hand now; the flashlight was stored on leaving
        // the tower.
        PlayerPrefs.SetInt("InHandSpray", GameManager.instance.itemPickUp.inHandSpray ? 1 : 0);
        PlayerPrefs.SetInt("StartSeq", 4);
        GameManager.instance.uIManager.FadeOut("Seq 4 Intro");
    }
}
