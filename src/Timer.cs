using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the level's time up from the scene's start and shows it in its Text until end() stops it.
/// </summary>
public class Timer : MonoBehaviour
{
    /// <summary>
    /// Seconds played in this level.
    /// </summary>
    public static float Value;

    static bool stop;
    Text TextTime;

    void Start()
    {
        Value = 0;
        stop = false;
        TextTime = GetComponent<Text>();
    }

    void Update()
    {
        if (stop) return;
        Value += Time.deltaTime;
        TextTime.text = ValueText();
    }

    /// <summary>
    /// The time as minutes and seconds, e.g. "01:05".
    /// </summary>
    public static string ValueText()
    {
        return string.Format("{0:00}:{1:00}", (int)Value / 60, (int)Value % 60);
    }

    public static void end()
    {
        stop = true;
    }
}
