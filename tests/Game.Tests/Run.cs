using System;
using System.IO;
using Host;
using Xunit;

// The engine is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>Each test starts the game afresh with its own temporary persistentDataPath.</summary>
	public abstract class Run : IDisposable
	{
		protected readonly string Data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

		protected Player Start(string level = "Splash") => Player.Start(Data, level);

		public void Dispose()
		{
			try { Directory.Delete(Data, true); } catch (IOException) { }
		}
	}
}
