// Starts the game on the engine stand-in and reads one typed command a line (see Host).
using System;
using UnityEngine;

public static class Program {
	public static int Main (string[] args) {
		Host.Boot();
		string line;
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null) {
			try { Console.Write(Host.Execute(line)); }
			catch (Exception e) { Console.WriteLine("error: " + e.Message); }
		}
		if (!Engine.quitRequested) Host.Quit();
		return 0;
	}
}
