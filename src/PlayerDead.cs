/*
 * On death, calls GameController's MissionFailed, then the base OnDead.
 */
using UnityEngine;

public class PlayerDead : FlightOnDead {

	// Use this for initialization
	void Start () {
	
	}
	
	public override void OnDead (GameObject killer) {
		GameController.Instance.MissionFailed();
		base.OnDead (killer);
	}
}
