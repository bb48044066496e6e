/*
 * Repeatedly turns the object 45 degrees about its own up axis.
 */
using System;
using UnityEngine;

[Serializable]
public partial class Rotate : MonoBehaviour
{
    public void Start()
    { 
        // The string must match LaunchProjectile; it runs at once, then every `times` seconds.
        InvokeRepeating("LaunchProjectile", 0, times);
    }
    public void LaunchProjectile()
    {
        transform.Rotate(Vector3.up * 45);
    }

}
