/*
 * Drives one level button. InitLevel numbers its mission, colors the label, swaps the active and
 * inactive visuals, and disables the Toggle when the level is locked; LevelProgressionUI checks
 * that Toggle before selecting the level. SetAsNextMission reparents the shared marker onto this
 * button at the position of its "Selected" child.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSettings : MonoBehaviour {
	[SerializeField] private GameObject m_active;
	[SerializeField] private GameObject m_inactive;
	[SerializeField] private Text m_text;
	[SerializeField] private MissionVO m_missionVO;

	public MissionVO GetMissionVO () {
		return m_missionVO;
	}

	public void InitLevel (int p_missionLevel, bool p_isUnlocked) {
		m_missionVO.level = p_missionLevel;
		m_text.text = m_missionVO.level + "";
		if (p_isUnlocked) {
			m_text.color = new Color (0.83f, 0.95f, 0.96f);
		} else {
			m_text.color = new Color (0.59f, 0.59f, 0.59f); // gray
		}
		m_active.SetActive(p_isUnlocked);
		m_inactive.SetActive(!p_isUnlocked);
		// "Lock" the level in terms of Interactivity
		Toggle _t = GetComponent<Toggle>();
		_t.enabled = p_isUnlocked;
	}

	public void SetAsNextMission (Transform p_nextMissionMarker) {
		p_nextMissionMarker.SetParent(transform);
		Transform _t = m_active.transform.FindChild("Selected");
		p_nextMissionMarker.position = _t.position;
	}
}
