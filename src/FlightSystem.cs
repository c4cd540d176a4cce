using UnityEngine;

/// <summary>
/// Flies the plane forward at its speed and turns it at once on each AxisControl call.
/// </summary>
public class FlightSystem : MonoBehaviour {
	[SerializeField] private float m_speed = 50;
	[SerializeField] private float m_maxSpeed = 150;
	[SerializeField] private float m_acceleration = 1;
	[SerializeField] private float m_turnRate = 60;

	public void SpeedUp () {
		m_speed = Mathf.Min(m_speed + m_acceleration, m_maxSpeed);
	}

	/// <summary>
	/// x rolls and y pitches, at m_turnRate degrees per second of full deflection.
	/// </summary>
	public void AxisControl (Vector2 p_axis) {
		transform.Rotate(new Vector3(p_axis.y, 0, -p_axis.x) * m_turnRate * Time.deltaTime);
	}

	void FixedUpdate () {
		transform.position = transform.position + transform.forward * m_speed * Time.deltaTime;
	}
}
