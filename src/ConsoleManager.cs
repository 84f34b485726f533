/*
 * Runs an in-game text terminal. When Return is pressed with text in the active input field, that
 * text is matched against a few commands, and the reply is built by instantiating prefab lines
 * under contentParent. A fresh input-field prefab is then spawned and becomes currentCursor. Every
 * spawned object goes into addedGameObjects so ResetConsole can hide it, and OpenConsole puts
 * typing back in the field captured by Start. Two flags carry a multi-step dialogue: UPDATE in
 * Seq7 makes the next line be read as a package code, a correct code runs PackageFound which makes
 * the following line be read as a line number, and a correct number runs Updating.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

public class ConsoleManager : MonoBehaviour
{
    /// <summary>
    /// Holds every reply line and input field spawned under contentParent. ResetConsole deactivates
    /// them and starts a new empty list, so they are hidden rather than destroyed.
    /// </summary>
    private List<GameObject> addedGameObjects = new List<GameObject>();
    public GameObject contentParent;
    /// <summary>
    /// The field that currently takes typing. After every reply it moves to the newly spawned
    /// cursor prefab, and its readOnly flag is the gate that Update checks before submitting.
    /// </summary>
    public TMP_InputField currentCursor;
    /// <summary>
    /// Remembered in Start so that OpenConsole can return to the scene's own field, whichever
    /// spawned field was active last.
    /// </summary>
    public TMP_InputField originalCursor;
    public GameObject currentCursorPrefab;
    public GameObject availablePrefab;
    public GameObject commandNotRecognisedPrefab;
    public GameObject noUpdatePrefab;
    public GameObject updates3Prefab;
    public GameObject updates123Prefab;
    public GameObject packageVersionPrefab;
    public GameObject packageBeforeupdatePrefab;
    public GameObject packageAfterupdatePrefab;
    public GameObject enterCodePrefab;
    public GameObject invalidCodePrefab;
    public GameObject packageFoundPrefab;
    public GameObject serviceablePrefab;
    public GameObject busyPrefab;
    public GameObject enterActiveLinePrefab;
    public GameObject lineNotAvailablePrefab;
    public GameObject updated10Prefab;
    public GameObject updated30Prefab;
    public GameObject updated50Prefab;
    public GameObject updated100Prefab;
    public GameObject updateDonePrefab;
    /// <summary>
    /// Set by Updating on its first completed run. It chooses which version prefab CHKVER prints,
    /// and it keeps PowerOut from firing again on later updates.
    /// </summary>
    public bool hasUpdated;
    /// <summary>
    /// True only between an accepted UPDATE in Seq7 and the next submitted line. While it is true,
    /// text that is not a named command is checked as a package code instead of being rejected.
    /// </summary>
    public bool lookingForPackageCode;
    /// <summary>
    /// Set at the end of PackageFound and cleared at the end of Updating. While it is true and no
    /// package code is awaited, unrecognised text is checked as a line number. A wrong entry leaves
    /// it set, so the player can retry.
    /// </summary>
    public bool lookingForFreeLines;
    public AudioSource consoleError;
    public AudioSource consoleSuccess;
    /// <summary>
    /// ScrollToBottom sets this to 0, which is the bottom end of a vertical UI Scrollbar.
    /// </summary>
    public Scrollbar scrollB;

    void Start()
    {
        // This must run before any command replaces currentCursor; otherwise OpenConsole would
        // restore a spawned field instead of the scene's own one.
        originalCursor = currentCursor;
    }

    /// <summary>
    /// Reopening the window focuses the original field, unlocks it and clears its text. Spawned
    /// history stays visible unless ResetConsole ran, and pending code prompts keep their flags.
    /// </summary>
    public void OpenConsole()
    {
        currentCursor = originalCursor;
        currentCursor.ActivateInputField();
        currentCursor.readOnly = false;
        currentCursor.text = "";
    }

    public void Update()
    {
        // isActiveAndEnabled stops Return from submitting while the terminal window is hidden, and
        // readOnly while a reply is still being printed under the line just submitted. An empty
        // line is ignored, so pressing Return with nothing typed adds no history.
        if(Input.GetKeyDown(KeyCode.Return) && currentCursor.isActiveAndEnabled && !currentCursor.readOnly)
        {
            if (currentCursor.text != "")
            {
                CommandEntered();
            }
        }
    }

    /// <summary>
    /// Locks the current field and hides all spawned lines. It leaves lookingForPackageCode,
    /// lookingForFreeLines and hasUpdated as they are, so a dialogue in progress carries on after
    /// the next OpenConsole.
    /// </summary>
    public void ResetConsole()
    {
        currentCursor.readOnly = true;
        foreach(GameObject g in addedGameObjects)
        {
            g.SetActive(false);
        }
        addedGameObjects = new List<GameObject>();
    }

    /// <summary>
    /// Named commands are compared upper-cased, so "help" and "Help" both match HELP. They are
    /// tested before the code flags, so typing HELP while a code is awaited runs HELP and clears
    /// lookingForPackageCode. Each synchronous branch follows the same steps: lock the submitted
    /// field, spawn a reply prefab, spawn a cursor prefab, then move currentCursor to that cursor
    /// and focus it.
    /// </summary>
    public void CommandEntered()
    {
        if(currentCursor.text.ToUpper() == "HELP")
        {
            lookingForPackageCode = false;
            currentCursor.readOnly = true;
            GameObject availableObj = Instantiate(availablePrefab);
            // Assigning transform.parent keeps the world position, rotation and scale, so the next
            // two lines force local scale to one and local z to zero to keep the line at the
            // content's size and flat on the canvas.
            availableObj.transform.parent = contentParent.transform;
            availableObj.transform.localScale = Vector3.one;
            availableObj.transform.localPosition = new Vector3(availableObj.transform.localPosition.x, availableObj.transform.localPosition.y, 0);
            addedGameObjects.Add(availableObj);
            availableObj.SetActive(true);
            GameObject currentCursorObj = Instantiate(currentCursorPrefab);
            currentCursorObj.transform.parent = contentParent.transform;
            currentCursorObj.transform.localScale = Vector3.one;
            currentCursorObj.transform.localPosition = new Vector3(currentCursorObj.transform.localPosition.x, currentCursorObj.transform.localPosition.y, 0);
            addedGameObjects.Add(currentCursorObj);
            currentCursorObj.SetActive(true);
            // GetComponentInChildren searches the prefab root and its children for the field. The
            // previous field stays in place, read-only, as part of the history.
            currentCursor = currentCursorObj.GetComponentInChildren<TMP_InputField>();
            currentCursor.ActivateInputField();
        }
        else if(currentCursor.text.ToUpper() == "CHKUPD")
        {
            lookingForPackageCode = false;
            // Update checks only work while the watchtower sequence is at Seq7. In every other
            // stage the player gets the no-update reply and the error sound.
            if (GameManager.instance.watchTowerManager.seq != WatchTowerManager.Seq.Seq7)
            {
                currentCursor.readOnly = true;
                GameObject noUpdateObj = Instantiate(noUpdatePrefab);
                noUpdateObj.transform.parent = contentParent.transform;
                noUpdateObj.transform.localScale = Vector3.one;
                noUpdateObj.transform.localPosition = new Vector3(noUpdateObj.transform.localPosition.x, noUpdateObj.transform.localPosition.y, 0);
                addedGameObjects.Add(noUpdateObj);
                noUpdateObj.SetActive(true);
                GameObject currentCursorObj = Instantiate(currentCursorPrefab);
                currentCursorObj.transform.parent = contentParent.transform;
                currentCursorObj.transform.localScale = Vector3.one;
                addedGameObjects.Add(currentCursorObj);
                currentCursorObj.SetActive(true);
                currentCursorObj.transform.localPosition = new Vector3(currentCursorObj.transform.localPosition.x, currentCursorObj.transform.localPosition.y, 0);
                currentCursor = currentCursorObj.GetComponentInChildren<TMP_InputField>();
                currentCursor.ActivateInputField();
                consoleError.Play();
            }
            else
            {
                // In Seq7 the reply is animated by a coroutine. It locks the field before its
                // first wait and spawns its own new cursor at the end.
                StartCoroutine(CheckingUpdates());
            }
        }
        else if(currentCursor.text.ToUpper() == "CHKVER")
        {
            lookingForPackageCode = false;
            // The version prefab depends only on hasUpdated, and the success sound plays in both
            // cases.
            if (hasUpdated)
            {
                currentCursor.readOnly = true;
                GameObject noUpdateObj = Instantiate(packageAfterupdatePrefab);
                noUpdateObj.transform.parent = contentParent.transform;
                noUpdateObj.transform.localScale = Vector3.one;
                noUpdateObj.transform.localPosition = new Vector3(noUpdateObj.transform.localPosition.x, noUpdateObj.transform.localPosition.y, 0);
                addedGameObjects.Add(noUpdateObj);
                noUpdateObj.SetActive(true);
                GameObject currentCursorObj = Instantiate(currentCursorPrefab);
                currentCursorObj.transform.parent = contentParent.transform;
                currentCursorObj.transform.localScale = Vector3.one;
                addedGameObjects.Add(currentCursorObj);
                currentCursorObj.SetActive(true);
                currentCursorObj.transform.localPosition = new Vector3(currentCursorObj.transform.localPosition.x, currentCursorObj.transform.localPosition.y, 0);
                currentCursor = currentCursorObj.GetComponentInChildren<TMP_InputField>();
                currentCursor.ActivateInputField();
            }
            else
            {
                currentCursor.readOnly = true;
                GameObject noUpdateObj = Instantiate(packageBeforeupdatePrefab);
                noUpdateObj.transform.parent = contentParent.transform;
                noUpdateObj.transform.localScale = Vector3.one;
                noUpdateObj.transform.localPosition = new Vector3(noUpdateObj.transform.localPosition.x, noUpdateObj.transform.localPosition.y, 0);
                addedGameObjects.Add(noUpdateObj);
                noUpdateObj.SetActive(true);
                GameObject currentCursorObj = Instantiate(currentCursorPrefab);
                currentCursorObj.transform.parent = contentParent.transform;
                currentCursorObj.transform.localScale = Vector3.one;
                addedGameObjects.Add(currentCursorObj);
                currentCursorObj.SetActive(true);
                currentCursorObj.transform.localPosition = new Vector3(currentCursorObj.transform.localPosition.x, currentCursorObj.transform.localPosition.y, 0);
                currentCursor = currentCursorObj.GetComponentInChildren<TMP_InputField>();
                currentCursor.ActivateInputField();
            }
            consoleSuccess.Play();
        }
        else if(currentCursor.text.ToUpper() == "UPDATE")
        {
            // This uses the same Seq7 gate as CHKUPD. In Seq7 the reply asks for a code, and
            // lookingForPackageCode is set only after the new cursor is ready, so the next
            // submitted line is read as that code.
            if (GameManager.instance.watchTowerManager.seq != WatchTowerManager.Seq.Seq7)
            {
                currentCursor.readOnly = true;
                GameObject noUpdateObj = Instantiate(noUpdatePrefab);
                noUpdateObj.transform.parent = contentParent.transform;
                noUpdateObj.transform.localScale = Vector3.one;
                noUpdateObj.transform.localPosition = new Vector3(noUpdateObj.transform.localPosition.x, noUpdateObj.transform.localPosition.y, 0);
                addedGameObjects.Add(noUpdateObj);
                noUpdateObj.SetActive(true);
                GameObject currentCursorObj = Instantiate(currentCursorPrefab);
                currentCursorObj.transform.parent = contentParent.transform;
                currentCursorObj.transform.localScale = Vector3.one;
                addedGameObjects.Add(currentCursorObj);
                currentCursorObj.SetActive(true);
                currentCursorObj.transform.localPosition = new Vector3(currentCursorObj.transform.localPosition.x, currentCursorObj.transform.localPosition.y, 0);
                currentCursor = currentCursorObj.GetComponentInChildren<TMP_InputField>();
                currentCursor.ActivateInputField();
                lookingForPackageCode = false;
                consoleError.Play();
            }
            else
            {
                currentCursor.readOnly = true;
                GameObject enterCodeObj = Instantiate(enterCodePrefab);
                enterCodeObj.transform.parent = contentParent.transform;
                enterCodeObj.transform.localScale = Vector3.one;
                enterCodeObj.transform.localPosition = new Vector3(enterCodeObj.transform.localPosition.x, enterCodeObj.transform.localPosition.y, 0);
                addedGameObjects.Add(enterCodeObj);
                enterCodeObj.SetActive(true);
                GameObject currentCursorObj = Instantiate(currentCursorPrefab);
                currentCursorObj.transform.parent = contentParent.transform;
                currentCursorObj.transform.localScale = Vector3.one;
                addedGameObjects.Add(currentCursorObj);
                currentCursorObj.SetActive(true);
                currentCursorObj.transform.localPosition = new Vector3(currentCursorObj.transform.localPosition.x, currentCursorObj.transform.localPosition.y, 0);
                currentCursor = currentCursorObj.GetComponentInChildren<TMP_InputField>();
                currentCursor.ActivateInputField();
                lookingForPackageCode = true;
            }
        }
        else if(currentCursor.text.ToUpper() == "EXIT")
        {
            lookingForPackageCode = false;
            // EXIT spawns no reply and no new cursor. The submitted field keeps its text and stays
            // editable, and the computer manager closes the window.
            GameManager.instance.uIManager.computerManager.CloseTerminalWindow();
        }
        else if (lookingForPackageCode)
        {
            // The text is compared with a fixed code. Upper-casing does not change digits, so only
            // exactly these characters match.
            if(currentCursor.text.ToUpper() == "4346084")
            {
                lookingForPackageCode = false;
                // The flag is cleared before the coroutine starts, and the coroutine locks the
                // field at once. Together these stop a second Return during the animation from
                // being read as a code again.
                StartCoroutine(PackageFound());
            }
            else
            {
                currentCursor.readOnly = true;
                GameObject noUpdateObj = Instantiate(invalidCodePrefab);
                noUpdateObj.transform.parent = contentParent.transform;
                noUpdateObj.transform.localScale = Vector3.one;
                noUpdateObj.transform.localPosition = new Vector3(noUpdateObj.transform.localPosition.x, noUpdateObj.transform.localPosition.y, 0);
                addedGameObjects.Add(noUpdateObj);
                noUpdateObj.SetActive(true);
                GameObject currentCursorObj = Instantiate(currentCursorPrefab);
                currentCursorObj.transform.parent = contentParent.transform;
                currentCursorObj.transform.localScale = Vector3.one;
                addedGameObjects.Add(currentCursorObj);
                currentCursorObj.SetActive(true);
                currentCursorObj.transform.localPosition = new Vector3(currentCursorObj.transform.localPosition.x, currentCursorObj.transform.localPosition.y, 0);
                currentCursor = currentCursorObj.GetComponentInChildren<TMP_InputField>();
                currentCursor.ActivateInputField();
                consoleError.Play();
            }
        }
        else if (lookingForFreeLines)
        {
            // Unlike the package code, this comparison is not upper-cased. lookingForFreeLines
            // stays true while Updating runs and is cleared only when it finishes.
            if (currentCursor.text == "5487")
            {
                StartCoroutine(Updating());
            }
            else
            {
                currentCursor.readOnly = true;
                GameObject noUpdateObj = Instantiate(lineNotAvailablePrefab);
                noUpdateObj.transform.parent = contentParent.transform;
                noUpdateObj.transform.localScale = Vector3.one;
                noUpdateObj.transform.localPosition = new Vector3(noUpdateObj.transform.localPosition.x, noUpdateObj.transform.localPosition.y, 0);
                addedGameObjects.Add(noUpdateObj);
                noUpdateObj.SetActive(true);
                GameObject currentCursorObj = Instantiate(currentCursorPrefab);
                currentCursorObj.transform.parent = contentParent.transform;
                currentCursorObj.transform.localScale = Vector3.one;
                addedGameObjects.Add(currentCursorObj);
                currentCursorObj.SetActive(true);
                currentCursorObj.transform.localPosition = new Vector3(currentCursorObj.transform.localPosition.x, currentCursorObj.transform.localPosition.y, 0);
                currentCursor = currentCursorObj.GetComponentInChildren<TMP_InputField>();
                currentCursor.ActivateInputField();
                consoleError.Play();
            }

        }
        else
        {
            // This is the fallback for any text that is not a named command while neither code is
            // awaited.
            currentCursor.readOnly = true;
            GameObject commandNotRecognisedObj = Instantiate(commandNotRecognisedPrefab);
            commandNotRecognisedObj.transform.parent = contentParent.transform;
            commandNotRecognisedObj.transform.localScale = Vector3.one;
            commandNotRecognisedObj.transform.localPosition = new Vector3(commandNotRecognisedObj.transform.localPosition.x, commandNotRecognisedObj.transform.localPosition.y, 0);
            addedGameObjects.Add(commandNotRecognisedObj);
            commandNotRecognisedObj.SetActive(true);
            commandNotRecognisedObj.SetActive(true);
            GameObject currentCursorObj = Instantiate(currentCursorPrefab);
            currentCursorObj.transform.parent = contentParent.transform;
            currentCursorObj.transform.localScale = Vector3.one;
            addedGameObjects.Add(currentCursorObj);
            currentCursorObj.SetActive(true);
            currentCursorObj.transform.localPosition = new Vector3(currentCursorObj.transform.localPosition.x, currentCursorObj.transform.localPosition.y, 0);
            currentCursor = currentCursorObj.GetComponentInChildren<TMP_InputField>();
            currentCursor.ActivateInputField();
            consoleError.Play();
        }
        // Runs after every branch and activates the parent of whichever field is now current. That
        // is the spawned cursor for synchronous replies, but it is still the submitted field when
        // a coroutine or EXIT handled the command.
        currentCursor.transform.parent.gameObject.SetActive(true);
        // ScrollToBottom waits 0.1 s before moving the bar, which gives the layout time to grow
        // with the lines just added.
        ResetScrollbar();
    }

    /// <summary>
    /// Timeline: at 0 s the field is locked and a status line appears; at 0.5 s and 1.0 s its text
    /// gains one dot each; at 1.5 s it gets the third dot and the update list is added; at 2.0 s
    /// the version line and a new cursor are added. No flags change.
    /// </summary>
    IEnumerator CheckingUpdates()
    {
        currentCursor.readOnly = true;
        GameObject packageFoundObj = Instantiate(updates3Prefab);
        packageFoundObj.transform.parent = contentParent.transform;
        packageFoundObj.transform.localScale = Vector3.one;
        packageFoundObj.transform.localPosition = new Vector3(packageFoundObj.transform.localPosition.x, packageFoundObj.transform.localPosition.y, 0);
        addedGameObjects.Add(packageFoundObj);
        packageFoundObj.SetActive(true);
        // The text component is taken from the spawned root so the dots can be rewritten in place
        // rather than adding a new line for each one.
        TMP_Text packageFoundText = packageFoundObj.GetComponent<TMP_Text>();
        yield return new WaitForSeconds(0.5f);
        packageFoundText.text = "3 Updates found in total, filtering .";
        yield return new WaitForSeconds(0.5f);
        packageFoundText.text = "3 Updates found in total, filtering . .";
        yield return new WaitForSeconds(0.5f);
        packageFoundText.text = "3 Updates found in total, filtering . . .";
        GameObject serviceableObj = Instantiate(updates123Prefab);
        serviceableObj.transform.parent = contentParent.transform;
        serviceableObj.transform.localScale = Vector3.one;
        serviceableObj.transform.localPosition = new Vector3(serviceableObj.transform.localPosition.x, serviceableObj.transform.localPosition.y, 0);
        addedGameObjects.Add(serviceableObj);
        serviceableObj.SetActive(true);
        // The bar is scrolled after every line added here, because the coroutine spreads the
        // additions over several frames.
        ResetScrollbar();
        yield return new WaitForSeconds(0.5f);
        GameObject busyObj = Instantiate(packageVersionPrefab);
        busyObj.transform.parent = contentParent.transform;
        busyObj.transform.localScale = Vector3.one;
        busyObj.transform.localPosition = new Vector3(busyObj.transform.localPosition.x, busyObj.transform.localPosition.y, 0);
        addedGameObjects.Add(busyObj);
        busyObj.SetActive(true);
        ResetScrollbar();
        GameObject currentCursorObj = Instantiate(currentCursorPrefab);
        currentCursorObj.transform.parent = contentParent.transform;
        currentCursorObj.transform.localScale = Vector3.one;
        addedGameObjects.Add(currentCursorObj);
        currentCursorObj.transform.localPosition = new Vector3(currentCursorObj.transform.localPosition.x, currentCursorObj.transform.localPosition.y, 0);
        currentCursorObj.SetActive(true);
        ResetScrollbar();
        currentCursor = currentCursorObj.GetComponentInChildren<TMP_InputField>();
        currentCursor.ActivateInputField();
    }
    /// <summary>
    /// Timeline: at 0 s the field is locked and a status line appears; at 0.5, 1.0 and 1.5 s it
    /// gains dots; at 1.5 s the serviceable line is added; at 2.0 s the busy line; at 2.5 s the
    /// line prompt and a new cursor. lookingForFreeLines is set last.
    /// </summary>
    IEnumerator PackageFound()
    {
        currentCursor.readOnly = true;
        GameObject packageFoundObj = Instantiate(packageFoundPrefab);
        packageFoundObj.transform.parent = contentParent.transform;
        packageFoundObj.transform.localScale = Vector3.one;
        packageFoundObj.transform.localPosition = new Vector3(packageFoundObj.transform.localPosition.x, packageFoundObj.transform.localPosition.y, 0);
        addedGameObjects.Add(packageFoundObj);
        packageFoundObj.SetActive(true);
        TMP_Text packageFoundText = packageFoundObj.GetComponent<TMP_Text>();
        yield return new WaitForSeconds(0.5f);
        packageFoundText.text = "Package found, Looking for serviceable lines .";
        yield return new WaitForSeconds(0.5f);
        packageFoundText.text = "Package found, Looking for serviceable lines ..";
        yield return new WaitForSeconds(0.5f);
        packageFoundText.text = "Package found, Looking for serviceable lines ...";
        GameObject serviceableObj = Instantiate(serviceablePrefab);
        serviceableObj.transform.parent = contentParent.transform;
        serviceableObj.transform.localScale = Vector3.one;
        serviceableObj.transform.localPosition = new Vector3(serviceableObj.transform.localPosition.x, serviceableObj.transform.localPosition.y, 0);
        addedGameObjects.Add(serviceableObj);
        serviceableObj.SetActive(true);
        ResetScrollbar();
        yield return new WaitForSeconds(0.5f);
        GameObject busyObj = Instantiate(busyPrefab);
        busyObj.transform.parent = contentParent.transform;
        busyObj.transform.localScale = Vector3.one;
        busyObj.transform.localPosition = new Vector3(busyObj.transform.localPosition.x, busyObj.transform.localPosition.y, 0);
        addedGameObjects.Add(busyObj);
        busyObj.SetActive(true);
        ResetScrollbar();
        yield return new WaitForSeconds(0.5f);
        GameObject enterActiveLineObj = Instantiate(enterActiveLinePrefab);
        enterActiveLineObj.transform.parent = contentParent.transform;
        enterActiveLineObj.transform.localScale = Vector3.one;
        enterActiveLineObj.transform.localPosition = new Vector3(enterActiveLineObj.transform.localPosition.x, enterActiveLineObj.transform.localPosition.y, 0);
        addedGameObjects.Add(enterActiveLineObj);
        enterActiveLineObj.SetActive(true);
        ResetScrollbar();
        GameObject currentCursorObj = Instantiate(currentCursorPrefab);
        currentCursorObj.transform.parent = contentParent.transform;
        currentCursorObj.transform.localScale = Vector3.one;
        addedGameObjects.Add(currentCursorObj);
        currentCursorObj.transform.localPosition = new Vector3(currentCursorObj.transform.localPosition.x, currentCursorObj.transform.localPosition.y, 0);
        currentCursorObj.SetActive(true);
        ResetScrollbar();
        currentCursor = currentCursorObj.GetComponentInChildren<TMP_InputField>();
        currentCursor.ActivateInputField();
        // This is set only after the new cursor is focused, so the next submitted line goes to the
        // line-number branch of CommandEntered.
        lookingForFreeLines = true;
    }
    /// <summary>
    /// Timeline: progress lines appear at 0, 0.5, 1.0 and 1.5 s, the computer manager's
    /// UpdateSystem starts at 1.0 s, and at 2.0 s the done line, a new cursor and the success sound
    /// follow. Both dialogue flags are then cleared.
    /// </summary>
    IEnumerator Updating()
    {
        currentCursor.readOnly = true;
        GameObject updatedObj = Instantiate(updated10Prefab);
        updatedObj.transform.parent = contentParent.transform;
        updatedObj.transform.localScale = Vector3.one;
        updatedObj.transform.localPosition = new Vector3(updatedObj.transform.localPosition.x, updatedObj.transform.localPosition.y, 0);
        addedGameObjects.Add(updatedObj);
        updatedObj.SetActive(true);
        ResetScrollbar();
        yield return new WaitForSeconds(0.5f);
        GameObject updatedObj2 = Instantiate(updated30Prefab);
        updatedObj2.transform.parent = contentParent.transform;
        updatedObj2.transform.localScale = Vector3.one;
        updatedObj2.transform.localPosition = new Vector3(updatedObj2.transform.localPosition.x, updatedObj2.transform.localPosition.y, 0);
        addedGameObjects.Add(updatedObj2);
        updatedObj2.SetActive(true);
        ResetScrollbar();
        yield return new WaitForSeconds(0.5f);
        GameObject updatedObj3 = Instantiate(updated50Prefab);
        updatedObj3.transform.parent = contentParent.transform;
        updatedObj3.transform.localScale = Vector3.one;
        updatedObj3.transform.localPosition = new Vector3(updatedObj3.transform.localPosition.x, updatedObj3.transform.localPosition.y, 0);
        addedGameObjects.Add(updatedObj3);
        updatedObj3.SetActive(true);
        ResetScrollbar();
        // The coroutine is started on this manager rather than yielded on, so it runs alongside
        // the remaining progress lines instead of delaying them. It also stops if this object is
        // disabled.
        StartCoroutine(GameManager.instance.uIManager.computerManager.UpdateSystem());
        yield return new WaitForSeconds(0.5f);
        GameObject updatedObj4 = Instantiate(updated100Prefab);
        updatedObj4.transform.parent = contentParent.transform;
        updatedObj4.transform.localScale = Vector3.one;
        updatedObj4.transform.localPosition = new Vector3(updatedObj4.transform.localPosition.x, updatedObj4.transform.localPosition.y, 0);
        addedGameObjects.Add(updatedObj4);
        updatedObj4.SetActive(true);
        ResetScrollbar();
        yield return new WaitForSeconds(0.5f);
        GameObject updateDoneObj = Instantiate(updateDonePrefab);
        updateDoneObj.transform.parent = contentParent.transform;
        updateDoneObj.transform.localScale = Vector3.one;
        updateDoneObj.transform.localPosition = new Vector3(updateDoneObj.transform.localPosition.x, updateDoneObj.transform.localPosition.y, 0);
        addedGameObjects.Add(updateDoneObj);
        updateDoneObj.SetActive(true);
        GameObject currentCursorObj = Instantiate(currentCursorPrefab);
        currentCursorObj.transform.parent = contentParent.transform;
        currentCursorObj.transform.localScale = Vector3.one;
        addedGameObjects.Add(currentCursorObj);
        currentCursorObj.SetActive(true);
        currentCursorObj.transform.localPosition = new Vector3(currentCursorObj.transform.localPosition.x, currentCursorObj.transform.localPosition.y, 0);
        currentCursor = currentCursorObj.GetComponentInChildren<TMP_InputField>();
        currentCursor.ActivateInputField();
        consoleSuccess.Play();
        ResetScrollbar();
        lookingForFreeLines = false;
        lookingForPackageCode = false;
        // PowerOut fires only on the first completed update. Going through the dialogue again
        // prints the same lines but triggers nothing further.
        if (!hasUpdated)
        {
            hasUpdated = true;
            GameManager.instance.watchTowerManager.PowerOut();
        }
    }
    public void ResetScrollbar()
    {
        // Each call starts its own coroutine, so several calls in one step each set the bar 0.1 s
        // later.
        StartCoroutine(ScrollToBottom());
    }

    IEnumerator ScrollToBottom()
    {
        yield return new WaitForSeconds(0.1f);
        scrollB.value = 0f;
    }

}
