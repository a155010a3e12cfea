/*
 * Holds a board of cell images and decides whether a dropped piece fits on it. Start, and Starts
 * again a moment later, collect the child cells in hierarchy order and publish Upgrade and
 * NonUpgrade through the static Ups and Downs delegates, which pieces call without holding a
 * reference to the board. Upgrade tries to match each square of a piece to an empty cell. On
 * success it snaps and paints, then checks for a full board; NonUpgrade empties cells again. Cell
 * state lives only in each cell's sprite: SpriteNull means empty, and any other sprite, SpriteLock
 * included, means taken.
 */
using UnityEngine;

using UnityEngine.UI;

public class GrigCell : MonoBehaviour {
    public delegate GameObject[] Up(GameObject[] game);
    /// <summary>
    /// Static, so only one board answers at a time: whichever GrigCell last ran Start or Starts
    /// owns the Ups and Downs hooks.
    /// </summary>
    public static Up Ups;
    public delegate void Down(GameObject[] game);
    public static Down Downs;
    /// <summary>
    /// Number of child cells. It sizes CountCell and must equal the child count, since the fill
    /// loop indexes by child and later loops read every slot. The lock table in Start only handles
    /// 9, 16, 25 and 36.
    /// </summary>
    public int Count;
    public Sprite SpriteLock;
    /// <summary>
    /// Marks an empty cell. Upgrade only accepts cells showing exactly this sprite, and the win
    /// check treats any other sprite as filled.
    /// </summary>
    public Sprite SpriteNull;

    GameObject[] CountCell;
    GameObject[] CellUpgrade;
    /// <summary>
    /// Number of squares the current piece needs placed; it is compared with cellFound to decide
    /// success.
    /// </summary>
    int upgradeCell;
    int cellFound;

