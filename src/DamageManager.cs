/*
 * Keeps an object's hit points. ApplyDamage plays a random hit clip and subtracts the damage; once
 * HP reaches zero it calls OnDead on a FlightOnDead component if there is one, and then Dead
 * spawns Effect with the object's velocity and destroys the object.
 */
using UnityEngine;


public class DamageManager : MonoBehaviour {

    public float HP = 100.0f;
    public AudioClip[] HitSound;
    public GameObject Effect;

    public void ApplyDamage(int damage, GameObject killer)
    {
        // Hits are ignored once HP is gone.
        if (HP <= 0.0f) { return; }

        if(HitSound.Length > 0)
            AudioSource.PlayClipAtPoint( HitSound[Random.Range(0, HitSound.Length)] , transform.position);
        HP -= damage;
        // For example, HP 100 and four hits of 30 leave -20, so the fourth hit kills.
        if(HP <= 0.0f )
        {
            if(gameObject.GetComponent<FlightOnDead>())
            {
                gameObject.GetComponent<FlightOnDead>().OnDead(killer);
            }
            Dead();
        }
    }
    void Dead()
    {
        if (Effect)
        {
            GameObject obj = (GameObject)Instantiate(Effect, transform.position, transform.rotation);
            if (GetComponent<Rigidbody>() && obj.GetComponent<Rigidbody>())
            {
                obj.GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity;
            }
        }
        Destroy(gameObject);
    }
}
