using UnityEngine;

/// <summary>
/// Sits on a page toggle and names the page it shows.
/// </summary>
public class UITab : MonoBehaviour {
	[SerializeField] private GameObject m_targetContent;

	public GameObject GetTargetContent () {
		return m_targetContent;
	}
}
