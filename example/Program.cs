// The start: does the engine's part and no more. Loads the first scene, then reads commands, one a line,
// from the file named by the first argument or from standard input, and prints what each command answers.
// Frames run only on `wait`, `key`, `send`, `touch` and `state`.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main (string[] args)
	{
		Host.Start ();
		TextReader input = args.Length > 0 ? new StreamReader (args [0]) : Console.In;
		string line;
		while (!Engine.quit && (line = input.ReadLine ()) != null) {
			string result = Host.Execute (line);
			if (!string.IsNullOrEmpty (result))
				Console.WriteLine (result);
		}
		return 0;
	}
}
