/*
 * Runs the in-game overlay for one mission. InitGameHUD reads the current mission from
 * GameController and resets the display: it shows goal counters only for goals above zero, zeroes
 * the survival clock, shows the first weapon icon and hides the cockpit overlay. Update then
 * advances a running timer each frame until StopTime freezes it, shows the timer as mm:ss when the
 * survival label is visible, and tells GameController once when the survive goal is reached. The
 * button handlers forward pause, resume, fire, weapon switch and camera switch to GameController;
 * fire, weapon switch and camera switch only do so while the state is play. UpdateKillsText,
 * UpdateStarsText and ReportGoogleAnalytics read m_currentMission, so InitGameHUD must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GameHUD : MonoBehaviour {
	[SerializeField] private UIController m_uiController;
	[SerializeField] private GameObject m_pauseButton;
	[SerializeField] private GameObject m_playButton;
	[SerializeField] private GameObject m_weaponSwitchButton;
	[SerializeField] private GameObject m_fireButton;
	[SerializeField] private Text m_scoreText;
	[SerializeField] private GameObject m_killsTextHolder;
	[SerializeField] private GameObject m_starsTextHolder;
	[SerializeField] private GameObject m_survivalTimeTextHolder;
	[SerializeField] private Text m_killsText;
	[SerializeField] private Text m_starsText;
	[SerializeField] private Text m_survivalTimeText;
	[SerializeField] private Text m_ammoCountText;
	[SerializeField] private Text m_reloadingText;
	[SerializeField] private GameObject m_cockpitImage;
	/// <summary>
	/// Indexed by the weapon type passed to SetWeapon; InitWeapons hides every entry, and SetWeapon
	/// then shows one.
	/// </summary>
	[SerializeField] private GameObject[] m_weaponList;
	private float m_runningTime;
	private float m_surviveTime;
	/// <summary>
	/// True once the survive goal is met, or from the start when the mission has no survive goal,
	/// so SurviveTimeSuccess is reported at most once per InitGameHUD.
	/// </summary>
	private bool m_surviveTimeSuccess;
	/// <summary>
	/// Set by StopTime and cleared by InitGameHUD; while it is set, Update returns at once, so
	/// m_runningTime stays frozen.
	/// </summary>
	private bool m_stopTime;
	private MissionVO m_currentMission;
	private int m_currentWeapon;

	// HUD START
	#region HUD START

	public void InitGameHUD () {
		m_currentMission = GameController.Instance.GetMission();

		m_stopTime = false;
		m_scoreText.text = "0";
		// Every goal label is hidden first so that ShowStats turns on only the ones this mission
		// needs; otherwise labels from an earlier mission would stay visible.
		m_killsTextHolder.SetActive(false);
		m_killsText.gameObject.SetActive(false);
		m_starsTextHolder.SetActive(false);
		m_starsText.gameObject.SetActive(false);
		m_survivalTimeTextHolder.SetActive(false);
		m_survivalTimeText.gameObject.SetActive(false);

		ShowStats();

		m_runningTime = 0;
		m_surviveTime = m_currentMission.goal.survive;
		// A survive goal of 0 counts as already met, so Update never reports survival for missions
		// without one.
		m_surviveTimeSuccess = m_surviveTime == 0;

		InitWeapons();
		// SetWeapon hides the entry at m_currentWeapon before showing the new one, so the index is
		// reset to a valid slot first; InitWeapons has already hidden every entry.
		m_currentWeapon = 0;
		SetWeapon(m_currentWeapon);
		// Any view other than 1 hides the cockpit image, so 0 starts without the overlay.
		SetCockpit(0);
		m_weaponSwitchButton.SetActive(true);
		m_fireButton.SetActive(true);
	}

	/// <summary>
	/// Goals of zero leave their labels inactive, and UpdateKillsText and UpdateStarsText check
	/// activeSelf, so those labels are never written.
	/// </summary>
	private void ShowStats () {
		if (m_currentMission.goal.kills > 0) {
			m_killsTextHolder.SetActive(true);
			m_killsText.gameObject.SetActive(true);
			m_killsText.text = "0/" + m_currentMission.goal.kills.ToString();
		}

		if (m_currentMission.goal.stars > 0) {
			m_starsTextHolder.SetActive(true);
			m_starsText.gameObject.SetActive(true);
			m_starsText.text = "0/" + m_currentMission.goal.stars.ToString();
		}

		if (m_currentMission.goal.survive > 0) {
			m_survivalTimeTextHolder.SetActive(true);
			m_survivalTimeText.gameObject.SetActive(true);
			m_survivalTimeText.text = "00:00";
		}
	}

	private void InitWeapons () {
		foreach (GameObject _go in m_weaponList) {
			_go.SetActive(false);
		}
	}

	#endregion HUD START

	// HUD UPDATE
	#region HUD UPDATE

	private void Update () {
		if (m_stopTime) {
			return;
		}

		m_runningTime += Time.deltaTime;

		// The timer runs for every mission, but it is shown only when ShowStats turned the label
		// on.
		if (m_survivalTimeText.gameObject.activeSelf) {
			// Example: at 125.7 s, minutes is 2 and seconds is floor(125.7 - 120) = 5, which shows
			// as "02:05".
			int minutes = Mathf.FloorToInt(m_runningTime/60f);
			int seconds = Mathf.FloorToInt (m_runningTime - minutes * 60);
			m_survivalTimeText.text = string.Format ("{0:00}:{1:00}", minutes, seconds);
		}

		// The goal counts as met on the first frame where the total running time reaches it; with
		// survive = 60, that is the first frame at 60 s or later.
		if (!m_surviveTimeSuccess && m_runningTime >= m_surviveTime) {
			m_surviveTimeSuccess = true;
			GameController.Instance.SurviveTimeSuccess();
		}
	}

	#endregion HUD UPDATE

	// HUD FUNCTIONS
	#region HUD FUNCTIONS
	
	public float StopTime () {
		// The returned elapsed seconds serve as the survival result; once frozen, Update skips
		// everything, so SurviveTimeSuccess cannot fire afterward.
		m_stopTime = true;
		return m_runningTime;
	}
	
	public void PauseGame () {
		GameController.Instance.PauseGame();
		m_pauseButton.SetActive(false);
		m_playButton.SetActive(true);
		ReportGoogleAnalytics(false);
	}
	
	public void ResumeGame () {
		GameController.Instance.ResumeGame();
		m_pauseButton.SetActive(true);
		m_playButton.SetActive(false);
		ReportGoogleAnalytics(true);
	}
	
	private void ReportGoogleAnalytics (bool p_displayLevel) {
		// The screen id is the game state's enum name, with the mission level appended on resume;
		// at level 3 the digit "3" is added to the name.
		string _screenId = GameController.Instance.gameState.ToString();
		if (p_displayLevel) {
			_screenId += m_currentMission.level.ToString();
		}
		AdsControl.Instance.GoogleAnalytics(_screenId);
	}
	
	public void ReturnToMain () {
		GameController.Instance.ReturnToMain();
	}
	
	public void SetCockpit (int p_cameraView) {
		// Only view 1 shows the cockpit overlay. SwitchCamera hands this method to GameController
		// as a callback, so the overlay follows whatever view value it passes.
		if (p_cameraView == 1) {
			m_cockpitImage.SetActive(true);
		} else {
			m_cockpitImage.SetActive(false);
		}
	}
	
	public void PlayerDead () {
		// Hides the cockpit and the fire and switch controls so the player has no weapon input
		// after death.
		m_cockpitImage.SetActive(false);
		m_weaponSwitchButton.SetActive(false);
		m_fireButton.SetActive(false);
	}
	
	public void UpdateScore (string p_score) {
		m_scoreText.text = p_score;
	}

	#endregion GAME HUD FUNCTIONS
	
	// MISSION GOAL UPDATE
	#region MISSION GOAL UPDATE

	public void UpdateKillsText (int p_kills) {
		// Skipped when the mission has no kills goal, because ShowStats left this label inactive.
		if (m_killsText.gameObject.activeSelf) {
			m_killsText.text = p_kills + "/" + m_currentMission.goal.kills;
		}
	}

	public void UpdateStarsText (int p_stars) {
		if (m_starsText.gameObject.activeSelf) {
			m_starsText.text = p_stars + "/" + m_currentMission.goal.stars;
		}
	}

	#endregion MISSION GOAL UPDATE
	
	// WEAPON FUNCTIONS
	#region WEAPON FUNCTIONS

	public void Fire () {
		// Input is ignored in any state other than play, for example while paused.
		if (GameController.Instance.gameState != GameState.play) {
			return;
		}

		GameController.Instance.Fire();
	}
	
	public void SwitchWeapon () {
		if (GameController.Instance.gameState != GameState.play) {
			return;
		}

		GameController.Instance.SwitchWeapon();
	}
	
	public void SetWeapon (int p_weaponType) {
		// p_weaponType must be a valid index into m_weaponList; the previous icon is hidden before
		// the new one is shown.
		m_weaponList[m_currentWeapon].SetActive(false);
		m_weaponList[p_weaponType].SetActive(true);
		m_currentWeapon = p_weaponType;
	}
	
	public void ReloadWeapon () {
		StartCoroutine("Reloading");
	}
	
	private IEnumerator Reloading () {
		m_ammoCountText.gameObject.SetActive(false);
		m_reloadingText.gameObject.SetActive(true);

		float _timer = 0;
		int _percent = 0;
		// Runs for about one second of game time. Example: a timer of 0.437 shows "Reloading 43%".
		// The loop ends once the timer passes 1, so the last shown value may be below 100.
		while (_timer <= 1) {
			_percent = Mathf.FloorToInt(_timer * 100);
			m_reloadingText.text = "Reloading " + _percent + "%";
			_timer += Time.deltaTime;
			yield return null;
		}

		m_ammoCountText.gameObject.SetActive(true);
		m_reloadingText.gameObject.SetActive(false);
	}

	#endregion WEAPON FUNCTIONS
	
	// CAMERA FUNCTIONS
	#region CAMERA FUNCTIONS

	public void SwitchCamera () {
		if (GameController.Instance.gameState == GameState.play) {
			// SetCockpit is passed as a delegate, so the overlay is set from the view value that
			// GameController gives it.
			GameController.Instance.SwitchCamera(SetCockpit);
		}
	}

	#endregion CAMERA FUNCTIONS
}
