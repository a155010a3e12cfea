/*
 * Mode-select button: Start hooks up the click and writes the sum of GetLevels over the mode's 12
 * level keys as "N/12". A click plays a ping-pong shrink tween, and only when it completes does it
 * store the mode and load the level grid scene.
 */
using UnityEngine; 
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ButtonMode : MonoBehaviour
{
	void Start () 
	{
		//Events SetCallback
		gameObject.GetComponent<Button> ().onClick.AddListener (Click);

		//Количество пройденых уровней
		int General = 0;

		//Text
		foreach (Transform item in transform) {
			if (item.name == "Text") {
				
				for (int i = 0; i < 12; i++) {
					// Each key joins the button name and the level number, e.g. name "2" with
					// level 3 gives 23.
					General += BaseProfile.Instance.GetLevels (int.Parse (gameObject.name + (i + 1)));
				}
				if (General < 12) {
					General--;
				}
				item.GetComponent<Text> ().text = General + "/12";
			}
		}
	}

	void Click()
	{
		LeanTween.scale (gameObject, new Vector3 (0.8f, 0.8f, 0.8f), 0.15f).setLoopPingPong (1).setIgnoreTimeScale (true).setOnComplete(Clicks);
	}

	void Clicks()
	{
		//Записываем уровень
		BaseProfile.Instance.CurrentMode = int.Parse(gameObject.name);

		//Запускаем музыку
		GameObject.Find ("Sounds").GetComponent<Sounds> ().playSoundClick ();

		//Переходим на сцену выбора уровня
		SceneManager.LoadScene (Scenes.LevelGrid.ToString ());
	}
}
