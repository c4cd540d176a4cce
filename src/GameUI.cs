using UnityEngine;

/// <summary>
/// Menu of the other game mode; GameManager sets Mode to 1 at game over.
/// </summary>
public class GameUI : MonoBehaviour {

	public int Mode = 0;
}
