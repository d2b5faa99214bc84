using UnityEngine;

namespace Host
{
	public static partial class Levels
	{
		static string BuildTest()
		{
			System.Console.WriteLine("level Test is not built yet");
			return "Test";
		}
	}
}
