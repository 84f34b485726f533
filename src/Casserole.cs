/*
 * Tracks a casserole through filling, baking and eating. Each Set method shows one ingredient
 * model, plays its sound and raises its flag, and once all five flags are up the dish becomes
 * pickable for baking. FinishBaking swaps the ingredient models for the first finished model and
 * the baked material. After that, finishedInt indexes the visible finished model and counts bites.
 * Eat gates each bite on the watchtower sequence step, the cold flag and a busy flag held for five
 * seconds per bite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Casserole : MonoBehaviour
{
    public bool isPickable;

    public bool allIngredientsIn;

    public int ingredientsIn;

    public GameObject ingredientsParent;
    public GameObject cheese;
    public GameObject pasta;
    public GameObject pepperoni;
    public GameObject sauce;
    public GameObject tomato;

    public bool cheeseIn;
    public bool pastaIn;
    public bool pepperoniIn;
    public bool sauceIn;
    public bool tomatoIn;

    public AudioSource cheeseAS;
    public AudioSource pastaAS;
    public AudioSource pepperoniAS;
    public AudioSource sauceAS;
    public AudioSource tomatoAS;
    public GameObject finishedParent;
    public GameObject[] finishedGameobjects;
    public int finishedInt;
    public MeshRenderer meshRenderer;
    public Material casseroleBaked;
    public GameObject pointLight;
    public AudioSource eatingAS;
    public bool isEating;
    public bool isCold;

    public ParticleSystem smoke1;
    public ParticleSystem smoke2;
    public bool casseroleEmpty = true;

    /// <summary>
    /// The completion check runs before the counter rises, and calling a setter twice leaves its
    /// flag true but adds to ingredientsIn again, so the counter can pass five.
    /// </summary>
    public void SetCheese()
    {
        cheese.SetActive(true);
        cheeseIn = true;
        cheeseAS.Play();
        CheckIfIngredientsDone();
        casseroleEmpty = false;
        ingredientsIn++;
    }
    public void SetPasta()
    {
        pasta.SetActive(true);
        pastaIn = true;
        pastaAS.Play();
        CheckIfIngredientsDone();
        casseroleEmpty = false;
        ingredientsIn++;
    }
    public void SetPepperoni()
    {
        pepperoni.SetActive(true);
        pepperoniIn = true;
        pepperoniAS.Play();
        CheckIfIngredientsDone();
        casseroleEmpty = false;
        ingredientsIn++;
    }
    public void SetSauce()
    {
        sauce.SetActive(true);
        sauceIn = true;
        sauceAS.Play();
        CheckIfIngredientsDone();
        casseroleEmpty = false;
        ingredientsIn++;

    }
    public void SetTomato()
    {
        tomato.SetActive(true);
        tomatoIn = true;
        tomatoAS.Play();
        CheckIfIngredientsDone();
        casseroleEmpty = false;
        ingredientsIn++;

    }

    public void CheckIfIngredientsDone()
    {
        // The check reads only the five flags, never ingredientsIn.
        if (cheeseIn && pastaIn && pepperoniIn && sauceIn && tomatoIn) // all ingredients are in; can now "bake" in oven.
        {
            allIngredientsIn = true;
            isPickable = true;

        }
    }

    public void FinishBaking()
    {
        ingredientsParent.SetActive(false);
        finishedParent.SetActive(true);
        finishedInt = 0;
        // Shows stage 0. EatBite can later show indexes up to 7, so the array needs at least eight
        // entries.
        finishedGameobjects[finishedInt].SetActive(true);
        meshRenderer.material = casseroleBaked;
    }

    public void Eat()
    {
        if (isEating)
		{
            return;
		}
        // Stops at four bites in Seq4 and at eight in Seq6; the stage check runs before the cold
        // check.
        if(GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq4 && finishedInt == 4)
		{
            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "AlreadyFull"), 5);
            GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "GetUp");
            return;
		}
        if (GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq6 && finishedInt == 8)
        {
            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Seq6DoneWithIt"), 5);
            GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "GetUp");
            return;
        }
        // HalfEaten sets isCold, so a half-eaten casserole refuses bites in Seq6 until eight bites
        // are reached.
        if (GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq6 && isCold)
        {
            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "ColdFood"), 5);
            return;
        }
        // At 7, EatBite hides stage 7 and moves finishedInt to 8 without showing anything, leaving
        // the dish empty.
        if (finishedInt <= 7)
        {
            StartCoroutine(EatBite());
        }
    }
    public void HalfEaten()
	{
        ingredientsParent.SetActive(false);
        finishedParent.SetActive(true);
        // Jumps straight to the four-bite stage, matching the Seq4 limit in Eat.
        finishedInt = 4;
        // Hides stage 0 in case an earlier FinishBaking left it active.
        finishedGameobjects[0].SetActive(false);
        finishedGameobjects[finishedInt].SetActive(true);
        meshRenderer.material = casseroleBaked;
        isPickable = true;
        isCold = true;
    }

    IEnumerator EatBite()
    {
        GameManager.instance.uIManager.controlsText.text = "";
        isEating = true;
        eatingAS.Play();
        finishedGameobjects[finishedInt].SetActive(false);
        finishedInt++;
        // The guard keeps the index inside the eight shown stages after the last bite.
        if(finishedInt <= 7)
        {
            finishedGameobjects[finishedInt].SetActive(true);
        }

        // isEating stays true for five seconds, so any Eat call in that window returns at once;
        // the sound is paused, not stopped.
        yield return new WaitForSeconds(5);
        eatingAS.Pause();
        isEating = false;
    }

    public void PlayPS()
	{
        smoke1.Play();
        smoke2.Play();
    }
    public void StopPS()
	{
        smoke1.Stop();
        smoke2.Stop();
    }

}
