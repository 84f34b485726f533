/*
 * Shows the disclaimer for 3 s and then loads the Gamma Correction scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Disclaimer : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(LoadMM());
    }

    void Update()
    {
        
    }

    IEnumerator LoadMM()
    {
        yield return new WaitForSeconds(3f);
        SceneManager.LoadScene("Gamma Correction");
    }
}
