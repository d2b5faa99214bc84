/*
 * Controls one tappable building piece: it recolours the piece's mesh, turns taps on its faces
 * into glows and delayed spawns, and deletes the piece on a second tap. A first tap on a face
 * places a glow, sets a local touched flag and a shared one on GlobalVariables, and starts
 * SideHitOnce. After 0.3 s SideHitOnce clears the local flags and asks SpawnCube to add a piece on
 * that side. A second tap inside that window runs DeleteCube instead, and the flag DeleteCube sets
 * makes the pending SideHitOnce spawn nothing. Colour goes either into uv2 as one constant
 * coordinate or into uv as one cell of an eight-by-eight atlas. The scene objects found in Awake
 * are looked up by tag or name, so every instance works with the same ones, and Awake must run
 * before any other member is used.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class ColorUVMap : MonoBehaviour
{
	/// <summary>
	/// Caches the shared scene objects, fills the palette and takes this piece's own mesh before
	/// any tap or colour call can use them. Each chained lookup expects its object to exist,
	/// because GetComponent is called straight on the result of Find.
	/// </summary>
	public virtual void Awake()
	{
		// flurryObj holds the per-shape counters that DeleteCube lowers. It also holds the four
		// animal counts (dogNo, tigerNo, humanNo, boatNo) that DeleteCube and SideHitOnce subtract
		// from the Cube-tag count to get the number of non-animal pieces.
		flurryObj = (flurryInt) GameObject.FindGameObjectWithTag("flurry").GetComponent(typeof(flurryInt));
		soundMan = (SoundManager) GameObject.Find("SoundManager").GetComponent(typeof(SoundManager));
		// cubeInc and global are two components on the same GlobalVariables object. cubeInc
		// carries the cubeNo and fbxNo counters, and global carries the shared sideTouched and
		// tutorialOn flags.
		cubeInc = (diagnostics) GameObject.Find("GlobalVariables").GetComponent(typeof(diagnostics));
		this.global = (GlobalVariables) GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables));
		playback = (PlaybackMode) GameObject.FindGameObjectWithTag("PlaybackMode").GetComponent(typeof(PlaybackMode));
		// build is the object that CenterizeBuild reparents every piece under and that Go moves
		// toward targetPos.
		build = GameObject.FindGameObjectWithTag("Build");
		MeshFilter meshFilter = (MeshFilter) GetComponent(typeof(MeshFilter));
		// The 39 entries are filled in three passes with a stride of 3 (0, 3, …, 36, then 1, 4, …,
		// 37, then 2, 5, …, 38), so every index from 0 to 38 gets a value. ResetUVs(Color) uses
		// only the index: it places index k in cell (k mod 8, 7 − k / 8).
		allCols = new Color[39];
		allCols[0] = new Color(0.929f, 0.118f, 0.141f, 1.0f);
		allCols[3] = new Color(0.984f, 0.647f, 0.102f, 1.0f);
		allCols[6] = new Color(0.957f, 0.922f, 0.125f, 1.0f);
		allCols[9] = new Color(0.608f, 0.792f, 0.235f, 1.0f);
		allCols[12] = new Color(0.443f, 0.753f, 0.333f, 1.0f);
		allCols[15] = new Color(0.439f, 0.773f, 0.643f, 1.0f);
		allCols[18] = new Color(0.251f, 0.722f, 0.918f, 1.0f);
		allCols[21] = new Color(0.263f, 0.435f, 0.714f, 1.0f);
		allCols[24] = new Color(0.357f, 0.322f, 0.639f, 1.0f);
		allCols[27] = new Color(0.529f, 0.314f, 0.631f, 1.0f);
		allCols[30] = new Color(0.820f, 0.286f, 0.608f,	1.0f);
		allCols[33] = new Color(0.925f, 0.098f, 0.478f, 1.0f);
		allCols[36] = new Color(0.000f, 0.000f, 0.000f, 1.0f);
		allCols[1] = new Color(0.945f, 0.357f, 0.251f, 1.0f);
		allCols[4] = new Color(0.992f, 0.714f, 0.306f, 1.0f);
		allCols[7] = new Color(0.965f, 0.929f, 0.376f, 1.0f);
		allCols[10] = new Color(0.682f, 0.827f, 0.380f,	1.0f);
		allCols[13] = new Color(0.557f, 0.788f, 0.459f, 1.0f);
		allCols[16] = new Color(0.557f, 0.816f, 0.710f, 1.0f);
		allCols[19] = new Color(0.439f, 0.765f, 0.929f, 1.0f);
		allCols[22] = new Color(0.404f, 0.514f, 0.761f, 1.0f);
		allCols[25] = new Color(0.459f, 0.420f, 0.690f, 1.0f);
		allCols[28] = new Color(0.604f, 0.427f, 0.690f, 1.0f);
		allCols[31] = new Color(0.839f, 0.443f, 0.678f, 1.0f);
		allCols[34] = new Color(0.945f, 0.373f, 0.565f, 1.0f);
		allCols[37] = new Color(0.514f, 0.514f, 0.514f, 1.0f);
		allCols[2] = new Color(0.965f, 0.522f, 0.404f, 1.0f);
		allCols[5] = new Color(0.996f, 0.776f, 0.475f, 1.0f);
		allCols[8] = new Color(0.976f, 0.945f, 0.549f, 1.0f);
		allCols[11] = new Color(0.757f, 0.867f, 0.537f, 1.0f);
		allCols[14] = new Color(0.667f, 0.839f, 0.588f, 1.0f);
		allCols[17] = new Color(0.671f, 0.855f, 0.776f, 1.0f);
		allCols[20] = new Color(0.588f, 0.820f, 0.953f, 1.0f);
		allCols[23] = new Color(0.529f, 0.608f, 0.808f, 1.0f);
		allCols[26] = new Color(0.565f, 0.529f, 0.753f, 1.0f);
		allCols[29] = new Color(0.675f, 0.545f, 0.753f, 1.0f);
		allCols[32] = new Color(0.875f, 0.573f, 0.745f,	1.0f);
		allCols[35] = new Color(0.957f, 0.537f, 0.655f, 1.0f);
		allCols[38] = new Color(1.000f, 1.000f, 1.000f, 1.0f);
		// SpawnCube must sit on the same object, because SideHitOnce calls Spawn on it without a
		// null check.
		this.spawn = (SpawnCube) GetComponent(typeof(SpawnCube));
		// The mesh fields are filled here only when the root has a MeshFilter. Otherwise they stay
		// null until a ResetUVs overload assigns them.
		if (meshFilter != null)
		{
			// On first access MeshFilter.mesh gives this object its own copy of the mesh, so UV
			// edits do not reach other pieces built from the same asset. All three fields start as
			// that one instance, until ResetUVs(Vector2) points mesh2 and mesh3 at child meshes.
			this.mesh = meshFilter.mesh;
			this.mesh2 = meshFilter.mesh;
			this.mesh3 = meshFilter.mesh;
			// Mesh.uv and Mesh.colors return copies, so these arrays are snapshots and do not
			// follow later changes to the mesh.
			this.uvs = this.mesh.uv;
			this.meshC = this.mesh.colors;
		}
		this.RemoveAllTouches();
		// GetCurrentColor gives a colour name. The string overload of ResetUVs that follows only
		// forwards to SetUVs and reads neither the atlas nor uv2.
		this.color = this.global.GetCurrentColor();
		// The Explosion object must be found here before DeleteCube can reach PlayDestroyEffect.
		this.explosion = GameObject.FindGameObjectWithTag("Explosion");
		this.ResetUVs(this.color);
	}

	/// <summary>
	/// Moves the single scene object tagged Explosion onto this piece and plays its particle
	/// system. Every piece uses that same object, so a later delete moves it away from an earlier
	/// one.
	/// </summary>
	public virtual void PlayDestroyEffect()
	{
		// Viewport coordinates run from 0 to 1 across the visible screen. A piece at x = 1.2 lies
		// to the right of the screen and gets no effect. Depth (z) is not tested.
		Vector3 vector = Camera.main.WorldToViewportPoint(this.transform.position);
		if (vector.x < 0 || vector.x > 1.0f || vector.y < 0 || vector.y > 1.0f)
		{
			return;
		}
		// Only the position is copied. The effect keeps whatever rotation the Explosion object
		// already has.
		this.explosion.transform.position = this.transform.position;
		((ParticleSystem) this.explosion.GetComponent(typeof(ParticleSystem))).Play();
	}

	/// <summary>
	/// Clears only this piece's flag. The shared global.sideTouched flag is set and cleared by the
	/// HitFace methods and TutorialAddTap.
	/// </summary>
	public virtual void RemoveAllTouches()
	{
		this.sideTouched = false;
	}

	/// <summary>
	/// Stores the name and calls the string overload of ResetUVs. That overload ignores its
	/// argument and runs SetUVs.
	/// </summary>
	public virtual void SetColor(string pColor)
	{
		this.color = pColor;
		this.ResetUVs(this.color);
	}

	/// <summary>
	/// The stored name becomes "Red" whatever vCol is. Only colorVal keeps the real colour, and
	/// GetColor reads it back.
	/// </summary>
	public virtual void SetColor(Color vCol)
	{
		this.color = "Red";
		this.colorVal = vCol;
		this.ResetUVs(vCol);
	}

	/// <summary>
	/// Sets the name to "Red" as well, but leaves colorVal as it was, so GetColor still returns the
	/// last Color passed to SetColor(Color).
	/// </summary>
	public virtual void SetColor(Vector2 vCol)
	{
		this.color = "Red";
		this.ResetUVs(vCol);
	}

	/// <summary>
	/// Returns what the last SetColor(Color) stored. The string and Vector2 overloads do not change
	/// it.
	/// </summary>
	public virtual Color GetColor()
	{
		return this.colorVal;
	}

	/// <summary>
	/// Writes one coordinate into uv2 for every vertex of the meshes chosen by this object's name,
	/// and leaves uv untouched. Because uv is left alone, the atlas mapping that ResetUVs(Color)
	/// put there survives this call. Child meshes are found by fixed transform paths. The method
	/// repoints mesh, mesh2 and mesh3 at those children and uses uvs as scratch.
	/// </summary>
	public virtual void ResetUVs(Vector2 vCol)
	{
		int i;
		// This check stands apart from the if–else chain that starts below. An fGear object
		// therefore also runs through that chain and reaches its last branch, which writes the
		// root's own mesh.
		if (this.name == "fGear")
		{
			this.mesh = ((MeshFilter) this.transform.Find("Gear").gameObject.GetComponent(typeof(MeshFilter))).mesh;
			// The uv copy is used only for its length, since every element is overwritten. With
			// vCol = (0.3, 0.6) and 24 vertices, uv2 becomes 24 copies of (0.3, 0.6).
			this.uvs = this.mesh.uv;
			i = 0;
			for (; i < this.uvs.Length; i++)
			{
				this.uvs[i].x = vCol.x;
				this.uvs[i].y = vCol.y;
			}
			// Setting uv2 copies the array into the mesh. Until this assignment the loop's edits
			// have no effect on what is drawn.
			this.mesh.uv2 = this.uvs;
		}
		// From here each name matches at most one branch, and any name not listed falls through to
		// the root-mesh branch at the end.
		if (this.name == "fWheel")
		{
			this.mesh = ((MeshFilter) this.transform.Find("Wheel").gameObject.GetComponent(typeof(MeshFilter))).mesh;
			this.uvs = this.mesh.uv;
			i = 0;
			for (; i < this.uvs.Length; i++)
			{
				this.uvs[i].x = vCol.x;
				this.uvs[i].y = vCol.y;
			}
			this.mesh.uv2 = this.uvs;
		}
		else
		{
			// fPropeller has two child meshes under Propellor, and both receive the same
			// coordinate.
			if (this.name == "fPropeller")
			{
				this.mesh = ((MeshFilter) this.transform.Find("Propellor").Find("pCube4").gameObject.GetComponent(typeof(MeshFilter))).mesh;
				this.mesh2 = ((MeshFilter) this.transform.Find("Propellor").Find("polySurface1").gameObject.GetComponent(typeof(MeshFilter))).mesh;
				this.uvs = this.mesh.uv;
				i = 0;
				for (; i < this.uvs.Length; i++)
				{
					this.uvs[i].x = vCol.x;
					this.uvs[i].y = vCol.y;
				}
				this.mesh.uv2 = this.uvs;
				// Assigning uv2 above copied the array into the mesh, so uvs can be refilled from
				// the second mesh without changing the first.
				this.uvs = this.mesh2.uv;
				i = 0;
				for (; i < this.uvs.Length; i++)
				{
					this.uvs[i].x = vCol.x;
					this.uvs[i].y = vCol.y;
				}
				this.mesh2.uv2 = this.uvs;
			}
			else
			{
				// Singlespike takes its mesh from the child named Stairs.
				if (this.name == "Singlespike")
				{
					this.mesh = ((MeshFilter) this.transform.Find("Stairs").gameObject.GetComponent(typeof(MeshFilter))).mesh;
					this.uvs = this.mesh.uv;
					i = 0;
					for (; i < this.uvs.Length; i++)
					{
						this.uvs[i].x = vCol.x;
						this.uvs[i].y = vCol.y;
					}
					this.mesh.uv2 = this.uvs;
				}
				else
				{
					// Minarat has three meshes under MinaretSet, and each one is filled in turn
					// with the same coordinate.
					if (this.name == "Minarat")
					{
						this.mesh = ((MeshFilter) this.transform.Find("MinaretSet").Find("Minaret").gameObject.GetComponent(typeof(MeshFilter))).mesh;
						this.mesh2 = ((MeshFilter) this.transform.Find("MinaretSet").Find("Minaret_Plane").gameObject.GetComponent(typeof(MeshFilter))).mesh;
						this.mesh3 = ((MeshFilter) this.transform.Find("MinaretSet").Find("Minaret_Sphere_Tip").gameObject.GetComponent(typeof(MeshFilter))).mesh;
						this.uvs = this.mesh.uv;
						i = 0;
						for (; i < this.uvs.Length; i++)
						{
							this.uvs[i].x = vCol.x;
							this.uvs[i].y = vCol.y;
						}
						this.mesh.uv2 = this.uvs;
						this.uvs = this.mesh2.uv;
						i = 0;
						for (; i < this.uvs.Length; i++)
						{
							this.uvs[i].x = vCol.x;
							this.uvs[i].y = vCol.y;
						}
						this.mesh2.uv2 = this.uvs;
						this.uvs = this.mesh3.uv;
						i = 0;
						for (; i < this.uvs.Length; i++)
						{
							this.uvs[i].x = vCol.x;
							this.uvs[i].y = vCol.y;
						}
						this.mesh3.uv2 = this.uvs;
					}
					else
					{
						// Pyramid follows the same three-mesh pattern, using the children of
						// PyramidSet.
						if (this.name == "Pyramid")
						{
							this.mesh = ((MeshFilter) this.transform.Find("PyramidSet").Find("Plane_Cube").gameObject.GetComponent(typeof(MeshFilter))).mesh;
							this.mesh2 = ((MeshFilter) this.transform.Find("PyramidSet").Find("Pyramid_New").gameObject.GetComponent(typeof(MeshFilter))).mesh;
							this.mesh3 = ((MeshFilter) this.transform.Find("PyramidSet").Find("Pyramid_New_Sphere").gameObject.GetComponent(typeof(MeshFilter))).mesh;
							this.uvs = this.mesh.uv;
							i = 0;
							for (; i < this.uvs.Length; i++)
							{
								this.uvs[i].x = vCol.x;
								this.uvs[i].y = vCol.y;
							}
							this.mesh.uv2 = this.uvs;
							this.uvs = this.mesh2.uv;
							i = 0;
							for (; i < this.uvs.Length; i++)
							{
								this.uvs[i].x = vCol.x;
								this.uvs[i].y = vCol.y;
							}
							this.mesh2.uv2 = this.uvs;
							this.uvs = this.mesh3.uv;
							i = 0;
							for (; i < this.uvs.Length; i++)
							{
								this.uvs[i].x = vCol.x;
								this.uvs[i].y = vCol.y;
							}
							this.mesh3.uv2 = this.uvs;
						}
						else
						{
							if (this.name == "fFlag")
							{
								// For fFlag the FlagSet child holds the mesh itself, so the path
								// has only one step.
								this.mesh = ((MeshFilter) this.transform.Find("FlagSet").gameObject.GetComponent(typeof(MeshFilter))).mesh;
								this.uvs = this.mesh.uv;
								i = 0;
								for (; i < this.uvs.Length; i++)
								{
									this.uvs[i].x = vCol.x;
									this.uvs[i].y = vCol.y;
								}
								this.mesh.uv2 = this.uvs;
							}
							else
							{
								// fWindmill writes the two meshes under WindmillSet.
								if (this.name == "fWindmill")
								{
									this.mesh = ((MeshFilter) this.transform.Find("WindmillSet").Find("Windmill").gameObject.GetComponent(typeof(MeshFilter))).mesh;
									this.mesh2 = ((MeshFilter) this.transform.Find("WindmillSet").Find("Windmill_Cube").gameObject.GetComponent(typeof(MeshFilter))).mesh;
									this.uvs = this.mesh.uv;
									i = 0;
									for (; i < this.uvs.Length; i++)
									{
										this.uvs[i].x = vCol.x;
										this.uvs[i].y = vCol.y;
									}
									this.mesh.uv2 = this.uvs;
									this.uvs = this.mesh2.uv;
									i = 0;
									for (; i < this.uvs.Length; i++)
									{
										this.uvs[i].x = vCol.x;
										this.uvs[i].y = vCol.y;
									}
									this.mesh2.uv2 = this.uvs;
								}
								else
								{
									// fWindow writes the centre, left and right meshes under
									// WindowSet.
									if (this.name == "fWindow")
									{
										this.mesh = ((MeshFilter) this.transform.Find("WindowSet").Find("Window_Center").gameObject.GetComponent(typeof(MeshFilter))).mesh;
										this.mesh2 = ((MeshFilter) this.transform.Find("WindowSet").Find("Window_Left").gameObject.GetComponent(typeof(MeshFilter))).mesh;
										this.mesh3 = ((MeshFilter) this.transform.Find("WindowSet").Find("Window_Right").gameObject.GetComponent(typeof(MeshFilter))).mesh;
										this.uvs = this.mesh.uv;
										i = 0;
										for (; i < this.uvs.Length; i++)
										{
											this.uvs[i].x = vCol.x;
											this.uvs[i].y = vCol.y;
										}
										this.mesh.uv2 = this.uvs;
										this.uvs = this.mesh2.uv;
										i = 0;
										for (; i < this.uvs.Length; i++)
										{
											this.uvs[i].x = vCol.x;
											this.uvs[i].y = vCol.y;
										}
										this.mesh2.uv2 = this.uvs;
										this.uvs = this.mesh3.uv;
										i = 0;
										for (; i < this.uvs.Length; i++)
										{
											this.uvs[i].x = vCol.x;
											this.uvs[i].y = vCol.y;
										}
										this.mesh3.uv2 = this.uvs;
									}
									else
									{
										// Door writes the Door and Door_Body meshes under DoorSet.
										if (this.name == "Door")
										{
											this.mesh = ((MeshFilter) this.transform.Find("DoorSet").Find("Door").gameObject.GetComponent(typeof(MeshFilter))).mesh;
											this.mesh2 = ((MeshFilter) this.transform.Find("DoorSet").Find("Door_Body").gameObject.GetComponent(typeof(MeshFilter))).mesh;
											this.uvs = this.mesh.uv;
											i = 0;
											for (; i < this.uvs.Length; i++)
											{
												this.uvs[i].x = vCol.x;
												this.uvs[i].y = vCol.y;
											}
											this.mesh.uv2 = this.uvs;
											this.uvs = this.mesh2.uv;
											i = 0;
											for (; i < this.uvs.Length; i++)
											{
												this.uvs[i].x = vCol.x;
												this.uvs[i].y = vCol.y;
											}
											this.mesh2.uv2 = this.uvs;
										}
										else
										{
											// fBecon writes only the Beacon_Base mesh under
											// BeaconSet.
											if (this.name == "fBecon")
											{
												this.mesh = ((MeshFilter) this.transform.Find("BeaconSet").Find("Beacon_Base").gameObject.GetComponent(typeof(MeshFilter))).mesh;
												this.uvs = this.mesh.uv;
												i = 0;
												for (; i < this.uvs.Length; i++)
												{
													this.uvs[i].x = vCol.x;
													this.uvs[i].y = vCol.y;
												}
												this.mesh.uv2 = this.uvs;
											}
											else
											{
												// Every other name uses the root's own MeshFilter,
												// the same mesh that ResetUVs(Color) maps into the
												// atlas.
												this.mesh = ((MeshFilter) GetComponent(typeof(MeshFilter))).mesh;
												this.uvs = this.mesh.uv;
												i = 0;
												for (; i < this.uvs.Length; i++)
												{
													this.uvs[i].x = vCol.x;
													this.uvs[i].y = vCol.y;
												}
												this.mesh.uv2 = this.uvs;
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Maps a palette colour to its atlas cell, then shrinks the mesh's own UVs into that cell.
	/// Matching compares the ToString text of both colours, which Unity rounds to three decimals,
	/// so a colour must match a table entry to that precision. A colour not in the table falls to
	/// cell (0,0).
	/// </summary>
	public virtual void ResetUVs(Color vCol)
	{
		Vector2 vector = new Vector2(0, 0);
		// This always points this.mesh back at the root mesh, even if ResetUVs(Vector2) had
		// pointed it at a child.
		this.mesh = ((MeshFilter) GetComponent(typeof(MeshFilter))).mesh;
		// The mesh's UVs from before the first call are kept, so each call shrinks those afresh.
		if (this.baseUVs == null)
			this.baseUVs = this.mesh.uv;
		// Without the clone, the scaling below would write into baseUVs, and each later call would
		// shrink values that were already shrunk. For example, 0.5 would become 0.0625 and then
		// 0.0078 before the offset is added.
		this.uvs = (Vector2[]) this.baseUVs.Clone();
		// Tests indices 0 to 38 in order and stops at the first match, formatting both colours as
		// text on every test. Index k lands in cell (k mod 8, 7 − k / 8). For example, index 18
		// gives (2, 5) and index 36 gives (4, 3).
		if (vCol.ToString().Equals(this.allCols[0].ToString()))
		{
			vector.x = 0;
			vector.y = 7;
		}
		else
		{
			if (vCol.ToString().Equals(this.allCols[1].ToString()))
			{
				vector.x = 1;
				vector.y = 7;
			}
			else
			{
				if (vCol.ToString().Equals(this.allCols[2].ToString()))
				{
					vector.x = 2;
					vector.y = 7;
				}
				else
				{
					if (vCol.ToString().Equals(this.allCols[3].ToString()))
					{
						vector.x = 3;
						vector.y = 7;
					}
					else
					{
						if (vCol.ToString().Equals(this.allCols[4].ToString()))
						{
							vector.x = 4;
							vector.y = 7;
						}
						else
						{
							if (vCol.ToString().Equals(this.allCols[5].ToString()))
							{
								vector.x = 5;
								vector.y = 7;
							}
							else
							{
								if (vCol.ToString().Equals(this.allCols[6].ToString()))
								{
									vector.x = 6;
									vector.y = 7;
								}
								else
								{
									if (vCol.ToString().Equals(this.allCols[7].ToString()))
									{
										vector.x = 7;
										vector.y = 7;
									}
									else
									{
										// The row drops by one every eight indices, so index 8
										// starts row 6 at column 0.
										if (vCol.ToString().Equals(this.allCols[8].ToString()))
										{
											vector.x = 0;
											vector.y = 6;
										}
										else
										{
											if (vCol.ToString().Equals(this.allCols[9].ToString()))
											{
												vector.x = 1;
												vector.y = 6;
											}
											else
											{
												if (vCol.ToString().Equals(this.allCols[10].ToString()))
												{
													vector.x = 2;
													vector.y = 6;
												}
												else
												{
													if (vCol.ToString().Equals(this.allCols[11].ToString()))
													{
														vector.x = 3;
														vector.y = 6;
													}
													else
													{
														if (vCol.ToString().Equals(this.allCols[12].ToString()))
														{
															vector.x = 4;
															vector.y = 6;
														}
														else
														{
															if (vCol.ToString().Equals(this.allCols[13].ToString()))
															{
																vector.x = 5;
																vector.y = 6;
															}
															else
															{
																if (vCol.ToString().Equals(this.allCols[14].ToString()))
																{
																	vector.x = 6;
																	vector.y = 6;
																}
																else
																{
																	if (vCol.ToString().Equals(this.allCols[15].ToString()))
																	{
																		vector.x = 7;
																		vector.y = 6;
																	}
																	else
																	{
																		if (vCol.ToString().Equals(this.allCols[16].ToString()))
																		{
																			vector.x = 0;
																			vector.y = 5;
																		}
																		else
																		{
																			if (vCol.ToString().Equals(this.allCols[17].ToString()))
																			{
																				vector.x = 1;
																				vector.y = 5;
																			}
																			else
																			{
																				if (vCol.ToString().Equals(this.allCols[18].ToString()))
																				{
																					vector.x = 2;
																					vector.y = 5;
																				}
																				else
																				{
																					if (vCol.ToString().Equals(this.allCols[19].ToString()))
																					{
																						vector.x = 3;
																						vector.y = 5;
																					}
																					else
																					{
																						if (vCol.ToString().Equals(this.allCols[20].ToString()))
																						{
																							vector.x = 4;
																							vector.y = 5;
																						}
																						else
																						{
																							if (vCol.ToString().Equals(this.allCols[21].ToString()))
																							{
																								vector.x = 5;
																								vector.y = 5;
																							}
																							else
																							{
																								if (vCol.ToString().Equals(this.allCols[22].ToString()))
																								{
																									vector.x = 6;
																									vector.y = 5;
																								}
																								else
																								{
																									if (vCol.ToString().Equals(this.allCols[23].ToString()))
																									{
																										vector.x = 7;
																										vector.y = 5;
																									}
																									else
																									{
																										if (vCol.ToString().Equals(this.allCols[24].ToString()))
																										{
																											vector.x = 0;
																											vector.y = 4;
																										}
																										else
																										{
																											if (vCol.ToString().Equals(this.allCols[25].ToString()))
																											{
																												vector.x = 1;
																												vector.y = 4;
																											}
																											else
																											{
																												if (vCol.ToString().Equals(this.allCols[26].ToString()))
																												{
																													vector.x = 2;
																													vector.y = 4;
																												}
																												else
																												{
																													if (vCol.ToString().Equals(this.allCols[27].ToString()))
																													{
																														vector.x = 3;
																														vector.y = 4;
																													}
																													else
																													{
																														if (vCol.ToString().Equals(this.allCols[28].ToString()))
																														{
																															vector.x = 4;
																															vector.y = 4;
																														}
																														else
																														{
																															if (vCol.ToString().Equals(this.allCols[29].ToString()))
																															{
																																vector.x = 5;
																																vector.y = 4;
																															}
																															else
																															{
																																if (vCol.ToString().Equals(this.allCols[30].ToString()))
																																{
																																	vector.x = 6;
																																	vector.y = 4;
																																}
																																else
																																{
																																	if (vCol.ToString().Equals(this.allCols[31].ToString()))
																																	{
																																		vector.x = 7;
																																		vector.y = 4;
																																	}
																																	else
																																	{
																																		if (vCol.ToString().Equals(this.allCols[32].ToString()))
																																		{
																																			vector.x = 0;
																																			vector.y = 3;
																																		}
																																		else
																																		{
																																			if (vCol.ToString().Equals(this.allCols[33].ToString()))
																																			{
																																				vector.x = 1;
																																				vector.y = 3;
																																			}
																																			else
																																			{
																																				if (vCol.ToString().Equals(this.allCols[34].ToString()))
																																				{
																																					vector.x = 2;
																																					vector.y = 3;
																																				}
																																				else
																																				{
																																					if (vCol.ToString().Equals(this.allCols[35].ToString()))
																																					{
																																						vector.x = 3;
																																						vector.y = 3;
																																					}
																																					else
																																					{
																																						if (vCol.ToString().Equals(this.allCols[36].ToString()))
																																						{
																																							vector.x = 4;
																																							vector.y = 3;
																																						}
																																						else
																																						{
																																							if (vCol.ToString().Equals(this.allCols[37].ToString()))
																																							{
																																								vector.x = 5;
																																								vector.y = 3;
																																							}
																																							else
																																							{
																																								// Index 38 is the last entry and lands in (6, 3).
																																								// Cell (7, 3) and rows 1 and 2 are never chosen, and
																																								// row 0 is used only by the fallback cell (0, 0).
																																								if (vCol.ToString().Equals(this.allCols[38].ToString()))
																																								{
																																									vector.x = 6;
																																									vector.y = 3;
																																								}
																																								else
																																								{
																																									vector.x = 0;
																																									vector.y = 0;
																																								}
																																							}
																																						}
																																					}
																																				}
																																			}
																																		}
																																	}
																																}
																															}
																														}
																													}
																												}
																											}
																										}
																									}
																								}
																							}
																						}
																					}
																				}
																			}
																		}
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		// Each cell is 1/8 of the texture. For example, for cell (2, 6), a UV of (0.5, 0.5)
		// becomes (0.0625 + 0.25, 0.0625 + 0.75) = (0.3125, 0.8125).
		for (int i = 0; i < this.uvs.Length; i++)
		{
			// The mapping assumes base UVs between 0 and 1. A base x of 1.5 in column 2 becomes
			// 0.1875 + 0.25 = 0.4375, which lies inside column 3 (0.375 to 0.5).
			this.uvs[i].x = this.uvs[i].x * 0.125f + vector.x * 0.125f;
			this.uvs[i].y = this.uvs[i].y * 0.125f + vector.y * 0.125f;
		}
		// Only the mesh's uv changes. baseUVs keeps the original values for the next call.
		this.mesh.uv = this.uvs;
	}

	/// <summary>
	/// The colour name is not read. Every call simply runs SetUVs.
	/// </summary>
	public virtual void ResetUVs(string color)
	{
		this.SetUVs();
	}

	/// <summary>
	/// This is the step ResetUVs(string) calls. As written in this class it changes no mesh data,
	/// so a name set through SetColor(string) is only stored.
	/// </summary>
	public virtual void SetUVs()
	{
	}

	/// <summary>
	/// Setting Transform.parent keeps each piece's world position, so pieces stay where they are on
	/// screen but no longer move with the build or with each other. A piece already retagged Delete
	/// is not found and keeps its parent.
	/// </summary>
	public virtual void DisconnectAllCubes()
	{
		GameObject[] cubes;
		cubes = GameObject.FindGameObjectsWithTag("Cube");
		int i = 0;
		for (int count = cubes.Length; i < count; i++)
		{
			cubes[i].transform.parent = null;
		}
	}

	/// <summary>
	/// Clears the local touched flag on every Cube-tagged piece. The shared global.sideTouched flag
	/// is left unchanged.
	/// </summary>
	public virtual void ResetAllCubes()
	{
		GameObject[] cubes;
		cubes = GameObject.FindGameObjectsWithTag("Cube");
		int i = 0;
		for (int count = cubes.Length; i < count; i++)
		{
			cubes[i].GetComponent<ColorUVMap>().RemoveAllTouches();
		}
	}

	/// <summary>
	/// The 0.3 s wait is the window in which a second tap on the same piece reaches DeleteCube.
	/// That sets cubeDeleted, which sends this coroutine into the first branch. If DeleteCube
	/// destroys the piece, Unity stops this coroutine with it, so nothing spawns. vertPos and
	/// faceNormal go to SpawnCube.Spawn unchanged.
	/// </summary>
	public virtual IEnumerator SideHitOnce(int side, UnityScript.Lang.Array vertPos, Vector3 faceNormal)
	{
		yield return new WaitForSeconds(0.3f);
		// When only one plain piece is left, DeleteCube keeps it and shows delete glows instead.
		// Here those glows are removed after a short pause and the piece accepts taps again.
		if (this.cubeDeleted)
		{
			GameObject[] cubes;
			cubes = GameObject.FindGameObjectsWithTag("Cube");
			// Example: three Cube-tagged objects, two of them animals, give 3 − 2 = 1, so the
			// flags clear and the glows go. With any other result this piece stays marked deleted
			// and both flags stay set.
			if (cubes.Length - (this.flurryObj.dogNo + this.flurryObj.tigerNo + this.flurryObj.humanNo + this.flurryObj.boatNo) == 1)
			{
				this.cubeDeleted = false;
				this.sideTouched = false;
				GameObject[] glowObjs;
				// The glow list is gathered before the extra 0.2 s wait, so any glow created
				// during that wait is not removed.
				glowObjs = GameObject.FindGameObjectsWithTag("Glow");
				yield return new WaitForSeconds(0.2f);
				int i = 0;
				for (int count = glowObjs.Length; i < count; i++)
				{
					// This removes every Glow-tagged object in the scene, not only the children of
					// this piece.
					UnityEngine.Object.Destroy(glowObjs[i]);
				}
			}
			// Ends here so that a piece marked deleted never triggers a spawn.
			yield break;
		}
		else
		{
			// Clears the touched flags and detaches every piece before Spawn runs.
			// global.sideTouched is not cleared in this branch.
			this.sideTouched = false;
			this.ResetAllCubes();
			this.DisconnectAllCubes();
			// Side 0 to 5 maps to Front, Back, Right, Left, Top and Bottom in that order. Any
			// other value spawns nothing.
			if (side == 0)
			{
				this.spawn.Spawn("Front", vertPos, faceNormal);
			}
			else
			{
				if (side == 1)
				{
					this.spawn.Spawn("Back", vertPos, faceNormal);
				}
				else
				{
					if (side == 2)
					{
						this.spawn.Spawn("Right", vertPos, faceNormal);
					}
					else
					{
						if (side == 3)
						{
							this.spawn.Spawn("Left", vertPos, faceNormal);
						}
						else
						{
							if (side == 4)
							{
								this.spawn.Spawn("Top", vertPos, faceNormal);
							}
							else
							{
								if (side == 5)
								{
									this.spawn.Spawn("Bottom", vertPos, faceNormal);
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Places six deleteGlow copies 0.51 from the centre along each local axis, which is 0.01
	/// outside the faces of a piece one unit wide. The four side glows read transform.parent, so
	/// the piece must have a parent. Each copy is parented to this piece, so it moves with the
	/// piece and is destroyed with it.
	/// </summary>
	public virtual void SetDeletedColor()
	{
		// Back and front glows stand at local −z and +z. Their rotation uses only the parent's y
		// angle plus a fixed 270 or 90 about x, so any tilt of the piece itself is not followed.
		GameObject addB = UnityEngine.Object.Instantiate(deleteGlow, transform.TransformPoint(new Vector3(0.0f, 0.0f, -0.51f)), Quaternion.Euler(270, transform.parent.eulerAngles.y, 0.0f)) as GameObject;
		addB.transform.parent = transform;
		GameObject addF = UnityEngine.Object.Instantiate(deleteGlow, transform.TransformPoint(new Vector3(0.0f, 0.0f, 0.51f)), Quaternion.Euler(90, transform.parent.eulerAngles.y, 0.0f)) as GameObject;
		addF.transform.parent = transform;
		GameObject addL = UnityEngine.Object.Instantiate(deleteGlow, transform.TransformPoint(new Vector3(-0.51f, 0.0f, 0.0f)), Quaternion.Euler(0, transform.parent.eulerAngles.y, 90)) as GameObject;
		addL.transform.parent = transform;
		GameObject addR = UnityEngine.Object.Instantiate(deleteGlow, transform.TransformPoint(new Vector3(0.51f, 0.0f, 0.0f)), Quaternion.Euler(90, transform.parent.eulerAngles.y, 270)) as GameObject;
		addR.transform.parent = transform;
		// Top and bottom glows take the piece's own rotation unchanged.
		GameObject addT = UnityEngine.Object.Instantiate(deleteGlow, transform.TransformPoint(new Vector3(0.0f, 0.51f, 0.0f)), transform.rotation) as GameObject;
		addT.transform.parent = transform;
		GameObject addBo = UnityEngine.Object.Instantiate(deleteGlow, transform.TransformPoint(new Vector3(0.0f, -0.51f, 0.0f)), transform.rotation) as GameObject;
		addBo.transform.parent = transform;
	}

	/// <summary>
	/// Sets cubeDeleted at once, so repeated taps do nothing and any pending SideHitOnce spawns
	/// nothing. Non-animal pieces are counted as the Cube-tagged objects minus the four animal
	/// counters on flurryObj. A piece is destroyed only if more than one non-animal piece exists,
	/// or if the piece is itself one of the four animals.
	/// </summary>
	public virtual IEnumerator DeleteCube()
	{
		if (!this.cubeDeleted)
		{
			this.cubeDeleted = true;
			GameObject[] cubes;
			cubes = GameObject.FindGameObjectsWithTag("Cube");
			// Example: five Cube-tagged objects with one dog and one tiger give 5 − 2 = 3 > 1, so
			// the piece is deleted. Two objects with one human give 1, so the else branch decides.
			if (cubes.Length - (this.flurryObj.dogNo + this.flurryObj.tigerNo + this.flurryObj.humanNo + this.flurryObj.boatNo) > 1)
			{
				this.SetDeletedColor();
				// The delete glows stay visible for 0.2 s before the piece is removed.
				yield return new WaitForSeconds(0.2f);
				// Object.Destroy takes effect only at the end of the frame. Retagging now keeps
				// this piece out of the Cube-tag searches in CenterizeBuild and later counts.
				// Layer 2 is Unity's Ignore Raycast layer, so further taps no longer hit it.
				this.gameObject.tag = "Delete";
				this.gameObject.layer = 2;
				this.PlayDestroyEffect();
				// The first character picks the diagnostics counter: names starting with "f" lower
				// fbxNo, and all others, including the a-prefixed animals, lower cubeNo.
				// Substring(0, 1) needs a name at least one character long.
				if (this.name.Substring(0, 1) != "f")
				{
					this.cubeInc.cubeNo = this.cubeInc.cubeNo - 1;
				}
				else
				{
					this.cubeInc.fbxNo = this.cubeInc.fbxNo - 1;
				}
				// Exactly one flurryObj counter is lowered, by exact name. Shapes that also have a
				// SoundManager counter lower that as well. A name matching none of these changes
				// only the diagnostics counter above.
				string shapeName = this.gameObject.name;
				if (shapeName == "Cube")
				{
					this.flurryObj.cubeNo = this.flurryObj.cubeNo - 1;
				}
				else
				{
					if (shapeName == "Plane")
					{
						this.flurryObj.planeNo = this.flurryObj.planeNo - 1;
					}
					else
					{
						if (shapeName == "Pyramid")
						{
							this.flurryObj.pyramidNo = this.flurryObj.pyramidNo - 1;
						}
						else
						{
							if (shapeName == "Cylinder")
							{
								this.flurryObj.cylinderNo = this.flurryObj.cylinderNo - 1;
							}
							else
							{
								if (shapeName == "fBecon")
								{
									this.flurryObj.beaconNo = this.flurryObj.beaconNo - 1;
								}
								else
								{
									if (shapeName == "Minarat")
									{
										this.flurryObj.minaretNo = this.flurryObj.minaretNo - 1;
									}
									else
									{
										if (shapeName == "Wedge")
										{
											this.flurryObj.wedgeNo = this.flurryObj.wedgeNo - 1;
										}
										else
										{
											if (shapeName == "Quadspike")
											{
												this.flurryObj.quadspikeNo = this.flurryObj.quadspikeNo - 1;
											}
											else
											{
												if (shapeName == "Singlespike")
												{
													this.flurryObj.stairsNo = this.flurryObj.stairsNo - 1;
												}
												else
												{
													if (shapeName == "Door")
													{
														this.flurryObj.doorNo = this.flurryObj.doorNo - 1;
													}
													else
													{
														if (shapeName == "Arch")
														{
															this.flurryObj.archNo = this.flurryObj.archNo - 1;
														}
														else
														{
															if (shapeName == "fFlag")
															{
																this.flurryObj.flagNo = this.flurryObj.flagNo - 1;
															}
															else
															{
																if (shapeName == "fWindow")
																{
																	this.flurryObj.windowNo = this.flurryObj.windowNo - 1;
																}
																else
																{
																	if (shapeName == "aDog")
																	{
																		this.flurryObj.dogNo = this.flurryObj.dogNo - 1;
																	}
																	else
																	{
																		if (shapeName == "aHuman")
																		{
																			this.flurryObj.humanNo = this.flurryObj.humanNo - 1;
																		}
																		else
																		{
																			if (shapeName == "aBoat")
																			{
																				this.flurryObj.boatNo = this.flurryObj.boatNo - 1;
																			}
																			else
																			{
																				if (shapeName == "fTree1")
																				{
																					this.flurryObj.tree1No = this.flurryObj.tree1No - 1;
																				}
																				else
																				{
																					if (shapeName == "fTree2")
																					{
																						this.flurryObj.tree2No = this.flurryObj.tree2No - 1;
																					}
																					else
																					{
																						if (shapeName == "fTree3")
																						{
																							this.flurryObj.tree3No = this.flurryObj.tree3No - 1;
																						}
																						else
																						{
																							if (shapeName == "fGrass")
																							{
																								this.flurryObj.grassNo = this.flurryObj.grassNo - 1;
																							}
																							else
																							{
																								if (shapeName == "fChimney")
																								{
																									this.flurryObj.chimneyNo = this.flurryObj.chimneyNo - 1;
																								}
																								else
																								{
																									if (shapeName == "fGear")
																									{
																										this.soundMan.gearNo = this.soundMan.gearNo - 1;
																										this.flurryObj.gearNo = this.flurryObj.gearNo - 1;
																									}
																									else
																									{
																										if (shapeName == "fWater")
																										{
																											this.soundMan.waterNo = this.soundMan.waterNo - 1;
																											this.flurryObj.waterNo = this.flurryObj.waterNo - 1;
																										}
																										else
																										{
																											if (shapeName == "fWindmill")
																											{
																												this.soundMan.windmillNo = this.soundMan.windmillNo - 1;
																												this.flurryObj.windmillNo = this.flurryObj.windmillNo - 1;
																											}
																											else
																											{
																												if (shapeName == "fPropeller")
																												{
																													this.soundMan.propNo = this.soundMan.propNo - 1;
																													this.flurryObj.propNo = this.flurryObj.propNo - 1;
																												}
																												else
																												{
																													if (shapeName == "aTiger")
																													{
																														this.soundMan.tigerNo = this.soundMan.tigerNo - 1;
																														this.flurryObj.tigerNo = this.flurryObj.tigerNo - 1;
																													}
																													else
																													{
																														if (shapeName == "aBird")
																														{
																															this.soundMan.birdNo = this.soundMan.birdNo - 1;
																															this.flurryObj.birdNo = this.flurryObj.birdNo - 1;
																														}
																														else
																														{
																															if (shapeName == "CubeTransparent")
																															{
																																this.flurryObj.cubeTransNo = this.flurryObj.cubeTransNo - 1;
																															}
																														}
																													}
																												}
																											}
																										}
																									}
																								}
																							}
																						}
																					}
																				}
																			}
																		}
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
				// The object stays alive until the end of the frame. CenterizeBuild runs now, but
				// it sees this piece as tagged Delete and leaves it out.
				UnityEngine.Object.Destroy(this.gameObject);
				this.CenterizeBuild();
			}
			else
			{
				// With no animals and only one non-animal piece, that last piece is kept and only
				// shows the delete glows. SideHitOnce later removes the glows and clears the
				// flags.
				if (this.flurryObj.dogNo + this.flurryObj.tigerNo + this.flurryObj.humanNo + this.flurryObj.boatNo == 0)
				{
					this.SetDeletedColor();
				}
				else
				{
					// Animals can still be deleted when at most one non-animal piece remains.
					// Removing an animal lowers only the animal count, not the non-animal count.
					if (this.gameObject.name == "aDog" || this.gameObject.name == "aHuman" || this.gameObject.name == "aTiger" || this.gameObject.name == "aBoat")
					{
						this.SetDeletedColor();
						yield return new WaitForSeconds(0.2f);
						this.gameObject.tag = "Delete";
						this.gameObject.layer = 2;
						this.PlayDestroyEffect();
						if (this.name.Substring(0, 1) != "f")
						{
							this.cubeInc.cubeNo = this.cubeInc.cubeNo - 1;
						}
						else
						{
							this.cubeInc.fbxNo = this.cubeInc.fbxNo - 1;
						}
						// Only the four animal names reach this chain. Of its branches, only aDog,
						// aHuman, aBoat and aTiger can match here.
						string shapeName = this.gameObject.name;
						if (shapeName == "Cube")
						{
							this.flurryObj.cubeNo = this.flurryObj.cubeNo - 1;
						}
						else
						{
							if (shapeName == "CubeTransparent")
							{
								this.flurryObj.cubeTransNo = this.flurryObj.cubeTransNo - 1;
							}
							else
							{
								if (shapeName == "Plane")
								{
									this.flurryObj.planeNo = this.flurryObj.planeNo - 1;
								}
								else
								{
									if (shapeName == "Pyramid")
									{
										this.flurryObj.pyramidNo = this.flurryObj.pyramidNo - 1;
									}
									else
									{
										if (shapeName == "Cylinder")
										{
											this.flurryObj.cylinderNo = this.flurryObj.cylinderNo - 1;
										}
										else
										{
											if (shapeName == "fBecon")
											{
												this.flurryObj.beaconNo = this.flurryObj.beaconNo - 1;
											}
											else
											{
												if (shapeName == "Minarat")
												{
													this.flurryObj.minaretNo = this.flurryObj.minaretNo - 1;
												}
												else
												{
													if (shapeName == "Wedge")
													{
														this.flurryObj.wedgeNo = this.flurryObj.wedgeNo - 1;
													}
													else
													{
														if (shapeName == "Quadspike")
														{
															this.flurryObj.quadspikeNo = this.flurryObj.quadspikeNo - 1;
														}
														else
														{
															if (shapeName == "Singlespike")
															{
																this.flurryObj.stairsNo = this.flurryObj.stairsNo - 1;
															}
															else
															{
																if (shapeName == "Door")
																{
																	this.flurryObj.doorNo = this.flurryObj.doorNo - 1;
																}
																else
																{
																	if (shapeName == "Arch")
																	{
																		this.flurryObj.archNo = this.flurryObj.archNo - 1;
																	}
																	else
																	{
																		if (shapeName == "fFlag")
																		{
																			this.flurryObj.flagNo = this.flurryObj.flagNo - 1;
																		}
																		else
																		{
																			if (shapeName == "fWindow")
																			{
																				this.flurryObj.windowNo = this.flurryObj.windowNo - 1;
																			}
																			else
																			{
																				if (shapeName == "aDog")
																				{
																					this.flurryObj.dogNo = this.flurryObj.dogNo - 1;
																				}
																				else
																				{
																					if (shapeName == "aHuman")
																					{
																						this.flurryObj.humanNo = this.flurryObj.humanNo - 1;
																					}
																					else
																					{
																						if (shapeName == "aBoat")
																						{
																							this.flurryObj.boatNo = this.flurryObj.boatNo - 1;
																						}
																						else
																						{
																							if (shapeName == "fTree1")
																							{
																								this.flurryObj.tree1No = this.flurryObj.tree1No - 1;
																							}
																							else
																							{
																								if (shapeName == "fTree2")
																								{
																									this.flurryObj.tree2No = this.flurryObj.tree2No - 1;
																								}
																								else
																								{
																									if (shapeName == "fTree3")
																									{
																										this.flurryObj.tree3No = this.flurryObj.tree3No - 1;
																									}
																									else
																									{
																										if (shapeName == "fGrass")
																										{
																											this.flurryObj.grassNo = this.flurryObj.grassNo - 1;
																										}
																										else
																										{
																											if (shapeName == "fChimney")
																											{
																												this.flurryObj.chimneyNo = this.flurryObj.chimneyNo - 1;
																											}
																											else
																											{
																												if (shapeName == "fGear")
																												{
																													this.soundMan.gearNo = this.soundMan.gearNo - 1;
																													this.flurryObj.gearNo = this.flurryObj.gearNo - 1;
																												}
																												else
																												{
																													if (shapeName == "fWater")
																													{
																														this.soundMan.waterNo = this.soundMan.waterNo - 1;
																														this.flurryObj.waterNo = this.flurryObj.waterNo - 1;
																													}
																													else
																													{
																														if (shapeName == "fWindmill")
																														{
																															this.soundMan.windmillNo = this.soundMan.windmillNo - 1;
																															this.flurryObj.windmillNo = this.flurryObj.windmillNo - 1;
																														}
																														else
																														{
																															if (shapeName == "fPropeller")
																															{
																																this.soundMan.propNo = this.soundMan.propNo - 1;
																																this.flurryObj.propNo = this.flurryObj.propNo - 1;
																															}
																															else
																															{
																																if (shapeName == "aTiger")
																																{
																																	this.soundMan.tigerNo = this.soundMan.tigerNo - 1;
																																	this.flurryObj.tigerNo = this.flurryObj.tigerNo - 1;
																																}
																																else
																																{
																																	if (shapeName == "aBird")
																																	{
																																		this.soundMan.birdNo = this.soundMan.birdNo - 1;
																																		this.flurryObj.birdNo = this.flurryObj.birdNo - 1;
																																	}
																																}
																															}
																														}
																													}
																												}
																											}
																										}
																									}
																								}
																							}
																						}
																					}
																				}
																			}
																		}
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
						// As in the first branch, the Delete tag keeps this dying piece out of
						// CenterizeBuild.
						UnityEngine.Object.Destroy(this.gameObject);
						this.CenterizeBuild();
					}
					else
					{
						// A plain piece that would leave only animals is kept. The flag stays set,
						// so the pending SideHitOnce adds nothing and lets it be tapped again.
						this.SetDeletedColor();
					}
				}
			}
		}
	}

	/// <summary>
	/// Stops any running Go, detaches every piece, then parents them all directly under build and
	/// sets global.isAnimatedObjMove. Detaching first turns pieces nested under other pieces into
	/// direct children of build. Go is not restarted here.
	/// </summary>
	public virtual void CenterizeBuild()
	{
		this.Stop();
		this.DisconnectAllCubes();
		GameObject[] cubes;
		cubes = GameObject.FindGameObjectsWithTag("Cube");
		int i = 0;
		for (int count = cubes.Length; i < count; i++)
		{
			// The parent setter keeps world positions, so the pieces do not move when regrouped.
			cubes[i].transform.parent = this.build.transform;
		}
		this.global.isAnimatedObjMove = true;
	}

	/// <summary>
	/// The string form is needed because Stop calls StopCoroutine("Go"), which ends only coroutines
	/// started by name. Each call starts another Go, and Stop ends all of them.
	/// </summary>
	public virtual void Move()
	{
		StartCoroutine("Go");
	}

	public virtual void Stop()
	{
		StopCoroutine("Go");
	}

	/// <summary>
	/// Glides the build toward targetPos and snaps the last 0.05. The lerp factor is speed * t, and
	/// t grows by the frame time from 0, so with speed 5 the factor reaches 1 once t reaches 0.2 s.
	/// </summary>
	public virtual IEnumerator Go()
	{
		// Resetting t makes each run start with a lerp factor of zero.
		this.t = 0;
		while (Vector3.Distance(this.build.transform.position, this.targetPos) > 0.05f)
		{
			// Writes a console line on every frame the loop runs.
			print("running");
            // Vector3.Lerp clamps its factor to 1. At 60 fps the first frame moves nothing (t =
            // 0), and the second covers about 5 × 0.0167 ≈ 8 % of the remaining distance.
            build.transform.position= Vector3.Lerp(this.build.transform.position, this.targetPos, this.speed * this.t);
            this.t = this.t + Time.deltaTime;
			yield return null;
		}
		// Snaps the last gap shut, since the loop stops once the build is within 0.05 of the
		// target.
		build.transform.position = this.targetPos;
	}

	/// <summary>
	/// A first tap on a free piece shows an add glow on the local −z face and starts SideHitOnce
	/// with side 0. A tap while this piece's flag is set deletes it instead. First taps are refused
	/// while another piece is touched, while this piece is marked deleted, or during the tutorial.
	/// </summary>
	public virtual void HitFaceFront(UnityScript.Lang.Array vertexPos, Vector3 faceNormal)
	{
		if (!this.sideTouched)
		{
			if (this.global.sideTouched || this.cubeDeleted || this.global.tutorialOn)
			{
				return;
			}
			RemoveAllTouches();
			GameObject add = null;
			// Flat and low shapes use addGlow1. The offset of 0.505 places the glow 0.005 outside
			// a face at 0.5.
			if (this.name == "Plane" || this.name == "fGrass" || this.name == "Wedge" || this.name == "Quadspike" || this.name == "fWater" || this.name == "fWindow")
			{
				add = UnityEngine.Object.Instantiate(this.addGlow1, transform.TransformPoint(new Vector3(0.0f, 0.0f, (-0.5f - 0.005f))), transform.rotation) as GameObject;
			}
			else
			{
				if (this.name == "fTree1" || this.name == "fTree2" || this.name == "fTree3")
				{
					add = UnityEngine.Object.Instantiate(this.addGlow1, transform.TransformPoint(new Vector3(0.0f, 0.0f, (-0.5f - 0.005f))), transform.rotation) as GameObject;
				}
				else
				{
					if (this.name == "fWindmill")
					{
						// The windmill and propeller glows sit 0.2 and 0.25 lower than the others,
						// and use addGlow.
						add = UnityEngine.Object.Instantiate(this.addGlow, transform.TransformPoint(new Vector3(0.0f, -0.2f, (-0.5f - 0.005f))), transform.rotation) as GameObject;
					}
					else
					{
						if (this.name == "Door")
						{
							add = UnityEngine.Object.Instantiate(this.addGlow1, transform.TransformPoint(new Vector3(0.0f, 0.0f, (-0.5f - 0.005f))), transform.rotation) as GameObject;
						}
						else
						{
							if (this.name == "fGear")
							{
								// The gear's glow sits much further out, at 1.255.
								add = UnityEngine.Object.Instantiate(this.addGlow1, transform.TransformPoint(new Vector3(0.0f, 0.0f, -1.255f)), transform.rotation) as GameObject;
							}
							else
							{
								if (this.name == "Arch")
								{
									add = UnityEngine.Object.Instantiate(this.addGlow1, transform.TransformPoint(new Vector3(0.0f, 0.0f, (-0.5f - 0.005f))), transform.rotation) as GameObject;
								}
								else
								{
									if (this.name == "fPropeller")
									{
										add = UnityEngine.Object.Instantiate(this.addGlow, transform.TransformPoint(new Vector3(0.0f, -0.25f, (-0.5f - 0.005f))), transform.rotation) as GameObject;
									}
									else
									{
										add = UnityEngine.Object.Instantiate(this.addGlow, transform.TransformPoint(new Vector3(0.0f, 0.0f, (-0.5f - 0.005f))), transform.rotation) as GameObject;
									}
								}
							}
						}
					}
				}
			}
			float temp;
			Vector3 tempRotation;
			float tempy;
			Vector3 tempRotationy;
			// localEulerAngles gives values from 0 to 360 and is compared exactly, so a z angle of
			// 179.99 takes the y branch. The glow has no parent yet, so its local angles are its
			// world angles. It is turned 270 about x when the piece has no roll, and about y
			// otherwise.
			if (this.transform.localEulerAngles.z == 0 || this.transform.localEulerAngles.z == 180)
			{
				temp = add.transform.localEulerAngles.x + 270;
				tempRotation = add.transform.localEulerAngles;
				tempRotation.x = temp;
				add.transform.localEulerAngles = tempRotation;
			}
			else
			{
				tempy = add.transform.localEulerAngles.y + 270;
				tempRotationy = add.transform.localEulerAngles;
				tempRotationy.y = tempy;
				add.transform.localEulerAngles = tempRotationy;
			}
			add.name = "Add_Glow";
			// Parenting after the turn keeps the glow's world pose, and the glow is destroyed
			// along with the piece.
			add.transform.parent = transform;
			this.sideTouched = true;
			// The shared flag blocks first taps on every other piece until it is cleared.
			this.global.sideTouched = true;
			this.StartCoroutine(SideHitOnce(0, vertexPos, faceNormal));
		}
		else
		{
			// Clearing the shared flag now lets other pieces take taps while this piece's deletion
			// runs.
			this.global.sideTouched = false;
			this.StartCoroutine(this.DeleteCube());
		}
	}

	/// <summary>
	/// Mirrors HitFaceFront on the local +z face: same offsets with the opposite sign, a 90 turn
	/// instead of 270, and side 1.
	/// </summary>
	public virtual void HitFaceBack(UnityScript.Lang.Array vertexPos, Vector3 faceNormal)
	{
		if (!this.sideTouched)
		{
			if (this.global.sideTouched || this.cubeDeleted || this.global.tutorialOn)
			{
				return;
			}
			RemoveAllTouches();
			GameObject add = null;
			if (this.name == "Plane" || this.name == "fGrass" || this.name == "Wedge" || this.name == "Quadspike" || this.name == "fWater" || this.name == "fWindow")
			{
				add = UnityEngine.Object.Instantiate(this.addGlow1, transform.TransformPoint(new Vector3(0.0f, 0.0f, (0.5f + 0.005f))), transform.rotation) as GameObject;
			}
			else
			{
				if (this.name == "fTree1" || this.name == "fTree2" || this.name == "fTree3")
				{
					add = UnityEngine.Object.Instantiate(this.addGlow1, transform.TransformPoint(new Vector3(0.0f, 0.0f, (0.5f + 0.005f))), transform.rotation) as GameObject;
				}
				else
				{
					if (this.name == "fWindmill")
					{
						add = UnityEngine.Object.Instantiate(this.addGlow, transform.TransformPoint(new Vector3(0.0f, -0.2f, (0.5f + 0.005f))), transform.rotation) as GameObject;
					}
					else
					{
						if (this.name == "Door")
						{
							add = UnityEngine.Object.Instantiate(this.addGlow1, transform.TransformPoint(new Vector3(0.0f, 0.0f, (0.5f + 0.005f))), transform.rotation) as GameObject;
						}
						else
						{
							if (this.name == "fGear")
							{
								add = UnityEngine.Object.Instantiate(this.addGlow1, transform.TransformPoint(new Vector3(0.0f, 0.0f, 1.255f)), transform.rotation) as GameObject;
							}
							else
							{
								if (this.name == "Arch")
								{
									add = UnityEngine.Object.Instantiate(this.addGlow1, transform.TransformPoint(new Vector3(0.0f, 0.0f, (0.5f + 0.005f))), transform.rotation) as GameObject;
								}
								else
								{
									if (this.name == "fPropeller")
									{
										add = UnityEngine.Object.Instantiate(this.addGlow, transform.TransformPoint(new Vector3(0.0f, -0.25f, (0.5f + 0.005f))), transform.rotation) as GameObject;
									}
									else
									{
										add = UnityEngine.Object.Instantiate(this.addGlow, transform.TransformPoint(new Vector3(0.0f, 0.0f, (0.5f + 0.005f))), transform.rotation) as GameObject;
									}
								}
							}
						}
					}
				}
			}
			float temp;
			Vector3 tempRotation;
			float tempy;
			Vector3 tempRotationy;
			if (this.transform.localEulerAngles.z == 0 || this.transform.localEulerAngles.z == 180)
			{
				temp = add.transform.localEulerAngles.x + 90;
				tempRotation = add.transform.localEulerAngles;
				tempRotation.x = temp;
				add.transform.localEulerAngles = tempRotation;
			}
			else
			{
				tempy = add.transform.localEulerAngles.y + 90;
				tempRotationy = add.transform.localEulerAngles;
				tempRotationy.y = tempy;
				add.transform.localEulerAngles = tempRotationy;
			}
			add.name = "Add_Glow";
			add.transform.parent = transform;
			this.sideTouched = true;
			this.global.sideTouched = true;
			this.StartCoroutine(this.SideHitOnce(1, vertexPos, faceNormal));
		}
		else
		{
			this.global.sideTouched = false;
			this.StartCoroutine(this.DeleteCube());
		}
	}

	/// <summary>
	/// Handles the local −x face. Flat shapes use addGlow2, and the turn depends on the piece's x
	/// angle instead of z. The tap is reported to SideHitOnce as side 2.
	/// </summary>
	public virtual void HitFaceRight(UnityScript.Lang.Array vertexPos, Vector3 faceNormal)
	{
		if (!this.sideTouched)
		{
			if (this.global.sideTouched || this.cubeDeleted || this.global.tutorialOn)
			{
				return;
			}
			this.RemoveAllTouches();
			GameObject add = null;
			if (this.name == "Plane" || this.name == "fGrass" || this.name == "Wedge" || this.name == "Quadspike" || this.name == "fWater" || this.name == "fWindow")
			{
				add = UnityEngine.Object.Instantiate(this.addGlow2, transform.TransformPoint(new Vector3((-0.5f - 0.005f), 0.0f, 0.0f)), transform.rotation) as GameObject;
			}
			else
			{
				if (this.name == "fTree1" || this.name == "fTree2" || this.name == "fTree3")
				{
					add = UnityEngine.Object.Instantiate(this.addGlow2, transform.TransformPoint(new Vector3((-0.5f - 0.005f), 0.0f, 0.0f)), transform.rotation) as GameObject;
				}
				else
				{
					if (this.name == "fWindmill")
					{
						add = UnityEngine.Object.Instantiate(this.addGlow, transform.TransformPoint(new Vector3((-0.5f - 0.005f), -0.2f, 0.0f)), transform.rotation) as GameObject;
					}
					else
					{
						if (this.name == "Door")
						{
							add = UnityEngine.Object.Instantiate(this.addGlow2, transform.TransformPoint(new Vector3((-0.5f - 0.005f), 0.0f, 0.0f)), transform.rotation) as GameObject;
						}
						else
						{
							if (this.name == "fGear")
							{
								add = UnityEngine.Object.Instantiate(this.addGlow2, transform.TransformPoint(new Vector3(-1.255f, 0.0f, 0.0f)), transform.rotation) as GameObject;
							}
							else
							{
								if (this.name == "Arch")
								{
									add = UnityEngine.Object.Instantiate(this.addGlow2, transform.TransformPoint(new Vector3((-0.5f - 0.005f), 0.0f, 0.0f)), transform.rotation) as GameObject;
								}
								else
								{
									if (this.name == "fPropeller")
									{
										add = UnityEngine.Object.Instantiate(this.addGlow, transform.TransformPoint(new Vector3((-0.5f - 0.005f), -0.25f, 0.0f)), transform.rotation) as GameObject;
									}
									else
									{
										add = UnityEngine.Object.Instantiate(this.addGlow, transform.TransformPoint(new Vector3((-0.5f - 0.005f), 0.0f, 0.0f)), transform.rotation) as GameObject;
									}
								}
							}
						}
					}
				}
			}
			float temp;
			Vector3 tempRotation;
			float tempy;
			Vector3 tempRotationy;
			// The check and the turn axes differ from the front and back faces: an x angle of
			// exactly 0 or 180 turns the glow 90 about z, and any other turns it about y.
			if (this.transform.localEulerAngles.x == 0 || this.transform.localEulerAngles.x == 180)
			{
				temp = add.transform.localEulerAngles.z + 90;
				tempRotation = add.transform.localEulerAngles;
				tempRotation.z = temp;
				add.transform.localEulerAngles = tempRotation;
			}
			else
			{
				tempy = add.transform.localEulerAngles.y + 90;
				tempRotationy = add.transform.localEulerAngles;
				tempRotationy.y = tempy;
				add.transform.localEulerAngles = tempRotationy;
			}
			add.name = "Add_Glow";
			add.transform.parent = transform;
			this.sideTouched = true;
			this.global.sideTouched = true;
			this.StartCoroutine(this.SideHitOnce(2, vertexPos, faceNormal));
		}
		else
		{
			this.global.sideTouched = false;
			this.StartCoroutine(this.DeleteCube());
		}
	}

	/// <summary>
	/// Mirrors HitFaceRight on the local +x face, with a 270 turn, and reports side 3.
	/// </summary>
	public virtual void HitFaceLeft(UnityScript.Lang.Array vertexPos, Vector3 faceNormal)
	{
		if (!this.sideTouched)
		{
			if (this.global.sideTouched || this.cubeDeleted || this.global.tutorialOn)
			{
				return;
			}
			RemoveAllTouches();
			GameObject add = null;
			if (this.name == "Plane" || this.name == "fGrass" || this.name == "Wedge" || this.name == "Quadspike" || this.name == "fWater" || this.name == "fWindow")
			{
				add = UnityEngine.Object.Instantiate(this.addGlow2, transform.TransformPoint(new Vector3((0.5f + 0.005f), 0.0f, 0.0f)), transform.rotation) as GameObject;
			}
			else
			{
				if (this.name == "fTree1" || this.name == "fTree2" || this.name == "fTree3")
				{
					add = UnityEngine.Object.Instantiate(this.addGlow2, transform.TransformPoint(new Vector3((0.5f + 0.005f), 0.0f, 0.0f)), transform.rotation) as GameObject;
				}
				else
				{
					if (this.name == "fWindmill")
					{
						add = UnityEngine.Object.Instantiate(this.addGlow, transform.TransformPoint(new Vector3((0.5f + 0.005f), -0.2f, 0.0f)), transform.rotation) as GameObject;
					}
					else
					{
						if (this.name == "Door")
						{
							add = UnityEngine.Object.Instantiate(this.addGlow2, transform.TransformPoint(new Vector3((0.5f + 0.005f), 0.0f, 0.0f)), transform.rotation) as GameObject;
						}
						else
						{
							if (this.name == "fGear")
							{
								add = UnityEngine.Object.Instantiate(this.addGlow2, transform.TransformPoint(new Vector3(1.255f, 0.0f, 0.0f)), transform.rotation) as GameObject;
							}
							else
							{
								if (this.name == "Arch")
								{
									add = UnityEngine.Object.Instantiate(this.addGlow2, transform.TransformPoint(new Vector3((0.5f + 0.005f), 0.0f, 0.0f)), transform.rotation) as GameObject;
								}
								else
								{
									if (this.name == "fPropeller")
									{
										add = UnityEngine.Object.Instantiate(this.addGlow, transform.TransformPoint(new Vector3((0.5f + 0.005f), -0.25f, 0.0f)), transform.rotation) as GameObject;
									}
									else
									{
										add = UnityEngine.Object.Instantiate(this.addGlow, transform.TransformPoint(new Vector3((0.5f + 0.005f), 0.0f, 0.0f)), transform.rotation) as GameObject;
									}
								}
							}
						}
					}
				}
			}
			float temp;
			Vector3 tempRotation;
			float tempy;
			Vector3 tempRotationy;
			if (this.transform.localEulerAngles.x == 0 || this.transform.localEulerAngles.x == 180)
			{
				temp = add.transform.localEulerAngles.z + 270;
				tempRotation = add.transform.localEulerAngles;
				tempRotation.z = temp;
				add.transform.localEulerAngles = tempRotation;
			}
			else
			{
				tempy = add.transform.localEulerAngles.y + 270;
				tempRotationy = add.transform.localEulerAngles;
				tempRotationy.y = tempy;
				add.transform.localEulerAngles = tempRotationy;
			}
			add.name = "Add_Glow";
			add.transform.parent = transform;
			this.sideTouched = true;
			this.global.sideTouched = true;
			this.StartCoroutine(this.SideHitOnce(3, vertexPos, faceNormal));
		}
		else
		{
			this.global.sideTouched = false;
			this.StartCoroutine(this.DeleteCube());
		}
	}

	/// <summary>
	/// Unlike the four side faces, the tutorial does not block this face. While tutorialOn is true,
	/// a tap goes through even if another piece is touched or this piece is marked deleted.
	/// </summary>
	public virtual void HitFaceTop(UnityScript.Lang.Array vertexPos, Vector3 faceNormal)
	{
		if (!this.sideTouched)
		{
			// Example: with tutorialOn true and global.sideTouched true, the inner test fails and
			// the glow is still placed.
			if (this.global.sideTouched || this.cubeDeleted)
			{
				if (!this.global.tutorialOn)
				{
					return;
				}
			}
			RemoveAllTouches();
			GameObject add = null;
			// Glow height follows each shape's top: 0.105 for flat pieces, 0.255 for wedge-like
			// ones, 0.045 for Arch, 0.7 and 0.755 for windmill and propeller, 0.5 for trees and
			// 0.505 for the rest. No extra turn is applied, so the glow takes the piece's
			// rotation.
			if (this.name == "Plane" || this.name == "fGrass" || this.name == "fWater")
			{
				add = UnityEngine.Object.Instantiate(this.addGlow, transform.TransformPoint(new Vector3(0.0f, 0.105f, 0.0f)), transform.rotation) as GameObject;
			}
			else
			{
				if (this.name == "Wedge" || this.name == "Quadspike" || this.name == "fWindow")
				{
					add = UnityEngine.Object.Instantiate(this.addGlow, transform.TransformPoint(new Vector3(0.0f, (0.25f + 0.005f), 0.0f)), transform.rotation) as GameObject;
				}
				else
				{
					if (this.name == "Arch")
					{
						add = UnityEngine.Object.Instantiate(this.addGlow, transform.TransformPoint(new Vector3(0.0f, 0.045f, 0.0f)), transform.rotation) as GameObject;
					}
					else
					{
						if (this.name == "fWindmill")
						{
							add = UnityEngine.Object.Instantiate(this.addGlow, transform.TransformPoint(new Vector3(0.0f, 0.7f, 0.0f)), transform.rotation) as GameObject;
						}
						else
						{
							if (this.name == "fPropeller")
							{
								add = UnityEngine.Object.Instantiate(this.addGlow, transform.TransformPoint(new Vector3(0.0f, 0.755f, 0.0f)), transform.rotation) as GameObject;
							}
							else
							{
								if (this.name == "fTree1" || this.name == "fTree2" || this.name == "fTree3")
								{
									add = UnityEngine.Object.Instantiate(this.addGlow, transform.TransformPoint(new Vector3(0.0f, 0.5f, 0.0f)), transform.rotation) as GameObject;
								}
								else
								{
									add = UnityEngine.Object.Instantiate(this.addGlow, transform.TransformPoint(new Vector3(0.0f, (0.5f + 0.005f), 0.0f)), transform.rotation) as GameObject;
								}
							}
						}
					}
				}
			}
			add.name = "Add_Glow";
			add.transform.parent = transform;
			this.sideTouched = true;
			this.global.sideTouched = true;
			this.StartCoroutine(this.SideHitOnce(4, vertexPos, faceNormal));
		}
		else
		{
			this.global.sideTouched = false;
			this.StartCoroutine(this.DeleteCube());
		}
	}

	/// <summary>
	/// Mirrors HitFaceTop downward with negated heights, keeps the same tutorial bypass, and
	/// reports side 5.
	/// </summary>
	public virtual void HitFaceBottom(UnityScript.Lang.Array vertexPos, Vector3 faceNormal)
	{
		if (!this.sideTouched)
		{
			if (this.global.sideTouched || this.cubeDeleted)
			{
				if (!this.global.tutorialOn)
				{
					return;
				}
			}
			RemoveAllTouches();
			GameObject add = null;
			if (this.name == "Plane" || this.name == "fGrass" || this.name == "fWater")
			{
				add = UnityEngine.Object.Instantiate(this.addGlow, transform.TransformPoint(new Vector3(0.0f, -0.105f, 0.0f)), transform.rotation) as GameObject;
			}
			else
			{
				if (this.name == "Wedge" || this.name == "Quadspike" || this.name == "fWindow")
				{
					add = UnityEngine.Object.Instantiate(this.addGlow, transform.TransformPoint(new Vector3(0.0f, (-0.25f - 0.005f), 0.0f)), transform.rotation) as GameObject;
				}
				else
				{
					if (this.name == "Arch")
					{
						add = UnityEngine.Object.Instantiate(this.addGlow, transform.TransformPoint(new Vector3(0.0f, -0.045f, 0.0f)), transform.rotation) as GameObject;
					}
					else
					{
						if (this.name == "fWindmill")
						{
							add = UnityEngine.Object.Instantiate(this.addGlow, transform.TransformPoint(new Vector3(0.0f, -0.7f, 0.0f)), transform.rotation) as GameObject;
						}
						else
						{
							if (this.name == "fPropeller")
							{
								add = UnityEngine.Object.Instantiate(this.addGlow, transform.TransformPoint(new Vector3(0.0f, -0.755f, 0.0f)), transform.rotation) as GameObject;
							}
							else
							{
								if (this.name == "fTree1" || this.name == "fTree2" || this.name == "fTree3")
								{
									add = UnityEngine.Object.Instantiate(this.addGlow, transform.TransformPoint(new Vector3(0.0f, -0.5f, 0.0f)), transform.rotation) as GameObject;
								}
								else
								{
									add = UnityEngine.Object.Instantiate(this.addGlow, transform.TransformPoint(new Vector3(0.0f, (-0.5f - 0.005f), 0.0f)), transform.rotation) as GameObject;
								}
							}
						}
					}
				}
			}
			add.name = "Add_Glow";
			add.transform.parent = transform;
			this.sideTouched = true;
			this.global.sideTouched = true;
			this.StartCoroutine(this.SideHitOnce(5, vertexPos, faceNormal));
		}
		else
		{
			this.global.sideTouched = false;
			this.StartCoroutine(this.DeleteCube());
		}
	}

	/// <summary>
	/// Reproduces a scripted first tap without a raycast: it places a glow, sets both flags, builds
	/// the face vertices and starts SideHitOnce. It skips the global and cubeDeleted checks used by
	/// the HitFace methods. i must be 0 to 3, because only those values create a glow.
	/// </summary>
	public virtual void TutorialAddTap(int i)
	{
		this.RemoveAllTouches();
		Vector3 hit = default(Vector3);
		GameObject add = default(GameObject);
		// i = 0 uses the flat-piece top height 0.105 and i = 1 uses the default top height 0.505,
		// both with addGlow. i = 2 copies HitFaceRight and i = 3 copies HitFaceFront.
		if (i == 0)
		{
			hit = new Vector3(0, 0.105f, 0);
			add = UnityEngine.Object.Instantiate(this.addGlow, transform.TransformPoint(hit), transform.rotation) as GameObject;
		}
		else
		{
			if (i == 1)
			{
				hit = new Vector3(0, (0.5f + 0.005f), 0);
				add = UnityEngine.Object.Instantiate(this.addGlow, transform.TransformPoint(hit), transform.rotation) as GameObject;
			}
			else
			{
				if (i == 2)
				{
					hit = new Vector3((-0.5f - 0.005f), 0, 0);
					add = UnityEngine.Object.Instantiate(this.addGlow2, transform.TransformPoint(hit), transform.rotation) as GameObject;
					float temp;
					Vector3 tempRotation;
					float tempy;
					Vector3 tempRotationy;
					// Turned 90 as HitFaceRight turns the glow of the same face.
					if (this.transform.localEulerAngles.x == 0 || this.transform.localEulerAngles.x == 180)
					{
						temp = add.transform.localEulerAngles.z + 90;
						tempRotation = add.transform.localEulerAngles;
						tempRotation.z = temp;
						add.transform.localEulerAngles = tempRotation;
					}
					else
					{
						tempy = add.transform.localEulerAngles.y + 90;
						tempRotationy = add.transform.localEulerAngles;
						tempRotationy.y = tempy;
						add.transform.localEulerAngles = tempRotationy;
					}
				}
				else
				{
					if (i == 3)
					{
						hit = new Vector3(0, 0, (-0.5f - 0.005f));
						// This is the turn HitFaceFront gives to the glow on the same −z face.
						add = UnityEngine.Object.Instantiate(this.addGlow1, transform.TransformPoint(hit), transform.rotation) as GameObject;
						float temp;
						Vector3 tempRotation;
						float tempy;
						Vector3 tempRotationy;
						if (this.transform.localEulerAngles.z == 0 || this.transform.localEulerAngles.z == 180)
						{
							temp = add.transform.localEulerAngles.x + 270;
							tempRotation = add.transform.localEulerAngles;
							tempRotation.x = temp;
							add.transform.localEulerAngles = tempRotation;
						}
						else
						{
							tempy = add.transform.localEulerAngles.y + 270;
							tempRotationy = add.transform.localEulerAngles;
							tempRotationy.y = tempy;
							add.transform.localEulerAngles = tempRotationy;
						}
					}
				}
			}
		}
		add.name = "Add_Glow";
		add.transform.parent = transform;
		this.sideTouched = true;
		this.global.sideTouched = true;
		// Six slots, one per index of the two triangles read from the mesh.
		UnityScript.Lang.Array vertPos = new UnityScript.Lang.Array();
		vertPos.length = 6;
		Mesh Mesh = ((MeshFilter) GetComponent(typeof(MeshFilter))).mesh;
		Vector3[] Vertices = Mesh.vertices;
		int[] Triangles = Mesh.triangles;
		// Each block reads six consecutive entries of the triangle list: i = 2 starts at index 24,
		// i = 3 at 12, and any other value at 6. These index positions depend on the order of
		// triangles in the mesh.
		if (i == 2)
		{
            vertPos[0]= Vertices[Triangles[6 * (2 * 2)]];
            vertPos[1] = Vertices[Triangles[6 * (2 * 2) + 1]];
            vertPos[2] = Vertices[Triangles[6 * (2 * 2) + 2]];
            vertPos[3] = Vertices[Triangles[6 * (2 * 2) + 3]];
            vertPos[4] = Vertices[Triangles[6 * (2 * 2) + 4]];
            vertPos[5] = Vertices[Triangles[6 * (2 * 2) + 5]];
            // The vertices are converted from local to world space before being handed on to
            // Spawn.
            vertPos[0] = transform.TransformPoint((Vector3) vertPos[0]);
            vertPos[1] = transform.TransformPoint((Vector3) vertPos[1]);
            vertPos[2] = transform.TransformPoint((Vector3) vertPos[2]);
            vertPos[3] = transform.TransformPoint((Vector3) vertPos[3]);
            vertPos[4] = transform.TransformPoint((Vector3) vertPos[4]);
            vertPos[5] = transform.TransformPoint((Vector3) vertPos[5]);
        }
		else
		{
			if (i == 3)
			{
                vertPos[0] = Vertices[Triangles[6 * (2 * 1)]];
                vertPos[1] = Vertices[Triangles[6 * (2 * 1) + 1]];
                vertPos[2] = Vertices[Triangles[6 * (2 * 1) + 2]];
                vertPos[3] = Vertices[Triangles[6 * (2 * 1) + 3]];
                vertPos[4] = Vertices[Triangles[6 * (2 * 1) + 4]];
                vertPos[5] = Vertices[Triangles[6 * (2 * 1) + 5]];
                vertPos[0] = transform.TransformPoint((Vector3) vertPos[0]);
                vertPos[1] = transform.TransformPoint((Vector3) vertPos[1]);
                vertPos[2] = transform.TransformPoint((Vector3) vertPos[2]);
                vertPos[3] = transform.TransformPoint((Vector3) vertPos[3]);
                vertPos[4] = transform.TransformPoint((Vector3) vertPos[4]);
                vertPos[5] = transform.TransformPoint((Vector3) vertPos[5]);
            }
			else
			{
                vertPos[0] = Vertices[Triangles[6]];
                vertPos[1] = Vertices[Triangles[6 + 1]];
                vertPos[2] = Vertices[Triangles[6 + 2]];
                vertPos[3] = Vertices[Triangles[6 + 3]];
                vertPos[4] = Vertices[Triangles[6 + 4]];
                vertPos[5] = Vertices[Triangles[6 + 5]];
                vertPos[0] = transform.TransformPoint((Vector3) vertPos[0]);
                vertPos[1] = transform.TransformPoint((Vector3) vertPos[1]);
                vertPos[2] = transform.TransformPoint((Vector3) vertPos[2]);
                vertPos[3] = transform.TransformPoint((Vector3) vertPos[3]);
                vertPos[4] = transform.TransformPoint((Vector3) vertPos[4]);
                vertPos[5] = transform.TransformPoint((Vector3) vertPos[5]);
            }
		}
		// Removing slot 3 and then the last slot leaves four points: the original entries 0, 1, 2
		// and 4.
		vertPos.RemoveAt(3);
		vertPos.Pop();
		// The normals are fixed world axes and are not rotated with the piece. i = 0 and i = 1 are
		// both reported as the top face, side 4.
		if (i == 2)
		{
			this.StartCoroutine(this.SideHitOnce(2, vertPos, new Vector3(-1, 0, 0)));
		}
		else
		{
			if (i == 3)
			{
				this.StartCoroutine(this.SideHitOnce(0, vertPos, new Vector3(0, 0, -1)));
			}
			else
			{
				this.StartCoroutine(this.SideHitOnce(4, vertPos, new Vector3(0, 1, 0)));
			}
		}
	}

	/// <summary>
	/// Runs the same deletion as a second tap on a HitFace method, without needing this piece's
	/// touched flag to be set.
	/// </summary>
	public virtual void TutorialDestroyTap()
	{
		this.global.sideTouched = false;
		StartCoroutine(this.DeleteCube());
	}

	/// <summary>
	/// Sets the Go target of (0, −0.5, 0) and the speed of 5. Both fields are private, so Inspector
	/// data does not overwrite them.
	/// </summary>
	public ColorUVMap()
	{
		this.targetPos = new Vector3(0, -0.5f, 0);
		this.speed = 5f;
	}

	/// <summary>
	/// This prefab is used for most add glows, including every top and bottom glow.
	/// </summary>
	public GameObject addGlow;
	/// <summary>
	/// This prefab is used for the front and back glows of flat shapes, trees, Door, Arch and
	/// fGear, and for TutorialAddTap's i = 3.
	/// </summary>
	public GameObject addGlow1;
	/// <summary>
	/// This prefab is used for the right and left glows of the same shapes that use addGlow1.
	/// </summary>
	public GameObject addGlow2;
	/// <summary>
	/// This prefab is instantiated six times by SetDeletedColor.
	/// </summary>
	public GameObject deleteGlow;
	private diagnostics cubeInc;
	/// <summary>
	/// This is the last colour name, or "Red" after either the Color or the Vector2 overload of
	/// SetColor.
	/// </summary>
	private string color;
	private Color colorVal;
	/// <summary>
	/// This is a scratch buffer shared by both ResetUVs overloads. Its contents mean nothing
	/// between calls.
	/// </summary>
	private Vector2[] uvs;
	/// <summary>
	/// This stays null until the first ResetUVs(Color) call.
	/// </summary>
	private Vector2[] baseUVs;
	private Color[] meshC;
	/// <summary>
	/// These three point at the meshes that the latest ResetUVs call wrote to, so they change with
	/// every call.
	/// </summary>
	private Mesh mesh3;
	private Mesh mesh2;
	private Mesh mesh;
	private SpawnCube spawn;
	/// <summary>
	/// Set by a first tap, and cleared by SideHitOnce, RemoveAllTouches or ResetAllCubes. While it
	/// is true, the next tap deletes the piece.
	/// </summary>
	private bool sideTouched;
	/// <summary>
	/// Set once by DeleteCube, and cleared only in SideHitOnce's last-piece branch.
	/// </summary>
	private bool cubeDeleted;
	private GlobalVariables global;
	/// <summary>
	/// This palette is indexed 0 to 38 by ResetUVs(Color).
	/// </summary>
	private Color[] allCols;
	private GameObject explosion;
	private GameObject build;
	/// <summary>
	/// This is the time since Go last started, and it drives the lerp factor.
	/// </summary>
	private float t;
	private Vector3 targetPos;
	private float speed;
	private SoundManager soundMan;
	private PlaybackMode playback;
	/// <summary>
	/// This object provides the shape counters and the four animal counts used to count non-animal
	/// pieces.
	/// </summary>
	private flurryInt flurryObj;
}
