/*
 * Reads commands from standard input, one per line, and carries each out on the current level
 * until input ends or the game quits. Frames go through Engine.RunFrame, with AfterPhysics as the
 * contact part of the physics step. After each frame, touch or button press, Settle either ends
 * the run or rebuilds the level for a requested scene.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Does the host's part: loads the level, runs its frames, gives the floor's contacts and takes a
/// player's input and contacts as typed commands, one a line.
/// </summary>
public class Host
{
    public Level level;
    public int scene = 1;
    public bool running = true;
    private readonly TextWriter output;
    private bool onFloor;

    public Host(TextWriter output)
    {
        this.output = output;
        // Clears a quit left in the static flag by an earlier host in the same process, so the
        // first Settle does not end this one at once.
        Application.isQuitting = false;
        Load(scene);
    }

    static void Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Host host = new Host(Console.Out);
        string line;
        while (host.running && (line = Console.ReadLine()) != null)
        {
            host.Do(line);
        }
    }

    /// <summary>
    /// Carries out one command line.
    /// </summary>
    public void Do(string line)
    {
        // A run of spaces counts as one and a blank line does nothing. For example, "move  1 0"
        // gives the words move, 1 and 0.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        try
        {
            switch (words[0])
            {
                // Scripts read the held Vector2 only while the action is enabled, and it stays
                // held until the next move command.
                case "move": level.move.Hold(new Vector2(Number(words[1]), Number(words[2]))); break;
                // Perform records the current frame number, so triggered is true during the next
                // frame's Update and false once that frame ends. A jump is therefore seen only
                // with a tick after it.
                case "jump": level.jump.Perform(); break;
                case "lock": level.camLock.Hold(Number(words[1])); break;
                case "mode": level.camMode.Perform(); break;
                case "orbit":
                    Vector2 stick = new Vector2(Number(words[1]), Number(words[2]));
                    level.camMovement.Hold(stick);
                    // Any nonzero stick turns camera movement on: orbit 0.5 0 holds 1, and orbit 0
                    // 0 holds 0.
                    level.enableMovement.Hold(stick.x == 0 && stick.y == 0 ? 0f : 1f);
                    break;
                // Tick sets the wheel back to 0 after each frame, so a scroll lasts one frame.
                case "scroll": Input.SetAxis("Mouse ScrollWheel", Number(words[1])); break;
                case "enter": Touch("OnTriggerEnter", words[1]); break;
                case "exit": Touch("OnTriggerExit", words[1]); break;
                // The tag comes first, then the frame count, as in stay MoveLeft 10.
                case "stay": Tick(int.Parse(words[2]), words[1]); break;
                case "tick": Tick(int.Parse(words[1]), null); break;
                case "click": Click(words[1]); break;
                case "show": Show(); break;
                default: output.WriteLine("unknown command: " + words[0]); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            output.WriteLine("missing or bad word: " + line);
        }
    }

    /// <summary>
    /// Runs n frames; with a plate's tag, the ball stands on that plate in each.
    /// </summary>
    private void Tick(int n, string plateTag)
    {
        for (int i = 0; i < n && running; i++)
        {
            // The engine calls AfterPhysics only while Time.timeScale is above 0. While paused,
            // the ball is neither held on the floor nor sent plate contacts.
            Engine.RunFrame(() => AfterPhysics(plateTag));
            Input.SetAxis("Mouse ScrollWheel", 0);
            // Settling each frame means a requested scene is loaded before the next frame, which
            // then runs on the new level.
            Settle();
        }
    }

    /// <summary>
    /// The floor's part of physics, and the plate the ball stands on.
    /// </summary>
    private void AfterPhysics(string plateTag)
    {
        Transform ball = level.ball.transform;
        Vector3 floor = level.floor.transform.position;
        // With the floor at y 0 the top is 0.5. A ball at x 3, y 0.2 is lifted to 0.5 and its
        // vertical velocity is zeroed. A ball at x 10.5 is outside the square and keeps falling.
        float top = floor.y + 0.5f;
        bool over = Math.Abs(ball.position.x - floor.x) <= Level.floorSize && Math.Abs(ball.position.z - floor.z) <= Level.floorSize;
        if (over && ball.position.y <= top)
        {
            ball.position.y = top;
            level.body.velocity.y = 0;
            // OnTriggerEnter is sent only on the frame the ball lands, since onFloor holds whether
            // it was down in the frame before.
            if (!onFloor)
            {
                level.ball.SendMessage("OnTriggerEnter", level.floor.GetComponent<Collider>());
            }
            onFloor = true;
        }
        else
        {
            onFloor = false;
        }
        // Any tag works here, not only a plate's. The first active object with that tag is used,
        // and nothing is sent when there is none.
        GameObject plate = plateTag == null ? null : GameObject.FindWithTag(plateTag);
        if (plate)
        {
            level.ball.SendMessage("OnTriggerStay", plate.GetComponent<Collider>());
        }
    }

    /// <summary>
    /// The ball touches or leaves the level's object with that tag.
    /// </summary>
    private void Touch(string message, string tag)
    {
        GameObject thing = GameObject.FindWithTag(tag);
        if (!thing)
        {
            output.WriteLine("nothing tagged " + tag);
            return;
        }
        // Sent at once, outside any frame, to every script on the ball that has the method.
        level.ball.SendMessage(message, thing.GetComponent<Collider>());
        Settle();
    }

    /// <summary>
    /// A menu button: GameManager's public method of that name.
    /// </summary>
    private void Click(string name)
    {
        // Only a public instance method with no parameters counts, and the name must match its
        // case exactly.
        MethodInfo button = typeof(GameManager).GetMethod(name, BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes);
        if (button == null)
        {
            output.WriteLine("no button " + name);
            return;
        }
        button.Invoke(level.gameManager, null);
        Settle();
    }

    /// <summary>
    /// Ends the game when it quits, and loads the scene that it asked for.
    /// </summary>
    private void Settle()
    {
        // Quitting is checked first, so when both are asked for in one step the scene is not
        // loaded.
        if (Application.isQuitting)
        {
            running = false;
            output.WriteLine("quit");
        }
        else if (SceneManager.requested >= 0)
        {
            Load(SceneManager.requested);
            output.WriteLine("scene " + scene + " loaded");
        }
    }

    /// <summary>
    /// Every scene index gets the same level; the game's static state carries over.
    /// </summary>
    private void Load(int index)
    {
        // Clearing must come first because each GameObject built by Level joins Engine.scene.
        // Otherwise the old objects would stay and still be found by tag and name.
        Engine.Clear();
        SceneManager.requested = -1;
        scene = index;
        onFloor = false;
        // The new scripts get Awake, OnEnable and Start only when the next frame runs.
        level = new Level();
    }

    private void Show()
    {
        Color ballColour = level.ball.GetComponent<Renderer>().material.color;
        output.WriteLine($"scene {scene}, time scale {Time.timeScale}");
        output.WriteLine($"ball {V(level.ball.transform.position)}, velocity {V(level.body.velocity)}, colour {C(ballColour)}");
        output.WriteLine($"crystals {level.counter.text}, hearts {(level.heart.sprite ? level.heart.sprite.name : "none")}");
        output.WriteLine(level.menu.activeSelf ? $"menu shown: {level.menuText.text} / {level.buttonText.text}" : "menu hidden");
        // This is the quaternion's z part, not an angle: 0.707 for the door's starting turn.
        output.WriteLine($"door rotation z {level.door.rotation.z:F3}");
        output.WriteLine($"platform {V(level.platform.position)}, plates "
            + string.Join(", ", level.plates.Select(p => $"{p.tag} {p.transform.position.y:F3} {C(p.GetComponent<Renderer>().material.color)}")));
        output.WriteLine($"camera {V(level.view.position)}");
        output.WriteLine($"cannonball {Where("cannonball")}, bullet {Where("bullet")}");
        output.WriteLine($"spikes y {level.spikes.position.y:F2}, copter {V(level.copter.position)}");
        output.WriteLine("sounds played: " + string.Join(" ", level.sounds.Where(s => s.source.isPlaying).Select(s => s.name)));
    }

    private static string Where(string name)
    {
        GameObject thing = GameObject.Find(name);
        return thing ? V(thing.transform.position) : "none";
    }

    private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    private static string V(Vector3 v) => FormattableString.Invariant($"({v.x:F2}, {v.y:F2}, {v.z:F2})");

    private static string C(Color c) => FormattableString.Invariant($"({c.r:F2}, {c.g:F2}, {c.b:F2})");
}
