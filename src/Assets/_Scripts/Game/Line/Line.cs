/*
 * Holds one placed segment of the level and the objects spawned onto it: pooled pickups and
 * enemies listed by kind, object generators, sub-line markers, spawn points and material groups.
 * Awake resets spawn availability before Start caches the transform. The isVisible setter switches
 * the segment and its listed objects on or off together. ReleaseObjectsAtPool hands the objects
 * back to their pools, while CollectItemsInRange and Unregister keep the pickup lists in step as
 * pickups are taken. Context-menu methods rebuild the sub-line, generator and material lists from
 * the direct children, by child name or by shader.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class Line : MonoBehaviour
{
	public GameObject			currentGameObject;
	public Transform			currentTransform;

	/// <summary>
	/// Starts true, so setting isVisible to true on a fresh line does nothing until it has first
	/// been set to false.
	/// </summary>
	bool					mIsVisible = true;
	/// <summary>
	/// Each generated list holds pooled objects placed on this line, and they are returned to their
	/// pools in ReleaseObjectsAtPool.
	/// </summary>
	[HideInInspector] public List<GameObject>	generatedCoins = new List<GameObject>();
	[HideInInspector] public List<GameObject>	generatedTimes = new List<GameObject>();
	[HideInInspector] public List<GameObject>	generatedMagnets = new List<GameObject>();
	[HideInInspector] public List<GameObject>	generatedBombs = new List<GameObject>();
	[HideInInspector] public List<GameObject>	generatedSnipers = new List<GameObject>();
	[HideInInspector] public List<GameObject>	generatedGrenadier = new List<GameObject>();
	[HideInInspector] public List<GameObject>	generatedDrone = new List<GameObject>();
	[HideInInspector] public List<GameObject>	generatedTaser = new List<GameObject>();
	[HideInInspector] public List<GameObject>	generatedFriends = new List<GameObject>();
	[HideInInspector] public List<GameObject>	generatedLetters = new List<GameObject>();
	[HideInInspector] public List<GameObject>	generatedEMP = new List<GameObject>();
	[HideInInspector] public List<GameObject>	generatedFlash = new List<GameObject>();
	public int					height;
	public int					minLevel;
	public int					ID;
	/// <summary>
	/// Compared with GameMaster.instance.level in DisappearTimeCoins to decide whether this line's
	/// time pickups are hidden.
	/// </summary>
	public int					level;
	public bool					destroyLater;

	public List<SubLine>		subLines;

	public Checkpoint			checkpoint		{ get; private set; }
	
	public List<GameObject> 	spawns;
	/// <summary>
	/// Parallel to spawns by index, so entry i tells whether spawns[i] is free; LineReset rebuilds
	/// it with one true per spawn.
	/// </summary>
	public List<bool>			spawnsAvailability;
	/// <summary>
	/// Parallel to sniperSpawns by index, in the same way as spawnsAvailability.
	/// </summary>
	public List<bool> 			sniperSpawnsAvailability;
	public List<GameObject> 	sniperSpawns;

	public List<MaterialManager> mainMaterialList;
	public List<MaterialManager> planarMaterialList;
	public List<MaterialManager> waterMaterialList;

	public List<ObjectGeneration> objectGenerationList;

	public Material materialObjects;
	
	#region Unity functions
	void Start()
	{
		currentTransform = transform;
	}
	
	/// <summary>
	/// Unity calls Awake before Start, so the availability lists and checkpoint are ready before
	/// the transform is cached.
	/// </summary>
	void Awake()
	{
		LineReset();
	}
	
	/// <summary>
	/// Replaces the availability lists rather than clearing them, so a list of a different length
	/// is never kept from an earlier setup.
	/// </summary>
	public void LineReset()
	{
		spawnsAvailability = new List<bool>();
		sniperSpawnsAvailability = new List<bool>();
		
		foreach (GameObject go in spawns)
			spawnsAvailability.Add(true);
		
		foreach (GameObject go in sniperSpawns)
			sniperSpawnsAvailability.Add(true);
		
		// The true argument lets an inactive checkpoint child be found; checkpoint stays null if
		// the hierarchy has none.
		checkpoint = GetComponentInChildren<Checkpoint>(true);
	}
	
	#endregion
	
	#region Visibility

	public bool isVisible
	{
		get { return mIsVisible; }
		set
		{
			// Only a real change does any work, so repeated assignments of the same value cost
			// nothing.
			if (mIsVisible != value)
			{
				mIsVisible = value;
				
				// Activating or deactivating the game object
				// will recursively do it for all child objects
				if (currentGameObject == null)
				{
					currentGameObject = gameObject;
				}
				
				currentGameObject.SetActive(mIsVisible);

				// Each object in these lists gets the same active state as the line itself.
				for (int i = 0; i < generatedCoins.Count; i++)
				{
					generatedCoins[i].SetActive(mIsVisible);
				}
				for (int i = 0; i < generatedTimes.Count; i++)
				{
					generatedTimes[i].SetActive(mIsVisible);
				}
				for (int i = 0; i < generatedSnipers.Count; i++)
				{
					generatedSnipers[i].SetActive(mIsVisible);
				}
				for (int i = 0; i < generatedGrenadier.Count; i++)
				{
					generatedGrenadier[i].SetActive(mIsVisible);
				}
				for (int i = 0; i < generatedFriends.Count; i++)
				{
					generatedFriends[i].SetActive(mIsVisible);
				}
				for (int i = 0; i < generatedMagnets.Count; i++)
				{
					generatedMagnets[i].SetActive(mIsVisible);
				}
				for (int i = 0; i < generatedLetters.Count; i++)
				{
					generatedLetters[i].SetActive(mIsVisible);
				}

				// Generators receive the state through their own isVisible property rather than
				// through SetActive.
				for (int i = 0; i < objectGenerationList.Count; i++)
				{
					objectGenerationList[i].isVisible = mIsVisible;
				}
			}
		}
	}

	#endregion
	
	#region Generation helper functions
	
	[ContextMenu("Generate Sub Lines")]
	public void GenerateSubLines()
	{
		if (subLines == null)
		{
			subLines = new List<SubLine>();
		}
		
		// Cleared before the rebuild, so running the menu item twice does not produce duplicate
		// entries.
		subLines.Clear();
		
		Transform parent = transform;

		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			
			// Check type of each child
			SubLineType type = SubLineType.None;
			
			// The tests run in order and the first match wins, so a child whose name contains both
			// "Grass" and "Road" is typed Grass; the checkpoint test matches only lowercase
			// "checkpoint".
			if (child.name.Contains("Grass") || child.name.Contains("grass"))
			{
				type = SubLineType.Grass;
			}
			else

			if (child.name.Contains("Acid_0"))
			{
				type = SubLineType.Water;
			}
			else

			if (child.name.Contains("Road") || child.name.Contains("Sidewalk"))
			{
				type = SubLineType.Road;
			}
			else
			if (child.name.Contains("checkpoint"))
			{
				type = SubLineType.Checkpoint;
			}

			// Only add the types that we want to parent under
			if (type != SubLineType.None)
			{
				SubLine subLine = new SubLine();
				subLine.type = type;
				// Stored as localPosition, and SubLine.position later adds it to the parent's
				// world position with no rotation or scale applied.
				subLine.relativePosition = child.localPosition;
				// The parent is this line's own transform, so toggling a sub-line's visibility
				// switches the whole line object.
				subLine.parentTransform = parent;
				subLines.Add(subLine);
			}
		}
	}
	
	[ContextMenu("Populate Object Generation")]
	public void PopulateObjectGeneration()
	{
		if (objectGenerationList == null)
		{
			objectGenerationList = new List<ObjectGeneration>();
		}
		
		objectGenerationList.Clear();
		
		Transform parent = transform;
		
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);

			// Check type of each child
			if (child.name.Contains("ObjectGeneration"))
			{
				objectGenerationList.Add(child.GetComponent<ObjectGeneration>());
			}
		}
	}

	#endregion
	
	#region Object Pooling
	
	/// <summary>
	/// The generated lists are not cleared here, so they still hold the released objects after this
	/// call returns.
	/// </summary>
	public void ReleaseObjectsAtPool()
	{
		for (int i = 0; i < generatedCoins.Count; i++)
		{
			ObjectPoolManager.instance.coinPool.Release(generatedCoins[i]);
		}

		for (int i = 0; i < generatedTimes.Count; i++)
		{
			ObjectPoolManager.instance.timePool.Release(generatedTimes[i]);
		}

		for (int i = 0; i < generatedBombs.Count; i++)
		{
			// Bombs are removed through BombManager instead of going back to an object pool.
			BombManager.instance.RemoveBomb(generatedBombs[i]);
		}

		for (int i = 0; i < generatedSnipers.Count; i++)
		{
			ObjectPoolManager.instance.sniperPool.Release(generatedSnipers[i]);
		}

		for (int i = 0; i < generatedGrenadier.Count; i++)
		{
			ObjectPoolManager.instance.grenadierPool.Release(generatedGrenadier[i]);
		}

		for (int i = 0; i < generatedDrone.Count; i++)
		{
			ObjectPoolManager.instance.droneUnitPool.Release(generatedDrone[i]);
		}

		for (int i = 0; i < generatedTaser.Count; i++)
		{
			ObjectPoolManager.instance.taserUnitPool.Release(generatedTaser[i]);
		}

		for (int i = 0; i < generatedFriends.Count; i++)
		{
			ObjectPoolManager.instance.fbBoxPool.Release(generatedFriends[i]);
			// The friend arrow is deactivated once for every friend box that is released.
			UiManager.instance.screenGame.DeactivateFriendArrow();

		}
		
		for (int i = 0; i < generatedMagnets.Count; i++)
		{
			ObjectPoolManager.instance.magnetPool.Release(generatedMagnets[i]);
		}

		for (int i = 0; i < generatedEMP.Count; i++)
		{
			ObjectPoolManager.instance.empPool.Release(generatedEMP[i]);
		}

		for (int i = 0; i < generatedFlash.Count; i++)
		{
			ObjectPoolManager.instance.flashPool.Release(generatedFlash[i]);
		}

		for (int i = 0; i < generatedLetters.Count; i++)
		{
			ObjectPoolManager.instance.letterPool.Release(generatedLetters[i]);
		}

		for (int i = 0; i < objectGenerationList.Count; i++)
		{
			objectGenerationList[i].ReleaseAllCars();
		}
	}
	#endregion
	
	#region Material functions
	public void SwitchMaterial(Material mat, Material matPlanar, Material matWater)
	{
		// The name is printed only for a non-null material, but null materials are still passed on
		// to each manager.
		if (mat != null)
		{
			print("ChangeGroundMaterial:" + mat.name);
		}
		
		foreach (MaterialManager item in planarMaterialList)
		{
			item.SwitchMaterial(matPlanar);
		}

		foreach (MaterialManager item in mainMaterialList)
		{
			item.SwitchMaterial(mat);
		}
		
		foreach (MaterialManager item in waterMaterialList)
		{
			item.SwitchMaterial(matWater);
		}
		
		// Keeps the main material so other code can read which ground material is current.
		materialObjects = mat;
	}
	
	[ContextMenu("Generate Material Managers")]
	public void GenerateMaterialManagers()
	{
		// Shaders are looked up by name; each renderer is then sorted into a group by comparing
		// its shared material's shader against these three.
		Shader shaderPlanar = Shader.Find("Mobile/Diffuse with Shadow pass");
		Shader shaderMain = Shader.Find("Mobile/Diffuse");
		Shader shaderWater = Shader.Find("WaterWithShadow");

		// The three lists are cleared without a null check, so they must already exist.
		planarMaterialList.Clear();
		mainMaterialList.Clear();
		waterMaterialList.Clear();
		
		Transform parent = transform;
		
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			
			MaterialManager item = child.GetComponent<MaterialManager>();
			if (item != null)
			{
				item.mat = child.GetComponent<MeshRenderer>();

				if (item.mat.sharedMaterial.shader == shaderPlanar)
				{
					planarMaterialList.Add(item);
				}
				else
				if (item.mat.sharedMaterial.shader == shaderMain)
				{
					mainMaterialList.Add(item);
				}
				else
				if (item.mat.sharedMaterial.shader == shaderWater)
				{
					waterMaterialList.Add(item);
				}
				else
				{
					// A renderer whose shader matches none of the three is left out of every group
					// and only logged.
					Debug.Log(item.mat.sharedMaterial.shader.ToString());
				}
			}
		}
	}
	#endregion

	#region Collectables
	/// <summary>
	/// Uses the default range of 2.1 world units unless the caller passes one; an item at exactly
	/// that distance is still collected.
	/// </summary>
	public void CollectItemsInRange(float m_range = 2.1f)
	{
		Vector3 p = GameMaster.instance.player.transform.position;

		for (int i = 0; i < generatedCoins.Count; i++)
		{
			// An item needs its game object active, the component present and isActive set before
			// Collect is called, so an item already taken or hidden is skipped.
			if (generatedCoins[i].activeSelf && Vector3.Distance(generatedCoins[i].transform.position, p) <= m_range)
			{
				Collectable c = generatedCoins[i].GetComponent<Collectable>();

				if (c != null)
				{
					if (c.isActive)
					{
						c.Collect();
					}
				}
			}
		}

		for (int i = 0; i < generatedTimes.Count; i++)
		{
			if (generatedTimes[i].activeSelf && Vector3.Distance(generatedTimes[i].transform.position, p) <= m_range)
			{
				Collectable c = generatedTimes[i].GetComponent<Collectable>();

				if (c != null)
				{
					if (c.isActive)
					{
						c.Collect();
					}
				}
			}
		}

		for (int i = 0; i < generatedMagnets.Count; i++)
		{
			if (generatedMagnets[i].activeSelf && Vector3.Distance(generatedMagnets[i].transform.position, p) <= m_range)
			{
				Collectable c = generatedMagnets[i].GetComponent<Collectable>();

				if (c != null)
				{
					if (c.isActive)
					{
						c.Collect();
					}
				}
			}
		}

		for (int i = 0; i < generatedLetters.Count; i++)
		{
			if (generatedLetters[i].activeSelf && Vector3.Distance(generatedLetters[i].transform.position, p) <= m_range)
			{
				Collectable c = generatedLetters[i].GetComponent<Collectable>();

				if (c != null)
				{
					if (c.isActive)
					{
						c.Collect();
					}
				}
			}
		}
		
		for (int i = 0; i < generatedFlash.Count; i++)
		{
			if (generatedFlash[i].activeSelf && Vector3.Distance(generatedFlash[i].transform.position, p) <= m_range)
			{
				Collectable c = generatedFlash[i].GetComponent<Collectable>();
				
				if (c != null)
				{
					if (c.isActive)
					{
						c.Collect();
					}
				}
			}
		}

		for (int i = 0; i < generatedEMP.Count; i++)
		{
			if (generatedEMP[i].activeSelf && Vector3.Distance(generatedEMP[i].transform.position, p) <= m_range)
			{
				Collectable c = generatedEMP[i].GetComponent<Collectable>();

				if (c != null)
				{
					if (c.isActive)
					{
						c.Collect();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Does nothing unless this line belongs to the level currently being played.
	/// </summary>
	public void DisappearTimeCoins()
	{
		if (level == GameMaster.instance.level)
		{
			for (int i = 0; i < generatedTimes.Count; i++)
			{
				if (generatedTimes[i].activeSelf)
				{
					CollectableTime c = generatedTimes[i].GetComponent<CollectableTime>();
					
					if (c != null)
					{
						if (c.isActive)
						{
							c.Hide();
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Checks the components in a fixed order and removes the object from the first matching list
	/// only; an object with none of these components is left untouched.
	/// </summary>
	public void Unregister(GameObject go)
	{
		if (go.GetComponent<CollectableCoin>() != null)
		{
			generatedCoins.Remove(go);
		}
		else
		if (go.GetComponent<CollectableTime>() != null)
		{
			generatedTimes.Remove(go);
		}
		else
		if (go.GetComponent<CollectableMagnet>() != null)
		{
			generatedMagnets.Remove(go);
		}
		else
		if (go.GetComponent<CollectableFBBox>() != null)
		{
			generatedFriends.Remove(go);
		}
		else
		if (go.GetComponent<CollectableLetter>() != null)
		{
			generatedLetters.Remove(go);
		}
	}
	
	#endregion	

	#region Support classes

	[System.Serializable]
	public class SubLine
	{
		public SubLineType	type;
		public Vector3		relativePosition;
		
		bool mIsVisible = true;
		[HideInInspector] public GameObject currentGameObject;
		[HideInInspector] public Transform	parentTransform;
		
		#region Visibility
		
		public Vector3 position
		{
			// Adds the offset to the parent's world position, so the parent must be set, as
			// GenerateSubLines does, before this is read.
			get { return parentTransform.position + relativePosition; }
		}
		
		public bool isVisible
		{
			get { return mIsVisible; }
			set
			{
				if (mIsVisible != value)
				{
					mIsVisible = value;
					
					// Activating or deactivating the game object
					// will recursively do it for all child objects
					if (currentGameObject == null)
					{
						// Falls back to the parent's game object, which is the whole line when the
						// parent came from GenerateSubLines.
						currentGameObject = parentTransform.gameObject;
					}
					
					currentGameObject.SetActive(mIsVisible);
				}
			}
		}
		#endregion
	}

	#endregion
}
