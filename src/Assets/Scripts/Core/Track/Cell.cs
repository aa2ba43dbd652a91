/*
 * Represents one cell of the track. It records the cell's position, facing direction, type and
 * theme, and links to up to four neighbours. It also holds the pooled objects spawned on it:
 * model, decoration, clouds, coins, obstacles, coin circles, power-ups and cars. The constructor
 * assigns a running id and randomly spawns clouds. Calls such as OnUpdate, Pause, Mute and
 * StopMovement are forwarded to each obstacle, while RemoveObstacles and Release hand objects back
 * to their pools. Cell sets let a cell keep groups of extra cells, one of which can be marked by
 * InsertionCellSetType.
 */
using System;
using System.Collections.Generic;

using PowerUps;

using UnityEngine;

[Serializable]
public class stCell {

	/// <summary>
	/// Counter shared by all cells; it rises by one for every cell constructed.
	/// </summary>
	private static int idIndex = 0;
	
	public AVTile TileDefinition;
	public Vector3 CellPosition;
	public enCellDir CellDirection;
	public enCellDir CellDirectionSecondary = enCellDir.None;
	public enCellDir CellDirectionTertiary = enCellDir.None;
	public enCellType CellType;
	public bool CheckedForMission = false;
	public enCellTheme CellTheme;
	public MeshRenderer CellModelRenderer;
	public stCell NeighbourN;      
	public stCell NeighbourS;      
	public stCell NeighbourE;      
	public stCell NeighbourW;

    /// <summary>
    /// Percent chance per cloud slot: Random.Range(0,100) yields 0 to 99 and the test uses &lt;=,
    /// so each of the six slots spawns with odds of 26 in 100, about 1.6 clouds per cell.
    /// </summary>
    private const int CloudChance = 25;
	
	private stCell _Previous;    
	public stCell Previous
	{
		get
		{
			// When unset, the previous cell is taken from the neighbour opposite the facing
			// direction. It stays null for other directions or a missing neighbour, so the lookup
			// is retried on every read.
			if(_Previous == null)
				SetPreviousCell();
			
			return _Previous;
		}
		set
		{
			_Previous = value;	
		}
	}
	private void SetPreviousCell()
	{
		switch(CellDirection)
		{
		case enCellDir.North:
			_Previous = NeighbourS;
			break;
		case enCellDir.East:
			_Previous = NeighbourW;	
			break;
		case enCellDir.South:
			_Previous = NeighbourN;
			break;
		case enCellDir.West:
			_Previous = NeighbourE;
			break;	
		}
	}
	
	public CarSceneryObjectManager CarManager;
	public AGBreakableObject[] Breakables;
	private AVManagedGameObject _CellModel;
	public AVManagedGameObject CellModel
	{
		get
		{
			return _CellModel;
		}
		set
		{
			_CellModel = value;
			//reset the position of all breakable meshes contained in the model
			Breakables = _CellModel.gameObject.GetComponentsInChildren<AGBreakableObject>();

			foreach(AGBreakableObject breakable in Breakables)
			{
				breakable.ResetPosition();
			}
		}
	}
	
	public List<AVManagedGameObject> m_deco = new List<AVManagedGameObject>();
	public List<AVManagedGameObject> m_Clouds = new List<AVManagedGameObject>();
	public List<Coin> m_Coins = new List<Coin>();
	public List<AGObstacle> m_ObstacleList = new List<AGObstacle>();
	public List<CoinCircleGenerator> m_CoinCircles = new List<CoinCircleGenerator>();
	public List<GameObject> m_Chavs = new List<GameObject>();
	public List<LineRenderer> m_Cables = new List<LineRenderer>();
	
	public CellCollisionArea[] ContainedCollisionAreas;
	
	public bool Visited = false;
	
	public bool RezUsedOnCell = false;
	
	public bool LeftRightSoundUsed = false;
	
	public string DeathReason = "UnknownCause";
	
