// Stand-in for the device's video recorder plugin that NatcorderManager hands on to: it counts the
// frames it is given and writes a clip file (a plain text record of the frames) under a folder.
using System.Globalization;
using System.IO;

public class VideoRecorder
{
	readonly int width, height;
	float first = -1, last;
	public int FrameCount { get; private set; }

	public VideoRecorder(int width, int height) { this.width = width; this.height = height; }

	public void CommitFrame(float time)
	{
		if (FrameCount++ == 0) first = time;
		last = time;
	}

	/// <summary>Writes the clip and returns its path.</summary>
	public string Finish(string folder)
	{
		Directory.CreateDirectory(folder);
		string path = Path.Combine(folder, "recording_" + Directory.GetFiles(folder, "recording_*.mp4").Length + ".mp4");
		File.WriteAllText(path, string.Format(CultureInfo.InvariantCulture, "{0}x{1} frames={2} seconds={3:F2}\n", width, height, FrameCount, FrameCount == 0 ? 0 : last - first));
		return path;
	}
}
