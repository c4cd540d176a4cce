/*
 * Passes the inspector-assigned map settings to GameController when the scene starts.
 */
using UnityEngine;

public class MapController : MonoBehaviour {
	[SerializeField] private MapSettings m_mapSettings;

	void Start () {
		GameController.Instance.SetMapSettings(m_mapSettings);
	}
}
