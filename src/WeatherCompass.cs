/*
 * Moves this object to the position of the scene object named "Car" each physics step.
 */
using UnityEngine;

public class WeatherCompass : MonoBehaviour {

    GameObject theCar;

    // Use this for initialization
    void Start()
    {
        theCar = GameObject.Find("Car");
    }

    void FixedUpdate()
    {
        transform.position = theCar.transform.position;

    }
}
