using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// A button that bounces like the others, plays the click and then does its Select action.
/// </summary>
public class ButtonSelect : MonoBehaviour
{
    public Select ValueSelect;
    /// <summary>
    /// The scene that OpenScene loads.
    /// </summary>
    public Scenes ValueScenes;
    /// <summary>
    /// The object that OpenObject shows and CloseObject hides.
    /// </summary>
    public GameObject ValueObject;

    void Start()
    {
        gameObject.GetComponent<Button>().onClick.AddListener(Click);
    }

    void Click()
    {
        LeanTween.scale(gameObject, new Vector3(.8f, .8f, .8f), 0.15f).setLoopPingPong(1).setIgnoreTimeScale(true).setOnComplete(Selects);
    }

    void Selects()
    {
        Sounds.PlaySoundClick();
        switch (ValueSelect)
        {
            case Select.BeginMetod:
                Hint.shows();
                break;
            case Select.OpenObject:
                ValueObject.SetActive(true);
                break;
            case Select.CloseObject:
                ValueObject.SetActive(false);
                break;
            case Select.OpenScene:
                SceneManager.LoadScene(ValueScenes.ToString());
                break;
        }
    }
}
