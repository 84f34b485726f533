/*
 * Keeps a scene section and its four batches hidden from the start, then shows them in one of two
 * ways. In test mode with the StartInFPOutsideDiner state, Start turns them all on at once.
 * Otherwise LoadRoseburg turns them on over nine seconds. Awake hides everything and caches the
 * testing component that Start reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class OptimizationFirstScene : MonoBehaviour
{
    public GameObject roseburg;
    
    private TestingFirstScene testingFirstScene;

    public GameObject truckPassbyBirdFlock;

    public GameObject batch1;
    public GameObject batch2; 
    public GameObject batch3;
    public GameObject batch4;
    

    private void Awake()
    {
        roseburg.SetActive(false);
        batch1.SetActive(false);
        batch2.SetActive(false);
        batch3.SetActive(false);
        batch4.SetActive(false);

        // TestingFirstScene must be on this same GameObject. Awake runs before Start, so the field
        // is set by the time Start reads it.
        testingFirstScene = gameObject.GetComponent<TestingFirstScene>();
    }

    private void Start()
    {
        if(testingFirstScene.inTestMode && testingFirstScene.testingState == TestingFirstScene.TestingState.StartInFPOutsideDiner)
        {
            roseburg.SetActive(true);
            batch1.SetActive(true);
            batch2.SetActive(true);
            batch3.SetActive(true);
            batch4.SetActive(true);
        }
    }

    public void DestroyTruckPassbyBirdFlock()
    {
        Destroy(truckPassbyBirdFlock);
    }

    private void Update()
    {
    }

    // Load Roseburg in timed batches
    public void LoadRoseburg()
    {
        roseburg.SetActive(true);
        StartCoroutine(LoadBatches());
    }

    /// <summary>
    /// Turns the batches on three seconds apart: batch1 at once, batch2 at 3 s, batch3 at 6 s and
    /// batch4 at 9 s after the call.
    /// </summary>
    IEnumerator LoadBatches()
    {
        batch1.SetActive(true);
        yield return new WaitForSeconds(3f);
        batch2.SetActive(true);
        yield return new WaitForSeconds(3f);
        batch3.SetActive(true);
        yield return new WaitForSeconds(3f);
        batch4.SetActive(true);
    }
}
