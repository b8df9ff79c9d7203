// The example host: plays the engine's part for the game's scripts. It launches the game at the
// logo, turns commands into frames of touches, keys and clicks, and prints the screen as text.
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class host {
    public static void launch(int seed, string prefsFile) {
        engine.reset(prefsFile, seed);
        scenes.register();
        engine.load(0);
    }

    // Runs one command; false once the game has quit.
    public static bool command(string line) {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A blank line runs no frame. Once the game has quit, every command is ignored, and the
        // false result tells the reading loop to stop.
        if (w.Length == 0 || engine.quit) return !engine.quit;
        switch (w[0]) {
            case "tap":
                // A tap takes two frames: Began at the point, then Ended at the same point.
                touch(TouchPhase.Began, point(w, 1));
                touch(TouchPhase.Ended, point(w, 1));
                break;
            case "drag":
                Vector2 from = point(w, 1), to = point(w, 3);
                touch(TouchPhase.Began, from);
                // A drag takes six frames: Began, four Moved touches at quarters of the way with
                // the last on the end point, then Ended. A drag from (0,0) to (4,8) moves through
                // (1,2), (2,4), (3,6) and (4,8).
                for (int k = 1; k <= 4; k++) touch(TouchPhase.Moved, new Vector2(from.x + (to.x - from.x) * k / 4, from.y + (to.y - from.y) * k / 4));
                touch(TouchPhase.Ended, to);
                break;
            case "key":
                // The key lasts one frame. Enum.Parse throws on a name that KeyCode lacks.
                Input.keys.Add(Enum.Parse<KeyCode>(w[1]));
                engine.frame();
                break;
            case "click":
                click(w[1]);
                break;
            case "wait":
                wait(float.Parse(w[1]));
                break;
            case "net":
                // Any word other than "on" takes the network down.
                engine.online = w[1] == "on";
                break;
            case "show":
                engine.output.Write(show());
                break;
            default:
                Debug.Log("unknown command: " + line);
                break;
        }
        return !engine.quit;
    }

    /// <summary>
    /// Reads the numbers at w[at] and w[at+1]; a missing or non-numeric word throws.
    /// </summary>
    static Vector2 point(string[] w, int at) => new Vector2(float.Parse(w[at]), float.Parse(w[at + 1]));

    /// <summary>
    /// Each call runs exactly one frame holding this single touch, and the engine clears the touch
    /// list at that frame's end. beforeUpdate runs between Start and Update.
    /// </summary>
    static void touch(TouchPhase phase, Vector2 at, Action beforeUpdate = null) {
        if (engine.quit) return;
        Input.touches.Add(new Touch { phase = phase, position = at, fingerId = 0 });
        engine.frame(beforeUpdate);
    }

    public static void wait(float seconds) {
        // The frame count is the duration divided by frameTime, rounded to even on a half. So 0.5
        // s gives 25 frames and 0.01 s gives 0.5, which rounds to none. The loop stops early if
        // the game quits.
        for (int i = (int)Math.Round(seconds / engine.frameTime); i > 0 && !engine.quit; i--) engine.frame();
    }

    // A touch on the button; its onClick runs in the touch's ended frame, before the scripts' Update.
    static void click(string name) {
        Button b = GameObject.Find(name)?.GetComponent<Button>();
        if (b == null) {
            Debug.Log("no button " + name);
            return;
        }
        // The touch goes to the button's screen point, so the scripts see it land over the button.
        Vector2 at = Camera.main.WorldToScreenPoint(b.transform.position);
        touch(TouchPhase.Began, at);
        touch(TouchPhase.Ended, at, b.onClick.Invoke);
    }

    /// <summary>
    /// Joins names from the root down with '/', such as gameCanvas/scoreNumber.
    /// </summary>
    public static string path(Transform t) => t.parent == null ? t.name : path(t.parent) + "/" + t.name;

    /// <summary>
    /// An empty cell prints '.' and the grey sprite prints 'x'. Any other sprite prints the last
    /// character of its name, so block_03 prints '3'.
    /// </summary>
    static char cell(Sprite s) {
        if (s == null) return '.';
        return s.name == "block_over" ? 'x' : s.name[s.name.Length - 1];
    }

    public static string show() {
        StringBuilder o = new StringBuilder("scene " + engine.scene + "\n");
        GameObject[] live = engine.all.Where(g => g.activeInHierarchy).ToArray();
        if (GameObject.Find("fieldRow0") != null) {
            // Row 7 prints first, so the board's top row is on top.
            for (int y = 7; y >= 0; y--) {
                Transform row = GameObject.Find("fieldRow" + y).transform;
                o.Append(y + " " + string.Concat(Enumerable.Range(0, 8).Select(x => cell(row.Find("fieldCell" + x).GetComponent<SpriteRenderer>().sprite))) + "\n");
            }
            o.Append("stars:");
            for (int ry = 0; ry < 4; ry++) {
                for (int rx = 0; rx < 4; rx++) {
                    // A star is listed as column,row only while its object can be found by that
                    // path.
                    if (GameObject.Find("RTDotRow" + ry + "/rotateButton" + rx) != null) o.Append(" " + rx + "," + ry);
                }
            }
            o.Append("\nslots:");
            // Lists root pieces on layer 8 in name order. name[8] is the character right after
            // "newBlock", and the rest of the name is printed after the colon.
            foreach (GameObject b in live.Where(g => g.name.StartsWith("newBlock") && g.layer == 8 && g.transform.parent == null).OrderBy(g => g.name)) {
                SpriteRenderer first = b.transform.GetChild(0).GetComponent<SpriteRenderer>();
                // Pieces whose first cell has a material set are left out of the list.
                if (first.material != null) continue;
                o.Append(" " + b.name[8] + ":" + b.name.Substring(9) + (first.sprite?.name == "block_over" ? " grey" : ""));
            }
            o.Append("\n");
            foreach (GameObject h in live.Where(g => g.name.StartsWith("newBlock9") && g.layer == 0)) {
                o.Append("hint: type " + h.name.Substring(9) + " at");
                for (int i = 0; i < h.transform.childCount; i++) {
                    Vector3 p = h.transform.GetChild(i).position;
                    // Inverts the board layout x = ((2c+1)-8)*cellX. A child at x = -3.22 gives
                    // -3.22/0.92 + 3.5 = 0, the first column; y works the same way with cellY.
                    o.Append(" " + (int)Math.Round(p.x / (2 * scenes.cellX) + 3.5) + "," + (int)Math.Round(p.y / (2 * scenes.cellY) + 3.5));
                }
                o.Append("\n");
            }
        }
        // Prints every active Text as path=text, then every active SpriteMask's size to two
        // decimal places.
        foreach (GameObject g in live.Where(g => g.GetComponent<Text>() != null)) o.Append(path(g.transform) + "=" + g.GetComponent<Text>().text + "\n");
        foreach (GameObject g in live.Where(g => g.GetComponent<SpriteMask>() != null)) {
            Vector2 size = g.GetComponent<SpriteMask>().size;
            o.Append(path(g.transform) + " size " + size.x.ToString("0.00") + "x" + size.y.ToString("0.00") + "\n");
        }
        o.Append("popups:");
        // Popups are the active children of any object whose name ends in Canvas, where the child
        // is named ...Popup or popupMask. A z rotation that is not a whole number of turns is
        // printed in degrees.
        foreach (GameObject p in live.Where(g => g.transform.parent != null && g.transform.parent.name.EndsWith("Canvas") && (g.name.EndsWith("Popup") || g.name == "popupMask"))) {
            float turn = p.transform.rotation.eulerAngles.z;
            o.Append(" " + p.name + (Math.Round(turn) % 360 == 0 ? "" : " (turned " + Math.Round(turn) + ")"));
        }
        return o.Append("\n").ToString();
    }
}
