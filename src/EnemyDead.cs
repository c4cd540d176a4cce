/*
 * On death, adds ScoreAdd only if the killer has a PlayerManager, then runs the base OnDead.
 */
using UnityEngine;

public class EnemyDead : FlightOnDead {

	public int ScoreAdd = 250;

	// Use this for initialization
	void Start () {
	
	}
	
	public override void OnDead (GameObject killer) {
		if(killer && killer.gameObject.GetComponent<PlayerManager>()){
			GameController.Instance.AddScore(ScoreAdd);
		}
		base.OnDead (killer);
	}
}
