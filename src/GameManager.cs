/*
 * Counts score and kills, and each AddScore call adds one kill. GameOver waits two seconds, then
 * sets the first GameUI found to Mode 1.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour {

	public int Score = 0;
	public int Killed = 0;
	// Use this for initialization
	void Start () {
		Score = 0;
		Killed = 0;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void AddScore(int score){
		Score += score;
		Killed += 1;
	}
	void OnGUI(){
	
	}
	public void GameOver(){
		StartCoroutine("EndGame");
	}

	IEnumerator EndGame(){

		yield return new WaitForSeconds(2);		
		GameUI menu = (GameUI)FindObjectOfType(typeof(GameUI));
		// Skipped when no GameUI is in the scene.
		if(menu)
			menu.Mode = 1;
	}
}
