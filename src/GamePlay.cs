using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the Game scene's panels; ShowWinPanel opens one with the level's time and stars and keeps
/// the level's best time and its stars.
/// </summary>
public class GamePlay : MonoBehaviour
{
    /// <summary>
    /// Three stars within this many seconds a piece, two within twice as many, else one.
    /// </summary>
    const float SecondsStar = 10;

    public GameObject[] Panels;
    public Text TextTime;
    public GameObject[] Stars;

    static GamePlay instance;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Opens Panels[panel] and saves under key the time as the record, with its stars, when no
    /// record is faster.
    /// </summary>
    public static void ShowWinPanel(int panel, int key)
    {
        string time = Timer.ValueText();
        float seconds = Timer.Value / Hint.maxNumberHint;
        int stars = seconds <= SecondsStar ? 3 : seconds <= 2 * SecondsStar ? 2 : 1;

        instance.Panels[panel].SetActive(true);
        instance.TextTime.text = time;
        for (int i = 0; i < instance.Stars.Length; i++)
        {
            instance.Stars[i].SetActive(i < stars);
        }

        // Times are "mm:ss", so a shorter text or, at equal length, the lower one is faster.
        string record = BaseProfile.Instance.GetLevelRecord(key);
        if (record == string.Empty || time.Length < record.Length || (time.Length == record.Length && string.CompareOrdinal(time, record) < 0))
        {
            BaseProfile.Instance.SetLevelRecord(key, time);
            BaseProfile.Instance.SetLevelStars(key, stars);
        }
    }
}
