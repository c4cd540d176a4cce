/*
 * Spins its transform continuously about its local axes, starting in Start and stopping when the
 * object is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectRotation : MonoBehaviour
{
    [SerializeField] private Vector3 m_rotation;
    [SerializeField] private float m_speed = 1;

    private bool m_rotate = true;

    void Start()
    {
        StartCoroutine("StartRotation");
    }

    void OnDestroy()
    {
        m_rotate = false;
        StopCoroutine("StartRotation");
    }

    IEnumerator StartRotation()
    {
        while (m_rotate)
        {
            // m_rotation is in degrees per second for each axis, scaled by m_speed. Multiplying by
            // deltaTime keeps the speed independent of frame rate; for example, (0, 90, 0) at
            // speed 2 turns 180 degrees a second.
            transform.Rotate(m_rotation * m_speed * Time.deltaTime, Space.Self);
            yield return null;
        }
    }
}
