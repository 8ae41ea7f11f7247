/*
 * Spins the object about its Y axis at speed degrees per second.
 */
using UnityEngine;

public class SimpleRotate : MonoBehaviour
{
    public int speed = 50;

    void Start()
    { 
    }

    void Update()
    {
        transform.Rotate(0f, Time.deltaTime * speed, 0f);
    }
}