	public bool ForcedCellType = false;
	
	public int id;

	public List<GameObject> FakedTiles;

    public stCell(Vector3 cellPosition, enCellDir cellDirection, enCellType cellType, stCell previous)
    {
	    CellPosition = cellPosition;
		CellDirection = cellDirection;
		CellType = cellType;
		CellTheme = enCellTheme.NewYork;
		
		_Previous = previous;
		
		NeighbourN = null;
		NeighbourS = null;
		NeighbourE = null;
		NeighbourW = null;
		
		CheckedForMission = false;
		id = idIndex;
		idIndex++;
		
		DeathReason = "UnknownCause";

        // Clouds spawn during construction, so Clouds.m_Instance must exist before any cell is
        // created.
        CreateClouds();
    }
	
	private bool _HasInitialized = false;
	public bool HasInitialized
	{
		get
		{
			return _HasInitialized;
		}
		set
		{
			_HasInitialized = value;
		}
	}
	
	private bool _HasInitializedObstacles = false;
	public bool HasInitializedObstacles
	{
		get
		{
			return _HasInitializedObstacles;
		}
		set
		{
			_HasInitializedObstacles = value;
		}
	}
	
	private bool _HasInitializedPowerups = false;
	public bool HasInitializedPowerups
	{
		get
		{
			return _HasInitializedPowerups;
		}
		set
		{
			_HasInitializedPowerups = value;
		}
	}
	
	public List<PowerUpObject> PowerUps = new List<PowerUpObject>();
	
	private void CreateClouds()
	{
		for(int i = 0; i < 6; i++)
		{
			int threshold = UnityEngine.Random.Range(0, 100);
            if (threshold <= CloudChance)
            {
                
                m_Clouds.Add(Clouds.m_Instance.SpawnCloud(CellPosition, Quaternion.identity, i));
            }
		}
	}
	
	public void OnUpdate()
	{
		for(int i = m_ObstacleList.Count - 1; i >= 0; i--)
		{
			m_ObstacleList[i].OnUpdate();
		}
		for(int i = m_CoinCircles.Count - 1; i >= 0; i--)
		{
			m_CoinCircles[i].OnUpdate();
		}
	}
	public void StopSounds()
	{
		for(int i = m_ObstacleList.Count - 1; i >= 0; i--)
		{
			m_ObstacleList[i].StopIdleSounds();
		}
	}
	
	public Transform CheckIfCollideWithAnObstacle(Vector3 pos)
	{
		Transform transToRet = null;
		for(int i = m_ObstacleList.Count - 1; i >= 0; i--)
		{
			// Returns the first hit found scanning from the end of the list, or null when nothing
			// collides.
			transToRet = m_ObstacleList[i].CheckIfCollides(pos);
			if(transToRet != null)
				return transToRet;
		}
		return null;
	}
	
	public void StopMovement()
	{
		for(int i = m_ObstacleList.Count - 1; i >= 0; i--)
		{
			m_ObstacleList[i].StopMovement();
		}
	}
	
	public void Mute(bool mute)
	{
		for(int i = m_ObstacleList.Count - 1; i >= 0; i--)
		{
			if(mute)
				m_ObstacleList[i].Mute();
			else
				m_ObstacleList[i].UnMute();
		}
	}
	
	public void Pause(bool paused)
	{
		for(int i = m_ObstacleList.Count - 1; i >= 0; i--)
		{
			if(paused)
				m_ObstacleList[i].Pause();
			else
				m_ObstacleList[i].UnPause();
		}
	}
	
