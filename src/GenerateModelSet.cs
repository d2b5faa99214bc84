/*
 * Seeds PlayerPrefs with build slots the first time the component starts. Start hands off to
 * OnFirstBloxRun, which acts only while the "Generation Done" flag reads false and then calls
 * genModels. genModels first calls importSave to repack old-format slots 1 to 6 into slots 9
 * upward. It then parses seven text assets into slots 1 to 7 and writes the shared page,
 * slot-count and purchase keys. Both writers fill the same eight parallel per-cube lists, clearing
 * them before each slot, and store each list as an array under "<slot> <name>" keys.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityEngine.SceneManagement;
using UnityScript;


#pragma warning disable 109, 1591

[Serializable]
public class GenerateModelSet : MonoBehaviour 
{
	/// <summary>
	/// Creates the eight per-cube lists once; both slot writers clear and refill these same lists
	/// rather than allocating new ones, so they are never null when importSave or genModels runs.
	/// </summary>
	public GenerateModelSet () {
		posList = new List<Vector3>();
		rotList = new List<Vector3>();
		colorList = new List<Vector2>();
		typeList = new List<int>();
		patternIndexList = new List<int>();
		highList = new List<Vector3>();
		lowList = new List<Vector3>();
		onStairsList = new List<int>();
	}
	 /// <summary>
	 /// Unity calls this before the first Update, so generation happens when the object first
	 /// becomes active in a scene.
	 /// </summary>
	 public virtual void Start () {
		OnFirstBloxRun();
	}
	 public virtual void Update () {}
	 /// <summary>
	 /// Guards generation with a persistent flag, so it runs once per PlayerPrefs store rather than
	 /// once per scene load.
	 /// </summary>
	 public virtual void OnFirstBloxRun () {
		
		// Despite its name, firstRun holds the stored "Generation Done" value, so generation goes
		// ahead only when it reads false.
		bool firstRun = PlayerPrefsX.GetBool("Generation Done");
		
		if(!firstRun)
		{
			// The flag is set before genModels runs, so any later Start skips generation, even
			// within the same session; Reset and checkRestore are cleared alongside it.
			PlayerPrefsX.SetBool("Generation Done", true);
			PlayerPrefsX.SetBool("Reset", false);
			PlayerPrefsX.SetBool("checkRestore", false);
			print("generating");
			genModels();
			
			// Logs the slot count genModels just stored, which is 9 plus the number of imported
			// slots.
			print(PlayerPrefs.GetInt("UsedSlots"));
			
		}
		
	}
	 /// <summary>
	 /// Copies older saves from slots 1 to 6 into slots 9 onward, adding the fields the newer
	 /// format expects. It must run before the sample models are written, because those overwrite
	 /// slots 1 to 7 under the same key names.
	 /// </summary>
	 public virtual void importSave () {
		
		int i = 0;
		// Only old slots 1 to 6 are scanned; old keys are built from the one-based number, so i =
		// 0 reads "1 Cube Count".
		var maxAmountOfSaveSlots = 6;
		float camsize;
		float maxcamsize;
		float lightheight;
		string texJson = null;
		
		// Starts at 8 and is raised before each write, so the first imported build lands in slot 9,
		// after the sample models in slots 1 to 7 and the autosave slot 8.
		currentSlot = 8;
		
		for (i = 0; (i < maxAmountOfSaveSlots); (i)+= 1) {
			
			var slotIndexForKey = i + 1;
			var keyForCubeCount = System.Convert.ToString(slotIndexForKey) + "" + " Cube Count";
			
			cubeCount = PlayerPrefs.GetInt(keyForCubeCount);
			
			// Empty old slots are skipped without using a new slot number, so imported builds are
			// packed with no gaps. For example, old slots 2 and 5 become slots 9 and 10.
			if ((cubeCount > 0)) {
				currentSlot+= 1;
				// importSlotsNo is a field that is only ever increased; genModels adds it to 9 to
				// form UsedSlots.
				importSlotsNo+= 1;
				texJson = string.Empty;
				// The lists still hold the previous imported slot's cubes, so all eight must be
				// cleared before this slot is built.
				posList.Clear();
				colorList.Clear();
				typeList.Clear();
				rotList.Clear();
				patternIndexList.Clear();
				highList.Clear();
				lowList.Clear();
				onStairsList.Clear();
				Vector3[] cubePositions = new Vector3[cubeCount];
				String[] colorNames = new string[cubeCount];
				
				var keyForColors = System.Convert.ToString(slotIndexForKey) + "" + " Colors";
				var keyForPositions = System.Convert.ToString(slotIndexForKey) + "" + " Positions";
				var keyForLightHeight = System.Convert.ToString(slotIndexForKey) + "" + " Light Height";
				var keyForCamSize = System.Convert.ToString(slotIndexForKey) + "" + " Camera Size";
				var keyForMaxCamSize = System.Convert.ToString(slotIndexForKey) + "" + " Max Camera Size";
				var keyForGridImage = System.Convert.ToString(slotIndexForKey) + "" + " Grid Image";
				
				// Positions are copied to the new key unchanged; only colours are converted, and
				// every other per-cube field gets a default.
				cubePositions = PlayerPrefsX.GetVector3Array(keyForPositions);
				colorNames = PlayerPrefsX.GetStringArray(keyForColors);
				
				camsize = PlayerPrefs.GetFloat(keyForCamSize);
				maxcamsize = PlayerPrefs.GetFloat(keyForMaxCamSize);
				lightheight = PlayerPrefs.GetFloat(keyForLightHeight);
				texJson = PlayerPrefs.GetString(keyForGridImage);
	
				// Defaults are type 0, pattern 0, on-stairs 0, zero high and low points and zero
				// rotation, one entry per counted cube, so these lists are cubeCount long.
				for (int j = 0; (j < cubeCount); (j)+= 1) {
					typeList.Add(0);
					patternIndexList.Add(0);
					onStairsList.Add(0);
					highList.Add(Vector3.zero);
					lowList.Add(Vector3.zero);
					
					rotList.Add(Vector3.zero);
					// Converts a colour name into the palette coordinate the newer format stores.
					// A missing or unknown name gets red, as an empty slot starts with, so colorList
					// stays as long as the position array.
					switch (j < colorNames.Length ? colorNames[j] : null) {
						case "Orange":
						colorList.Add(new Vector2(0.207f, 0.77f));
						break;
						case "Purple":
						colorList.Add(new Vector2(0.548f, 0.77f));
						break;
						case "Red":
						default:
						colorList.Add(new Vector2(0.09f, 0.77f));
						break;
						case "Green":
						colorList.Add(new Vector2(0.321f, 0.504f));
						break;
						case "Yellow":
						colorList.Add(new Vector2(0.207f, 0.504f));
						break;
						case "Blue":
						colorList.Add(new Vector2(0.666f, 0.504f));
						break;
						case "White":
						colorList.Add(new Vector2(0.897f, 0.248f));
						break;
						case "Black":
						colorList.Add(new Vector2(0.897f, 0.77f));
						break;
						case "Grey":
						colorList.Add(new Vector2(0.897f, 0.504f));
						break;
					}
				}
				
				// Destination keys use currentSlot, not the old slot number; for example, with old
				// slot 1 empty, old slot 2 is written under "9 Positions".
				var keyForType = System.Convert.ToString(currentSlot) + "" + " Type";
				var keyForPattern = System.Convert.ToString(currentSlot) + "" + " Pattern";
				var keyForColorsSlotsStart = System.Convert.ToString(currentSlot) + "" + " Colors";
				var keyForPositionsSlotsStart = System.Convert.ToString(currentSlot) + "" + " Positions";
				var keyForRotations = System.Convert.ToString(currentSlot) + "" + " Rotations";
				var keyForCubeCountSlotsStart = System.Convert.ToString(currentSlot) + "" + " Cube Count";
				// These keys and the legacy key have no space after the slot number, unlike the
				// others, so slot 9 gives "9TutorialDone"; code reading them must use the same
				// spelling.
				var keyForTutorialDone = System.Convert.ToString(currentSlot) + "" + "TutorialDone";
				var keyForTutorialNo = System.Convert.ToString(currentSlot) + "" + "TutorialNo";
				var keyForSlotSaved = System.Convert.ToString(currentSlot) + "" + "SlotSaved";
				var keyForHighPoints = System.Convert.ToString(currentSlot) + "" + " High Point";
				var keyForLowPoints = System.Convert.ToString(currentSlot) + "" + " Low Point";
				var keyForOnStairs = System.Convert.ToString(currentSlot) + "" + " On Stairs";
				var keyForBgNumber = System.Convert.ToString(currentSlot) + "" + " Bg";
				var keyForCamSizeSlotsStart = System.Convert.ToString(currentSlot) + "" + " Camera Size";
				var keyForMaxCamSizeSlotsStart = System.Convert.ToString(currentSlot) + "" + " Max Camera Size";
				var keyForLightHeightSlotsStart = System.Convert.ToString(currentSlot) + "" + " Light Height";
				var keyForLegacy = System.Convert.ToString(currentSlot) + "" + "legacy";
				var keyForGridImageSlotsStart = System.Convert.ToString(currentSlot) + "" + " Grid Image";
				
				
				Vector3[] high = highList.ToArray();
				Vector3[] low = lowList.ToArray();
				int[] onStairs = onStairsList.ToArray();
				UnityEngine.Vector2[] co = colorList.ToArray();
				UnityEngine.Vector3[] ro = rotList.ToArray();
				
				int[] types = typeList.ToArray();
				int[] pat = patternIndexList.ToArray();
				
				PlayerPrefsX.SetVector3Array(keyForHighPoints, high);
				PlayerPrefsX.SetVector3Array(keyForLowPoints, low);
				PlayerPrefsX.SetIntArray(keyForOnStairs, onStairs);
				PlayerPrefsX.SetVector3Array(keyForPositionsSlotsStart, cubePositions);
				PlayerPrefsX.SetVector3Array(keyForRotations, ro);
				PlayerPrefsX.SetVector2Array(keyForColorsSlotsStart, co);
				PlayerPrefsX.SetIntArray(keyForType, types);
				PlayerPrefsX.SetIntArray(keyForPattern, pat);
				// The grid image string read from the old slot is carried over unchanged, whatever
				// it holds.
				PlayerPrefs.SetString(keyForGridImageSlotsStart, texJson);
				
				PlayerPrefs.SetInt(keyForCubeCountSlotsStart, cubeCount);
				// Imported slots always get background 0, since no background key is read from the
				// old slot.
				PlayerPrefs.SetInt(keyForBgNumber, 0);
				PlayerPrefs.SetFloat(keyForCamSizeSlotsStart, camsize);
				PlayerPrefs.SetFloat(keyForMaxCamSizeSlotsStart, maxcamsize);
				PlayerPrefs.SetFloat(keyForLightHeightSlotsStart, lightheight);
				
				// Imported slots are marked legacy and as having finished the tutorial; genModels
				// writes the opposite values for the sample slots.
				PlayerPrefsX.SetBool(keyForLegacy, true);
				
				PlayerPrefsX.SetBool(keyForTutorialDone, true);
				PlayerPrefsX.SetBool(keyForSlotSaved, true);
				PlayerPrefs.SetInt(keyForTutorialNo, 0);
				
			}
		}
	}
	 /// <summary>
	 /// Writes the seven sample builds into slots 1 to 7 after importing older saves, then records
	 /// the global slot, page and purchase settings. Each text asset has four header lines followed
	 /// by one line per cube.
	 /// </summary>
	 public virtual void genModels () {
		
		importSave();
		// These header values are declared once, outside the slot loop, and are not reset per
		// slot, so a text with fewer than four header lines keeps the values parsed for the
		// previous slot.
		float camsize = 0;
		float maxcamsize = 0;
		float lightheight = 0;
		string texJson = null;
		StringReader reader = null;
		string line = null;
		int skipcount = 0;
		int bgNumber = 0;
		
		
		
		// Pass i fills slot i + 1: newText goes to slot 1, and model1 to model6 go to slots 2 to
		// 7.
		for (int i = 0; (i < 7); (i)+= 1) {
			currentSlot = i + 1;
			
			posList.Clear();
			colorList.Clear();
			typeList.Clear();
			rotList.Clear();
			patternIndexList.Clear();
			highList.Clear();
			lowList.Clear();
			onStairsList.Clear();
			// skipcount counts the lines read from the current text; the first four are header
			// lines and every later line describes one cube.
			skipcount = 0;
			switch (i) {
				// Every case parses its asset the same way and differs only in the source; the
				// case order does not matter, because i alone selects the asset.
				case 1:
				reader = new StringReader(model1.text);
				line = reader.ReadLine();
				
				//Read Line
				while ((line != null))
				{
					// Fields are separated by single spaces, and tokens are indexed from 0.
					string[] strArray = line.Split(' ');
					
					skipcount+= 1;
					// First header line: the light height is the second token with its first seven
					// characters dropped, so seven label characters followed by 2.5 give 2.5.
					if (skipcount==1){
						
						// The files write numbers with a dot, read the same in every culture.
						lightheight = (float.Parse(strArray[1].Substring(7), CultureInfo.InvariantCulture));
						
					}else if(skipcount==2){
						// Second header line: the third token, after dropping its first five
						// characters, is the maximum camera size.
						maxcamsize = (float.Parse(strArray[2].Substring(5), CultureInfo.InvariantCulture));
						
					}else if (skipcount == 3){
						// Third header line: the second token minus its first five characters is
						// the camera size.
						camsize = (float.Parse(strArray[1].Substring(5), CultureInfo.InvariantCulture));
						
					}else if (skipcount == 4){
						// Fourth header line: the second token minus its first seven characters is
						// the background number.
						bgNumber = (int.Parse(strArray[1].Substring(7)));
					}else{
						// Each cube line needs at least 18 tokens, and token 0 is never read.
						// Tokens 1 to 3 are the position, 4 and 5 the colour coordinate, 6 the
						// type, 7 the pattern index, 8 to 10 the rotation, 11 to 13 the high
						// point, 14 to 16 the low point and 17 the on-stairs value. For example,
						// "c 1 0 2 0.09 0.77 0 0 0 90 0 ..." places a cube at (1, 0, 2) with
						// colour (0.09, 0.77) and rotation (0, 90, 0).
						posList.Add(new Vector3(float.Parse(strArray[1], CultureInfo.InvariantCulture), float.Parse(strArray[2], CultureInfo.InvariantCulture), float.Parse(strArray[3], CultureInfo.InvariantCulture)));
						colorList.Add(new Vector2(float.Parse(strArray[4], CultureInfo.InvariantCulture), float.Parse(strArray[5], CultureInfo.InvariantCulture)));
						typeList.Add(int.Parse(strArray[6]));
						patternIndexList.Add(int.Parse(strArray[7]));
						rotList.Add(new Vector3(float.Parse(strArray[8], CultureInfo.InvariantCulture), float.Parse(strArray[9], CultureInfo.InvariantCulture), float.Parse(strArray[10], CultureInfo.InvariantCulture)));
						highList.Add(new Vector3(float.Parse(strArray[11], CultureInfo.InvariantCulture), float.Parse(strArray[12], CultureInfo.InvariantCulture), float.Parse(strArray[13], CultureInfo.InvariantCulture)));
						lowList.Add(new Vector3(float.Parse(strArray[14], CultureInfo.InvariantCulture), float.Parse(strArray[15], CultureInfo.InvariantCulture), float.Parse(strArray[16], CultureInfo.InvariantCulture)));
						onStairsList.Add(int.Parse(strArray[17]));
					}
					
					// Reading the next line here ends the loop once ReadLine returns null at the
					// end of the text.
					line = reader.ReadLine();
				}
				reader.Close();
				reader.Dispose();
				break;
				
				// Slot 1 comes from newText rather than from a numbered model asset.
				case 0:
				reader = new StringReader(newText.text);
				line = reader.ReadLine();
				
				//Read Line
				while ((line != null))
				{
					string[] strArray = line.Split(' ');
					
					skipcount+= 1;
					if (skipcount==1){
						
						lightheight = (float.Parse(strArray[1].Substring(7), CultureInfo.InvariantCulture));
						
					}else if(skipcount==2){
						maxcamsize = (float.Parse(strArray[2].Substring(5), CultureInfo.InvariantCulture));
						
					}else if (skipcount == 3){
						camsize = (float.Parse(strArray[1].Substring(5), CultureInfo.InvariantCulture));
						
					}else if (skipcount == 4){
						bgNumber = (int.Parse(strArray[1].Substring(7)));
					}else{
						posList.Add(new Vector3(float.Parse(strArray[1], CultureInfo.InvariantCulture), float.Parse(strArray[2], CultureInfo.InvariantCulture), float.Parse(strArray[3], CultureInfo.InvariantCulture)));
						colorList.Add(new Vector2(float.Parse(strArray[4], CultureInfo.InvariantCulture), float.Parse(strArray[5], CultureInfo.InvariantCulture)));
						typeList.Add(int.Parse(strArray[6]));
						patternIndexList.Add(int.Parse(strArray[7]));
						rotList.Add(new Vector3(float.Parse(strArray[8], CultureInfo.InvariantCulture), float.Parse(strArray[9], CultureInfo.InvariantCulture), float.Parse(strArray[10], CultureInfo.InvariantCulture)));
						highList.Add(new Vector3(float.Parse(strArray[11], CultureInfo.InvariantCulture), float.Parse(strArray[12], CultureInfo.InvariantCulture), float.Parse(strArray[13], CultureInfo.InvariantCulture)));
						lowList.Add(new Vector3(float.Parse(strArray[14], CultureInfo.InvariantCulture), float.Parse(strArray[15], CultureInfo.InvariantCulture), float.Parse(strArray[16], CultureInfo.InvariantCulture)));
						onStairsList.Add(int.Parse(strArray[17]));
					}
					
					
					line = reader.ReadLine();
				}
				reader.Close();
				reader.Dispose();
				break;
				
				case 2:
				reader = new StringReader(model2.text);
				line = reader.ReadLine();
				
				//Read Line
				while ((line != null))
				{
					string[] strArray = line.Split(' ');
					
					skipcount+= 1;
					if (skipcount==1){
						
						lightheight = (float.Parse(strArray[1].Substring(7), CultureInfo.InvariantCulture));
						
					}else if(skipcount==2){
						maxcamsize = (float.Parse(strArray[2].Substring(5), CultureInfo.InvariantCulture));
						
					}else if (skipcount == 3){
						camsize = (float.Parse(strArray[1].Substring(5), CultureInfo.InvariantCulture));
						
					}else if (skipcount == 4){
						bgNumber = (int.Parse(strArray[1].Substring(7)));
					}else{
						posList.Add(new Vector3(float.Parse(strArray[1], CultureInfo.InvariantCulture), float.Parse(strArray[2], CultureInfo.InvariantCulture), float.Parse(strArray[3], CultureInfo.InvariantCulture)));
						colorList.Add(new Vector2(float.Parse(strArray[4], CultureInfo.InvariantCulture), float.Parse(strArray[5], CultureInfo.InvariantCulture)));
						typeList.Add(int.Parse(strArray[6]));
						patternIndexList.Add(int.Parse(strArray[7]));
						rotList.Add(new Vector3(float.Parse(strArray[8], CultureInfo.InvariantCulture), float.Parse(strArray[9], CultureInfo.InvariantCulture), float.Parse(strArray[10], CultureInfo.InvariantCulture)));
						highList.Add(new Vector3(float.Parse(strArray[11], CultureInfo.InvariantCulture), float.Parse(strArray[12], CultureInfo.InvariantCulture), float.Parse(strArray[13], CultureInfo.InvariantCulture)));
						lowList.Add(new Vector3(float.Parse(strArray[14], CultureInfo.InvariantCulture), float.Parse(strArray[15], CultureInfo.InvariantCulture), float.Parse(strArray[16], CultureInfo.InvariantCulture)));
						onStairsList.Add(int.Parse(strArray[17]));
					}
					
					
					line = reader.ReadLine();
				}
				reader.Close();
				reader.Dispose();
				break;
				
				case 3:
				reader = new StringReader(model3.text);
				line = reader.ReadLine();
				
				//Read Line
				while ((line != null))
				{
					string[] strArray = line.Split(' ');
					
					skipcount+= 1;
					if (skipcount==1){
						
						lightheight = (float.Parse(strArray[1].Substring(7), CultureInfo.InvariantCulture));
						
					}else if(skipcount==2){
						maxcamsize = (float.Parse(strArray[2].Substring(5), CultureInfo.InvariantCulture));
						
					}else if (skipcount == 3){
						camsize = (float.Parse(strArray[1].Substring(5), CultureInfo.InvariantCulture));
						
					}else if (skipcount == 4){
						bgNumber = (int.Parse(strArray[1].Substring(7)));
					}else{
						posList.Add(new Vector3(float.Parse(strArray[1], CultureInfo.InvariantCulture), float.Parse(strArray[2], CultureInfo.InvariantCulture), float.Parse(strArray[3], CultureInfo.InvariantCulture)));
						colorList.Add(new Vector2(float.Parse(strArray[4], CultureInfo.InvariantCulture), float.Parse(strArray[5], CultureInfo.InvariantCulture)));
						typeList.Add(int.Parse(strArray[6]));
						patternIndexList.Add(int.Parse(strArray[7]));
						rotList.Add(new Vector3(float.Parse(strArray[8], CultureInfo.InvariantCulture), float.Parse(strArray[9], CultureInfo.InvariantCulture), float.Parse(strArray[10], CultureInfo.InvariantCulture)));
						highList.Add(new Vector3(float.Parse(strArray[11], CultureInfo.InvariantCulture), float.Parse(strArray[12], CultureInfo.InvariantCulture), float.Parse(strArray[13], CultureInfo.InvariantCulture)));
						lowList.Add(new Vector3(float.Parse(strArray[14], CultureInfo.InvariantCulture), float.Parse(strArray[15], CultureInfo.InvariantCulture), float.Parse(strArray[16], CultureInfo.InvariantCulture)));
						onStairsList.Add(int.Parse(strArray[17]));
					}
					
					
					line = reader.ReadLine();
				}
				reader.Close();
				reader.Dispose();
				break;
				
				case 4:
				reader = new StringReader(model4.text);
				line = reader.ReadLine();
				
				//Read Line
				while ((line != null))
				{
					string[] strArray = line.Split(' ');
					
					skipcount+= 1;
					if (skipcount==1){
						
						lightheight = (float.Parse(strArray[1].Substring(7), CultureInfo.InvariantCulture));
						
					}else if(skipcount==2){
						maxcamsize = (float.Parse(strArray[2].Substring(5), CultureInfo.InvariantCulture));
						
					}else if (skipcount == 3){
						camsize = (float.Parse(strArray[1].Substring(5), CultureInfo.InvariantCulture));
						
					}else if (skipcount == 4){
						bgNumber = (int.Parse(strArray[1].Substring(7)));
					}else{
						posList.Add(new Vector3(float.Parse(strArray[1], CultureInfo.InvariantCulture), float.Parse(strArray[2], CultureInfo.InvariantCulture), float.Parse(strArray[3], CultureInfo.InvariantCulture)));
						colorList.Add(new Vector2(float.Parse(strArray[4], CultureInfo.InvariantCulture), float.Parse(strArray[5], CultureInfo.InvariantCulture)));
						typeList.Add(int.Parse(strArray[6]));
						patternIndexList.Add(int.Parse(strArray[7]));
						rotList.Add(new Vector3(float.Parse(strArray[8], CultureInfo.InvariantCulture), float.Parse(strArray[9], CultureInfo.InvariantCulture), float.Parse(strArray[10], CultureInfo.InvariantCulture)));
						highList.Add(new Vector3(float.Parse(strArray[11], CultureInfo.InvariantCulture), float.Parse(strArray[12], CultureInfo.InvariantCulture), float.Parse(strArray[13], CultureInfo.InvariantCulture)));
						lowList.Add(new Vector3(float.Parse(strArray[14], CultureInfo.InvariantCulture), float.Parse(strArray[15], CultureInfo.InvariantCulture), float.Parse(strArray[16], CultureInfo.InvariantCulture)));
						onStairsList.Add(int.Parse(strArray[17]));
					}
					
					
					line = reader.ReadLine();
				}
				reader.Close();
				reader.Dispose();
				break;
				
				case 5:
				reader = new StringReader(model5.text);
				line = reader.ReadLine();
				
				//Read Line
				while ((line != null))
				{
					string[] strArray = line.Split(' ');
					
					skipcount+= 1;
					if (skipcount==1){
						
						lightheight = (float.Parse(strArray[1].Substring(7), CultureInfo.InvariantCulture));
						
					}else if(skipcount==2){
						maxcamsize = (float.Parse(strArray[2].Substring(5), CultureInfo.InvariantCulture));
						
					}else if (skipcount == 3){
						camsize = (float.Parse(strArray[1].Substring(5), CultureInfo.InvariantCulture));
						
					}else if (skipcount == 4){
						bgNumber = (int.Parse(strArray[1].Substring(7)));
					}else{
						posList.Add(new Vector3(float.Parse(strArray[1], CultureInfo.InvariantCulture), float.Parse(strArray[2], CultureInfo.InvariantCulture), float.Parse(strArray[3], CultureInfo.InvariantCulture)));
						colorList.Add(new Vector2(float.Parse(strArray[4], CultureInfo.InvariantCulture), float.Parse(strArray[5], CultureInfo.InvariantCulture)));
						typeList.Add(int.Parse(strArray[6]));
						patternIndexList.Add(int.Parse(strArray[7]));
						rotList.Add(new Vector3(float.Parse(strArray[8], CultureInfo.InvariantCulture), float.Parse(strArray[9], CultureInfo.InvariantCulture), float.Parse(strArray[10], CultureInfo.InvariantCulture)));
						highList.Add(new Vector3(float.Parse(strArray[11], CultureInfo.InvariantCulture), float.Parse(strArray[12], CultureInfo.InvariantCulture), float.Parse(strArray[13], CultureInfo.InvariantCulture)));
						lowList.Add(new Vector3(float.Parse(strArray[14], CultureInfo.InvariantCulture), float.Parse(strArray[15], CultureInfo.InvariantCulture), float.Parse(strArray[16], CultureInfo.InvariantCulture)));
						onStairsList.Add(int.Parse(strArray[17]));
					}
					
					
					line = reader.ReadLine();
				}
				reader.Close();
				reader.Dispose();
				break;
				
				case 6:
				reader = new StringReader(model6.text);
				line = reader.ReadLine();
				
				//Read Line
				while ((line != null))
				{
					string[] strArray = line.Split(' ');
					
					skipcount+= 1;
					if (skipcount==1){
						
						lightheight = (float.Parse(strArray[1].Substring(7), CultureInfo.InvariantCulture));
						
					}else if(skipcount==2){
						maxcamsize = (float.Parse(strArray[2].Substring(5), CultureInfo.InvariantCulture));
						
					}else if (skipcount == 3){
						camsize = (float.Parse(strArray[1].Substring(5), CultureInfo.InvariantCulture));
						
					}else if (skipcount == 4){
						bgNumber = (int.Parse(strArray[1].Substring(7)));
					}else{
						posList.Add(new Vector3(float.Parse(strArray[1], CultureInfo.InvariantCulture), float.Parse(strArray[2], CultureInfo.InvariantCulture), float.Parse(strArray[3], CultureInfo.InvariantCulture)));
						colorList.Add(new Vector2(float.Parse(strArray[4], CultureInfo.InvariantCulture), float.Parse(strArray[5], CultureInfo.InvariantCulture)));
						typeList.Add(int.Parse(strArray[6]));
						patternIndexList.Add(int.Parse(strArray[7]));
						rotList.Add(new Vector3(float.Parse(strArray[8], CultureInfo.InvariantCulture), float.Parse(strArray[9], CultureInfo.InvariantCulture), float.Parse(strArray[10], CultureInfo.InvariantCulture)));
						highList.Add(new Vector3(float.Parse(strArray[11], CultureInfo.InvariantCulture), float.Parse(strArray[12], CultureInfo.InvariantCulture), float.Parse(strArray[13], CultureInfo.InvariantCulture)));
						lowList.Add(new Vector3(float.Parse(strArray[14], CultureInfo.InvariantCulture), float.Parse(strArray[15], CultureInfo.InvariantCulture), float.Parse(strArray[16], CultureInfo.InvariantCulture)));
						onStairsList.Add(int.Parse(strArray[17]));
					}
					
					
					line = reader.ReadLine();
				}
				reader.Close();
				reader.Dispose();
				break;
			}
			
			
			// The slot's cube count is the number of cube lines parsed, so a text holding only
			// header lines gives 0.
			cubeCount = posList.Count;
			var keyForType = System.Convert.ToString(currentSlot) + "" + " Type";
			var keyForPattern = System.Convert.ToString(currentSlot) + "" + " Pattern";
			var keyForColorsSlotsStart = System.Convert.ToString(currentSlot) + "" + " Colors";
			var keyForPositionsSlotsStart = System.Convert.ToString(currentSlot) + "" + " Positions";
			var keyForRotations = System.Convert.ToString(currentSlot) + "" + " Rotations";
			var keyForCubeCountSlotsStart = System.Convert.ToString(currentSlot) + "" + " Cube Count";
			var keyForTutorialDone = System.Convert.ToString(currentSlot) + "" + "TutorialDone";
			var keyForTutorialNo = System.Convert.ToString(currentSlot) + "" + "TutorialNo";
			var keyForSlotSaved = System.Convert.ToString(currentSlot) + "" + "SlotSaved";
			var keyForHighPoints = System.Convert.ToString(currentSlot) + "" + " High Point";
			var keyForLowPoints = System.Convert.ToString(currentSlot) + "" + " Low Point";
			var keyForOnStairs = System.Convert.ToString(currentSlot) + "" + " On Stairs";
			var keyForLegacy = System.Convert.ToString(currentSlot) + "" + "legacy";
			
			
			Vector3[] high = highList.ToArray();
			Vector3[] low = lowList.ToArray();
			int[] onStairs = onStairsList.ToArray();
			UnityEngine.Vector2[] co = colorList.ToArray();
			UnityEngine.Vector3[] po = posList.ToArray();
			UnityEngine.Vector3[] ro = rotList.ToArray();
			
			int[] types = typeList.ToArray();
			int[] pat = patternIndexList.ToArray();
			
			// With no cubes, the array keys are not written, so any earlier arrays under this slot
			// stay in place beside the count of 0 written below.
			if (cubeCount > 0){
				PlayerPrefsX.SetVector3Array(keyForHighPoints, high);
				PlayerPrefsX.SetVector3Array(keyForLowPoints, low);
				PlayerPrefsX.SetIntArray(keyForOnStairs, onStairs);
				PlayerPrefsX.SetVector3Array(keyForPositionsSlotsStart, po);
				PlayerPrefsX.SetVector3Array(keyForRotations, ro);
				PlayerPrefsX.SetVector2Array(keyForColorsSlotsStart, co);
				PlayerPrefsX.SetIntArray(keyForType, types);
				PlayerPrefsX.SetIntArray(keyForPattern, pat);
			}
			
			PlayerPrefs.SetInt(keyForCubeCountSlotsStart, cubeCount);
			var keyForBgNumber = System.Convert.ToString(currentSlot) + "" + " Bg";
			// bgNumber is read from the fourth header line.
			PlayerPrefs.SetInt(keyForBgNumber, bgNumber);
			
			var keyForCamSize = System.Convert.ToString(currentSlot) + "" + " Camera Size";
			PlayerPrefs.SetFloat(keyForCamSize, camsize);
			var keyForMaxCamSize = System.Convert.ToString(currentSlot) + "" + " Max Camera Size";
			PlayerPrefs.SetFloat(keyForMaxCamSize, maxcamsize);
			var keyForLightHeight = System.Convert.ToString(currentSlot) + "" + " Light Height";
			PlayerPrefs.SetFloat(keyForLightHeight, lightheight);
			
			
			PlayerPrefsX.SetBool(keyForTutorialDone, false);
			PlayerPrefsX.SetBool(keyForSlotSaved, true);
			PlayerPrefs.SetInt(keyForTutorialNo, 0);
			PlayerPrefsX.SetBool(keyForLegacy, false);
			
			// The global keys below sit inside the slot loop, so they are written with the same
			// values on each of the seven passes.
			PlayerPrefsX.SetBool("loadTex", true);
			
			// UsedSlots is one past the last imported slot: 9 + 2 = 11 after two imports, or 9
			// when nothing was imported.
			PlayerPrefs.SetInt("UsedSlots", ( 9 +  importSlotsNo));
			PlayerPrefs.SetInt("MaxSlots", 100);
			PlayerPrefs.SetInt("OverShoot", 8);
			PlayerPrefs.SetInt("PageNum", 1);
			PlayerPrefs.SetInt("MaxPageNum", 1);
			PlayerPrefs.SetInt("SnapPageNum", 1);
			PlayerPrefsX.SetBool("Flipper", false);
			PlayerPrefsX.SetBool("NewPage", false);
			
			// Leaves a stored true untouched and otherwise writes false, so the key holds a value
			// from here on.
			if(!PlayerPrefsX.GetBool("IAP"))
			{
				PlayerPrefsX.SetBool("IAP", false);
			}
			
			PlayerPrefsX.SetBool("IAPCheck", false);
			PlayerPrefsX.SetBool("NoPanel", false);
			
			// Saving on every pass writes each finished slot to disk before the next text is
			// parsed.
			PlayerPrefs.Save();
			
		}
		
		
	}
	 public virtual void Main () {}
	/// <summary>
	/// Parallel per-cube lists: entry j of each list describes the same cube, and each writer
	/// clears all eight together.
	/// </summary>
	private List<Vector3> posList;
	private List<Vector3> rotList;
	private List<Vector2> colorList;
	private List<int> typeList;
	private List<int> patternIndexList;
	private List<Vector3> highList;
	private List<Vector3> lowList;
	private List<int> onStairsList;
	/// <summary>
	/// Slot being written. importSave leaves it at the last imported slot, or 8 if none was
	/// imported, and genModels then sets it to 1 through 7.
	/// </summary>
	public int currentSlot;
	/// <summary>
	/// Cube count of the slot being written: the old slot's stored count in importSave, or the
	/// number of parsed cube lines in genModels.
	/// </summary>
	private int cubeCount;
	/// <summary>
	/// Number of non-empty old slots imported; it feeds UsedSlots.
	/// </summary>
	private int importSlotsNo;
	/// <summary>
	/// Sample build texts in the four-header-line format that genModels parses; newText fills slot
	/// 1, and model1 to model6 fill slots 2 to 7.
	/// </summary>
	public TextAsset newText;
	public TextAsset model1;
	public TextAsset model2;
	public TextAsset model3;
	public TextAsset model4;
	public TextAsset model5;
	public TextAsset model6;
}
