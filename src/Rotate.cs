/*
 * Spins the object every frame by speed degrees per second around each axis.
 */
using System;
using UnityEngine;

[Serializable]
public class Rotate : MonoBehaviour
{
    public Vector3 speed;

    public virtual void Start()
    {
        // The initial offset is a random fraction of one second's rotation.
        transform.Rotate(speed * UnityEngine.Random.Range(0, 1f));
    }

    public virtual void Update()
    {
        transform.Rotate(speed * Time.deltaTime);
    }
}
