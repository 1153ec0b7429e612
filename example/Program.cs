/*
 * Starts the game: builds the arena, then reads lines "FRAMES [NAME[=VALUE] ...]" from standard
 * input, holds those inputs for that many frames at 60 frames a second and prints the status.
 */
using System;
using System.Linq;

Arena arena = new Arena ();
string line;
while ((line = Console.ReadLine ()) != null) {
	string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
	int frames;
	try {
		if (words.Length == 0 || !int.TryParse (words [0], out frames) || frames < 0)
			throw new FormatException ();
		arena.Run (frames, words.Skip (1).ToArray ());
	} catch (FormatException) {
		Console.WriteLine ("can't read \"" + line + "\": skipped");
		continue;
	}
	Console.WriteLine ("> " + line);
	Console.Write (arena.Status ());
}
