using System.Collections.Generic;
using UnityEngine;

public class ExplosionManager : Singleton<ExplosionManager>
{
	public float cellSize = 0.5f;
	public float explosionTime = 1.2f;
	public bool showDecals = true;
	public bool showLight = true;

	private List<Vector2> explosions = new List<Vector2>();

	public int GetGridValue(float coord)
	{
		return Mathf.RoundToInt(coord / cellSize);
	}

	Vector2 Cell(Vector3 position)
	{
		return new Vector2(GetGridValue(position.x), GetGridValue(position.z));
	}

	public string DetectObjectExceptPlayer(Vector3 position)
	{
		RaycastHit hit;
		if (Physics.SphereCast(new Vector3(position.x, 4, position.z), 0.3f, new Vector3(0, -1, 0), out hit, 100, 1 | 2048))
		{
			return hit.collider.tag;
		}
		return string.Empty;
	}

	public bool CanCreateExplosion(Vector3 position)
	{
		return !explosions.Contains(Cell(position));
	}

	public void GenerateBombToPosition(Vector3 position)
	{
		GameObject go = Singleton<ObjectPoolManager>.Instance.explosionSquarePool.Get();
		go.transform.position = position;
		go.SetActive(true);
		go.GetComponent<ExplosionSquare>().Activate(explosionTime, showDecals, showLight);
		explosions.Add(Cell(position));
	}

	public void UnRegisterExplosion(Vector3 position)
	{
		explosions.Remove(Cell(position));
	}

	public void ClearExplosionList()
	{
		explosions.Clear();
	}
}
