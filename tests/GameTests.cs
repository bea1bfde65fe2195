/*
 * Drives the game through text commands and checks the screen text that Game.Command returns.
 * Fresh wipes PlayerPrefs, sets the highest open level and starts at the menu, and Run sends
 * commands in order. Level1 opens level 1 and dismisses its guide. Place works out a tap point
 * that adds a cube to a given cell, and Answer reads the answer grid from Data so that tests can
 * solve a puzzle.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: the tests of this one class run one at a time.
public class GameTests
{
    /// <summary>
    /// DeleteAll also resets the sound and randomLevel keys, so every test starts from defaults.
    /// </summary>
    static string Fresh(int highestLevel = 1)
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("highestLevel", highestLevel);
        return Game.Start();
    }

    /// <summary>
    /// Only the screen after the last command is returned, or null when no command is given.
    /// </summary>
    static string Run(params string[] commands)
    {
        string screen = null;
        foreach (string command in commands)
            screen = Game.Command(command);
        return screen;
    }

    static void Level1()
    {
        Fresh();
        Run("click start", "click 1", "click know");
    }

    /// <summary>
    /// Sends the tap at the point text that Game.Point gives for a world position.
    /// </summary>
    static string Tap(Vector3 world) => Game.Command("tap " + Game.Point(world));

    // Taps where a cube goes into the cell: the wall behind it, or the placed cube below or beside it.
    static string Place(int x, int y, int z)
    {
        var cell = new Vector3(x, y, z);
        // The candidates sit half a unit below, left of and behind the cell. The first one chosen
        // is the one whose axis coordinate of the cell is 0 (the wall) or whose cell one unit back
        // already holds a cube; the || skips CheckMap, and its index of -1, on a wall. Place(1, 0,
        // 0) taps (1, -0.5, 0), while Place(1, 1, 0), with (1, 0, 0) filled, taps (1, 0.5, 0).
        // When no face fits, First throws.
        Vector3 side = new[] { new Vector3(0, 0.5f, 0), new Vector3(0.5f, 0, 0), new Vector3(0, 0, 0.5f) }
            .First(s => cell.x * s.x + cell.y * s.y + cell.z * s.z == 0 || Data.CheckMap(cell - s - s));
        return Tap(cell - side);
    }

    /// <summary>
    /// Orders the cells by x + y + z, so a cell's neighbour one step lower on an axis comes before
    /// it.
    /// </summary>
    static int[][] Answer() => (from x in Enumerable.Range(0, 4) from y in Enumerable.Range(0, 4) from z in Enumerable.Range(0, 4)
                                where Data.bingoMap[x, y, z] orderby x + y + z select new[] { x, y, z }).ToArray();

    [Fact]
    public void MenuOpensTheLevelsAndTheRandomPuzzle()
    {
        Fresh();
        Assert.Contains("scene: levels\n", Run("click start"));
        Fresh();
        Assert.Contains("scene: random", Run("click random"));
        Fresh();
        Assert.Contains("scene: levels", Run("click cover"));
    }

    [Fact]
    public void ExitAsksFirst()
    {
        Fresh();
        Assert.Contains("texts: Exit the game?", Run("click exit"));
        // Cancel closes the dialog, so its text leaves the screen.
        Assert.DoesNotContain("Exit", Run("click cancel"));
        // A ControlButton on a menu dialog's button clicks too.
        Run("click exit");
        ControlButton cancel = GameObject.Find("cancel").AddComponent<ControlButton>();
        Game.Frames(1);
        cancel.OnClickCancelBack();
        Run("click exit", "click sure");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void SoundSwitchesItsSpriteAndTheClicks()
    {
        Assert.Contains("sound[soundOn]", Fresh());
        Assert.Contains("sound[soundOff]", Run("click sound"));
        // Sound off is stored as -1.
        Assert.Equal(-1, PlayerPrefs.GetInt("sound"));
        // With sound off, a click makes no sounds line.
        Assert.DoesNotContain("sounds:", Run("click exit"));
        Assert.Contains("sound[soundOn] cover\nsounds: click", Run("click sound"));
    }

    [Fact]
    public void MusicIsMadeOnceAndFollowsTheSound()
    {
        Assert.Contains("music: 0.9", Fresh());
        Assert.Contains("music: 0.0", Run("click sound"));
        Assert.Contains("music: 0.9", Run("click sound"));
        Assert.Contains("music: 0.0", Run("click start", "wait 1"));
        Assert.Contains("music: 0.9", Run("click back"));
        // Scene changes leave just one music object.
        Assert.Single(Engine.Active(), g => g.name == "music");
    }

    [Fact]
    public void FireGrowsRisesShrinksAndGoes()
    {
        Fresh();
        var old = Engine.Active().ToList();
        GameObject fire;
        // Waits for a Fire that was not there at the start.
        while ((fire = Engine.Active().FirstOrDefault(g => g.GetComponent<Fire>() && !old.Contains(g))) == null)
            Game.Frames(1);
        float y = fire.transform.position.y;
        Game.Frames(30);
        Assert.Equal(1, fire.transform.localScale.x, 3);
        Assert.True(fire.transform.position.y > y);
        // After 260 frames the fire has shrunk, and by 280 it is destroyed, which Unity's bool
        // test reads as false.
        Game.Frames(230);
        Assert.InRange(fire.transform.localScale.x, 0.1f, 0.9f);
        Game.Frames(20);
        Assert.False(fire);
    }

    [Fact]
    public void ScenesFadeInAndOut()
    {
        Fresh();
        // SceneOut is half faded after 10 frames, the levels scene shows with SceneIn half faded
        // at 30, and SceneIn is gone by 45.
        Game.Act("click start");
        Game.Frames(10);
        Assert.InRange(GameObject.Find("SceneOut").GetComponent<Image>().color.a, 0.3f, 0.7f);
        Game.Frames(20);
        Assert.Contains("scene: levels", Game.Screen());
        Assert.InRange(GameObject.Find("SceneIn").GetComponent<Image>().color.a, 0.3f, 0.7f);
        Game.Frames(15);
        Assert.Null(GameObject.Find("SceneIn"));
    }

    [Fact]
    public void LevelsOpenUpToTheHighest()
    {
        PlayerPrefs.DeleteAll();
        Game.Start();
        // Without a highestLevel key only level 1 opens, and a locked button leaves the scene as
        // it is.
        Assert.Contains("buttons: 1 back\nlocked: 2 3 4 5 6 7 8 9 10 11 12", Run("click start"));
        Assert.Contains("scene: levels", Run("click 2"));
        Fresh(3);
        Assert.Contains("buttons: 1 2 3 back\nlocked: 4 5", Run("click start"));
    }

    [Fact]
    public void OpenLevelLoadsWithFadeAndClick()
    {
        Fresh();
        string level = Run("click start", "click 1");
        Assert.Contains("scene: level1", level);
        Assert.Contains("sounds: click\nmusic: 0.9\nfades: out in", level);
    }

    [Fact]
    public void StripSettlesOnTheNearestChapter()
    {
        Fresh(12);
        // Level 12 opens on the strip at -1920. A short drag settles back there, two long drags
        // right reach 0, and two long drags left come back to -1920.
        Assert.Contains("strip: -1920", Run("click start"));
        Assert.Contains("strip: -1920", Run("drag 300 540 700 540"));
        Assert.Contains("strip: 0", Run("drag 200 540 1800 540", "drag 200 540 1800 540"));
        Assert.Contains("strip: -1920", Run("drag 1800 540 200 540", "drag 1800 540 200 540"));
        // A press that moved is no click, when the event system sends one at the release.
        Game.Act("drag 560 640 700 640");
        GameObject.Find("11").GetComponent<Button>().onClick();
        Assert.Contains("scene: levels", Run("wait 0"));
    }

    [Fact]
    public void LevelsBackReturnsToTheMenu()
    {
        Fresh();
        Assert.Contains("scene: menu", Run("click start", "click back"));
    }

    [Fact]
    public void ViewsNameAndCountShowTheAnswer()
    {
        Fresh(2);
        string level = Run("click start", "click 2");
        Assert.Contains("texts: 3 | Level2", level);
        // Each view prints four rows, with # where the answer has a cube on that line.
        Assert.Contains("view X: #... #... .... ....\nview Y: #... #... .... ....\nview Z: ##.. #... .... ....", level);
    }

    [Fact]
    public void TapsPlaceCubesInsideTheGridUpToTheCount()
    {
        Level1();
        string placed = Place(3, 0, 0);
        Assert.Contains("texts: 1 | Level1", placed);
        Assert.Contains("cubes: (3, 0, 0)", placed);
        Assert.Contains("sounds: add\nanimated: Score", placed);
        Assert.Equal(new Vector3(3, 0, 0), GameObject.Find("frame").transform.position);
        // A cube at x = 4 would be outside the grid, so none is added. Tapping the top of (3, 0,
        // 0) fills (3, 1, 0) and spends level 1's count of 2, so the next Place is refused.
        Assert.DoesNotContain("(4, 0, 0)", Tap(new Vector3(3.5f, 0, 0)));
        Assert.Contains("(3, 1, 0)", Tap(new Vector3(3, 0.5f, 0)));
        Assert.DoesNotContain("(0, 0, 0)", Place(0, 0, 0));
    }

    [Fact]
    public void AddSwitchesToRemoving()
    {
        Level1();
        Place(0, 0, 0);
        Assert.Contains("buttons: minus undo", Run("click add"));
        // In removing mode, the top face of (0, 0, 0) removes that cube.
        string removed = Tap(new Vector3(0, 0.5f, 0));
        Assert.DoesNotContain("cubes:", removed);
        Assert.Contains("sounds: minus", removed);
        Assert.Contains("buttons: add undo", Run("click minus"));
    }

    [Fact]
    public void UndoTakesBackOneStepAtATime()
    {
        Level1();
        Place(0, 0, 0);
        Run("click add");
        Tap(new Vector3(0, 0.5f, 0));
        Assert.Contains("cubes: (0, 0, 0)", Run("click undo"));
        Assert.DoesNotContain("cubes:", Run("click undo"));
        Transform undo = GameObject.Find("undo").transform;
        Vector3 at = undo.position;
        // With the history empty, undo shakes its button and plays a click, and the button ends
        // where it began.
        Game.Act("click undo");
        Game.Frames(5);
        Assert.NotEqual(at, undo.position);
        Assert.Contains("sounds: click", Run("wait 0"));
        Assert.Equal(at, undo.position);
    }

    [Fact]
    public void DragTurnsTheViewWithinItsBounds()
    {
        Level1();
        // A drag that starts on the floor turns the view instead of placing. The pitch stops at 85
        // going down and at -30 going up.
        string down = Run("drag " + Game.Point(new Vector3(0, -0.5f, 0)) + " 960 100");
        Assert.Contains("angles: (85, 225, 0)", down);
        Assert.DoesNotContain("cubes:", down);
        Assert.Contains("angles: (-30, 225, 0)", Run("drag 960 300 960 700"));
    }

    [Fact]
    public void SolvingWinsOnceAndOpensTheNextLevel()
    {
        Level1();
        Place(0, 0, 0);
        string won = Place(1, 0, 0);
        Assert.Contains("texts: WIN! | YOU WIN | Level1", won);
        Assert.Contains("sounds: add win", won);
        Assert.Equal(2, PlayerPrefs.GetInt("highestLevel"));
        // Once won, placing plays no add sound.
        Assert.DoesNotContain("sounds: add", Place(2, 0, 0));
        Assert.Contains("scene: level2", Run("click next"));

        // Replaying level 1 keeps the stored 5 instead of lowering it to 2, and replay restores
        // the count of 2.
        PlayerPrefs.SetInt("highestLevel", 5);
        Run("click back", "click sure", "click 1");
        Place(0, 0, 0);
        Place(1, 0, 0);
        Assert.Equal(5, PlayerPrefs.GetInt("highestLevel"));
        Assert.Contains("texts: 2 | Level1", Run("click replay"));
    }

    [Fact]
    public void BackAsksFirstAndStopsThePlay()
    {
        Level1();
        Assert.Contains("Back to the levels?", Run("click back"));
        // While the dialog shows, taps place nothing.
        Assert.DoesNotContain("cubes:", Place(0, 0, 0));
        Assert.Contains("buttons: sure cancel add", Run("click add"));
        Assert.DoesNotContain("Back to the levels?", Run("click cancel"));
        Assert.Contains("scene: levels", Run("click back", "click sure"));
    }

    [Fact]
    public void GuideShowsOnLevelOneOnly()
    {
        Fresh(2);
        Assert.Contains("know", Run("click start", "click 1"));
        Assert.DoesNotContain("know", Run("click know"));
        Assert.DoesNotContain("know", Run("click back", "click sure", "click 2"));
    }

    [Fact]
    public void SameViewsWinAndAMissingLineDoesNot()
    {
        Fresh(3);
        Run("click start", "click 3");
        Place(0, 0, 0);
        Place(1, 1, 0);
        // These three cubes leave one line of a view empty, so one cube remains; the fourth
        // matches all the views.
        string missing = Place(1, 0, 1);
        Assert.Contains("texts: 1 |", missing);
        Assert.Contains("WIN!", Place(0, 1, 1));
    }

    [Fact]
    public void RandomLaysANewAnswerEachVisit()
    {
        Fresh();
        string first = Run("click random");
        Assert.Contains("texts: " + Answer().Length + " | Random1", first);
        Assert.InRange(Answer().Length, 3, 8);
        bool[,,] answer = Data.bingoMap;
        Assert.Contains("scene: menu", Run("click back"));
        Run("click random");
        Assert.NotEqual(answer, Data.bingoMap);
    }

    [Fact]
    public void SolvingARandomPuzzleRaisesItsNumber()
    {
        Fresh();
        Run("click random");
        // Until each cube of the answer stands on a wall or on one placed before it.
        for (int i = 0; i < 100 && !Answer().All(c => Enumerable.Range(0, 3).Any(a => c[a] == 0 || Data.bingoMap[c[0] - (a == 0 ? 1 : 0), c[1] - (a == 1 ? 1 : 0), c[2] - (a == 2 ? 1 : 0)])); i++)
            Run("click back", "click random");
        string screen = null;
        foreach (int[] c in Answer())
            screen = Place(c[0], c[1], c[2]);
        Assert.Contains("WIN!", screen);
        Assert.Equal(2, PlayerPrefs.GetInt("randomLevel"));
        Assert.Contains("Random2", Run("click next"));
    }
}