	/// <summary>
	/// Clears gameplay objects but keeps the model, decoration and clouds. Every coin still on the
	/// cell counts as missed before it is recycled.
	/// </summary>
	public void RemoveObstacles()
	{
		for(int j = PowerUps.Count - 1; j >= 0; j--)
		{
			// A daily-task letter is also cleared in the task manager before the power-up is
			// released.
			if(PowerUps[j].type == PowerUpType.DailyTaskLetter)
			{
				DailyTaskManager.Manager.KillLetter();
			}
			PowerUps[j].Release();
			PowerUps.RemoveAt(j);
		}
		
		if(CarManager != null)
		{
			CarManager.Release();
			CarManager = null;	
		}
		for(int i = m_ObstacleList.Count - 1; i >= 0; i--)
		{
			m_ObstacleList[i].Release();
			m_ObstacleList.RemoveAt(i);
		}
		for(int i = m_CoinCircles.Count - 1; i >= 0; i--)
		{
			m_CoinCircles[i].Release();
			m_CoinCircles[i] = null;
			m_CoinCircles.RemoveAt(i);
		}
		
		if(m_Coins.Count > 0)
		{
			for (int i = m_Coins.Count - 1; i >= 0; i--)
			{
				GameData.CoinsMissed++;
				GameCoinManager.RecycleCoin(m_Coins[i], CoinDestroyReason.RECYCLING_TILE);
				m_Coins.RemoveAt(i);
			}
		}
	}
	
	public void RemoveObstaclesIfNear()
	{
		for(int i = m_ObstacleList.Count - 1; i >= 0; i--)
		{
			// Only obstacles whose z distance to the player is under the threshold are removed;
			// the rest stay.
			if(Mathf.Abs(GameData.PlayerPosition.z - m_ObstacleList[i].m_CachedTransform.position.z) < GameConstants.ObstacleRemoveAfterDropDistance)
			{
				m_ObstacleList[i].Release();
				m_ObstacleList.RemoveAt(i);
			}
		}
	}
	
	public void Release()
	{
		// Cell sets are cleaned first; every set except the insertion-type set releases its cells.
		CleanUpCellSets();
		
		for(int j = PowerUps.Count - 1; j >= 0; j--)
		{
			if(PowerUps[j].type == PowerUpType.DailyTaskLetter)
			{
				DailyTaskManager.Manager.KillLetter();
			}
			PowerUps[j].Release();
			PowerUps.RemoveAt(j);
		}
		
		
		if(CarManager != null)
		{
			CarManager.Release();
			CarManager = null;
		}
		for(int i = m_ObstacleList.Count - 1; i >= 0; i--)
		{
			m_ObstacleList[i].Release();
			m_ObstacleList.RemoveAt(i);
		}
		for(int i = m_CoinCircles.Count - 1; i >= 0; i--)
		{
			m_CoinCircles[i].Release();
			m_CoinCircles[i] = null;
			m_CoinCircles.RemoveAt(i);
		}
		if(m_Coins.Count > 0)
		{
			for (int i = m_Coins.Count - 1; i >= 0; i--)
			{
				GameData.CoinsMissed++;
				GameCoinManager.RecycleCoin(m_Coins[i], CoinDestroyReason.RECYCLING_TILE);
				m_Coins.RemoveAt(i);
			}
		}
		
		for(int i = m_deco.Count - 1; i >= 0; i--)
		{
			PoolingManager.Recycle(m_deco[i]);
			m_deco.RemoveAt(i);
		}
		
		for(int i = m_Clouds.Count - 1; i >= 0; i--)
		{
			PoolingManager.Recycle(m_Clouds[i]);
			m_Clouds.RemoveAt(i);
		}
		
		PoolingManager.Recycle(_CellModel);
		
		// Cleared so the cell can be initialised again.
		_HasInitialized = false;
		_HasInitializedObstacles = false;
	}
	
	/// <summary>
	/// Follows the facing direction; returns null when that neighbour is missing or the direction
	/// is not one of the four handled.
	/// </summary>
	public stCell GetNextCell()
	{
		switch(CellDirection)
		{
		case enCellDir.North:
			   if(NeighbourN != null)
				return NeighbourN;
			break;
		case enCellDir.East:
			   if(NeighbourE != null)
				return NeighbourE;
			break;
		case enCellDir.South:
			   if(NeighbourS != null)
				return NeighbourS;
			break;
		case enCellDir.West:
			   if(NeighbourW != null)
				return NeighbourW;
			break;
		}
		
		return null;
	}
	
