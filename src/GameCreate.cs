using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

//Класс по созданию уровня
public class GameCreate : MonoBehaviour
{
	//Делегат для спрайтов
	public delegate Sprite GetSprite();
	//Делегат
	public static GetSprite getSprites;

	//Постоянное Поля с Уровнем

	//Постоянное Поля1
	//CubDemo1Index[Номер Уровня, Номер кубика в Уровне].
	public int[,] CubDemo1Index= new int [,] {{10,13,0,0,0,0,0,0,0,0}, //1
		{11,4,0,0,0,0,0,0,0,0}, //2
		{8,12,0,0,0,0,0,0,0,0}, //3
		{9,14,0,0,0,0,0,0,0,0}, //4
		{8,2,5,0,0,0,0,0,0,0}, //5
		{1, 11,5,0,0,0,0,0,0,0}, //6
		{10,7,0,0,0,0,0,0,0,0}, //7
		{3,2,5,0,0,0,0,0,0,0},//8
		{5,2,5,0,0,0,0,0,0,0},//9
		{5,2,10,0,0,0,0,0,0,0},//10
		{1,5,6,0,0,0,0,0,0,0},//11
		{2,5,10,0,0,0,0,0,0,0},};//12

	//Поля2 4х4
	public int[,] CubDemo2Index = new int [,] {{12, 2, 4, 14, 0,0,0,0,0,0 }, //1
		{1, 12, 1, 11, 10,0,0,0,0,0 }, //2
		{14, 14, 2, 8, 0,0,0,0,0,0 }, //3
		{1, 7, 2, 5,13,0,0,0,0,0 }, //4
		{8, 5, 10, 11, 0,0,0,0,0,0 }, //5
		{9, 13, 13, 2,0,0,0,0,0,0 }, //6
		{5, 2, 3, 10, 3,0,0,0,0,0 }, //7
		{1, 10, 9, 2, 8,0,0,0,0,0 }, //8
		{1, 2, 3, 7, 9, 1,0,0,0,0 }, //9
		{8, 2, 13, 8,0,0,0,0,0,0 }, //10
		{3, 1, 11, 2, 9,0,0,0,0,0 }, //11
		{5,10,3, 7, 1,0,0,0,0,0 }, //12
	};

	//Поля3 5х5
	public int[,] CubDemo3Index = new int [,] {{13, 4, 2, 10, 14, 11,0,0,0,0 }, //1
		{3, 12, 14, 6, 9, 8,0,0,0,0 }, //2
		{10, 3,  12, 5, 11, 13,0,0,0,0 }, //3
		{4, 9, 6, 14, 5, 11,0,0,0,0 }, //4
		{2,6, 5, 4, 1 , 8, 3, 10,0,0 }, //5
		{12,8,3,12,5,8,0, 0,0,0 }, //6
		{12,2,5,7,14,1, 9,0,0,0 }, //7
		{11, 3,4,13,8, 5,0,0,0,0 }, //8
		{5,2,6,9,2,12,8, 0,0,0 }, //9
		{7, 2,2,3,7, 11,9,0,0,0 }, //10
		{5,2,8,2,5,12,10,0,0,0 }, //11
		{7,3,8,10,9,10,0,0,0,0 }, //12
	};

	/// <summary>
	/// 6x6 table, laid out like the others: the row is the level (1-12), and each non-zero entry is
	/// a 1-based index into CubDemo4, one per tray slot. Non-zero entries must come first, because
	/// Start counts them and slot k reads column k-1. A zero placed before the last non-zero entry
	/// would index CubDemo4[-1]. E.g. in row 1, slot 2 gets CubDemo4[2].
	/// </summary>
	public int[,] CubDemo4Index = new int [,] {{13,3,4,13,8,14,11,11,0,0}, //1
		{4,13,8,12,14,9,10,11,0,0}, //2
		{8,13,13,4,6,5,6,10,3,0}, //3
		{3,5 ,10, 13, 5, 12, 2, 10, 7, 5,}, //4
		{3,14,3,5,2,7,8,5,9, 6}, //5
		{13,3,8,12,9,8,14,11,0,0}, //6
		{4,14,2,7,5,1,10,8,10,9}, //7
		{1,4, 12, 2, 8, 5, 7, 3,6, 11}, //8
		{2,12,8,10,13,9,5,7,6,0}, //9
		{2,11,1,8,2, 5, 10, 5, 11, 9}, //10
		{5,4, 5, 12, 9, 3, 10, 7, 7,0}, //11
		{3, 10, 1, 5, 2, 8, 6, 8, 7, 10}, //12
	};