    void Start()
    {
        int i = 0;
        CountCell = new GameObject[Count];
        foreach (Transform child in transform)
        {
            CountCell[i] = child.gameObject;
            i++;
        }
        Ups = Upgrade;
        Downs = NonUpgrade;
        // Locked cells get SpriteLock, so Upgrade never places onto them and the win check still
        // counts them as filled. Which cells are locked depends on board size and CurrentLevel,
        // and unlisted combinations lock nothing; for example, a 25-cell board on level 11 locks
        // cells 11 and 17.
        if (Count == 9)
        {
            if(BaseProfile.Instance.CurrentLevel == 7)
            {
                CountCell[2].GetComponent<Image>().sprite = SpriteLock;
            }
            else
            if (BaseProfile.Instance.CurrentLevel == 8)
            {
                CountCell[7].GetComponent<Image>().sprite = SpriteLock;
            }
            else
            if (BaseProfile.Instance.CurrentLevel == 9)
            {
                CountCell[6].GetComponent<Image>().sprite = SpriteLock;
            }
            else 
            if (BaseProfile.Instance.CurrentLevel == 11)
            {
                CountCell[8].GetComponent<Image>().sprite = SpriteLock;
            }
        }
        else
        if (Count == 16)
        {
            if(BaseProfile.Instance.CurrentLevel == 4)
            {
                CountCell[13].GetComponent<Image>().sprite = SpriteLock;
            }
            else
            if (BaseProfile.Instance.CurrentLevel == 7)
            {
                CountCell[10].GetComponent<Image>().sprite = SpriteLock;
            }
            else
            if (BaseProfile.Instance.CurrentLevel == 8)
            {
                CountCell[6].GetComponent<Image>().sprite = SpriteLock;
            }
            else
            if (BaseProfile.Instance.CurrentLevel == 9)
            {
                CountCell[9].GetComponent<Image>().sprite = SpriteLock;
            }
            else
            if (BaseProfile.Instance.CurrentLevel == 10)
            {
                CountCell[2].GetComponent<Image>().sprite = SpriteLock;
            }
            else
            if (BaseProfile.Instance.CurrentLevel == 11)
            {
                CountCell[3].GetComponent<Image>().sprite = SpriteLock;
            }
            else
            if (BaseProfile.Instance.CurrentLevel == 12)
            {
                CountCell[5].GetComponent<Image>().sprite = SpriteLock;
            }
        }
        else
        if (Count == 25)
        {
            if(BaseProfile.Instance.CurrentLevel ==6)
            {
                CountCell[1].GetComponent<Image>().sprite = SpriteLock;
            }
            else 
            if (BaseProfile.Instance.CurrentLevel == 7)
            {
                CountCell[10].GetComponent<Image>().sprite = SpriteLock;
            }
            else
            if (BaseProfile.Instance.CurrentLevel == 8)
            {
                CountCell[24].GetComponent<Image>().sprite = SpriteLock;
            }
            else
            if (BaseProfile.Instance.CurrentLevel == 9)
            {
                CountCell[12].GetComponent<Image>().sprite = SpriteLock;
            }
            else
            if (BaseProfile.Instance.CurrentLevel == 10)
            {
                CountCell[8].GetComponent<Image>().sprite = SpriteLock;
            }
            else
            if (BaseProfile.Instance.CurrentLevel == 11)
            {
                CountCell[11].GetComponent<Image>().sprite = SpriteLock;
                CountCell[17].GetComponent<Image>().sprite = SpriteLock;
            }
            else
            if (BaseProfile.Instance.CurrentLevel == 12)
            {
                CountCell[3].GetComponent<Image>().sprite = SpriteLock;
                CountCell[14].GetComponent<Image>().sprite = SpriteLock;
            }
        }
        else
        if (Count == 36)
        {
            if(BaseProfile.Instance.CurrentLevel == 5)
            {
                CountCell[8].GetComponent<Image>().sprite = SpriteLock;
            }
            else
            if (BaseProfile.Instance.CurrentLevel == 6)
            {
                CountCell[7].GetComponent<Image>().sprite = SpriteLock;
            }
            else
            if (BaseProfile.Instance.CurrentLevel == 7)
            {
                CountCell[20].GetComponent<Image>().sprite = SpriteLock;
            }
            else
            if (BaseProfile.Instance.CurrentLevel == 8)
            {
                CountCell[3].GetComponent<Image>().sprite = SpriteLock;
            }
            else
            if (BaseProfile.Instance.CurrentLevel == 9)
            {
                CountCell[35].GetComponent<Image>().sprite = SpriteLock;
            }
            else
            if (BaseProfile.Instance.CurrentLevel == 10)
            {
                CountCell[10].GetComponent<Image>().sprite = SpriteLock;
                CountCell[22].GetComponent<Image>().sprite = SpriteLock;
                CountCell[31].GetComponent<Image>().sprite = SpriteLock;
            }
            else
            if (BaseProfile.Instance.CurrentLevel == 11)
            {
                CountCell[5].GetComponent<Image>().sprite = SpriteLock;
                CountCell[26].GetComponent<Image>().sprite = SpriteLock;
            }
            else
            if (BaseProfile.Instance.CurrentLevel == 12)
            {
                CountCell[7].GetComponent<Image>().sprite = SpriteLock;
                CountCell[14].GetComponent<Image>().sprite = SpriteLock;
                CountCell[16].GetComponent<Image>().sprite = SpriteLock;
            }

        }
    }

    /// <summary>
    /// Runs from Update about 0.1 s after start rather than in Start, so it rebuilds CountCell
    /// after the lock sprites are set and publishes the static Ups and Downs hooks again.
    /// </summary>
    void Starts()
    {
        Ups = Upgrade;
        Downs = NonUpgrade;
        int i = 0;
        CountCell = new GameObject[Count];
        foreach (Transform child in transform)
        {
            CountCell[i] = child.gameObject;
            i++;
        }
    }


