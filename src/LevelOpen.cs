/*
 * Sets up one level button from saved progress, then opens a scene when an open level is pressed.
 * Awake reads the level number from the object's name and looks up the open state, record and
 * stars in BaseProfile under a mode-plus-level key. Click plays a press animation and then calls
 * Select.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public enum Scenes
{
   Menu,
   Game,
   LevelGrid,
   LevelList
}

public class LevelOpen : MonoBehaviour
{
    /// <summary>
    /// The name of this enum member is the scene name that Select loads.
    /// </summary>
    public Scenes ValueScenes;

    public Sprite StarsOn, StarsOff;

    //Открывать Уровень кнопки в настройке в уровне 
    /// <summary>
    /// Номер уровня
    /// </summary>
    int NumberLevel;

    void Awake()
    {
        // The GameObject's name must be a bare integer, or int.Parse throws.
        NumberLevel = int.Parse(gameObject.name);

        // The key joins the mode's text and the level number as digits, so mode 2 and level 15
        // give 215. Open is 0 for a shut level and 1 for an open one.
        int Open = BaseProfile.Instance.GetLevels(int.Parse(BaseProfile.Instance.CurrentMode.ToString() + NumberLevel));

        foreach (Transform t in transform)
        {
            if(t.name == "Text")
            {
                t.GetComponent<Text>().text = BaseProfile.Instance.GetLevelRecord(int.Parse(BaseProfile.Instance.CurrentMode.ToString() + NumberLevel));
                // Leaving the loop here means children placed after the "Text" child are never set
                // up.
                break;
            }
            else if (t.GetComponent<Text>())
            {
                t.GetComponent<Text>().text = string.Empty + gameObject.name;

                if (Open == 0)
                {
                    t.gameObject.SetActive(false);
                }

                else if(Open == 1)
                {
                    gameObject.GetComponent<Button>().onClick.AddListener(Click);

                    foreach (Transform n in t.transform)
                    {                      
                        int _Stars = BaseProfile.Instance.GetLevelStars(int.Parse(BaseProfile.Instance.CurrentMode.ToString() + NumberLevel));
                        if (n.name == "Star3")
                        {
                            // Stars fill from Star3 downward, so with 2 stars Star3 and Star2 get
                            // StarsOn and Star1 gets StarsOff.
                            if (_Stars > 0) n.GetComponent<Image>().sprite = StarsOn;
                            else n.GetComponent<Image>().sprite = StarsOff;
                        }else if (n.name == "Star2")
                        {
                            if (_Stars > 1) n.GetComponent<Image>().sprite = StarsOn;
                            else n.GetComponent<Image>().sprite = StarsOff;
                        }
                        else if (n.name == "Star1")
                        {
                            if (_Stars > 2) n.GetComponent<Image>().sprite = StarsOn;
                            else n.GetComponent<Image>().sprite = StarsOff;
                        }
                    }
                }
            }
            else if (Open == 1) t.gameObject.SetActive(false);
        }
    }
    void Click()
    {
        // The button shrinks to 0.8 over 0.15 s and grows back once, and only then does Select
        // run.
        LeanTween.scale(gameObject, new Vector3(.8f, .8f, .8f), 0.15f).setLoopPingPong(1).setOnComplete(Select);
    }
    void Select()
    {
        BaseProfile.Instance.CurrentLevel = NumberLevel;
        GameObject.Find("Sounds").GetComponent<Sounds>().playSoundClick();
        SceneManager.LoadScene(ValueScenes.ToString()); 
    }

    /*
     0 Menu Uvovni 
     1 Game Igra
     */
}
