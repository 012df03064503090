/*
 * Spins the object about its Z axis by speed degrees per second.
 */
using UnityEngine;

public class RotateSelf : MonoBehaviour
{
    public int speed;


    private void Update()
    {
        transform.Rotate(0, 0, speed * Time.deltaTime);
    }
}
