// The host plays the engine's part: it builds the scene that the editor would hold, then runs
// one frame for each line of standard input and prints what the player would see.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Game
{
    /// <summary>
    /// Every object built through Make, in creation order; Send and Step walk this list, and the
    /// tests find objects here by tag.
    /// </summary>
    public readonly List<GameObject> objects = new List<GameObject>();
    public readonly GameObject player, mainCamera, bullet;
    public readonly Text countText, winText, timeText;
    /// <summary>
    /// Collider pairs that overlapped in the last Step, each stored with the earlier collider in
    /// the active list first; Step compares against it so OnTriggerEnter is sent only on the frame
    /// an overlap begins.
    /// </summary>
    private HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

    public Game() {
        // The labels are created directly rather than through Make, so they are not in objects:
        // they get no messages and take no part in collisions.
        countText = new GameObject().AddComponent<Text>();
        winText = new GameObject().AddComponent<Text>();
        timeText = new GameObject().AddComponent<Text>();

        player = Make("Player", 0, 0);
        player.AddComponent<Rigidbody>();
        player.AddComponent<Renderer>();
        player.AddComponent<Collider>();
        PlayerController controller = player.AddComponent<PlayerController>();
        controller.thrust = 50;
        controller.horizontalSpeed = 5;
        controller.countText = countText;
        controller.winText = winText;
        controller.timeText = timeText;

        mainCamera = Make("MainCamera", 0, -2);
        mainCamera.AddComponent<CameraController>().player = player;

        // The bullet starts one unit ahead of the player, at z 1.
        bullet = Make("Untagged", 0, 1);
        bullet.AddComponent<Rigidbody>();
        bullet.AddComponent<Renderer>();
        bullet.AddComponent<Collider>().size = new Vector3(0.3f, 0.3f, 0.3f);
        BulletController shot = bullet.AddComponent<BulletController>();
        shot.player = player;
        shot.thrust = 1000;

        // Twelve pick-ups on a grid, none in line with the player's start.
        for (int i = 0; i < 12; i++) {
            // Integer division picks the row: for i = 5, x = (1 - 1.5) * 4 = -2 and z = (1 - 1) *
            // 6 = 0, so the columns lie at x -6, -2, 2, 6 and the rows at z -6, 0, 6.
            GameObject pickUp = Make("Pick Up", (i % 4 - 1.5f) * 4, (i / 4 - 1) * 6);
            pickUp.AddComponent<Rigidbody>();
            pickUp.AddComponent<Collider>();
            pickUp.AddComponent<Rotator>();
        }

        // Walls along the edges of the 20 x 20 field.
        foreach ((float x, float z) in new[] { (10f, 0f), (-10f, 0f), (0f, 10f), (0f, -10f) }) {
            // A wall is thin across its own axis and 20 long along the edge: (10, 0) gives size
            // (1, 2, 20), covering z from -10 to 10 at x 10.
            Make("Wall", x, z).AddComponent<Collider>().size = new Vector3(z == 0 ? 1 : 20, 2, x == 0 ? 1 : 20);
        }

        // Start goes out only after every object and controller field is set, so a Start handler
        // can already read the other objects.
        Send("Start");
    }

    private GameObject Make(string tag, float x, float z) {
        GameObject o = new GameObject { tag = tag };
        // Every object sits at height 0.5, so overlap tests in y always pass between objects that
        // keep that height.
        o.transform.position = new Vector3(x, 0.5f, z);
        objects.Add(o);
        return o;
    }

    // Inactive objects get no messages.
    private void Send(string message) {
        // The active list is copied before any message goes out, so an object that a handler
        // deactivates during this Send still gets the message.
        foreach (GameObject o in objects.Where(o => o.activeSelf).ToList()) {
            o.SendMessage(message);
        }
    }

    // Name=value sets an axis, Mouse0 presses the left button, any other item is a key pressed down.
    // A fast frame runs no physics step.
    public string Frame(string line, bool physics = true) {
        // Input is cleared first, so anything named in a line lasts for that frame only; an empty
        // line means no input at all.
        Input.axes.Clear();
        Input.keysDown.Clear();
        Input.mouse0Down = false;
        foreach (string item in line.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)) {
            string[] pair = item.Split('=');
            if (pair.Length == 2) {
                // "Mouse X=18" becomes the axis "Mouse X" with 18; a value that is not a number
                // makes float.Parse throw, which ends Main's loop.
                Input.axes[pair[0]] = float.Parse(pair[1]);
            } else if (item == "Mouse0") {
                Input.mouse0Down = true;
            } else if (Enum.TryParse(item, out KeyCode key)) {
                // Items that are neither an axis, Mouse0 nor a KeyCode name are ignored.
                Input.keysDown.Add(key);
            }
        }

        // The calls follow the engine's order: FixedUpdate and the physics step, then Update, then
        // LateUpdate; a fast frame skips the first two.
        if (physics) {
            Send("FixedUpdate");
            Step();
        }
        Send("Update");
        Send("LateUpdate");
        return $"player {player.transform.position} camera {mainCamera.transform.position} bullet {bullet.transform.position} "
            + $"{(bullet.GetComponent<Renderer>().enabled ? "shown" : "hidden")} cursor {(Cursor.visible ? "shown" : "hidden")} "
            + $"{Cursor.lockState} | {countText.text} | {timeText.text} | {winText.text}";
    }

    // Moves each body, then tells both sides of each pair of boxes that begin to overlap.
    private void Step() {
        List<GameObject> active = objects.Where(o => o.activeSelf).ToList();
        foreach (Rigidbody rb in active.Select(o => o.GetComponent<Rigidbody>()).Where(rb => rb != null)) {
            // Each body moves by velocity times 0.02, so (0, 0, 20) advances 0.4 a frame.
            rb.transform.position += rb.velocity * Time.deltaTime;
        }

        Collider[] colliders = active.Select(o => o.GetComponent<Collider>()).Where(c => c != null).ToArray();
        HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
        for (int i = 0; i < colliders.Length; i++) {
            for (int j = i + 1; j < colliders.Length; j++) {
                Collider a = colliders[i], b = colliders[j];
                Vector3 d = a.transform.position - b.transform.position;
                // Boxes overlap when, on every axis, the centre distance is less than half the two
                // sizes added; a player at z 9.5 and the wall at z 10 give 0.5 * 2 = 1 < 1 + 1, so
                // they overlap, while boxes only touching at a face do not.
                if (Math.Abs(d.x) * 2 < a.size.x + b.size.x && Math.Abs(d.y) * 2 < a.size.y + b.size.y
                    && Math.Abs(d.z) * 2 < a.size.z + b.size.z && now.Add((a, b)) && !touching.Contains((a, b))) {
                    Enter(a, b);
                    // The second message is checked again inside Enter, because the first handler
                    // may deactivate either object.
                    Enter(b, a);
                }
            }
        }
        // Pairs that stopped overlapping, or whose object went inactive, drop out here, so they
        // report again when they next meet.
        touching = now;
    }

    private static void Enter(Collider self, Collider other) {
        if (self.gameObject.activeSelf && other.gameObject.activeSelf) {
            self.gameObject.SendMessage("OnTriggerEnter", other);
        }
    }

    public static void Main() {
        Game game = new Game();
        string line;
        // One frame per line until standard input ends.
        while ((line = Console.ReadLine()) != null) {
            Console.WriteLine(game.Frame(line));
        }
    }
}
