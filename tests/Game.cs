using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests {

	/// <summary>
	/// A fresh scene of the example, driven by the example's own commands. The engine's state is
	/// global, so tests run one at a time.
	/// </summary>
	public class Game {

		/// <summary>
		/// Builds the scene; with play, presses play and waits for the intro to end.
		/// </summary>
		public Game(bool play = true) {
			Scene.Build();
			Host.Run(0.1f);
			if (play) {
				Do("press play", "wait 7");
			}
		}

		/// <summary>
		/// Runs the commands and returns what they printed and what the game logged meanwhile.
		/// </summary>
		public List<string> Do(params string[] commands) {
			int start = Host.LogLines.Count;
			List<string> printed = new List<string>();
			foreach (string command in commands) {
				string output = Commands.Run(command);
				if (output != null) {
					printed.Add(output);
				}
			}
			List<string> lines = Host.LogLines.Skip(start).Concat(printed).ToList();
			Assert.DoesNotContain(lines, line => line.StartsWith("Exception"));
			return lines;
		}

		public static GameObject Find(string name) {
			GameObject go = Scene.Find(name);
			Assert.True(go != null, "no object " + name);
			return go;
		}

		public static T Get<T>(string name) {
			return Find(name).GetComponent<T>();
		}

		public static GameState State {
			get { return GameManager.instance.gameState; }
		}

		/// <summary>
		/// Answers the parental gate's question, right or wrong.
		/// </summary>
		public List<string> AnswerGate(bool right) {
			Match sum = Regex.Match(CalviLioKit.UIController.instance.parentalGate.Question, @"(\d+) \+ (\d+)");
			int answer = int.Parse(sum.Groups[1].Value) + int.Parse(sum.Groups[2].Value);
			return Do("answer " + (right ? answer : answer + 1));
		}

		/// <summary>
		/// From room 3 outdoors to the inside of room 5: the free version's offer shows there.
		/// </summary>
		public List<string> GoInsideRoom5() {
			return Do("press right", "wait 1.2", "press right", "wait 1.2", "tap Outdoor5/DepthButton", "wait 2.5");
		}
	}
}