	/// <summary>
	/// A cell counts as a corner when it has a neighbour sideways to its facing, e.g. a
	/// north-facing cell with an east or west neighbour.
	/// </summary>
	public bool IsCorner()
	{
		if(CellDirection == enCellDir.North)
		{
			if(NeighbourE != null || NeighbourW != null)
				return true;
		}
		if(CellDirection == enCellDir.South)
		{
			if(NeighbourE != null || NeighbourW != null)
				return true;
		}
		if(CellDirection == enCellDir.East)
		{
			if(NeighbourN != null || NeighbourS != null)
				return true;
		}
		if(CellDirection == enCellDir.West)
		{
			if(NeighbourN != null || NeighbourS != null)
				return true;
		}
		return false;
	}
	
	//***********cell set stuff for tricky tiles******************
	private CellSetType _InsertionCellSetType;
	public CellSetType InsertionCellSetType
	{
		get
		{
			return _InsertionCellSetType;
		}
		set
		{
			_InsertionCellSetType = value;
		}
	}
	
	public enum CellSetType
	{
		NONE = 0,
		JUNCTION_LEFT,
		JUNCTION_RIGHT,
		JUNCTION_FORWARD,
	}
	
	public List<CellSet> CellSets;
	
	public class CellSet
	{
		public CellSetType Type;
		private List<stCell> _cells;
		
		
		public CellSet()
		{
		}
		public stCell AddCellToSet(stCell cell)
		{
			if(_cells == null)
				_cells = new List<stCell>();
			
			_cells.Add(cell);
			return cell;
		}
		
		public stCell[] Cells
		{
			get
			{
				// Returns a new array each call, or null if no cell was ever added.
				if(_cells != null)
					return _cells.ToArray();
				else
					return null;
			}
		}
		
		/// <summary>
		/// Releases every contained cell and drops the list, so Cells returns null afterwards.
		/// </summary>
		public void Release()
		{
			if(_cells != null)
			{
				for(int i = 0; i < _cells.Count; i++)
				{
					_cells[i].Release();
				}
				_cells.Clear();
				_cells = null;
			}
			
		}
	}
	
	/// <summary>
	/// Creates the list on first use. Several sets of one type may be added, and
	/// GetInsertionCellSet returns the first match.
	/// </summary>
	public CellSet CreateNewInsertionSet(CellSetType type)
	{
		CellSet newSet = new CellSet();
		
		if(CellSets == null)
			CellSets = new List<CellSet>();
		
		newSet.Type = type;
		
		CellSets.Add(newSet);
		
		return newSet;
	}
	
	public stCell[] GetInsertionCellSet()
	{
		// CellSets must be non-null whenever an insertion type is set, because the loop reads it
		// without a check.
		if(InsertionCellSetType != CellSetType.NONE)
		{
			for(int i = 0; i < CellSets.Count; i++)
			{
				if(CellSets[i].Type == InsertionCellSetType)
					return CellSets[i].Cells;
			}
		}
		
		return null;
	}
	
	public void CleanUpCellSets()
	{
		
		if(CellSets != null)
		{
			for(int i = 0; i < CellSets.Count; i++)
			{
				// The set of the insertion type keeps its cells unreleased; only the other sets
				// release theirs.
				if(CellSets[i].Type != InsertionCellSetType)
					CellSets[i].Release();
			}
			CellSets.Clear();
			CellSets = null;
		}
	}
	
	public void DetermineInsertionSetCellLink()
	{
		if(InsertionCellSetType != CellSetType.NONE)
		{
			for(int i = 0; i < CellSets.Count; i++)
			{
				if(CellSets[i].Type == InsertionCellSetType)
				{
					
				}
			}
		}
	}
}
