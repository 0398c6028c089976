// The example: does the Unity engine's part. It builds the game's scenes in code, runs frames,
// takes typed commands and prints what the screen shows.
using System;
using System.Globalization;
using UnityEngine;

public static class Host {
    /// <summary>
    /// Set by every Load; Show prints it as the heading and the tests compare it after a scene
    /// change.
    /// </summary>
    public static string scene;

    public static void Main() {
        // Invariant culture makes Show's numbers and Vector3.ToString print a dot as the decimal
        // mark on every machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Load("MainMenu");
        Show();
        string line;
        // Stops at the end of input or once a frame has set Engine.quit; the screen is printed
        // again after every line, even a rejected one.
        while (!Engine.quit && (line = Console.ReadLine()) != null) {
            try {
                Command(line);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) {
                // A missing argument indexes past the array, an unknown phase, key or object gives
                // ArgumentException, and a bad number or command gives FormatException; any other
                // exception leaves Main.
                Console.WriteLine("? touch X Y Began|Moved|Stationary|Ended [FRAMES] | key Escape | wait SECONDS | trigger OBJECT COLLIDER Enter|Stay|Exit");
            }
            Show();
        }
    }

    public static void Command(string line) {
        // Empty entries are dropped so repeated spaces don't shift the arguments; an empty line
        // leaves no words, matches no case and ends in the usage line.
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (a.Length > 0 ? a[0] : "") {
            case "touch":
                Touch t = new Touch { position = new Vector2(float.Parse(a[1], CultureInfo.InvariantCulture), float.Parse(a[2], CultureInfo.InvariantCulture)), phase = Enum.Parse<TouchPhase>(a[3]) };
                // The same touch is set again before each frame because Engine.Frame clears
                // Input.touches after it; a count of zero or less runs no frame, and a scene
                // loaded along the way keeps getting the touch.
                for (int i = a.Length > 4 ? int.Parse(a[4]) : 1; i > 0 && !Engine.quit; i--) {
                    Input.touches = new[] { t };
                    Step();
                }
                break;
            case "key":
                Input.keys.Add(Enum.Parse<KeyCode>(a[1]));
                Step();
                break;
            case "wait":
                // Seconds become whole frames at the fixed step: wait 4.8 gives 4.8 / (1/30) = 144
                // frames, wait 0.3 gives 9.
                for (int i = (int)Math.Round(float.Parse(a[1], CultureInfo.InvariantCulture) / Time.deltaTime); i > 0 && !Engine.quit; i--) {
                    Step();
                }
                break;
            case "trigger":
                GameObject o = GameObject.Find(a[1]), c = GameObject.Find(a[2]);
                // Both objects must exist, the second must carry a Collider and the phase must be
                // Enter, Stay or Exit; anything else is reported as bad input.
                if (o == null || c == null || c.GetComponent<Collider>() == null || Array.IndexOf(new[] { "Enter", "Stay", "Exit" }, a[3]) < 0) {
                    throw new ArgumentException();
                }
                o.SendMessage("OnTrigger" + a[3], c.GetComponent<Collider>());
                Step();
                break;
            default:
                throw new FormatException();
        }
    }

    // One frame; what it reported is printed, and a scene that it loads is built and started.
    public static void Step() {
        Engine.Frame();
        // Events are printed and cleared before any load, so a new scene starts with an empty
        // list; a frame that both quits and asks for a scene only prints quit.
        foreach (string e in Engine.events) {
            Console.WriteLine(e);
        }
        Engine.events.Clear();
        if (Engine.quit) {
            Console.WriteLine("quit");
        }
        else if (Engine.levelToLoad != null) {
            // Load ends with its own Step, so a scene that asks for another in its first frame is
            // loaded through nested calls.
            Load(Engine.levelToLoad);
        }
    }

    public static void Load(string name) {
        // Dropping every object ends the old scene; clearing the request keeps the next Step from
        // loading the same scene again.
        Engine.objects.Clear();
        Engine.levelToLoad = null;
        scene = name;
        Console.WriteLine("scene " + name);
        if (name == "MainMenu") {
            MenuScript m = Make<MenuScript>("MenuScript");
            m.mute = Text("mute", "Mute", 0.05f, 0.95f);
            m.left = Text("left", "<", 0.38f, 0.6f);
            m.level = Text("level", "Level 1", 0.45f, 0.6f);
            m.right = Text("right", ">", 0.6f, 0.6f);
            m.play = Text("play", "Play", 0.46f, 0.4f);
        }
        else if (name == "LoadingScene") {
            LoadingScript l = Make<LoadingScript>("LoadingScript");
            l.bg = Make<GUITexture>("bg");
            l.bg.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
        }
        else {
            // Any other name is taken as a level: the first five characters are dropped unchecked,
            // so Level10 gives 10.
            Level(int.Parse(name.Substring("Level".Length)));
        }
        // This first frame starts every script and runs its first Update before anything is shown.
        Step();
    }

