/*
 * Runs the paged level-select grid of LevelSettings buttons. On the first enable, Init waits a
 * frame, activates all pages so every level can be set up, unlocks levels, places the next-mission
 * marker, then hides every page but the first and turns on the active pagination toggle. Later
 * enables only refresh the lock states and the marker. AutoSetLevel jumps to an unlocked level's
 * page and selects it. ChooseLevel reads the selected level toggle on the current page and opens
 * that mission's description.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Linq;

public class LevelProgressionUI : MonoBehaviour {
	/// <summary>
	/// Used by SetLevel to map a level to its page; for example, level 19 falls on page 1.
	/// </summary>
	private const int NUMBER_OF_LEVELS_PER_PAGE = 18;
	[SerializeField] private UIController m_uiController;
	[SerializeField] private ToggleGroup m_pagination;
	[SerializeField] private Transform m_nextMissionMarker;
	[SerializeField] private GameObject[] m_allPage;
	[SerializeField] private LevelSettings[] m_allLevels;
	[SerializeField] private Toggle[] m_pageToggles;
	private int m_levelProgress;
	private bool m_isInitted;

	private void OnEnable () {
		if (!m_isInitted) {
			Debug.Log("Initialize LevelProgressionUI..");
			StartCoroutine("Init");
		} else {
			m_levelProgress = GameController.Instance.LevelProgress;
			for (int i = 0; i < m_allLevels.Length; i++) {
				// Level i+1 is unlocked when i < progress or i < 5. Progress 7 unlocks levels 1 to
				// 7, and progress 0 still unlocks levels 1 to 5.
				m_allLevels[i].InitLevel(i + 1, i < m_levelProgress || i < 5);
				// The marker goes on the level whose number equals the progress; progress 0 places
				// no marker.
				if (i == m_levelProgress - 1) {
					m_allLevels[i].SetAsNextMission(m_nextMissionMarker);
				}
			}
			Debug.Log("LevelProgressionUI already initialized!");
		}
	}

	private void OnDisable () {
		StopCoroutine("Init");
		StopCoroutine("SetLevel");
	}

	private IEnumerator Init () {
	 	yield return null;
		m_isInitted = true;
		m_levelProgress = GameController.Instance.LevelProgress;
		// First activate all GameObjects first
		foreach (GameObject _go in m_allPage) {
			_go.SetActive(true);
		}
		// Initialize contents
		for (int i = 0; i < m_allLevels.Length; i++) {
			m_allLevels[i].InitLevel(i + 1, i < m_levelProgress || i < 5);
			if (i == m_levelProgress - 1) {
				m_allLevels[i].SetAsNextMission(m_nextMissionMarker);
			}
		}
		// Have to wait for Enable - to set toggle
		for (int i = 1; i < m_allPage.Length; i++) {
			m_allPage[i].SetActive(false);
		}
		// Choose a level to active toggle
		Toggle _activePage = m_pagination.ActiveToggles().First();
		_activePage.enabled = true;
		_activePage.isOn = true;
	}

	public void AutoSetLevel (int p_targetLevel) {
		if (p_targetLevel > m_allLevels.Length) {
			Debug.Log("Target level exceeds the number of levels!");
			return;
		}
		// InitLevel disables the Toggle on locked levels, so this check rejects them.
		if (!m_allLevels[p_targetLevel - 1].GetComponent<Toggle>().enabled) {
			Debug.Log("Unlock Level " + p_targetLevel + " first!");
			return;
		}
		StartCoroutine("SetLevel", p_targetLevel);
	}

	private IEnumerator SetLevel (int p_targetLevel) {
		yield return new WaitForSeconds(0.3f);
		// Integer division: level 20 gives 19/18 = 1, so page 1; levels 1 to 18 give page 0, whose
		// toggle is left as it is.
		int _targetPage = Mathf.FloorToInt((p_targetLevel - 1)/NUMBER_OF_LEVELS_PER_PAGE);
		if (_targetPage > 0) {
			m_pageToggles[_targetPage].isOn = true;
		}
		yield return new WaitForSeconds(0.3f);
		m_allLevels[p_targetLevel - 1].GetComponent<Toggle>().isOn = true;
	}

	public void LevelClicked (bool p_state) {
		// Toggle callbacks also fire when a toggle turns off, so only the on-state goes on to
		// ChooseLevel.
		if (p_state) {
			ChooseLevel();
		}
	}

	public void ChooseLevel () {
		// Get the selected toggle on Horizontal Scroll View
		Toggle _activePage = m_pagination.ActiveToggles().FirstOrDefault();
		// Then get the target content
		GameObject _currentPage = _activePage.GetComponent<UITab>().GetTargetContent();
		// only one toggle active at 1 time
		ToggleGroup _tg = _currentPage.GetComponentInChildren<ToggleGroup>();
		// Null when no level on this page is toggled on; the method then returns without changing
		// the game state.
		Toggle _t = _tg.ActiveToggles().FirstOrDefault();
		if (_t == null) {
			Debug.Log("Choose a level!");
			return;
		}
		LevelSettings _ls = _t.GetComponent<LevelSettings>();
		// The state is set before the description screen is shown.
		GameController.Instance.gameState = GameState.missionDescription;
		m_uiController.SetMissionDescription(_ls.GetMissionVO());
		SoundController.Instance.PlayClickSound();
	}
	
	public void ReturnToMain () {
		GameController.Instance.gameState = GameState.main;
		m_uiController.SetMainUI();
	}
}
