// Stand-in for the device's share sheet plugin: it records the files it was handed (the host prints them).
using System.Collections.Generic;

public static class ShareSheet
{
	public static readonly List<string> Shared = new List<string>();
	public static void Share(string path) => Shared.Add(path);
}
