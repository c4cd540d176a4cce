using UnityEngine;

/// <summary>
/// The plane's camera views; view 1 is the cockpit.
/// </summary>
public class FlightView : MonoBehaviour {
	[SerializeField] private GameObject[] m_cameras;
	private int m_currentCamera;

	public void SetCamera (int p_index) {
		m_currentCamera = p_index;
		for (int i = 0; i < m_cameras.Length; i++) {
			m_cameras[i].SetActive(i == p_index);
		}
	}

	public int SwitchCameras () {
		SetCamera((m_currentCamera + 1) % m_cameras.Length);
		return m_currentCamera;
	}
}
