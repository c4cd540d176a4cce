/*
 * A collectible that, on a trigger contact with a collider tagged Player, adds its score through
 * GameController and then destroys itself.
 */
using UnityEngine;

public class Star : MonoBehaviour
{
    [SerializeField] private int m_starScore = 100;

    void Start()
    {
        // Turns the star 90 degrees about X on spawn.
        transform.localEulerAngles = new Vector3(90, 0, 0);
    }

    void OnTriggerEnter(Collider p_collider)
    {
        if (p_collider.tag == "Player")
        {
            GameController.Instance.AddStar(m_starScore);
            Destroy(this.gameObject);
        }
    }
}
