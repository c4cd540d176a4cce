/*
 * Draws a warning label when this object is near one of five walls: within 2600 of walls[0], or
 * within 500 of any of walls[1] to walls[4], so walls needs at least five entries. The GUI is
 * scaled from a 2048 by 1536 layout to the current screen, and the saved matrix is restored
 * afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class noflyzone : MonoBehaviour
{
	public Transform[] walls;
	public int dist;
	public float originalWid = 2048.0f;
	public float originalHeig = 1536.0f;
	public GUIStyle textstyle;
	public int x1;
	public int y1;

	private Vector3 scale;

	void Start()
	{
	}

	void OnGUI()
	{
		// For example, a 1024 by 768 screen gives a scale of 0.5 on both axes, so layout
		// coordinates halve.
		scale.x = Screen.width/originalWid;
		scale.y = Screen.height/originalHeig;
		scale.z = 1;
		Matrix4x4 svMat = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);

		float distance = Vector3.Distance(walls[0].position, transform.position);
		if (distance < 2600)
			GUI.Label(new Rect(originalWid/2 - x1, originalHeig/2 - y1, 100, 100), "NO FLY ZONE AHEAD", textstyle);

		float distance1 = Vector3.Distance(walls[1].position, transform.position);
		if (distance1 < 500)
			GUI.Label(new Rect(originalWid/2 - x1, originalHeig/2 - y1, 100, 100), "NO FLY ZONE AHEAD", textstyle);

		float distance2 = Vector3.Distance(walls[2].position, transform.position);
		if (distance2 < 500)
			GUI.Label(new Rect(originalWid/2 - x1, originalHeig/2 - y1, 100, 100), "NO FLY ZONE AHEAD", textstyle);

		float distance3 = Vector3.Distance(walls[3].position, transform.position);
		if (distance3 < 500)
			GUI.Label(new Rect(originalWid/2 - x1, originalHeig/2 - y1, 100, 100), "NO FLY ZONE AHEAD", textstyle);

		float distance4 = Vector3.Distance(walls[4].position, transform.position);
		if (distance4 < 500)
			GUI.Label(new Rect(originalWid/2 - x1, originalHeig/2 - y1, 100, 100), "NO FLY ZONE AHEAD", textstyle);

		GUI.matrix = svMat;
	}
}
