// The start: plays the Unity player's part. It makes each scene's objects in code, runs the frames,
// and turns typed lines into mouse input and button clicks.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Game
{
    // Each level's answer, three digits (x, y, z) a cube.
    static readonly string[] levels =
    {
        "000100", "000100010", "111001010100", "000100200010", "000100010001110",
        "000100200300010001", "000010020030001002003", "000100200010110001101011",
        "000100200300010020001002", "000100010110001101011111", "000100200300010020030001002",
        "000100200300010110210001101201",
    };
    /// <summary>
    /// Templates made once by Start and kept out of every scene's roots. Scenes copy cube with
    /// Instantiate and hand sceneOut and fire to scripts as references.
    /// </summary>
    static Transform sceneOut, cube, fire;
    /// <summary>
    /// Events seen between two Screen calls: Collect appends to them before each frame, and Screen
    /// reports and then clears them.
    /// </summary>
    static readonly List<string> fades = new List<string>(), sounds = new List<string>(), animated = new List<string>();

    /// <summary>
    /// The templates and the scene list are built only on the first call, when Engine.scenes is
    /// empty, so a second call reuses them. The list order sets the build indexes: 0 is the menu, 1
    /// to 12 the levels, 13 the level choice and 14 the random puzzle.
    /// </summary>
    public static string Start()
    {
        if (Engine.scenes.Count == 0)
        {
            sceneOut = Template("SceneOut");
            sceneOut.gameObject.AddComponent<Image>().color = new Color(0, 0, 0, 0);
            sceneOut.gameObject.AddComponent<SceneOut>();
            cube = Template("cube");
            cube.gameObject.tag = "cube";
            cube.gameObject.AddComponent<BoxCollider>();
            fire = Template("Fire");
            fire.localScale = Vector3.zero;
            fire.gameObject.AddComponent<Rigidbody>();
            fire.gameObject.AddComponent<Fire>();
            Engine.scenes.Add(("menu", Menu));
            for (int i = 1; i <= 12; i++)
            {
                // A copy per pass is needed because the lambdas capture a variable and i is one
                // variable for the whole loop. Without the copy, every level scene would build
                // Puzzle(13), the value i holds after the loop.
                int level = i;
                Engine.scenes.Add(("level" + level, () => Puzzle(level)));
            }
            Engine.scenes.Add(("levels", Levels));
            Engine.scenes.Add(("random", () => Puzzle(0)));
        }
        // Cleared so frames run again after an earlier exit, since Frames stops as soon as quit is
        // set; 50 frames of 0.02 s are one second of play.
        Engine.quit = false;
        Engine.Load(0);
        Frames(50);
        return Screen();
    }

    // Runs a typed command, then a second of frames, and tells what the screen shows.
    public static string Command(string line)
    {
        string error = Act(line);
        if (error != null)
            return error;
        Frames(50);
        return Screen();
    }

    /// <summary>
    /// Every word after the first must parse as a float for tap, drag or wait, and n[0] holds the
    /// second word. "drag 100 200 300 400" presses at (100, 200) and moves to (300, 400) over 20
    /// frames; "wait 1" runs 1 / 0.02 = 50 frames. Success returns null, so Command goes on to run
    /// frames.
    /// </summary>
    public static string Act(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var n = new float[w.Length];
        bool numbers = w.Skip(1).Select((s, i) => float.TryParse(s, out n[i])).All(ok => ok);
        string word = w.FirstOrDefault();
        // Find takes the first active object of that name in parent-before-child order, so where
        // names repeat, such as back or sure, the earliest in the scene wins. A disabled button
        // still gets the press but no click.
        if (word == "click" && w.Length == 2 && GameObject.Find(w[1])?.GetComponent<Button>() is Button button)
        {
            Press(button.transform.position, button.transform.position);
            if (button.enabled)
                button.onClick();
        }
        else if (word == "tap" && w.Length == 3 && numbers)
            Press(new Vector3(n[0], n[1], 0), new Vector3(n[0], n[1], 0));
        else if (word == "drag" && w.Length == 5 && numbers)
            Press(new Vector3(n[0], n[1], 0), new Vector3(n[2], n[3], 0), 20);
        else if (word == "wait" && w.Length == 2 && numbers)
            Frames((int)(n[0] / Engine.step));
        else
            return "unknown command: " + line;
        return null;
    }

    // Presses button 0, moves it over some frames, and releases it.
    static void Press(Vector3 from, Vector3 to, int moves = 0)
    {
        // With no moves this is press, one frame, release, one frame; Engine.Frame clears the down
        // and up flags after each frame, so each is seen in exactly one frame. With 20 moves the
        // pointer reaches halfway at i = 10, for 22 frames in all.
        Input.Press(from);
        for (int i = 1; i <= moves; i++)
        {
            Frames(1);
            Input.Move(from + (to - from) * ((float)i / moves));
        }
        Frames(1);
        Input.Release();
        Frames(1);
    }

    /// <summary>
    /// Collecting before every frame, rather than only in Screen, keeps events from objects that a
    /// later frame destroys or a scene load replaces.
    /// </summary>
    public static void Frames(int count)
    {
        for (int i = 0; i < count && !Engine.quit; i++)
        {
            Collect();
            Engine.Frame();
        }
    }

    // What was heard and seen in passing: sounds, animations and fades.
    static void Collect()
    {
        foreach (GameObject g in Engine.Active())
        {
            // A fade is added only when it differs from the last one, so frames showing in, in,
            // out, out give "in out".
            string fade = g.GetComponent<SceneIn>() ? "in" : g.GetComponent<SceneOut>() ? "out" : null;
            if (fade != null && fades.LastOrDefault() != fade)
                fades.Add(fade);
            // Each played list is emptied once read, so every play is counted once; an animator
            // adds its object's name once per frame, however many plays it had.
            AudioSource audio = g.GetComponent<AudioSource>();
            sounds.AddRange(audio?.played.Select(c => c.name) ?? new string[0]);
            audio?.played.Clear();
            Animator animator = g.GetComponent<Animator>();
            if (animator?.played.Count > 0)
                animated.Add(g.name);
            animator?.played.Clear();
        }
    }

    /// <summary>
    /// Each line covers one kind of thing on the active objects, in parent-before-child order, and
    /// Line drops a line whose text is empty. The collected lists are cleared at the end, so each
    /// call tells only what happened since the last.
    /// </summary>
    public static string Screen()
    {
        Collect();
        List<GameObject> objects = Engine.Active().ToList();
        var lines = new List<string> { "scene: " + SceneManager.GetActiveScene().name };
        T[] All<T>() => objects.Select(g => g.GetComponent<T>()).Where(c => c != null).ToArray();
        void Line(string label, IEnumerable<string> items, string separator = " ")
        {
            string text = string.Join(separator, items);
            if (text != "")
                lines.Add(label + ": " + text);
        }
        Line("texts", All<Text>().Select(t => t.text), " | ");
        // A button shows only while enabled, followed by its Image's sprite name in brackets, as
        // in sound[soundOn].
        Line("buttons", All<Button>().Where(b => b.enabled).Select(b => b.name + (b.GetComponent<Image>()?.sprite is Sprite s ? "[" + s.name + "]" : "")));
        // Each active lock is named by its parent, so in the level choice this lists the level
        // buttons whose lock shows.
        Line("locked", objects.Where(g => g.name == "lock").Select(g => g.transform.parent.name));
        Line("strip", All<ControlChapter>().Select(c => c.transform.localPosition.x.ToString("0")));
        Line("cubes", objects.Where(g => g.tag == "cube").Select(g => g.transform.position + " at " + Point(g.transform.position)), ", ");
        foreach (Axis axis in new[] { Axis.X, Axis.Y, Axis.Z })
            Line("view " + axis, All<ControlImage>().Where(c => c.axis == axis)
                .Select((c, i) => (i % 4 == 0 && i > 0 ? " " : "") + (c.GetComponent<Image>().color.r == 0 ? "#" : ".")), "");
        Line("angles", All<ControlRotate>().Select(r => r.transform.localEulerAngles.ToString()));
        Line("sounds", sounds);
        Line("animated", animated);
        Line("music", All<ControlMusic>().Select(m => m.GetComponent<AudioSource>().volume.ToString("0.0")));
        Line("fires", All<Fire>().Select(f => $"{f.transform.localScale.x:0.0}/{f.transform.position.y:0.0}"));
        Line("fades", fades);
        fades.Clear();
        sounds.Clear();
        animated.Clear();
        return string.Join("\n", lines);
    }

    // Where a world point shows on the screen, to aim a tap at it.
    public static string Point(Vector3 world)
    {
        // With the stub's orthographic camera, moving 100 pixels across the screen moves the ray's
        // origin one world unit along the camera's right or up. So the dot product of d with each
        // such unit vector, times 100, is the offset in pixels: a point one unit right of the
        // centre gives 960 + 100 = 1060, and depth along the view drops out.
        Vector3 centre = Camera.main.ScreenPointToRay(new Vector3(960, 540, 0)).origin, d = world - centre;
        float Along(float x, float y)
        {
            Vector3 axis = Camera.main.ScreenPointToRay(new Vector3(x, y, 0)).origin - centre;
            return 100 * (d.x * axis.x + d.y * axis.y + d.z * axis.z);
        }
        return $"{960 + Along(1060, 540):0} {540 + Along(960, 640):0}";
    }

    /// <summary>
    /// Out of Engine.roots the object is never active, so it gets no Awake or Update, Find never
    /// returns it and a scene load does not kill it. Engine.Copy can still copy it with its
    /// components.
    /// </summary>
    static Transform Template(string name)
    {
        var g = new GameObject(name);
        Engine.roots.Remove(g.transform);
        return g.transform;
    }

    /// <summary>
    /// The constructor adds the object as a root, and setting parent moves it into that parent's
    /// children; with null it stays a root. The stub's parent keeps local values, so the position
    /// set after it is the offset from the parent.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    // A button with its script, wired as the scene would wire it.
    static T Button<T>(string name, Transform parent, float x, float y, Func<T, Action> onClick) where T : Component, new()
    {
        GameObject g = Make(name, parent, x, y);
        T script = g.AddComponent<T>();
        typeof(T).GetField("SceneOut")?.SetValue(script, sceneOut);
        g.AddComponent<Button>().onClick = onClick(script);
        return script;
    }

    // A hidden message that asks "sure" or "cancel".
    static void Message<T>(Transform canvas, string text, Func<T, Action> sure, Func<T, Action> cancel) where T : Component, new()
    {
        GameObject message = Make("message", canvas, 960, 540);
        // Hidden before its children are made, so nothing inside is active until a script shows
        // it. Sure and cancel each get their own script of type T, 100 pixels left and right of
        // centre and 100 below.
        message.SetActive(false);
        Label(text, message.transform);
        Button("sure", message.transform, -100, -100, sure);
        Button("cancel", message.transform, 100, -100, cancel);
    }

    static Text Label(string text, Transform parent)
    {
        Text label = Make("text", parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    // What every scene has: audio, the fade in and the canvas.
    static Transform Common()
    {
        ControlAudio audio = Make("audio").AddComponent<ControlAudio>();
        audio.gameObject.AddComponent<AudioSource>();
        // ControlAudio needs public fields with exactly these names, as GetField's result is used
        // unchecked. A played clip's name is what Screen lists under sounds.
        foreach (string clip in new[] { "win", "add", "minus", "click" })
            typeof(ControlAudio).GetField(clip).SetValue(audio, new AudioClip { name = clip });
        // The fade starts opaque black on a SceneIn object, which Collect records as the "in"
        // fade.
        GameObject fade = Make("SceneIn", Make("fade").transform);
        fade.AddComponent<Image>().color = new Color(0, 0, 0, 1);
        fade.AddComponent<SceneIn>();
        return Make("Canvas").transform;
    }

    static void Menu()
    {
        Transform canvas = Common();
        Message<ControlMenuButton>(canvas, "Exit the game?", b => b.OnClickSureExit, b => b.OnClickCancelExit);
        Button<ControlMenuButton>("start", canvas, 960, 600, b => b.OnClickStart);
        Button<ControlMenuButton>("random", canvas, 960, 480, b => b.OnClickRandom);
        Button<ControlMenuButton>("exit", canvas, 960, 360, b => b.OnClickExit);
        ControlMenuButton sound = Button<ControlMenuButton>("sound", canvas, 1800, 980, b => b.OnClickSound);
        sound.gameObject.AddComponent<Image>();
        sound.soundOn = new Sprite { name = "soundOn" };
        sound.soundOff = new Sprite { name = "soundOff" };
        Button<ControlMenu>("cover", canvas, 960, 540, m => m.OnClickStart).gameObject.AddComponent<Image>().color = new Color(0, 0, 0, 1);
        Make("music").AddComponent<AudioSource>().gameObject.AddComponent<ControlMusic>();
        CubeFire cubeFire = Make("CubeFire").AddComponent<CubeFire>();
        cubeFire.fire = fire;
        cubeFire.start = new Vector3(-4, -3, -1);
        cubeFire.end = new Vector3(4, -2, 1);
        cubeFire.speed = 20;
    }

    static void Levels()
    {
        Transform canvas = Common();
        ControlChapter chapters = Make("chapters", canvas).AddComponent<ControlChapter>();
        chapters.chapterNum = 2;
        chapters.chapterWidth = 1920;
        chapters.slipSpeed = 2;
        for (int i = 1; i <= 12; i++)
        {
            int n = (i - 1) % 10;
            // Ten buttons a page in two rows of five, with pages 1920 pixels apart. Level 1 sits
            // at (560, 640), level 5 at (1360, 640) and level 6 at (560, 440); level 11, n = 0 on
            // the second page, sits at (2480, 640).
            ControlLevel level = Button<ControlLevel>("" + i, chapters.transform, (i - 1) / 10 * 1920 + 560 + n % 5 * 200, 640 - n / 5 * 200, l => l.OnClickLevel);
            level.gameObject.AddComponent<LockManage>().levelNum = i;
            Label("" + i, level.transform);
            Make("lock", level.transform).AddComponent<Image>();
        }
        Button<ControlLevel>("back", canvas, 140, 960, l => l.OnClickBack);
    }

    // A puzzle level, or with level 0 the random puzzle.
    static void Puzzle(int level)
    {
        Transform scene = Make("SceneObject").transform;
        Control player = Make("player", scene).AddComponent<Control>();
        player.level = level;
        player.cube = cube;
        player.frame = Make("frame", scene).transform;
        // The walls: thin boxes on the grid's faces x, y and z = -0.5.
        for (int a = 0; a < 3; a++)
        {
            // a picks the face. For a = 0 the box is centred at x = -0.55 with size 0.1 by 4 by 4,
            // so it spans x from -0.6 to -0.5 and y and z from -0.5 to 3.5, covering cells 0 to 3
            // on each axis.
            GameObject wall = Make("wall", scene, a == 0 ? -0.55f : 1.5f, a == 1 ? -0.55f : 1.5f, a == 2 ? -0.55f : 1.5f);
            wall.tag = "wall";
            wall.AddComponent<BoxCollider>().size = new Vector3(a == 0 ? 0.1f : 4, a == 1 ? 0.1f : 4, a == 2 ? 0.1f : 4);
        }
        // The pivot sits at the grid's centre and carries ControlRotate. The camera hangs 10 units
        // back along the pivot's local z, so turning the pivot swings it around the grid; its tag
        // lets Camera.main, and so Point, find it.
        GameObject pivot = Make("pivot", scene, 1.5f, 1.5f, 1.5f);
        pivot.AddComponent<ControlRotate>();
        pivot.transform.localEulerAngles = new Vector3(30, 225, 0);
        GameObject camera = Make("Main Camera", pivot.transform, 0, 0, -10);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();

        Transform canvas = Common();
        GameObject score = Make("Score", canvas, 1780, 960);
        score.AddComponent<Animator>();
        player.Score = score.transform;
        Label("", score.transform).gameObject.AddComponent<ControlText>();
        GameObject win = Make("win", canvas, 960, 700);
        win.SetActive(false);
        Label("YOU WIN", win.transform);
        // Level 0, the random puzzle, wires next and back to the random variants, and only
        // numbered levels get replay.
        Button<ControlButton>("next", win.transform, 0, -100, b => level > 0 ? b.OnClickNext : (Action)b.OnClickRandomNext);
        Message<ControlButton>(canvas, "Back to the levels?", b => b.OnClickSureBack, b => b.OnClickCancelBack);
        // Add and minus share one spot, and minus starts hidden, so only add shows at first.
        Button<ControlButton>("add", canvas, 1780, 120, b => b.OnClickCreate);
        Button<ControlButton>("minus", canvas, 1780, 120, b => b.OnClickDestroy).gameObject.SetActive(false);
        // Setting the component's name renames the label's object from text to levelName.
        Label("", canvas).gameObject.AddComponent<ControlButton>().name = "levelName";
        Button<ControlButton>("undo", canvas, 1780, 280, b => b.OnClickCancel);
        Button<ControlButton>("back", canvas, 140, 960, b => level > 0 ? b.OnClickBack : (Action)b.OnClickRandomBack);
        if (level > 0)
            Button<ControlButton>("replay", canvas, 140, 800, b => b.OnClickReplay);
        GameObject guide = Make("guide", canvas, 960, 540);
        guide.AddComponent<RectTransform>();
        ControlGuide controlGuide = guide.AddComponent<ControlGuide>();
        Label("Tap a wall or a cube to place one, drag to turn", guide.transform);
        Make("know", guide.transform, 0, -440).AddComponent<Button>().onClick = controlGuide.OnClickKnow;
        // 48 images, 16 per axis, so each axis gets a 4 by 4 grid. For i = 21: axis = 21 / 16 = 1
        // (Y), n1 = 21 / 4 % 4 = 1 and n2 = 21 % 4 = 1.
        for (int i = 0; i < 48; i++)
        {
            ControlImage image = Make("view", canvas).AddComponent<ControlImage>();
            image.gameObject.AddComponent<Image>();
            image.axis = (Axis)(i / 16);
            image.n1 = i / 4 % 4;
            image.n2 = i % 4;
        }

        if (level > 0)
        {
            // Level n reads levels[n - 1] three characters at a time, each digit minus '0' giving
            // one coordinate, so "000100" places cubes at (0, 0, 0) and (1, 0, 0). Each copy keeps
            // the template's cube tag and BoxCollider.
            string cells = levels[level - 1];
            for (int i = 0; i < cells.Length; i += 3)
                Object.Instantiate(cube, new Vector3(cells[i] - '0', cells[i + 1] - '0', cells[i + 2] - '0'), new Quaternion());
        }
        else
        {
            RandomEdit random = Make("RandomEdit").AddComponent<RandomEdit>();
            random.minNum = 3;
            random.MaxNum = 8;
            random.cube = cube;
        }
    }
}

public static class Program
{
    /// <summary>
    /// Prints the menu's first report, then one report per input line. It stops at the end of
    /// input, or once a command has made the game quit, which is checked before each read.
    /// </summary>
    public static void Main()
    {
        Console.WriteLine(Game.Start());
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Console.WriteLine(Game.Command(line));
    }
}
