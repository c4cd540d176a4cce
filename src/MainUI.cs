/*
 * Applies the saved "mute" setting on start: music is paused when the value is 1 and played when
 * it is 0 or absent. ToggleSound flips between these and saves at once; Play switches the state to
 * level progression and shows that screen.
 */
using UnityEngine;

public class MainUI : MonoBehaviour {
	[SerializeField] private UIController m_uiController;
	[SerializeField] private LevelSettings m_level1;

	void Start() {
		if (PlayerPrefs.HasKey("mute") && PlayerPrefs.GetInt("mute") == 1) {
			SoundController.Instance.PauseMusic();
		} else if ((PlayerPrefs.HasKey("mute") && PlayerPrefs.GetInt("mute") == 0) || !PlayerPrefs.HasKey("mute")) {
			SoundController.Instance.PlayMusic();
		}
	}

	public void ToggleSound () {
		if (PlayerPrefs.HasKey("mute") && PlayerPrefs.GetInt("mute") == 1) {
			PlayerPrefs.SetInt("mute", 0);
			PlayerPrefs.Save();
			SoundController.Instance.PlayMusic();
		} else if ((PlayerPrefs.HasKey("mute") && PlayerPrefs.GetInt("mute") == 0) || !PlayerPrefs.HasKey("mute")) {
			PlayerPrefs.SetInt("mute", 1);
			PlayerPrefs.Save();
			SoundController.Instance.PauseMusic();
		}
	}
	
	public void Play () {
		GameController.Instance.gameState = GameState.levelProgression;
		m_uiController.SetLevelProgression();
	}
}
