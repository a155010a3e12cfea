/*
 * Builds the objects of the scene that SceneManager.Load names; Load calls it through
 * SceneManager.Builder with building on, so no component wakes until the whole scene exists. Build
 * clears the Host fields kept from the previous scene and adds the objects every scene shares,
 * then calls BuildMenu, BuildLevelGrid or BuildGame. BuildGame reads the mode and level from
 * BaseProfile.Instance, makes four boards from 3x3 to 6x6 with matching hint overlays, a hint
 * button, a tray of ten slots and a win panel, and wires them into the fields of GameCreate, Hint
 * and GamePlay. Pieces makes the piece prefabs for that level from the hint tables.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The objects of each scene, made in code as a scene file would hold them; sprites and sounds are
/// blank named stand-ins.
/// </summary>
public partial class Host
{
    /// <summary>
    /// A new object starts as a root. SetParent keeps its world place, so the local position is set
    /// only after parenting; that way x and y are relative to the parent.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        var o = new GameObject(name);
        if (parent != null) o.transform.SetParent(parent.transform);
        o.transform.localPosition = new Vector3(x, y, 0);
        return o;
    }

    static T Add<T>(string name, GameObject parent = null, float x = 0, float y = 0) where T : Component, new()
    {
        return Make(name, parent, x, y).AddComponent<T>();
    }

    /// <summary>
    /// Tap finds such objects by their Button, so every tappable object gets one here.
    /// </summary>
    static T MakeButton<T>(string name, GameObject parent = null) where T : Component, new()
    {
        GameObject o = Make(name, parent);
        o.AddComponent<Button>();
        return o.AddComponent<T>();
    }

    /// <summary>
    /// Named Back, so "tap Back" loads the given scene through ButtonSelect's OpenScene action.
    /// </summary>
    static void Back(GameObject parent, Scenes scene)
    {
        ButtonSelect back = MakeButton<ButtonSelect>("Back", parent);
        back.ValueSelect = Select.OpenScene;
        back.ValueScenes = scene;
    }

    /// <summary>
    /// Only the name matters, since Show prints sprite names.
    /// </summary>
    static Sprite Blank(string name)
    {
        return new Sprite { name = name };
    }

    /// <summary>
    /// size x size cells with an Image each, Spacing apart, cell 0 at the parent's place and row 0 on
    /// top.
    /// </summary>
    static GameObject[] Cells(GameObject parent, int size, Sprite sprite, bool shown)
    {
        // Cell i sits in column i % size and row i / size, with rows going down. For size 4, cell
        // 6 is column 2, row 1, at (200, -100).
        var cells = new GameObject[size * size];
        for (int i = 0; i < cells.Length; i++)
        {
            Image image = Add<Image>(i.ToString(), parent, i % size * Spacing, -(i / size) * Spacing);
            image.sprite = sprite;
            // Hint overlay cells pass shown false and start hidden.
            image.enabled = shown;
            cells[i] = image.gameObject;
        }
        return cells;
    }

    void Build(string scene)
    {
        // Reset so that Show and Drag find null outside Game instead of objects destroyed with the
        // last Game scene.
        boards = null;
        slots = null;
        overlays = null;
        panels.Clear();
        // Every scene gets a Sounds object with its AudioSource. The clip names make the printed
        // sound lines read click, turn and complete.
        GameObject sounds = Make("Sounds");
        sounds.AddComponent<AudioSource>();
        Sounds clips = sounds.AddComponent<Sounds>();
        clips.SoundClick = new AudioClip { name = "click" };
        clips.SoundObjectRotate = new AudioClip { name = "turn" };
        clips.SoundObjectComplite = new AudioClip { name = "complete" };
        // The banner is hidden in Game only.
        Add<WorkAdmobADS>("Banner").HideBanner = scene == "Game";
        if (scene == "Menu") BuildMenu();
        else if (scene == "LevelGrid") BuildLevelGrid();
        else BuildGame();
    }

    static void BuildMenu()
    {
        for (int mode = 1; mode <= 4; mode++)
        {
            // Four mode buttons named 1 to 4, each holding a Text.
            Add<Text>("Text", MakeButton<ButtonMode>(mode.ToString()).gameObject);
        }
    }

    static void BuildLevelGrid()
    {
        Sprite on = Blank("StarOn"), off = Blank("StarOff");
        for (int level = 1; level <= 12; level++)
        {
            // Twelve level buttons named 1 to 12. Each has a Number text holding three star
            // images, plus a Lock image and a Text.
            LevelOpen open = MakeButton<LevelOpen>(level.ToString());
            open.ValueScenes = Scenes.Game;
            open.StarsOn = on;
            open.StarsOff = off;
            GameObject number = Add<Text>("Number", open.gameObject).gameObject;
            for (int star = 1; star <= 3; star++)
            {
                Add<Image>("Star" + star, number);
            }
            Add<Image>("Lock", open.gameObject);
            Add<Text>("Text", open.gameObject);
        }
        Back(null, Scenes.Menu);
    }

    void BuildGame()
    {
        // Both are read while the scene is built, so they have to be set before Game loads. mode
        // is used as index mode - 1 below, so it runs from 1 to 4.
        int mode = BaseProfile.Instance.CurrentMode, level = BaseProfile.Instance.CurrentLevel;
        Add<Camera>("Main Camera");
        Add<FPS>("FPS");
        Add<Text>("Timer", null, 0, 300).gameObject.AddComponent<Timer>();

        Sprite free = Blank("."), locked = Blank("#");
        boards = new GrigCell[4];
        overlays = new GameObject[4];
        var canvases = new GameObject[4];
        var hintCells = new GameObject[4][];
        for (int b = 0; b < 4; b++)
        {
            // b from 0 to 3 gives sides 3 to 6. Every cell starts with the free sprite, and every
            // board and overlay starts inactive.
            int size = b + 3;
            boards[b] = Add<GrigCell>("Board" + size + "x" + size);
            boards[b].Count = size * size;
            boards[b].SpriteNull = free;
            boards[b].SpriteLock = locked;
            Cells(boards[b].gameObject, size, free, true);
            boards[b].gameObject.SetActive(false);
            // The canvases stay empty here and are only handed to GameCreate.CanvasGrid.
            canvases[b] = Make("Canvas" + size + "x" + size);
            overlays[b] = Make("Hint" + size + "x" + size);
            hintCells[b] = Cells(overlays[b], size, null, false);
            overlays[b].SetActive(false);
        }

        // The hint button at (500, 300) runs Hint.shows through ButtonSelect's BeginMetod action;
        // its Video image starts hidden.
        GameObject hintButton = Make("Hint", null, 500, 300);
        hintButton.AddComponent<Button>();
        hintButton.AddComponent<ButtonSelect>().ValueSelect = Select.BeginMetod;
        Hint hint = hintButton.AddComponent<Hint>();
        Add<Text>("Number", hintButton);
        Add<Image>("Video", hintButton).gameObject.SetActive(false);
        hint.Cal3x3 = hintCells[0];
        hint.Cal4x4 = hintCells[1];
        hint.Cal5x5 = hintCells[2];
        hint.Cal6x6 = hintCells[3];

        // The tray sits at y -800. Its slots are images named 1 to 10, Spacing apart along x.
        GameObject tray = Make("Tray", null, 0, -800);
        tray.AddComponent<RectTransform>();
        tray.AddComponent<GridLayoutGroup>();
        GameCreate create = tray.AddComponent<GameCreate>();
        slots = Enumerable.Range(1, 10).Select(k => Add<Image>(k.ToString(), tray, (k - 1) * Spacing, 0).gameObject).ToArray();
        // Hint and the host share the same slot array.
        hint.CubeActive = slots;
        create.GridActive = boards.Select(b => b.gameObject).ToArray();
        create.CanvasGrid = canvases;
        // The ten piece sprites are named A to J.
        create.SpritesCub = Enumerable.Range(0, 10).Select(i => Blank(((char)('A' + i)).ToString())).ToArray();
        // All four CubDemo fields get one shared prefab array, built from the current mode's
        // tables on a board of side mode + 2. For example, mode 2 uses CubDemo2Index and CubCells2
        // on a 4x4 board.
        create.CubDemo1 = create.CubDemo2 = create.CubDemo3 = create.CubDemo4 = Pieces(
            new[] { create.CubDemo1Index, create.CubDemo2Index, create.CubDemo3Index, create.CubDemo4Index }[mode - 1],
            new[] { hint.CubCells1, hint.CubCells2, hint.CubCells3, hint.CubCells4 }[mode - 1], level, mode + 2);

        GameObject first = Make("CanvasFirst");
        first.AddComponent<Animator>();
        FerstGame tutorial = first.AddComponent<FerstGame>();
        tutorial.Object10 = Demo("Object10", first, 0);
        tutorial.Object13 = Demo("Object13", first, 100);
        tutorial.ObjectRyka = Demo("Ryka", first, 200);
        create.CanvasFirst = first;
        // Listed as a panel so Show prints the tutorial's texts under it.
        panels.Add(first);

        GamePlay play = Add<GamePlay>("GamePlay");
        GameObject win = Make("WinPanel", play.gameObject);
        // The win panel stays hidden until GamePlay.ShowWinPanel opens Panels[0]; its Back button
        // returns to LevelGrid.
        play.Panels = new[] { win };
        play.TextTime = Add<Text>("Time", win);
        play.Stars = Enumerable.Range(1, 3).Select(s => Add<Image>("Star" + s, win).gameObject).ToArray();
        Back(win, Scenes.LevelGrid);
        win.SetActive(false);
        panels.Add(win);
    }

    static GameObject Demo(string name, GameObject parent, float x)
    {
        // Each tutorial object starts inactive at y -800, with an Animator.
        GameObject o = Make(name, parent, x, -800);
        o.AddComponent<Animator>();
        o.SetActive(false);
        return o;
    }

    /// <summary>
    /// The prefabs Object1 to Object14, inactive. Each one that the level uses gets a square for each
    /// hint cell of the first tray slot that takes it, placed relative to that slot's first cell.
    /// </summary>
    static GameObject[] Pieces(int[,] pieces, string[,] cells, int level, int size)
    {
        // Prefab p of the level tables is prefabs[p - 1], since the table values run from 1 to 14.
        GameObject[] prefabs = Enumerable.Range(1, 14).Select(i => Make("Object" + i)).ToArray();
        // Row level - 1 is read until its first 0 or the row's end. A row of 3, 5, 0 uses Object3
        // and Object5.
        for (int k = 0; k < pieces.GetLength(1) && pieces[level - 1, k] != 0; k++)
        {
            GameObject prefab = prefabs[pieces[level - 1, k] - 1];
            // A prefab that already has squares is skipped, so a prefab used by several slots
            // takes its shape from the first.
            if (prefab.transform.childCount > 0) continue;
            // The text lists cell indexes on a size x size board; squares[0] is the anchor at the
            // prefab's own place.
            int[] squares = cells[level - 1, k].Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
            foreach (int c in squares)
            {
                // The x offset is the column difference and the y offset the row difference,
                // reversed because rows go down. For size 3 and "1,4,5", cell 4 lands at (0, -100)
                // and cell 5 at (100, -100).
                GameObject square = Make("Square", prefab, (c % size - squares[0] % size) * Spacing, (squares[0] / size - c / size) * Spacing);
                square.AddComponent<Image>();
                // A box the size of the square lets a finger anywhere on it reach ClickCollider's
                // OnMouseDown.
                square.AddComponent<BoxCollider2D>().size = new Vector2(Spacing, Spacing);
                square.AddComponent<ClickCollider>();
            }
        }
        // Left inactive, so Load's Awake pass after building skips them and their squares.
        Array.ForEach(prefabs, p => p.SetActive(false));
        return prefabs;
    }
}
