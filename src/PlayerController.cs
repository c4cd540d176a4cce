/*
 * Drives the FlightSystem on this object while Active is true: holding W calls SpeedUp each frame,
 * and each physics step steers from device tilt.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {

    public bool Active = true;

    FlightSystem flight = null;

	// Use this for initialization
	void Awake(){
		Application.targetFrameRate = 60;
	}
	void Start () {
		flight = GetComponent<FlightSystem>();
		GetComponent<AudioSource>().Play();
	}
	
	// Update is called once per frame
	void Update () {

        if (!flight || !Active)
            return;

        if (Input.GetKey(KeyCode.W))
        {
            flight.SpeedUp();
        }
    }

	bool leftpressed = false, rightpressed = false, firepressed = false;
	int i = 0, j = 0;	
	void FixedUpdate () {
		if (!flight || !Active)
			return;
		// Tilt y is shifted, doubled and clamped: -0.5 gives 0, -0.25 gives 0.5, and 0 gives 1.
		float y = Input.acceleration.y + 0.5f;
		y *= 2;
		y = Mathf.Clamp(y, -1.0f, 1.0f);
		// Outside the ±0.15 dead zone, x tilt is also passed in.
		if (Input.acceleration.x > 0.15f)
		{
			flight.AxisControl(new Vector2 (Input.acceleration.x, y));
		}
		if (Input.acceleration.x < -0.15f)
		{
			flight.AxisControl(new Vector2 (Input.acceleration.x, y));
		}

		flight.AxisControl (new Vector2 (0, y));
	}
	
}
