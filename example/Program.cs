using System;

/// <summary>
/// The start: plays the engine's part for the game's scripts. It builds the scene, then reads
/// commands from standard input, one a line, and prints what the screen shows after each.
/// </summary>
public static class Program {
	public static void Main() {
		Scene scene = new Scene();
		Console.WriteLine(scene.Show());
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
			Console.WriteLine("> " + line);
			try {
				Console.WriteLine(scene.Do(line));
			} catch (Exception e) {
				Console.WriteLine("error: " + e.Message);
			}
		}
	}
}
