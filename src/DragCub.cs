using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DragCub : MonoBehaviour 
{
	//Кубики активные
	public GameObject[] CellCubeActive;
	//Позиция красной полоски
	public GameObject HideLigth;
	//Префаб кубика
	public GameObject Cub;
	//Канвас для кубика
	public GameObject Canvas;
	//Позиция Z
	public static float VecPos;

	//Активный кубик
	GameObject active;

	//Рандом для кубиков
	int turns;

	//Номер режима
	int NumberMod;
	//Номер Уровня
	int NumberLevel;

	Sprite sprite;

	void Start () 
	{
		//Получаем номер режима
		NumberMod = BaseProfile.Instance.CurrentMode;
		//Получаем уровень
		NumberLevel = BaseProfile.Instance.CurrentLevel;
	}

	///<summary> Создаем кубик для перетягивания</summary>
	public void Starts()
	{
		// Each call takes one sprite from GameCreate, so each slot gets its own. Mode and level
		// are read again here because Starts runs right after AddComponent, before this
		// component's Start.
		sprite = GameCreate.getSprites ();

		//Получаем номер режима
		NumberMod = BaseProfile.Instance.CurrentMode;
		//Получаем уровень
		NumberLevel = BaseProfile.Instance.CurrentLevel;

		//Создвем кубик
		foreach (Transform item in Cub.transform) {
			// Sets the sprite on the prefab's own children, so every later copy of Cub carries it
			// too.
			item.gameObject.GetComponent<Image> ().sprite = sprite;
		}

		//Временый объект 
		GameObject go = Instantiate (Cub);

		//Рандом для кубиков
		turns = Random.Range (0, 4);


		//Если первый кубик, то поворачиваем его для подсказки
		if (NumberMod == 1 && NumberLevel == 1) {
			// On mode 1 level 1 the turn is fixed for the hint: only "Object13" turns 90 degrees,
			// and the others stay upright.
			if (Cub.name == "Object13")
			{
				go.transform.Rotate (new Vector3 (0f, 0f, 1f), (90f));
			}

		} else {
			// turns is drawn once here and reused in Click, so the dragged copy keeps the preview's
			// quarter turn (0, 90, 180 or 270 degrees).
			go.transform.Rotate (new Vector3 (0f, 0f, 1f), (90f* turns));
		}
		go.SetActive (true);
		go.transform.SetParent (this.gameObject.transform);
		// The preview sits at 0.14 scale inside the slot, while the dragged copy is full size.
		go.transform.localScale = new Vector3 (0.14f,0.14f,0.14f);
		// VecPos is static, so it holds the z of whichever slot set it last.
		VecPos = gameObject.transform.position.z;
		go.transform.position = this.gameObject.transform.position;



		// The preview's children take no collisions or clicks, so only the dragged copy reacts.
		foreach (Transform item in go.transform) {
			item.GetComponent<BoxCollider2D> ().enabled = false;
			item.GetComponent<ClickCollider> ().enabled = false;
		}
		go.transform.localPosition = new Vector3 (0, 0, 0);
		active = go;	

		// Each call adds another EventTrigger, so calling Starts twice on one slot fires Click
		// twice per drag.
		AddBeginDrag ();
	}

	void AddBeginDrag()
	{
		//Начало перетягивания
		EventTrigger trigger = this.gameObject.AddComponent<EventTrigger>();
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = EventTriggerType.BeginDrag;
		entry.callback.AddListener((eventData) =>{ Click(); });
		trigger.triggers.Add(entry);
	}

	/// <summary>
	/// On drag start, hides the preview and spawns a full-size copy on the board canvas, driven by
	/// MoveCub.
	/// </summary>
	void Click ()
	{
		//Если клик больше одного то  делаем return
		if (Input.touchCount > 1) {
			// Drags made with more than one finger are ignored.
			return;
		}
			//Проверка если активный кубик не пустой и не включен, то return
		if (this.active != null) {
			if (this.active.activeSelf == false) {
				// A hidden preview means a copy is already out, so no second copy is made.
				return;
			}
		}

		//Деактивируем
		this.active.SetActive (false);

		//Создаем клон
		GameObject go = Instantiate (Cub);
		foreach (Transform item in go.transform) {
			item.gameObject.GetComponent<Image> ().sprite = sprite;
		}


		//Если первый кубик, то поворачиваем его для подсказки
		if (NumberMod == 1 && NumberLevel == 1) {
			if (Cub.name == "Object13")
			{
				go.transform.Rotate (new Vector3 (0f, 0f, 1f), (90f));
			}

		} else {
			go.transform.Rotate (new Vector3 (0f, 0f, 1f), (90f* turns));
		}



		go.SetActive (true);
		// Parented to the board canvas, not the slot, so it can move over the board.
		go.transform.SetParent (Canvas.transform);
		go.transform.localScale = Vector3.one;
		VecPos = gameObject.transform.position.z;
		go.transform.position = this.gameObject.transform.position;
		go.AddComponent<MoveCub>();
		// MoveCub is handed the hidden preview through active.
		go.GetComponent<MoveCub> ().active = this.active;

		//Запускаем music
		Sounds.PlaySoundClick();
	}
}
