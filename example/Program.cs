using System;
using UnityEngine;

namespace Example {

	/// <summary>
	/// The start: plays the engine's part. It builds the scene, activates it, then reads one command
	/// a line from standard input and runs frames between them.
	/// </summary>
	public static class Program {

		public static void Main(string[] args) {
			Scene.Build();
			Host.Run(0.1f);
			string line;
			while ((line = Console.ReadLine()) != null) {
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#")) {
					continue;
				}
				Console.WriteLine("> " + line);
				string output = Commands.Run(line);
				if (!string.IsNullOrEmpty(output)) {
					Console.WriteLine(output);
				}
			}
		}
	}
}
