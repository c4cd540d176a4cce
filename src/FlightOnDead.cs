using UnityEngine;

/// <summary>
/// Called by DamageManager when HP reaches zero, before the object is destroyed.
/// </summary>
public class FlightOnDead : MonoBehaviour {

	public virtual void OnDead (GameObject killer) {
	}
}
