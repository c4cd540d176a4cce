/*
 * Shows the end-of-mission screen. Init shows the success or failure banner, fills in kills, stars
 * and survival time, hides the navigation buttons, and reveals them through Invoke after 2 s on
 * success or 5 s on failure; it also plays the matching sound and requests an ad. While the object
 * is enabled, BlinkScore flashes the score label every half second. The button handlers return to
 * level select or replay the current mission through GameController.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GameOverUI : MonoBehaviour {
	[SerializeField] private UIController m_uiController;
	[SerializeField] private Text m_killsText;
	[SerializeField] private Text m_starsCollectedText;
	[SerializeField] private Text m_survivalTimeText;
	[SerializeField] private Text m_scoreText;
	[SerializeField] private Text m_highScoreText;
	[SerializeField] private GameObject m_missionSuccessText;
	[SerializeField] private GameObject m_missionFailedText;
	[SerializeField] private GameObject m_retryButton;
	[SerializeField] private GameObject m_nextMissionButton;
	[SerializeField] private GameObject m_levelSelectButton;
	[SerializeField] private GameObject m_gameCenterButton;
	/// <summary>
	/// Init overwrites this before using it, so the inspector value has no effect once Init has
	/// run.
	/// </summary>
	[SerializeField] private float m_showButtonsTimer = 5;
	private bool m_isSuccess;

	private void OnEnable () {
		// Started by name so that OnDisable can stop it by the same name.
		StartCoroutine("BlinkScore");
	}

	private void OnDisable () {
		StopCoroutine("BlinkScore");
	}

	public void Init (bool p_isSuccess, Goal p_goalScore, MissionVO p_missionGoal) {
		m_isSuccess = p_isSuccess;
		m_missionSuccessText.SetActive(p_isSuccess);
		m_missionFailedText.SetActive(!p_isSuccess);

		ShowStats(p_goalScore, p_missionGoal);
		HideButtons();
		if (p_isSuccess) {
			m_showButtonsTimer = 2;
			SoundController.Instance.PlayMissionCompleteSound();
		} else {
			m_showButtonsTimer = 5;
			SoundController.Instance.PlayGameOverSound();
		}
		// ShowButtons runs once after the delay; HideButtons just before keeps the buttons hidden
		// until then.
		Invoke("ShowButtons", m_showButtonsTimer);
		AdsControl.Instance.showAds();
	}

	private void HideButtons () {
		m_retryButton.SetActive(false);
		m_nextMissionButton.SetActive(false);
		m_levelSelectButton.SetActive(false);
		m_gameCenterButton.SetActive(false);
	}

	private void ShowStats (Goal p_goalScore, MissionVO p_missionGoal) {
		m_killsText.text = p_goalScore.kills +  "/" + p_missionGoal.goal.kills;
		m_starsCollectedText.text = p_goalScore.stars +  "/" + p_missionGoal.goal.stars;
		// survive holds seconds; for example, 75 gives minutes 1 and seconds 15, shown as "01:15".
		int minutes = Mathf.FloorToInt(p_goalScore.survive/60f);
		int seconds = Mathf.FloorToInt (p_goalScore.survive - minutes * 60);
		m_survivalTimeText.text = string.Format ("{0:00}:{1:00}", minutes, seconds);
	}

	private void ShowButtons () {
		if (m_isSuccess) {
			m_nextMissionButton.SetActive(true);
		} else {
			m_retryButton.SetActive(true);
		}
		// The game center button stays hidden, because ShowButtons never turns it on.
		m_levelSelectButton.SetActive(true);
	}

	private IEnumerator BlinkScore () {
		while (gameObject.activeSelf) {
			m_scoreText.gameObject.SetActive(true);
			yield return new WaitForSeconds(0.5f);
			m_scoreText.gameObject.SetActive(false);
			yield return new WaitForSeconds(0.5f);
		}
	}

	public void SetScores (int p_score, int p_highScore) {
		m_scoreText.text = p_score + "";
		m_highScoreText.text = p_highScore + "";
	}
	
	public void NextMission () {
		m_uiController.SetLevelProgression();
		GameController.Instance.ReturnToLevelSelect(true);
	}
	
	public void Retry () {
		GameController.Instance.PlayMission(GameController.Instance.GetMission());
	}
	
	public void LevelSelect () {
		m_uiController.SetLevelProgression();
		GameController.Instance.ReturnToLevelSelect(false);
	}
	
	public void GameCenter () {
	}
}
