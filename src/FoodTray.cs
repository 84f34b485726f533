/*
 * Runs the diner meal. SetFoodTray shows the tray with the main and drink the diner manager chose.
 * EatFood, when called, raycasts each left click against the tray's colliders and starts Cooldown
 * for a main, side or drink not yet eaten. Cooldown lifts the item, plays its sound and blocks
 * further clicks through the eating flag. It then counts the item, hides food or sets drinks back
 * down, and calls FinishEating once all three flags are set, while Hover bobs the lifted item
 * until Cooldown stops all coroutines.
 */
using DG.Tweening;
using UnityEngine;

public class FoodTray : MonoBehaviour
{
    #region Variables
    /// <summary>
    /// The chosen main also picks the side that goes with it: Burger with fries, Sandwich with
    /// onion rings, MeatballSub with nuggets.
    /// </summary>
    public enum FoodOrder
    {
        Burger,
        Sandwich,
        MeatballSub
    }
    public enum DrinkOrder
    {
        Soda,
        Coffee,
        Slush
    }
    public FoodOrder foodOrder;
    public DrinkOrder drinkOrder;
    /// <summary>
    /// Set at click time, before that item's Cooldown ends, so each item can start eating only
    /// once; all three together end the meal.
    /// </summary>
    public bool mainEaten;
    public bool sideEaten;
    public bool drinkDrunk;
    public GameObject orderTray;
    public GameObject burger;
    public GameObject sandwich;
    public GameObject meatball;
    public GameObject soda;
    public GameObject coffee;
    public GameObject slush;
    public GameObject burgerCollider;
    public GameObject friesCollider;
    public GameObject sandwichCollider;
    public GameObject onionringsCollider;
    public GameObject meatballSubCollider;
    public GameObject nuggetsSubCollider;
    public GameObject coffeeCollider;
    public GameObject sodaCollider;
    public GameObject sodaFull;
    public GameObject sodaEmpty;
    public GameObject slushCollider;
    public GameObject slushFull;
    public GameObject slushEmpty;
    public AudioSource eatMainAudioSource;
    public AudioSource eatSideAudioSource;
    public AudioSource drinkAudioSource;
    public AudioSource trayDownAudioSource;
    public LayerMask layerMask;
    /// <summary>
    /// True for the whole Cooldown; EatFood drops clicks while it is set, so only one item is eaten
    /// at a time.
    /// </summary>
    public bool eating;
    public bool inCooldown;
    public bool doneEating;
    private int itemsConsumed = 0;
    #endregion

    public void SetFoodTray()
    {
        trayDownAudioSource.Play();
        orderTray.SetActive(true);

        // The order values are compared as floats 1, 2 and 3; any other value shows no main and
        // leaves foodOrder unchanged.
        switch (GameManager.instance.dinerManager.foodOrder)
        {
            case 1f: //Burger
                burger.SetActive(true);
                foodOrder = FoodOrder.Burger;
                break;
            case 2f: //Sandwich
                sandwich.SetActive(true);
                foodOrder = FoodOrder.Sandwich;
                break;
            case 3f: //Meatball
                meatball.SetActive(true);
                foodOrder = FoodOrder.MeatballSub;
                break;
        }

        // Same mapping for the drink; with no match no drink is shown and drinkOrder stays
        // unchanged.
        switch (GameManager.instance.dinerManager.drinkOrder)
        {
            case 1f: //Soda
                soda.SetActive(true);
                drinkOrder = DrinkOrder.Soda;
                break;
            case 2f: //Coffee
                coffee.SetActive(true);
                drinkOrder = DrinkOrder.Coffee;
                break;
            case 3f: //Slush
                slush.SetActive(true);
                drinkOrder = DrinkOrder.Slush;
                break;
        }
    }

    public void EatFood()
    {
        // A click during another item's Cooldown is dropped, not queued.
        if (eating == true)
        {
            return;
        }

        // Casts up to 20 units from the main camera through the cursor, hitting only layers in
        // layerMask; a miss or any other collider does nothing.
        if (Physics.Raycast(Camera.main.ScreenPointToRay(GameManager.instance.inputHandler.mousePosition), out RaycastHit hit, 20, layerMask))
        {
            // Acts only on the frame the left button goes down, so holding it does not repeat.
            if (GameManager.instance.inputHandler.mouseLeftClickDown)
            {
                // Only the main matching foodOrder counts; clicking another main's collider is
                // ignored.
                if (mainEaten == false)
                {
                    switch (foodOrder)
                    {
                        case FoodOrder.Burger:
                            if (hit.collider.gameObject == burgerCollider.gameObject)
                            {
                                mainEaten = true;
                                StartCoroutine(Cooldown(eatMainAudioSource, burgerCollider.gameObject));
                            }
                            break;
                        case FoodOrder.Sandwich:
                            if (hit.collider.gameObject == sandwichCollider.gameObject)
                            {
                                mainEaten = true;
                                StartCoroutine(Cooldown(eatMainAudioSource, sandwichCollider.gameObject));
                            }
                            break;
                        case FoodOrder.MeatballSub:
                            if (hit.collider.gameObject == meatballSubCollider.gameObject)
                            {
                                mainEaten = true;
                                StartCoroutine(Cooldown(eatMainAudioSource, meatballSubCollider.gameObject));
                            }
                            break;
                    }
                }

                if (sideEaten == false)
                {
                    switch (foodOrder)
                    {
                        case FoodOrder.Burger:
                            if (hit.collider.gameObject == friesCollider.gameObject)
                            {
                                sideEaten = true;
                                StartCoroutine(Cooldown(eatSideAudioSource, friesCollider.gameObject));
                            }
                            break;
                        case FoodOrder.Sandwich:
                            if (hit.collider.gameObject == onionringsCollider.gameObject)
                            {
                                sideEaten = true;
                                StartCoroutine(Cooldown(eatSideAudioSource, onionringsCollider.gameObject));
                            }
                            break;
                        case FoodOrder.MeatballSub:
                            if (hit.collider.gameObject == nuggetsSubCollider.gameObject)
                            {
                                sideEaten = true;
                                StartCoroutine(Cooldown(eatSideAudioSource, nuggetsSubCollider.gameObject));
                            }
                            break;
                    }
                }

                if (drinkDrunk == false)
                {
                    // Drinks pass hide false so they return to the tray; Soda and Slush also pass
                    // their type so Cooldown can swap in the empty model, while Coffee passes none
                    // and keeps its look.
                    switch (drinkOrder)
                    {
                        case DrinkOrder.Soda:
                            if (hit.collider.gameObject == sodaCollider.gameObject)
                            {
                                drinkDrunk = true;
                                StartCoroutine(Cooldown(drinkAudioSource, sodaCollider, false, DrinkOrder.Soda));
                            }
                            break;
                        case DrinkOrder.Coffee:
                            if (hit.collider.gameObject == coffeeCollider.gameObject)
                            {
                                drinkDrunk = true;
                                StartCoroutine(Cooldown(drinkAudioSource, coffeeCollider, false));
                            }
                            break;
                        case DrinkOrder.Slush:
                            if (hit.collider.gameObject == slushCollider.gameObject)
                            {
                                drinkDrunk = true;
                                StartCoroutine(Cooldown(drinkAudioSource, slushCollider, false, DrinkOrder.Slush));
                            }
                            break;
                    }
                }
            }
        }
    }

