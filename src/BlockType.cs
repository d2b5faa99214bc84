/*
 * Holds the building state that other components share: the selected block type, the selected
 * colour and its picker UV, and inspector-assigned meshes and prefabs. Awake sets a 60 fps target
 * and selects CUBE with a default colour, UV and picker location. AssignBlock.chIcon writes
 * blockModelType, and AssignBlock reads getColor every frame to tint icons. Colour and UV are
 * stored separately and set through two setColor overloads.
 */
using UnityEngine;
[System.Serializable]
public class BlockType : MonoBehaviour {
	
	/// <summary>
	/// blockModelType is a BLOCK_TYPE set from AssignBlock.chIcon; for example, CUBE (0) is the Model1 icon.
	/// </summary>
	public int blockModelType;
	
	/// <summary>
	/// Current block colour, returned by getColor; it holds the Awake default until setColor(Color)
	/// replaces it.
	/// </summary>
	private	Color	blockColor;
	/// <summary>
	/// Kept independently of blockColor, so changing one leaves the other as it was; a caller that
	/// needs both must call both overloads.
	/// </summary>
	private	Vector2 colUV;
	
	/// <summary>
	/// The public meshes and GameObjects are serialized, so their values come from the inspector
	/// rather than from code.
	/// </summary>
	public	Mesh cubeMesh;
	public  Mesh cubeTransparentMesh;
	public	Mesh planeMesh;
	public	Mesh pyramidMesh;
	public  Mesh pyramidMesh1;
	public  Mesh pyramidMesh2;
	public	Mesh cylinderMesh;
	public  Mesh propellerMesh;
	public  Mesh propellerMesh2;
	public  Mesh gearMesh;
	public  Mesh beconMesh;
	public  Mesh beconMesh2;
	public  Mesh waterMesh;
	public  Mesh minaratMesh;
	public  Mesh minaratMesh1;
	public  Mesh minaratMesh2;
	public  Mesh wedgeMesh;
	public  Mesh quadspikeMesh;
	public  Mesh singlespikeMesh;
	public  Mesh doorMesh;
	public  Mesh doorMesh2;
	public  Mesh archMesh;
	public  Mesh flagMesh;
	public  Mesh wheelMesh;
	public  Mesh windowMesh1;
	public 	Mesh windowMesh2;
	public 	Mesh windowMesh3;
	public 	Mesh windmillMesh1;
	public 	Mesh windmillMesh2;
	public  Mesh grassMesh;
	public 	Mesh dogBackLLegMesh;
	public 	Mesh dogBackRLegMesh;
	public 	Mesh dogFrontLLegMesh;
	public 	Mesh dogFrontRLegMesh;
	public 	Mesh dogBodyMesh;
	public 	Mesh dogHeadMesh;
	public 	Mesh dogNoseMesh;
	public 	Mesh humanLLegMesh;
	public 	Mesh humanRLegMesh;
	public 	Mesh humanLHandMesh;
	public 	Mesh humanRHandMesh;
	public 	Mesh humanBodyMesh;
	public 	Mesh humanHeadMesh;
	public 	Mesh boatMesh;
	public 	Mesh tigerHeadMesh;
	public 	Mesh tigerBodyMesh;
	public 	Mesh tigerBackLLegMesh;
	public 	Mesh tigerBackRLegMesh;
	public 	Mesh tigerFrontLLegMesh;
	public 	Mesh tigerFrontRLegMesh;
	public	Mesh tree1Trunk;
	public	Mesh tree1Top;
	public	Mesh tree1Branch1;
	public	Mesh tree1Branch2;
	public	Mesh tree1Branch3;
	public	Mesh tree1Branch4;
	public	Mesh tree2Trunk;
	public	Mesh tree2Top;
	public	Mesh tree2Top1;
	public	Mesh tree2Top2;
	public	Mesh tree2Top3;
	public	Mesh tree2Top4;
	public	Mesh tree2Top5;
	public	Mesh tree2Top6;
	public	Mesh tree2Top7;
	public	Mesh tree2Top8;
	public	Mesh tree2Top9;
	public	Mesh tree2Top10;
	public	Mesh tree2Top11;
	public	Mesh tree2Top12;
	public	Mesh tree2Top13;
	public	Mesh tree2Top14;
	public	Mesh tree2Top15;
	public	Mesh tree2Branch1;
	public	Mesh tree2Branch2;
	public	Mesh tree3Trunk;
	public	Mesh tree3Branch2;
	public	Mesh tree3Branch3;
	public	Mesh tree3Branch4;
	public	Mesh tree3Branch5;
	public	Mesh tree3Branch6;
	public	Mesh tree3Branch7;
	public	Mesh tree3Branch8;
	public	Mesh tree3Branch10;
	public	Mesh tree3Branch11;
	public	Mesh tree3Branch12;
	public	Mesh tree3Branch13;
	public	Mesh tree3Branch14;
	public	Mesh tree3Branch15;
	public	Mesh tree3Branch16;
	public	Mesh tree3Branch17;
	public	Mesh tree3Branch18;
	public	Mesh tree3Branch19;
	public	Mesh tree3Branch20;
	public	Mesh tree3Branch21;
	public	Mesh tree3Branch22;
	public	Mesh tree3Branch23;
	public	Mesh tree3Branch24;
	public	Mesh tree3Branch25;
	public	Mesh tree3Branch26;
	public	Mesh tree3Branch27;
	public	Mesh tree3Branch28;
	public	Mesh tree3Branch29;
	public	Mesh tree3Branch30;
	public	Mesh tree3Branch31;
	public	Mesh tree3Branch32;
	public	Mesh tree3Branch33;
	public	Mesh tree3Branch34;
	public	Mesh tree3Branch35;
	public	Mesh tree3Branch36;
	public	Mesh tree3Branch37;
	public	Mesh tree3Branch38;
	public	Mesh tree3Branch39;
	public	Mesh tree3Branch40;
	public	Mesh tree3Branch41;
	public	Mesh tree3Branch42;
	public	Mesh tree3Branch43;
	public	Mesh tree3Branch44;
	public	Mesh tree3Branch45;
	public	Mesh tree3Branch46;
	public	Mesh tree3Branch47;
	public	Mesh tree3Branch48;
	public	Mesh tree3Branch49;
	public	Mesh tree3Branch50;
	public	Mesh tree3Branch51;
	public	Mesh tree3Branch52;
	public	Mesh tree3Branch53;
	public	Mesh tree3Branch54;
	public	Mesh tree3Branch55;
	public	Mesh tree3Branch56;
	public	Mesh tree3Branch57;
	public	Mesh tree3Branch58;
	public	Mesh tree3Branch59;
	
