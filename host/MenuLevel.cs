using UnityEngine;

namespace Host
{
	public static partial class Levels
	{
		static string BuildMenu()
		{
			System.Console.WriteLine("level Menu is not built yet");
			return "Menu";
		}
	}
}
