/*
 * Plays the player model's animations. ShootAt turns toward a target before playing "shoot",
 * Reload turns back to the starting rotation, and Die plays "death".
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour
{
    [SerializeField] private Quaternion m_initialRotation;

    void Start()
    {
        // Replaces any inspector value with the rotation the object has at start, which Reload
        // later restores.
        m_initialRotation = transform.rotation;
    }

    public void ShootAt(Vector3 p_target)
    {
        transform.LookAt(p_target);
        GetComponent<Animation>().Play("shoot");
    }

    public void Reload()
    {
        transform.rotation = m_initialRotation;
        GetComponent<Animation>().Play("reload");
    }

    public void Die()
    {
        GetComponent<Animation>().Play("death");
    }
}
