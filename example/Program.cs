/*
 * Loads scene 0, runs the two frames that build and then start it, and runs typed commands until
 * the game quits or input ends.
 */
using System;
using UnityEngine;

namespace Example
{
	public static class Program
	{
		public static void Main()
		{
			Session.Start();
			Host.Frame(Session.FrameLength);
			Host.Frame(Session.FrameLength);
			string line;
			while (!Host.quit && (line = Console.ReadLine()) != null) Console.Write(Session.Run(line));
		}
	}
}
