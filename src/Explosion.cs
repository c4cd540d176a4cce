/*
 * On spawn, plays its AudioSource when the saved "sound" value is 1, plays a random Sounds clip,
 * and pushes each Rigidbody found within Radius outward.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {

    public int Force;
    public int Radius;
    public AudioClip[] Sounds;
	// Use this for initialization
	void Start () {
		if(PlayerPrefs.GetInt("sound") == 1)
			GetComponent<AudioSource>().Play();

        Vector3 pos = transform.position;
        Collider[] cols = Physics.OverlapSphere(pos, Radius);

        if(Sounds.Length > 0)
            AudioSource.PlayClipAtPoint(Sounds[Random.Range(0, Sounds.Length)], transform.position);


        foreach (Collider col in cols)
        {
            if (col.GetComponent<Rigidbody>())
            {
                // A body with several colliders in range is pushed once per collider.
                col.GetComponent<Rigidbody>().AddExplosionForce(Force, pos, Radius, 3);
            }
        }
	}
}
