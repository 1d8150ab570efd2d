/*
 * Spins the attached object steadily about its local X axis, once per frame.
 */
using UnityEngine;
using System;

[Serializable]
public class CristalParticlesRotator : MonoBehaviour
{
    public void Start ()
    {
    }
    
    public void Update () 
    {
        // Scaling by deltaTime gives 40 degrees per second at any frame rate.
        transform.Rotate(new Vector3(1, 0, 0), 40 * Time.deltaTime);
    }
}