    public GameObject[] Upgrade(GameObject[] game) {
        cellFound = 0;
        upgradeCell = game.Length;
        CellUpgrade = new GameObject[game.Length];
        // The capture radius is half of the horizontal gap between cells 0 and 1, less one unit,
        // so at least two cells are needed, with cell 1 beside cell 0. Example: cells at x 0 and
        // 101 give (101 - 0 - 1) / 2 = 50, so a square counts as over a cell when both its x and y
        // lie within 50 of that cell.
        float SnapDistance = (CountCell[1].transform.position.x - CountCell[0].transform.position.x - 1) / 2;
        // The outer loop runs over the piece, which keeps CellUpgrade in the same order as game,
        // so CellUpgrade[i] is the cell under game[i] when each square matches one cell.
        for (int i = 0; i < game.Length; i ++)
        {
            for (int j = 0; j < CountCell.Length; j++)
            {
                if(Mathf.Abs(game[i].transform.position.x-CountCell[j].transform.position.x) < SnapDistance)
                {
                    if(Mathf.Abs(game[i].transform.position.y - CountCell[j].transform.position.y) < SnapDistance)
                    {
                        // Occupied or locked cells are skipped, so a square over one of them
                        // leaves cellFound short and the whole drop fails.
                        if (CountCell[j].GetComponent<Image>().sprite == SpriteNull)
                        {
                            // If the tolerance ever let one child match two cells, cellFound could
                            // exceed game.Length and this write would go out of range.
                            CellUpgrade[cellFound] = CountCell[j];
                            cellFound++;
                        }
                    }
                }
            }
        }

        // All or nothing: the piece is accepted only if every square found an empty cell.
        if(cellFound == upgradeCell)
        {
            for(int i = 0; i < cellFound; i++)
            {
                // Each square jumps to its cell's position, and the cell takes the first square's
                // sprite, so all cells of one piece share one look and stop reading as empty.
                game[i].transform.position = CellUpgrade[i].transform.position;
                CellUpgrade[i].GetComponent<Image>().sprite = game[0].GetComponent<Image>().sprite;
            }
            // Scans the cells in order and stops at the first empty one, so the win branch runs
            // only when cell Count-1 is reached with no empty cell before it, which means the
            // board is full.
            for(int i = 0; i < Count; i++)
            {
                if(CountCell[i].GetComponent<Image>().sprite == SpriteNull)
                {
                    break;
                }
                else if(i == Count-1)
                {
                    Debug.Log("Win");
                    Timer.end();
                    // The key joins digits as strings rather than adding them: mode 2 with level 5
                    // gives "2" + "6", parsed as 26, and level 11 gives 212. It is stored with
                    // value 1 before the win panel is shown with the current mode and level joined
                    // the same way, here 25.
                    BaseProfile.Instance.SetLevels(int.Parse(BaseProfile.Instance.CurrentMode + (BaseProfile.Instance.CurrentLevel + 1).ToString()), 1);
                    GamePlay.ShowWinPanel(0, int.Parse(BaseProfile.Instance.CurrentMode.ToString() + BaseProfile.Instance.CurrentLevel.ToString()));
                }
            }
            

            // The caller keeps this array and hands it back to Downs when the piece is picked up,
            // which frees the same cells.
            return CellUpgrade;
        }
        else {
            // No cell was painted on this path, so nothing needs undoing.
            CellUpgrade = null;
            return null;
        }
    }

    /// <summary>
    /// Returns the given cells to the empty sprite so they can accept pieces again, undoing a
    /// successful Upgrade.
    /// </summary>
    public void NonUpgrade(GameObject[] game)
    {
        for (int i = 0; i < game.Length; i++)
        {
            game[i].GetComponent<Image>().sprite = SpriteNull;
        }
    }
    float time;
    bool start;
    /// <summary>
    /// Counts frame time until it passes 0.1 s, then runs Starts once; the start flag makes every
    /// later frame return at once.
    /// </summary>
    private void Update()
    {
        if (start) return;
        time += Time.deltaTime;
        if (time > 0.1f)
        {
            start = true;
            Starts();
        }
    }
}
