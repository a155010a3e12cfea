/*
 * Shows hints for the current level by flashing the board cells that one piece should cover. Start
 * activates the board for CurrentMode, shows the remaining hint count and publishes Show and
 * EndVideoShow through the static shows and endVideo delegates. Each Show spends one hint:
 * ParseCells reads a comma list of cell indices from the mode's table, picked by level and
 * NumberHint, into MasCell. Those cell images are enabled and flash together with
 * CubeActive[NumberHint] through a red and white tween chain, after which NumberHint moves on to
 * the next piece. With no hints left, Show asks for a video instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Hint : MonoBehaviour {
    public delegate void Shows();
    public static Shows shows;
    public delegate void EndVideo();
    public static EndVideo endVideo;
    /// <summary>
    /// Cell images for each board size, indexed by the numbers in the CubCells tables; mode 1 uses
    /// Cal3x3 and mode 4 uses Cal6x6.
    /// </summary>
    public GameObject[] Cal3x3;
    public GameObject[] Cal4x4;
    public GameObject[] Cal5x5;
    public GameObject[] Cal6x6;
    /// <summary>
    /// Holds one element per hint index; CubeActive[NumberHint] flashes together with the hinted
    /// cells.
    /// </summary>
    public GameObject[] CubeActive;
    GameObject ChildNumber;
    GameObject ChildVideo;

    /// <summary>
    /// Counts the red passes done in the current hint; the call that finds three ends the hint.
    /// </summary>
    int countShow;
    /// <summary>
    /// Selects which hint column of the level's table comes next. It advances only after a hint has
    /// finished flashing.
    /// </summary>
    int NumberHint;
    int Mod;
    /// <summary>
    /// Static and set outside this class. NumberHint wraps to 0 at this value, so it must not
    /// exceed the column count of the active table (4, 6, 8 or 10), or the table lookup goes out of
    /// range.
    /// </summary>
    public static int maxNumberHint;
    int[] MasCell;

    /// <summary>
    /// Each row is one level (row = CurrentLevel - 1) and each column one hint. Each string lists
    /// cell indices, with every index followed by a comma. An empty string gives no cells, so that
    /// hint only flashes CubeActive. CubCells2 to CubCells4 use the same layout for the larger
    /// boards.
    /// </summary>
    public string[,] CubCells1 = new string[12, 4] {{"1,0,3,6,", "2,4,5,7,8,", "", "" },
        {"0,1,2,3,6," ,"4,5,7,8,", "", "" },
        {"0,1,2,4," , "3,6,7,8,5,", "", ""},
        {"0,1,2,3," , "4,5,6,7,8,", "", ""},
        {"0,1,2,4," , "3,6," , "5,7,8,", ""},
        {"1," , "0,3,6,7,8," , "2,4,5,", "" },
        {"3,6,7,8," , "0,1,4,5," , "", ""},
        {"0,3,6," , "1,2," , "4,5,8,", ""},
        {"0,3,4,","1,2,","5,7,8,", ""},
        {"0,1,4," , "2,5," , "3,6,7,8,", ""},
        {"6," , "1,2,5," , "0,3,4,7,", ""},
        {"2,5," , "4,7,8," , "6,3,0,1,", ""},
    };

    public string[,] CubCells2 = new string[12, 6]{
        {"0,1,4,8,9,","12,13,","10,11,14,15,","2,3,5,6,7,","",""},
        {"0,","8,4,5,6,10,","12,","1,2,3,7,11,","9,13,14,15,",""},
        {"0,1,4,5,9,","2,3,6,7,11,","8,12,","10,13,14,15,","",""},
        {"0,","4,5,9,10,","8,12,","11,14,15,","1,2,3,6,7,",""},
        {"3,6,7,11,","10,14,15,","5,9,12,13,","0,1,2,4,8,","",""},
        {"0,1,2,4,","8,9,12,13,5,","3,6,7,10,11,","14,15,","",""},
        {"4,5,9,","8,12,","3,7,11,","0,1,2,6,","13,14,15,",""},
        {"12,","4,8,9,10,", "13,14,15,11,", "3,7,", "0,1,2,5,","" },
        {"0,", "12,13,","6,10,14,","8,4,5,1,","2,3,7,11,","15,"},
        {"13,14,15,10,","0,1,","4,5,8,9,12,", "3,7,11,6,", "", "" },
        {"7,11,15,","9,","0,1,2,4,8,","12,13,","5,6,10,14,","" },
        {"14,15,11,","1,2,3,7,","4,8,12,","13,9,10,6,","0,",""},
    };

    public string[,] CubCells3 = new string[12,8] {
        {"6,7,11,12,13,","18,19,23,24,","16,17,","15,20,21,22,","3,4,8,9,14,","0,1,2,5,10,","","" },
        {"5,10,15,","3,4,9,13,14,","18,19,22,23,24,","16,17,20,21,","0,1,6,11,","2,7,12,8,","","" },
        {"0,5,10,1,","6,11,16,","17,22,23,24,19,","15,20,21,","2,3,4,7,12,","8,9,13,14,18,","","" },
        {"0,1,5,6,","15,10,11,12,","20,21,16,17,","22,23,24,18,19,","7,8,13,","2,3,4,9,14,","","" },
        {"19,24,","2,3,6,7,","0,1,5,","12,13,17,18,","16,","4,9,14,8,","21,22,23,","20,15,10,11,"},
        {"6,11,12,13,8,", "21,22,23,17,", "0,5,10,", "2,3,4,7,9,", "15,16,20,", "14,19,24,18,","","" },
        {"17,12,13,14,19,","0,5,","4,8,9,","20,15,16,11,","1,2,3,6,7,","24,","21,22,23,18,","" },
        {"12,13,14,17,22,","0,5,10,","15,16,20,21,","2,3,4,8,9,","1,6,11,7,","18,19,23,","","" },
        {"23,24,19,","0,1,","11,16,17,22,","10,15,20,21,","5,6,","2,3,4,7,9,","8,13,18,14,",""},
        {"6,7,12,13,","3,4,","11,16,","9,14,19,","17,18,23,24,","10,15,20,21,22,","0,1,2,5,",""},
        {"18,19,24,","1,2,","0,5,10,6,","15,20,","7,8,12,","3,4,9,14,13,","16,21,22,23,",""},
        {"12,13,18,19,","5,10,15,","0,1,2,6,","11,16,21,20,","4,9,7,8,","17,22,23,24,","",""},
    };

    public string[,] CubCells4 = new string[12, 10] {
        {"15,20,21,26,27,","18,24,30,","28,29,34,35,","11,16,17,22,23,","3,4,5,10,","7,8,9,13,14,","0,1,2,6,12,","19,25,31,32,33,","",""},
        {"4,5,10,11,","21,22,23,28,29,","12,13,14,7,","0,1,2,6,8,","18,24,30,25,31,","19,20,26,32,","27,33,34,35,","3,9,15,16,17,","",""},
        {"6,7,8,13,","23,29,35,28,34,","24,25,30,31,32,","4,5,10,11,","16,17,21,22,","12,18,19,","20,26,27,33,","3,9,15,14,","0,1,2,",""},
        {"0,6,12,","1,7,8,","20,26,32,21,","10,11,16,17,22,","23,29,28,","2,3,9,15,14,","4,5,","27,33,34,35,","13,19,18,24,","30,31,25,"},
        {"1,2,3,","14,15,20,21,27,","23,29,35,","18,24,25,","0,6,","11,17,16,22,","12,13,7,19,","28,34,33,","30,31,32,26,","4,5,9,10,"},
        {"20,21,26,27,28,","18,24,30,","1,2,3,8,","22,23,29,35,34,","0,6,12,13,","14,15,16,9,","4,5,10,11,17,","19,25,31,32,33,","",""},
        {"8,9,14,15,","0,1,2,6,7,","5,11,","17,23,22,28,","34,35,29,","30,","12,13,18,24,","19,25,31,26,","21,27,33,32,","3,4,10,16,"},
        {"25,","22,23,28,29,","4,5,11,17,16,","21,27,","12,18,24,19,","0,1,6,","2,7,8,13,","33,34,35,","9,10,14,15,","30,31,32,26,20,"},
        {"16,17,","18,12,13,14,20,","31,32,33,26,","7,8,9,15,","3,4,5,10,11,","0,1,2,6,","22,23,29,","30,24,25,19,","21,27,28,34,",""},
        {"26,32,","24,18,12,13,14,","30,","11,17,23,16,","28,29,","0,1,6,","27,33,34,35,","7,2,8,","3,4,5,9,15,","19,20,21,25,"},
        {"6,7,12,","18,19,24,25,","34,35,29,","3,4,9,15,16,","10,11,17,23,","30,31,32,","0,1,2,8,","13,14,20,21,","33,27,28,22,",""},
        {"31,32,33,","0,1,2,8,","3,","4,5,11,","6,12,","18,24,30,25,","13,19,20,26,","17,23,29,22,","27,28,34,35,","9,10,15,21,"},
    };


    int startIndex = -1;
    /// <summary>
    /// Scratch list reused by ParseCells and cleared on each call.
    /// </summary>
    List<int> ListNumberCell = new List<int>();
    void Start()
    {
        // The statics point at this instance, so a Hint that starts later replaces the hook.
        shows = Show;
        this.Mod = BaseProfile.Instance.CurrentMode;
        // Only the board matching the mode is activated, through the parent of its first cell; any
        // other mode activates no board.
        switch (Mod)
        {
            case 1:
                Cal3x3[0].transform.parent.gameObject.SetActive(true);
                break;
            case 2:
                Cal4x4[0].transform.parent.gameObject.SetActive(true);
                break;
            case 3:
                Cal5x5[0].transform.parent.gameObject.SetActive(true);
                break;
            case 4:
                Cal6x6[0].transform.parent.gameObject.SetActive(true);
                break;
        }
        this.NumberHint = 0;
        endVideo = EndVideoShow;
        // Any child not named Number is taken as the video button, so if there are several such
        // children the last one wins.
        foreach(Transform child in transform)
        {
            if(child.name == "Number")
            {
                ChildNumber = child.gameObject;   
            }
            else
            {
                ChildVideo = child.gameObject;
            }
        }
        ChildNumber.GetComponent<Text>().text = BaseProfile.Instance.ValueHint.ToString();
        // With no hints left, the video button is shown at once.
        if (BaseProfile.Instance.ValueHint <= 0)
        {
            ChildVideo.SetActive(true);
        }
    }

    void Show()
    {
        // LeanTween.isTweening with no argument is true while any tween runs, including this
        // class's own flash chain and a piece's snap rotation, so a tap during either is ignored.
        if (LeanTween.isTweening())
        {
            return;
        }

        if (BaseProfile.Instance.ValueHint > 0)
        {
            // ParseCells must run before the hint count drops and before MasCell is used below.
            ParseCells();
            // The hint is spent before the cells show, and reaching zero swaps in the video button
            // right away.
            BaseProfile.Instance.ValueHint--;
            ChildNumber.GetComponent<Text>().text = BaseProfile.Instance.ValueHint.ToString();
            if (BaseProfile.Instance.ValueHint == 0)
            {
                ChildVideo.SetActive(true);
            }
            // Enables the hinted cells' images; the finishing branch of ShowHintRed disables them
            // again.
            for (int i = 0; i < MasCell.Length; i++)
            {
                if (Mod == 1)
                {
                    Cal3x3[MasCell[i]].GetComponent<Image>().enabled = true;
                }
                else
                if (Mod == 2)
                {
                    Cal4x4[MasCell[i]].GetComponent<Image>().enabled = true;
                }
                else
                if (Mod == 3)
                {
                    Cal5x5[MasCell[i]].GetComponent<Image>().enabled = true;
                }
                else
                if (Mod == 4)
                {
                    Cal6x6[MasCell[i]].GetComponent<Image>().enabled = true;
                }
            }

            ShowHintRed();
		}
        else
        {
            ShowVideo();
        }
    }

    /// <summary>
    /// Both the start and the middle of a loop: each call tweens white to red over 0.4 s, then
    /// ShowHintWhite tweens back and calls this again. Calls made with countShow at 0, 1 and 2
    /// flash, and the call made at 3 ends the hint, so one hint lasts three 0.8 s cycles, about 2.4
    /// s.
    /// </summary>
    void ShowHintRed()
    {
        // Finishing step: move to the next hint, wrapping at maxNumberHint, reset the counter and
        // hide the cells again.
        if (countShow > 2)
        {
            NumberHint++;
            if (NumberHint >= maxNumberHint)
            {
                NumberHint = 0;
            }

            countShow = 0;
            for (int i = 0; i < MasCell.Length; i++)
            {
                if(Mod == 1)
                {
                    Cal3x3[MasCell[i]].GetComponent<Image>().enabled = false;
                }
                else
                if (Mod == 2)
                {
                    Cal4x4[MasCell[i]].GetComponent<Image>().enabled = false;
                }
                else
                if (Mod == 3)
                {
                    Cal5x5[MasCell[i]].GetComponent<Image>().enabled = false;
                }
                else
                if (Mod == 4)
                {
                    Cal6x6[MasCell[i]].GetComponent<Image>().enabled = false;
                }
            }
            return;
        }

        // The update callback reads NumberHint and MasCell on every frame. They stay fixed
        // meanwhile because Show refuses to start while a tween runs.
        LeanTween.value(CubeActive[NumberHint], Color.white, Color.red, 0.4f).setOnUpdate(
           (Color val) =>
           {
               CubeActive[NumberHint].GetComponent<Image>().color = val;
               for (int i = 0; i < MasCell.Length; i++ )
               {
                   if (Mod == 1)
                   {
                       Cal3x3[MasCell[i]].GetComponent<Image>().color = val;
                   }
                   else
                   if (Mod == 2)
                   {
                       Cal4x4[MasCell[i]].GetComponent<Image>().color = val;
                   }
                   else
                   if (Mod == 3)
                   {
                       Cal5x5[MasCell[i]].GetComponent<Image>().color = val;
                   }
                   else
                   if (Mod == 4)
                   {
                       Cal6x6[MasCell[i]].GetComponent<Image>().color = val;
                   }
               }
               
           }
       ).setOnComplete(ShowHintWhite);
        // The counter rises right after the tween is scheduled, before its completion callback
        // fires, so the check above sees the new value on the next call.
        countShow++;
    }

    /// <summary>
    /// Second half of one flash. Its completion calls ShowHintRed, which either flashes again or
    /// ends the hint.
    /// </summary>
    void ShowHintWhite()
    {
        LeanTween.value(CubeActive[NumberHint], Color.red, Color.white, 0.4f).setOnUpdate(
         (Color val) =>
         {
             CubeActive[NumberHint].GetComponent<Image>().color = val;
             for(int i = 0; i < MasCell.Length; i ++)
             {
                 if (Mod == 1)
                 {
                     Cal3x3[MasCell[i]].GetComponent<Image>().color = val;
                 }
                 else
                 if (Mod == 2)
                 {
                     Cal4x4[MasCell[i]].GetComponent<Image>().color = val;
                 }
                 else
                 if (Mod == 3)
                 {
                     Cal5x5[MasCell[i]].GetComponent<Image>().color = val;
                 }
                 else
                 if (Mod == 4)
                 {
                     Cal6x6[MasCell[i]].GetComponent<Image>().color = val;
                 }
             }
             
         }
     ).setOnComplete(ShowHintRed);
    }

    /// <summary>
    /// Runs only when ValueHint is zero; the hint count itself is not changed here.
    /// </summary>
    void ShowVideo()
    {
        AdmobADS.ShowVideo();
    }

    /// <summary>
    /// Reachable from other classes through endVideo. It refreshes the counter from ValueHint and
    /// hides the video button.
    /// </summary>
    void EndVideoShow()
    {
        ChildNumber.GetComponent<Text>().text = BaseProfile.Instance.ValueHint.ToString();
        ChildVideo.SetActive(false);
    }


    /// <summary>
    /// Selects the entry at row CurrentLevel - 1 and column NumberHint, so the level must be 1 to
    /// 12 and NumberHint below the column count. An unknown mode leaves the entry empty, so MasCell
    /// comes out empty.
    /// </summary>
    void ParseCells()
    {
        ListNumberCell.Clear();
        startIndex = -1;
        string entry = string.Empty;
        if (Mod == 1)
        {
            entry = CubCells1[BaseProfile.Instance.CurrentLevel - 1, NumberHint];
        }

        if(Mod == 2)
        {
            entry = CubCells2[BaseProfile.Instance.CurrentLevel - 1, NumberHint];
        }

        if(Mod == 3)
        {
            entry = CubCells3[BaseProfile.Instance.CurrentLevel - 1, NumberHint];
        }

        if(Mod == 4)
        {
            entry = CubCells4[BaseProfile.Instance.CurrentLevel - 1, NumberHint];
        }
        
        // Each comma closes the number that starts after the previous comma; startIndex begins at
        // -1 for the first one. Example "2,5,": the comma at 1 yields Substring(0, 1) = 2, and the
        // comma at 3 yields Substring(2, 1) = 5. Digits after the last comma are ignored.
        for (int i = 0; i < entry.Length; i ++ )
        {
            if(entry[i] == ',')
            {
                ListNumberCell.Add(int.Parse( entry.Substring(startIndex + 1, i-startIndex-1)));
                startIndex = i;
            }
        }
        // A fresh array is made on each call, so MasCell never shares storage with the reused
        // list.
        MasCell = new int[ListNumberCell.Count];
        int count = 0;
        foreach(var s in ListNumberCell)
        {
            MasCell[count] = s;
            count++;
        }

    }
}