	public	GameObject			cube;
	public  GameObject			cubeTrans;
	public	GameObject			plane;
	public	GameObject			cylinder;
	public	GameObject			pyramid;
	public  GameObject			propeller;
	public  GameObject			gear;
	public  GameObject			becon;
	public  GameObject			water;
	public  GameObject			minarat;
	public  GameObject			wedge;
	public  GameObject			quadspike;
	public  GameObject			singlespike;
	public  GameObject			door;
	public  GameObject			arch;
	public  GameObject			flag;
	public  GameObject			wheel;
	public  GameObject			window;
	public  GameObject			windmill;
	public  GameObject			dog;
	public  GameObject			human;
	public  GameObject			boat;
	public  GameObject			tiger;
	public	GameObject			tree1;
	public	GameObject			tree2;
	public	GameObject			tree3;
	public  GameObject			grass;
	public  GameObject			chimney;
	
	/// <summary>
	/// Position of the colour picker. The constructor writes it and Awake writes it again, so
	/// (0.7393, 0.1228) is the value left after startup.
	/// </summary>
	public Vector2 pickerLoc;
	
	public BlockType(){
		pickerLoc = new Vector2(0.405f,0.112f);
	}
	
	/// <summary>
	/// Sets a 60 fps target for the whole application, not just this object, each time a BlockType
	/// awakes.
	/// </summary>
	public virtual void Awake(){
		Application.targetFrameRate = 60;
		blockModelType = (int)BLOCK_TYPE.CUBE;
		// The brace after this statement opens a plain block, not an object initializer; it only
		// limits the scope of vUV.
		Color blockcolor = new Color();{
	
		Vector2 vUV = new Vector2(0.0848f,0.718f);
		
		blockcolor.a = 1;
		blockcolor.r = 0.929f;
		blockcolor.g = 0.118f;
		blockcolor.b = 0.141f;
			
		pickerLoc.x = 0.7393f;
		pickerLoc.y = 0.1228f;
		
		blockColor	=	blockcolor;
		colUV		= 	vUV;}
	}
	
	// Update is called once per frame
	public virtual void Update () {
	}
	
	/// <summary>
	/// Color is a struct, so the caller gets a copy, and changing it does not alter the stored
	/// colour; use setColor instead.
	/// </summary>
	public virtual Color getColor(){
		return blockColor;
	}
	
	public virtual Vector2 getColorUV(){
		return colUV;
	}
	
	public virtual void setColor(Color vCol){
		blockColor = vCol;
	}
	
	/// <summary>
	/// This overload shares its name with the Color one, and the argument type picks which runs.
	/// This one changes only the UV and leaves blockColor as it is.
	/// </summary>
	public virtual void setColor(Vector2 uvCol){
		colUV = uvCol;
	}
	public virtual void Main (){}
}
