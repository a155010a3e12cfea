/*
 * Each test drives the game through text commands given to a Host: taps on named buttons, drags
 * from tray slots, first and second finger touches, lifts and frame waits. It then checks the
 * active scene, the BaseProfile data and the console lines. The constructor wipes PlayerPrefs,
 * captures Console output and builds a fresh Host on the Menu, so every test starts with an empty
 * profile. The helpers read the board's cell sprite names, the loose pieces, the tray slots and
 * the label texts. Parallel runs are disabled because PlayerPrefs, Console, the active scene,
 * BaseProfile.Instance and Time.timeScale are shared static state.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the host on Menu with a new profile and plays through its scenes with typed
/// commands; what the stand-ins print is kept in output.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Mode 1 level 1 played to the end: Object10 onto cells 0,1,3,6 and Object13, turned back from
    /// its 90 degrees, onto cells 2,4,5,7,8.
    /// </summary>
    static readonly string[] Win = { "tap 1", "tap 1", "drag 1", "touch 100 0", "lift", "drag 2", "touch 200 0", "turn 200 100", "turn 300 0", "lift2", "lift" };

    /// <summary>
    /// Collects every Console line, such as "sound: click", "banner: shown" and "video: played".
    /// The tests filter these lines by prefix.
    /// </summary>
    readonly StringWriter output = new StringWriter();
    Host host;

    public GameTests()
    {
        // Saved levels, stars, records and hints would otherwise carry over between tests.
        // ModeMenuShowsProgress expects "0/12" on all four mode buttons.
        PlayerPrefs.DeleteAll();
        // This must come before new Host(), or the Menu's own "banner: shown" line would be lost,
        // and the banner test expects three lines.
        Console.SetOut(output);
        host = new Host();
    }

    string Run(params string[] commands)
    {
        // Runs the commands in order and joins each command's reply with newlines. A single
        // command returns only its own reply, for example "tapped 2, scene LevelGrid".
        return string.Join("\n", commands.Select(host.Run));
    }

    static string Board()
    {
        // Uses the first GrigCell in the active scene and concatenates the sprite name of each
        // child cell in child order. The tests treat each name as one character, so a 3x3 board
        // reads as nine characters and an empty one as ".........".
        GrigCell board = SceneManager.Active().Select(o => o.GetComponent<GrigCell>()).First(g => g != null);
        return string.Concat(board.transform.Cast<Transform>().Select(c => c.GetComponent<Image>().sprite.name));
    }

    /// <summary>
    /// The pieces out of the tray, on the board or in hand.
    /// </summary>
    static Transform[] Pieces()
    {
        // Relies on Unity's implicit bool conversion, so only objects carrying a MoveCub count.
        return SceneManager.Active().Where(o => o.GetComponent<MoveCub>()).Select(o => o.transform).ToArray();
    }

    static GameObject Slot(int number)
    {
        // Slot numbers are 1-based: slot 1 is the tray's child 0.
        return GameObject.Find("Tray").transform.GetChild(number - 1).gameObject;
    }

    static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    [Fact]
    public void LevelSetUpShowsTheModesBoardAndOnePiecePerEntry()
    {
        // The first tap picks mode 1 on the Menu and the second picks level 1 on the LevelGrid.
        Run("tap 1", "tap 1");
        Assert.Equal(".........", Board());
        Assert.Null(GameObject.Find("Board4x4"));
        Assert.Equal(new[] { "Object10", "Object13" }, SceneManager.Active().Select(o => o.GetComponent<DragCub>()).Where(d => d != null).Select(d => d.Cub.name));
        Assert.False(Slot(3).activeSelf);
        Assert.NotEqual(Slot(1).transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite, Slot(2).transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite);
        Assert.Equal(0, Slot(1).transform.GetChild(0).eulerAngles.z);
        Assert.Equal(90, Slot(2).transform.GetChild(0).eulerAngles.z, 3);
        Assert.Equal(1, GameObject.Find("Tray").GetComponent<GridLayoutGroup>().constraintCount);
        Assert.Equal(2, Hint.maxNumberHint);
        Assert.NotNull(GameObject.Find("CanvasFirst"));

        // Keys read as mode digit then level, so 410 is mode 4 level 10, matching key 11 for mode
        // 1 level 1 below. The new Host keeps PlayerPrefs, so level 10 is reachable.
        BaseProfile.Instance.SetLevels(410, 1);
        host = new Host();
        Run("tap 4", "tap 10");
        string board = Board();
        // Thirty-six cells make a 6x6 board, with '#' only at 10, 22 and 31.
        Assert.Equal(new[] { 10, 22, 31 }, Enumerable.Range(0, 36).Where(i => board[i] == '#'));
        Assert.Equal(36 - 3, board.Count(c => c == '.'));
        Assert.Equal(10, Enumerable.Range(1, 10).Count(k => Slot(k).activeSelf));
        Assert.Equal(10, Enumerable.Range(1, 10).Select(k => Slot(k).transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite).Distinct().Count());
        // Each tray piece starts on a multiple of 90 degrees.
        Assert.All(Enumerable.Range(1, 10), k => Assert.Equal(0, Math.Round(Slot(k).transform.GetChild(0).eulerAngles.z) % 90));
        // Ten pieces lay out in two columns, while two pieces used one.
        Assert.Equal(2, GameObject.Find("Tray").GetComponent<GridLayoutGroup>().constraintCount);
        Assert.Equal(10, Hint.maxNumberHint);
        Assert.Null(GameObject.Find("CanvasFirst"));
    }

    [Fact]
    public void DraggedPieceFollowsTheFingerAndSnapsOntoFreeCells()
    {
        // The touch point becomes the piece's exact position, here 150,-300.
        Run("tap 1", "tap 1", "drag 1", "touch 150 -300");
        Transform piece = Pieces().Single();
        Assert.Equal(150, piece.position.x);
        Assert.Equal(-300, piece.position.y);
        // A slot's icon stays hidden while its piece is out of the tray.
        Assert.False(Slot(1).transform.GetChild(0).gameObject.activeSelf);

        Run("touch 100 0", "lift");
        // Mapping the character in cell 0 to 'C' makes the check independent of the sprite name.
        // Dropping at 100,0 fills cells 0, 1, 3 and 6.
        Assert.Equal("CC.C..C..", Board().Replace(Board()[0], 'C'));

        // Object13 keeps its quarter turn: over cells 3 (filled), 4, 5, 7 and 8 it does not fit.
        Run("drag 2", "touch 0 -100", "lift");
        // The rejected Object13 goes back to its slot, leaving only the Object10 clone.
        Assert.Equal(new[] { "Object10(Clone)" }, Pieces().Select(p => p.name));
        Assert.True(Slot(2).transform.GetChild(0).gameObject.activeSelf);
        // Five of the nine cells stay free, so the count less one is four.
        Assert.Equal(4, Board().Count(c => c == '.') - 1);
    }

    [Fact]
    public void SecondFingerTurnsThePieceWhichSettlesOnAQuarterTurnWithItsSounds()
    {
        Run("tap 1", "tap 1");
        // Drops the Menu and level sounds so only the sounds from the drag onward are compared.
        output.GetStringBuilder().Clear();
        // The second finger moves from 200,100 to 300,50 around the first finger at 200,0. Its
        // angle goes from 90 to atan2(50,100) = 26.57 degrees, so Object13 turns from 90 to 26.57.
        Run("drag 2", "touch 200 0", "turn 200 100", "turn 300 50");
        Transform piece = Pieces().Single();
        Assert.Equal(26.57, piece.eulerAngles.z, 2);
        // Releasing the second finger settles 26.57 on the nearest quarter turn, which is 0.
        Run("lift2");
        Assert.Equal(0, piece.eulerAngles.z, 3);
        Run("lift");
        // At 0 degrees the piece fits at 200,0, giving exactly these three sounds in this order.
        Assert.Equal(new[] { "sound: click", "sound: turn", "sound: complete" }, output.ToString().Split('\n').Where(l => l.StartsWith("sound")).Select(l => l.Trim()));
    }

    [Fact]
    public void TutorialEventsShowHideAndPutBackTheirObjects()
    {
        Run("tap 1", "tap 1");
        FerstGame tutorial = GameObject.Find("CanvasFirst").GetComponent<FerstGame>();
        Vector3 start10 = tutorial.Object10.transform.position, start13 = tutorial.Object13.transform.position;
        tutorial.Active10();
        tutorial.Active13();
        tutorial.RykaActive();
        Assert.True(tutorial.Object10.activeSelf && tutorial.Object13.activeSelf && tutorial.ObjectRyka.activeSelf);
        // Moving both objects shows that NotActive restores their starting positions.
        tutorial.Object10.transform.position = tutorial.Object13.transform.position = new Vector3(500, 500, 0);
        tutorial.NotActive10();
        tutorial.NotActive13();
        // The two NotActive calls also hide ObjectRyka.
        Assert.False(tutorial.Object10.activeSelf || tutorial.Object13.activeSelf || tutorial.ObjectRyka.activeSelf);
        Assert.Equal(start10, tutorial.Object10.transform.position);
        Assert.Equal(start13, tutorial.Object13.transform.position);
        tutorial.Anim2();
        Assert.True(tutorial.GetComponent<Animator>().GetBool("Anim2"));
    }

    [Fact]
    public void FpsLabelShowsTheSmoothedFrameRate()
    {
        new GameObject("FPS").AddComponent<FPS>();
        Run("wait 1");
        // One frame reads 600 fps. After 300 more frames the smoothed value settles on 60, the
        // same rate that turns "wait 120" into two seconds.
        Assert.Equal(new[] { "600 fps" }, GUI.Labels);
        Run("wait 300");
        Assert.Equal(new[] { "60 fps" }, GUI.Labels);
    }

    [Fact]
    public void XmlRowsGiveTheNamesOfTheLevelsRowsInOrder()
    {
        XMLWork xml = new GameObject("XML").AddComponent<XMLWork>();
        xml.asset = new TextAsset("<Levels><Level2 name=\"Row1\"/><Level3 name=\"Row1\"/><Level2 name=\"Row2\"/><Level4 name=\"Row2\"/></Levels>");
        // Loads(2) gives the name of each Level2 element in document order.
        Assert.Equal(new[] { "Row1", "Row2" }, XMLWork.Loads(2));
        Assert.Equal(new string[] { null }, XMLWork.Loads(4));
    }

    [Fact]
    public void ModeMenuShowsProgressAndOpensTheLevelGrid()
    {
        // With an empty profile every mode button shows 0 of 12.
        Assert.Equal(4, Enumerable.Range(1, 4).Count(m => GameObject.Find(m.ToString()).transform.GetChild(0).GetComponent<Text>().text == "0/12"));
        for (int level = 1; level <= 12; level++)
        {
            // "4" + level builds keys 41 through 412, all twelve levels of mode 4.
            BaseProfile.Instance.SetLevels(int.Parse("4" + level), 1);
        }
        Assert.Equal("tapped 2, scene LevelGrid", Run("tap 2"));
        Assert.Equal(2, BaseProfile.Instance.CurrentMode);
        Assert.Contains("sound: click", output.ToString());
        Run("tap Back");
        // Back on the Menu, mode 4's label is rebuilt from the profile.
        Assert.Equal("12/12", GameObject.Find("4").transform.GetChild(0).GetComponent<Text>().text);
    }

    [Fact]
    public void LevelGridWiresOpenLevelsOnly()
    {
        Run("tap 3");
        // Child 0 active marks an open level. With no progress only level 1 is open.
        Assert.True(GameObject.Find("1").transform.GetChild(0).gameObject.activeSelf);
        Assert.All(Enumerable.Range(2, 11), l => Assert.False(GameObject.Find(l.ToString()).transform.GetChild(0).gameObject.activeSelf));
        // Tapping locked level 2 leaves the scene on LevelGrid.
        Assert.Equal("tapped 2, scene LevelGrid", Run("tap 2"));
        Assert.Equal("tapped 1, scene Game", Run("tap 1"));
        Assert.Equal(1, BaseProfile.Instance.CurrentLevel);
        // Mode 3 level 1 has a 5x5 board.
        Assert.Equal(25, Board().Length);
    }

    [Fact]
    public void PlacedPieceIsPickedUpAgain()
    {
        // Touching a placed piece at 0,-100 lifts it off the board, so all nine cells read free
        // again.
        Run("tap 1", "tap 1", "drag 1", "touch 100 0", "lift", "touch 0 -100");
        Assert.Equal(".........", Board());
        Run("lift");
        // Dropped at 0,-100 it fits again and covers four cells.
        Assert.Equal(5, Board().Count(c => c == '.'));
        // A drop at 150,-500 is off the board, so the piece returns to slot 1.
        Run("touch 0 0", "touch 150 -500", "lift");
        Assert.Equal(".........", Board());
        Assert.Empty(Pieces());
        Assert.True(Slot(1).transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void FullBoardWinsSavesRecordAndStarsAndOpensTheNextLevel()
    {
        Run(Win);
        string time = Text("Timer");
        // After the win, 120 more frames leave the timer unchanged.
        Run("wait 120");
        Assert.Equal(time, Text("Timer"));
        Assert.Equal(time, Text("Time"));
        // Counts Star1 to Star3 through GameObject's implicit bool, so all three are shown.
        Assert.Equal(3, Enumerable.Range(1, 3).Count(s => GameObject.Find("Star" + s)));
        Assert.Equal(time, BaseProfile.Instance.GetLevelRecord(11));
        Assert.Equal(3, BaseProfile.Instance.GetLevelStars(11));

        Assert.Equal("tapped Back, scene LevelGrid", Run("tap Back"));
        Assert.Equal("StarOn", GameObject.Find("Star1").GetComponent<Image>().sprite.name);
        // The level button's child 2 shows the saved record time.
        Assert.Equal(time, GameObject.Find("1").transform.GetChild(2).GetComponent<Text>().text);
        Assert.True(GameObject.Find("2").transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal("tapped Back, scene Menu", Run("tap Back"));
        Assert.Equal("1/12", GameObject.Find("1").transform.GetChild(0).GetComponent<Text>().text);

        // Stars are kept per mode: mode 2's level 1 shows none.
        Run("tap 2");
        // Mode 2 level 1 has no saved stars, so Star3 stays StarOff.
        Assert.Equal("StarOff", GameObject.Find("Star3").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void TimerCountsUpWhilePlaying()
    {
        Run("tap 1", "tap 1", "wait 120");
        // 120 frames at 60 per second read as 00:02 in minutes:seconds.
        Assert.Equal("00:02", Text("Timer"));
    }

    [Fact]
    public void SlowerWinKeepsTheBetterRecord()
    {
        Run(Win);
        Run("tap Back", "tap 1");
        // Replays the win without the two opening taps and holds Object13 for 1400 frames, about
        // 23 seconds. Then it turns and drops the piece.
        Run(Win.Skip(2).Take(5).Append("wait 1400").Concat(Win.Skip(7)).ToArray());
        Assert.Equal("00:24", Text("Time"));
        // The slow time earns fewer than three stars, but the saved stars and record stay those of
        // the faster first win.
        Assert.Null(GameObject.Find("Star3"));
        Assert.Equal(3, BaseProfile.Instance.GetLevelStars(11));
        Assert.NotEqual("00:24", BaseProfile.Instance.GetLevelRecord(11));
    }

    [Fact]
    public void HintFlashesTheNextPiecesCellsAndCountsDown()
    {
        Run("tap 1", "tap 1", "tap Hint");
        GameObject[] overlay = GameObject.Find("Hint").GetComponent<Hint>().Cal3x3;
        // The first hint flashes Object10's cells 0, 1, 3 and 6 and tints both that overlay cell
        // and slot 1.
        Assert.Equal(new[] { 0, 1, 3, 6 }, Enumerable.Range(0, 9).Where(i => overlay[i].GetComponent<Image>().enabled));
        Assert.True(overlay[1].GetComponent<Image>().color.g < 1 && Slot(1).GetComponent<Image>().color.g < 1);
        Assert.Equal("2", Text("Number"));
        Run("tap Hint");
        // A tap while the flash runs leaves the count at 2.
        Assert.Equal("2", Text("Number"));
        Run("wait 150");
        // After 150 frames the flash ends and the slot's tint is cleared.
        Assert.DoesNotContain(overlay, o => o.GetComponent<Image>().enabled);
        Assert.Equal(1, Slot(1).GetComponent<Image>().color.g);

        Run("tap Hint");
        // The next hint moves on to Object13's cells.
        Assert.Equal(new[] { 2, 4, 5, 7, 8 }, Enumerable.Range(0, 9).Where(i => overlay[i].GetComponent<Image>().enabled));
        Assert.Null(GameObject.Find("Video"));
        Run("wait 150", "tap Hint");
        // With nothing placed, the hints cycle back to Object10. The count reaches 0 and the Video
        // button appears.
        Assert.Equal(new[] { 0, 1, 3, 6 }, Enumerable.Range(0, 9).Where(i => overlay[i].GetComponent<Image>().enabled));
        Assert.Equal("0", Text("Number"));
        Assert.NotNull(GameObject.Find("Video"));
    }

    [Fact]
    public void VideoGivesHintsBack()
    {
        // Zero hints make mode 2 level 1 open with the Video button.
        BaseProfile.Instance.ValueHint = 0;
        Run("tap 2", "tap 1");
        Assert.NotNull(GameObject.Find("Video"));
        Run("tap Hint");
        Assert.Contains("video: played", output.ToString());
        // Playing the video restores three hints and hides the button.
        Assert.Equal("3", Text("Number"));
        Assert.Null(GameObject.Find("Video"));
    }

    [Fact]
    public void EachSceneShowsOrHidesTheBannerAndLetsTimeRun()
    {
        // Time is frozen first so the test shows that leaving the Menu sets the time scale back to
        // 1.
        Time.timeScale = 0;
        Run("tap 1");
        Assert.Equal(1, Time.timeScale);
        Run("tap 1");
        // The three lines come from the Menu at construction, the LevelGrid and the Game, in that
        // order.
        Assert.Equal(new[] { "banner: shown", "banner: shown", "banner: hidden" }, output.ToString().Split('\n').Where(l => l.StartsWith("banner")).Select(l => l.Trim()));
    }
}
