/*
 * Spawns a random car from cars, activates it and names it Traffic. It then waits 10 to 39 whole
 * seconds and starts itself again, so traffic keeps coming while the component is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DinerTrafficManager : MonoBehaviour
{
    public GameObject[] cars;

    public void StartTraffic()
    {
        StartCoroutine(_StartTraffic());   
    }

    public IEnumerator _StartTraffic()
    {
        GameObject newCar = Instantiate(cars[Random.Range(0, cars.Length)]);
        newCar.SetActive(true);
        newCar.name = "Traffic";
        yield return new WaitForSeconds(Random.Range(10, 40));
        StartCoroutine(_StartTraffic());
    }
}
