// The tests' one helper: boots the example's game at a scene and plays commands through the host.
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class game {
    public static StringWriter log;

    // A new launch from the logo with fresh prefs; prefs are set before it, then the wanted scene is loaded.
    public static GameObject boot(int scene, params (string key, int value)[] prefs) {
        log = new StringWriter();
        engine.output = log;
        string file = Path.GetTempFileName();
        File.Delete(file);
        host.launch(1, file);
        foreach (var p in prefs) PlayerPrefs.SetInt(p.key, p.value);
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
}