    static void Level(int number) {
        // Objects enter Engine.objects in the order they are made here, and Frame runs their Start
        // and Update in that order.
        ParkingPlaceHandler p = Make<ParkingPlaceHandler>("ParkingPlace");
        p.frontCol1 = Marker("FrontMarker1", true);
        p.frontCol2 = Marker("FrontMarker2", true);
        p.backCol1 = Marker("BackMarker1", false);
        p.backCol2 = Marker("BackMarker2", false);
        GameObject car = new GameObject("genericCar");
        // Each sensor is its own object holding only a Collider, found by name in trigger
        // commands; none of them follows the car's transform.
        foreach (string sensor in new[] { "FrontCollider", "BackCollider", "BodyCollider", "Obstacle" }) {
            Make<Collider>(sensor);
        }
        CarCrashHandler body = Make<CarCrashHandler>("carBody");
        body.gameObject.AddComponent<AudioSource>();
        body.crash = new AudioClip { name = "crash" };
        // The camera holds the only AudioListener, and the stub's PlayOneShot reports a sound only
        // while an enabled listener exists.
        GameObject cam = Make<AudioListener>("Camera").gameObject;
        Controller c = Make<Controller>("Controller");
        c.AccController = Make<GUITexture>("AccController");
        c.WheelController = Make<GUITexture>("WheelController");
        c.CameraController = Make<GUITexture>("CameraController");
        c.cam = cam;
        MoveController f = Make<MoveController>("follower");
        f.controller = c.gameObject;
        f.genericCar = car;
        f.maxSpeed = 10;
        f.maxRotate = 90;
        GameEngine g = Make<GameEngine>("GameEngine");
        g.msgText = Text("msgText", "", 0.4f, 0.6f);
        g.timeText = Text("timeText", "", 0.05f, 0.95f);
        g.taskText = Text("taskText", "", 0.3f, 0.95f);
        g.taskMessage = "Park the car in the marked place";
        g.time = 60;
        g.levelNumber = number;
        g.cam = cam;
        g.controller = c.gameObject;
        g.parkingPlace = p.gameObject;
        g.carBody = body.gameObject;
    }

    /// <summary>
    /// For GUI elements x and y are screen fractions, since Origin multiplies them by the screen
    /// size: 0.05, 0.95 at 1280x720 puts the origin at 64, 684.
    /// </summary>
    static T Make<T>(string name, float x = 0, float y = 0) where T : Component, new() {
        GameObject o = new GameObject(name);
        o.transform.localPosition = new Vector3(x, y, 0);
        return o.AddComponent<T>();
    }

    static GUIText Text(string name, string text, float x, float y) {
        GUIText t = Make<GUIText>(name, x, y);
        t.text = text;
        return t;
    }

    static GameObject Marker(string name, bool isFront) {
        ParkingCollider m = Make<ParkingCollider>(name);
        m.isFront = isFront;
        return m.gameObject;
    }

    public static void Show() {
        Console.WriteLine("[" + scene + "]");
        foreach (GameObject o in Engine.objects) {
            GUIElement e = o.GetComponent<GUIElement>();
            if (e == null) {
                continue;
            }
            Rect r = e.GetScreenRect();
            string s = string.Format("  {0} at {1:0.#},{2:0.#} size {3:0.#}x{4:0.#}", o.name, r.x, r.y, r.width, r.height);
            if (e is GUIText t) {
                // Colours are compared exactly, so any colour other than pure red or pure green
                // prints as white.
                s += string.Format(" \"{0}\" {1}", t.text, t.color.Equals(Color.red) ? "red" : t.color.Equals(Color.green) ? "green" : "white");
            }
            Console.WriteLine(s);
        }
        GameObject controller = GameObject.Find("Controller");
        if (controller == null) {
            return;
        }
        Controller c = controller.GetComponent<Controller>();
        Console.WriteLine("  controller speed {0:F2} rotation {1:F2}", c.currentSpeed, c.currentRotation);
        foreach (string name in new[] { "genericCar", "follower", "Camera" }) {
            Transform t = GameObject.Find(name).transform;
            Console.WriteLine("  {0} at {1} heading {2:F1}", name, t.localPosition, t.localRotation.eulerAngles.y);
        }
    }
}
