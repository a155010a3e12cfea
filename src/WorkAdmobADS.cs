/*
 * On scene start, Time.timeScale is reset to 1, and the banner is shown or hidden according to
 * HideBanner.
 */
using UnityEngine;

public class WorkAdmobADS : MonoBehaviour
{
    /// <summary>
    /// Баннер нужно удалять 
    /// </summary>
    public bool HideBanner;

    void Start()
    {
        Time.timeScale = 1;
        
        if (HideBanner) AdmobADS.HideBanner();
        else AdmobADS.ShowBanner();               
    }
}