	//Объекты Демо для поля 3х3//
	[Header("Объекты поля 3х3")]
	public GameObject[] CubDemo1;
	//Объекты демо для поля 4х4//
	[Header("Объекты поля 4х4")]
	public GameObject[] CubDemo2;
	//Объекты демо для поля 5х5//
	[Header("Объекты поля 5х5")]
	public GameObject[] CubDemo3;
	//Объекты демо для поля 6х6//
	[Header("Объекты поля 6х6")]
	public GameObject[] CubDemo4;
	//поля для уровней
	[Header("Поля размерности")]
	public GameObject[] GridActive;
	//Canvas для поля
	[Header("Канвасы полей")]
	public GameObject[] CanvasGrid;

	//Первая игра
	public GameObject CanvasFirst;

	//Номер режима
	static int number;

	/// <summary>
	/// SpritesCub needs at least as many sprites as the largest level has tiles (10 in 6x6),
	/// because Generate retries until it finds an unused index.
	/// </summary>
	[Header("Спрайты")]
	//Загруженные спрайты
	public Sprite[] SpritesCub;

	//Список использованых спрайтов
	List<int> ListSprite = new List<int>();

	/// <summary>
	/// The tutorial canvas is shown only on mode 1, level 1. Start repeats the same check.
	/// </summary>
	void Awake()
	{
		//Get the current level 
		int n = BaseProfile.Instance.CurrentLevel;
		//Get current mode 
		int mod = BaseProfile.Instance.CurrentMode;
		//Если первый уровень, то активируем Canvis
		if (n == 1 && mod == 1) {
			CanvasFirst.SetActive (true);
		} else {
			CanvasFirst.SetActive (false);
		}
	}

