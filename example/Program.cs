// Starts the game at the logo and reads commands from standard input, one a line (see README).
using System;
using System.IO;

public static class program {
    public static void Main(string[] args) {
        int seed = 0;
        string prefs = Path.Combine(Path.GetTempPath(), "blockpuzzle-prefs.txt");
        for (int i = 0; i + 1 < args.Length; i += 2) {
            if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
            if (args[i] == "--prefs") prefs = args[i + 1];
        }
        host.launch(seed, prefs);
        string line;
        while ((line = Console.ReadLine()) != null) {
            Console.WriteLine("> " + line);
            if (!host.command(line)) break;
        }
    }
}
