/*
 * Blinks the Image on this object by flipping its enabled flag every m_interval seconds, starting
 * one interval after Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageTweenOnOff : MonoBehaviour {
	[SerializeField] private float m_interval;
	private Image m_image;
	private float m_intervalTime;
	
	void Start () {
		m_image = GetComponent<Image>();
		m_intervalTime = Time.time + m_interval;
	}
	
	void FixedUpdate () {
		if (Time.time >= m_intervalTime) {
			m_intervalTime = Time.time + m_interval;
			m_image.enabled = !m_image.enabled;
		}
	}
}