	void Start()
	{
		//Номер режима
		number = 0;

		//Делегат для спрайтов
		getSprites = Generate;

		//Get the current level 
		int n = BaseProfile.Instance.CurrentLevel;
		//Get current mode 
		int mod = BaseProfile.Instance.CurrentMode;
		//Если первый уровень, то активируем Canvis
		if (n == 1 && mod == 1) {
			CanvasFirst.SetActive (true);
		} else {
			CanvasFirst.SetActive (false);
		}

		//Скрытые кубики
		int cubCount = 0;

		//Посчитать скрытые кубики для Демо режима 3х3
		if (mod == 1) {
			for (int i = 0; i < CubDemo1Index.GetLength (1); i++) {
				// Levels are 1-based, hence row n-1, and n must be 1-12. A mode outside 1-4 leaves
				// the count at 0, so every slot is hidden.
				if (CubDemo1Index [n-1,i] != 0) {
					cubCount++;
				}

			}
		}
		//Посчитать скрытые кубики для Демо режима 4х4
		else if (mod == 2) {
			for (int i = 0; i < CubDemo2Index.GetLength (1); i++) {
				if (CubDemo2Index [n-1,i] != 0) {
					cubCount++;
				}

			}
		}
		//Посчитать скрытые кубики для Демо режима 5х5
		else if (mod == 3) {
			for (int i = 0; i < CubDemo3Index.GetLength (1); i++) {
				if (CubDemo3Index [n-1,i] != 0) {
					cubCount++;
				}

			}
		}
		//Посчитать скрытые кубики для Демо режима 6х6
		else if (mod == 4) {
			for (int i = 0; i < CubDemo4Index.GetLength (1); i++) {
				if (CubDemo4Index [n - 1, i] != 0) {
					cubCount++;
				}
			}
		}

		//присвоение максимального числа подсказок
		Hint.maxNumberHint = cubCount;


		// GridActive holds one board per mode at index mode-1, so it needs four entries.
		switch (mod) {
		//Включение Холст Режим 3х3
		case 1:
			GridActive [0].SetActive (true);
			GridActive [1].SetActive (false);
			GridActive [2].SetActive (false);
			GridActive [3].SetActive (false);
			break;
		//Включение Холст Режим 4х4
		case 2:
			GridActive [0].SetActive (false);
			GridActive [1].SetActive (true);
			GridActive [2].SetActive (false);
			GridActive [3].SetActive (false);
			break;
		//Включение Холст Режим 5х5
		case 3:
			GridActive [0].SetActive (false);
			GridActive [1].SetActive (false);
			GridActive [2].SetActive (true);
			GridActive [3].SetActive (false);
			break;
		//Включение Холст Режим 6х6
		case 4:
			GridActive [0].SetActive (false);
			GridActive [1].SetActive (false);
			GridActive [2].SetActive (false);
			GridActive [3].SetActive (true);
			break;
		}


		//Заменяем по разрешению кубики
		foreach (Transform item in transform) {
			//Если кубик скрыт, то выкляючаем его
			if (cubCount < int.Parse (item.name)) {
				item.gameObject.SetActive (false);
				continue;
			}
			//Добавление скрипта и присвоение нужных переменых
			item.gameObject.AddComponent<DragCub> ();
			item.gameObject.GetComponent<DragCub> ().Canvas = CanvasGrid [mod - 1];
			switch (mod) {
			//Присвоение кубиков для Демо 3х3
			case 1:
				// E.g. mode 1 level 5 has row {8,2,5}: slot "2" gets CubDemo1[1].
				item.gameObject.GetComponent<DragCub> ().Cub = CubDemo1 [CubDemo1Index [n-1, int.Parse (item.name) - 1] - 1];
				item.gameObject.GetComponent<DragCub> ().Starts ();
				break;
			//Присвоение кубиков для Демо 4х4
			case 2:
				item.gameObject.GetComponent<DragCub> ().Cub = CubDemo2 [CubDemo2Index [n-1, int.Parse (item.name) - 1] - 1];
				item.gameObject.GetComponent<DragCub> ().Starts ();
				break;
			//Присвоение кубиков для Демо 5х5
			case 3:
				item.gameObject.GetComponent<DragCub> ().Cub = CubDemo3 [CubDemo3Index [n-1, int.Parse (item.name) - 1] - 1];
				item.gameObject.GetComponent<DragCub> ().Starts ();
				break;
			//Присвоение кубиков для Демо 6х6
			case 4:
				item.gameObject.GetComponent<DragCub> ().Cub = CubDemo4 [CubDemo4Index [n-1, int.Parse (item.name) - 1] - 1];
				item.gameObject.GetComponent<DragCub> ().Starts ();
				break;
			}
		}

		//Условия перемещения кубиков
		if (cubCount < 6) {
			gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (gameObject.GetComponent<RectTransform> ().sizeDelta.x, 110);
			gameObject.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 60);
			transform.GetComponent<GridLayoutGroup> ().constraintCount = 1;
		} else {
			gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (gameObject.GetComponent<RectTransform> ().sizeDelta.x, 200);
			gameObject.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 105);
			transform.GetComponent<GridLayoutGroup> ().constraintCount = 2;
		}

	}

	//Метод для присваивания спрайта
	Sprite Generate()
	{
		// The tutorial level always gets sprite 2 and then sprite 1 for its first two tiles. Both
		// are recorded so later random picks skip them.
		if (BaseProfile.Instance.CurrentMode == 1 && BaseProfile.Instance.CurrentLevel == 1) {
			number++;
			if (number == 1) {
				ListSprite.Add (2);
				return SpritesCub [2];
			} else if(number == 2) {
				ListSprite.Add (1);
				return SpritesCub [1];
			}
		}

		int count = SpritesCub.Length;
		//Число рандомное для кубиков
		// ListSprite is never cleared here, so no sprite repeats within the scene.
		int pos = Random.Range (0, count);

		//Цикл который будет отдавать не использованый спрайт
		while (ListSprite.Contains (pos)) {
			pos = Random.Range (0, count);
		}

		//Добавление нового числа в спиок
		ListSprite.Add (pos);

		//Присваиваем Спрайт
		return SpritesCub [pos];
	}
}
