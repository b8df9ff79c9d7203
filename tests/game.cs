// The tests' one helper: boots the example's game at a scene and plays it through the host's commands.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class game {
    public static StringWriter log;

    // A new launch from the logo with fresh prefs (set before the title), then the wanted scene.
    public static GameObject boot(int scene, params (string key, int value)[] prefs) {
        log = new StringWriter();
        engine.output = log;
        // GetTempFileName creates the file. Deleting it leaves a unique, unused path, so the
        // launch finds no saved prefs.
        string file = Path.GetTempFileName();
        File.Delete(file);
        host.launch(1, file);
        foreach (var p in prefs) PlayerPrefs.SetInt(p.key, p.value);
        // The logo moves to the title after 1.5 s, so waiting 2 s lands on the title.
        if (scene > 0) host.wait(2);
        if (scene > 1) {
            UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
            host.wait(0.1f);
        }
        return GameObject.Find("gameField");
    }

    public static void run(params string[] commands) {
        foreach (string c in commands) host.command(c);
    }

    /// <summary>
    /// Splitting gives one more piece than there are matches: two matches give three pieces.
    /// </summary>
    public static int count(string text) => log.ToString().Split(text).Length - 1;

    public static string text(string path) => GameObject.Find(path).GetComponent<Text>().text;

    public static int cell(int x, int y) => GameObject.Find("gameField").GetComponent<fieldData>().getFieldData(x, y);

    // Rows from the top (row 7) down: '.' empty, a digit a block, '#' the tutorial's blocked -2.
    public static void board(params string[] rows) {
        fieldData field = GameObject.Find("gameField").GetComponent<fieldData>();
        for (int y = 0; y < 8; y++) {
            for (int x = 0; x < 8; x++) {
                char c = rows[7 - y][x];
                field.setFieldData(x, y, c == '.' ? 0 : c == '#' ? -2 : c - '0');
            }
        }
    }

    /// <summary>
    /// Star rx sits on the grid line between cells 2rx and 2rx + 1. Half a cell is 46 px across and
    /// 45.4 up, so (1, 1) taps (448, 869).
    /// </summary>
    public static void tapStar(int rx, int ry) => host.command($"tap {540 + (4 * rx - 6) * 46} {960 + (4 * ry - 6) * 45.4f:0}");

    // The block in a slot (not its preview copy), or null.
    public static GameObject slot(int index) {
        return engine.all.FirstOrDefault(g => g.name.StartsWith("newBlock" + index) && g.layer == 8 && g.activeInHierarchy
            && g.transform.GetChild(0).GetComponent<SpriteRenderer>().material == null);
    }

    /// <summary>
    /// Skips "newBlock" and the one slot digit, so "newBlock12" is slot 1, type 2.
    /// </summary>
    public static int slotType(int index) => int.Parse(slot(index).name.Substring(9));

    // Drags a slot's block so that cell (1, 1) of its shape lands on (bx, by), as the README tells.
    public static void place(int index, int bx, int by) {
        int type = slotType(index);
        bool turned = index >= 3;
        Vector2 shift = scenes.shift(type);
        if (turned && (type == 5 || type == 6)) shift.y = -shift.y;
        // The drop point sits lift px below the target, or above it for the turned slots 3 to 5.
        float lift = 50 + 45.4f * new[] { 1, 2, 2, 1, 2, 2, 2, 5, 3, 3 }[type];
        Vector3 from = Camera.main.WorldToScreenPoint(slot(index).transform.position);
        // Cells are 92 by 90.8 px from (172, 596.8). For example, bx = 0 with no shift gives x =
        // 218.
        float x = 540 + (bx + 0.5f + shift.x) * 92 - 368, y = 960 + (by + 0.5f + shift.y) * 90.8f - 363.2f + (turned ? lift : -lift);
        host.command($"drag {from.x:0} {from.y:0} {x:0} {y:0}");
    }
}