    public void ItemsConsumed()
    {
        // Example: the first finished item shows the before-meal subtitle, the second sends
        // notification 4, and the third adds nothing here.
        itemsConsumed += 1;

        if (itemsConsumed == 1)
        {
            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "WhileBeforeMeal"));
        }
        else if (itemsConsumed == 2)
        {
            GameManager.instance.uIManager.notifSystem.CreateNotifKayla(4);
        }
    }

    /// <summary>
    /// Plays one item being eaten over its sound clip's length; with a 3 s clip the item rises 0.05
    /// over 1 s, bobs, and is counted at 3 s.
    /// </summary>
    public System.Collections.IEnumerator Cooldown(AudioSource sfx, GameObject gameObject, bool hide = true, DrinkOrder? drinkOrder = null)
    {
        // The food zoom runs for the clip length, the same time the item takes.
        StartCoroutine(GameManager.instance.dinerManager.activeBooth.fovFood.ZoomIn(sfx.clip.length));
        GameManager.instance.dinerManager.activeBooth.movingCam.enabled = false;
        // Turning the collider off keeps the raycast from hitting this item again; nothing here
        // turns it back on, even for a returned drink.
        gameObject.GetComponent<BoxCollider>().enabled = false;

        // Set before the first yield, so EatFood rejects clicks from this frame on.
        eating = true;

        Vector3 originalPos = gameObject.transform.position;

        gameObject.transform.DOMoveY(gameObject.transform.position.y + 0.05f, 1.0f).SetEase(Ease.InOutCubic);
        // Hover's first move waits 1 s, matching this rise, so the bob starts from the raised
        // height.
        StartCoroutine(Hover(gameObject.transform));

        sfx.Play();

        // The slider gets the same length as the wait below, so it fills as the sound ends.
        GameManager.instance.uIManager.consumeSlider.Slider(sfx.clip.length);
        yield return new WaitForSeconds(sfx.clip.length);

        ItemsConsumed();

        sfx.Stop();

        eating = false;

        // Because eating blocks overlap, only the third item's Cooldown reaches this with all
        // three flags set.
        if (mainEaten && sideEaten && drinkDrunk)
        {
            doneEating = true;
            GameManager.instance.dinerManager.FinishEating();
        }

        // hide it
        if (hide == true)
        {
            gameObject.gameObject.SetActive(false);
            GameManager.instance.dinerManager.activeBooth.movingCam.enabled = true;

            GameManager.instance.dinerManager.activeBooth.fovZoom.enabled = true;

            // The Hover loop is stopped too, along with this coroutine.
            StopAllCoroutines();

            yield break;
        }

        // Drinks slide back to their saved height over 1 s; this tween runs in DOTween, so
        // stopping coroutines below does not cancel it.
        gameObject.transform.DOMoveY(originalPos.y, 1.0f).SetEase(Ease.InOutCubic);

        if (drinkOrder != null)
        {
            if (drinkOrder == DrinkOrder.Soda)
            {
                sodaFull.SetActive(false);
                sodaEmpty.SetActive(true);
            }
            else if (drinkOrder == DrinkOrder.Slush)
            {
                slushFull.SetActive(false);
                slushEmpty.SetActive(true);
            }
        }

        GameManager.instance.dinerManager.activeBooth.movingCam.enabled = true;

        GameManager.instance.dinerManager.activeBooth.fovZoom.enabled = true;

        // Needed on this path too, or the returned drink would keep bobbing.
        StopAllCoroutines();

        yield break;
    }

    /// <summary>
    /// Bobs the item by 0.01 in a 3 s cycle: rest 1 s, rise over 1 s, sink over 1 s, then a fresh
    /// copy starts; only StopAllCoroutines ends it.
    /// </summary>
    public System.Collections.IEnumerator Hover(Transform transform)
    {
        yield return new WaitForSeconds(1.0f);
        transform.DOMoveY(transform.position.y + 0.01f, 1.0f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(1.0f);
        transform.DOMoveY(transform.position.y - 0.01f, 1.0f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(1.0f);
        StartCoroutine(Hover(transform));
    }
}
