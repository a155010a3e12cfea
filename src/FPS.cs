/*
 * Draws a smoothed frames-per-second label at the screen's lower right, with text sized to 6% of
 * the screen height.
 */
using UnityEngine; 

public class  FPS : MonoBehaviour 
{
	float deltaTime;

	void Start()
	{ 
	}

	void OnGUI()
	{
		GUIStyle style = new GUIStyle();

		Rect rect = new Rect (0, 0, Screen.width, Screen.height);
		style.alignment = TextAnchor.LowerRight;
		style.fontSize = (int)(Screen.height * 0.06);
		style.normal.textColor = new Color(0, 0, 0.5f, 1);
		float fps = 1 / deltaTime;
		string text = string.Format("{0:0.} fps", fps);
		GUI.Label(rect, text, style);
	}

	void Update () {
		// Exponential smoothing: each frame moves deltaTime 10% of the way toward the latest frame
		// time.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}
}
