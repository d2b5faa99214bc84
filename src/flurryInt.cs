using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Usage counters kept on the object tagged "flurry" in the build scene. The name comes from an
/// analytics service; here the counts are plain game state and nothing is sent anywhere.
/// The per-type counters count the pieces of the current build: the spawn and load code adds
/// one per piece, the delete and death code takes one away, and ColorUVMap.DeleteCube reads the
/// four animal counts (dog, tiger, human, boat) to decide whether the last plain piece may go.
/// The button, background and colour counters count taps for the whole scene and are not reset
/// with a new build.
/// </summary>
[Serializable]
public class flurryInt : MonoBehaviour
{
	// Pieces of the current build, by type (SpawnCube, SpawnAnimObj, SaveAndLoadBuild and
	// RestartBuild add, ColorUVMap, DeleteAnimatedObject and the Move* scripts subtract).
	public int cubeNo;
	public int cubeTransNo;
	public int planeNo;
	public int pyramidNo;
	public int cylinderNo;
	public int beaconNo;
	public int minaretNo;
	public int wedgeNo;
	public int quadspikeNo;
	public int stairsNo;
	public int doorNo;
	public int archNo;
	public int flagNo;
	public int windowNo;
	public int chimneyNo;
	public int gearNo;
	public int waterNo;
	public int windmillNo;
	public int propNo;
	public int wheelNo;
	public int tree1No;
	public int tree2No;
	public int tree3No;
	public int grassNo;
	public int dogNo;
	public int humanNo;
	public int boatNo;
	public int tigerNo;
	public int birdNo;

	// Taps on the shape icons (AssignBlock.sendMessage).
	public int cubeButtonNo;
	public int planeButtonNo;
	public int cylinderButtonNo;
	public int pyramidButtonNo;
	public int minaretButtonNo;
	public int wheelButtonNo;
	public int windowButtonNo;
	public int gearButtonNo;
	public int windmillButtonNo;
	public int propButtonNo;
	public int chimneyButtonNo;
	public int cubeTransButtonNo;

	// Taps on the background buttons (SetBg.sendMessage).
	public int dayButtonNo;
	public int eveningButtonNo;
	public int nightButtonNo;
	public int bwButtonNo;
	public int fogButtonNo;
	public int rainButtonNo;

	// Palette choices by swatch name, e.g. "1a" or "6b" (ColorSelect.OnGUI).
	public Dictionary<string, int> colNo = new Dictionary<string, int>();

	/// <summary>
	/// Counts one choice of the named palette swatch.
	/// </summary>
	public virtual void incCol(string colName)
	{
		if (colNo == null)
			colNo = new Dictionary<string, int>();
		if (colName == null)
			colName = "";
		int n;
		colNo.TryGetValue(colName, out n);
		colNo[colName] = n + 1;
	}

	/// <summary>
	/// Zeroes the piece counters before a build is rebuilt (RestartBuild for a new build,
	/// SaveAndLoadBuild.LoadCubePositions for a slot), which then count the pieces they place.
	/// The tap counters are left as they are.
	/// </summary>
	public virtual void resetCount()
	{
		cubeNo = 0;
		cubeTransNo = 0;
		planeNo = 0;
		pyramidNo = 0;
		cylinderNo = 0;
		beaconNo = 0;
		minaretNo = 0;
		wedgeNo = 0;
		quadspikeNo = 0;
		stairsNo = 0;
		doorNo = 0;
		archNo = 0;
		flagNo = 0;
		windowNo = 0;
		chimneyNo = 0;
		gearNo = 0;
		waterNo = 0;
		windmillNo = 0;
		propNo = 0;
		wheelNo = 0;
		tree1No = 0;
		tree2No = 0;
		tree3No = 0;
		grassNo = 0;
		dogNo = 0;
		humanNo = 0;
		boatNo = 0;
		tigerNo = 0;
		birdNo = 0;
	}
}
