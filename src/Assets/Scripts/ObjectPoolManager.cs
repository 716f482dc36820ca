using UnityEngine;

public class ObjectPoolManager : Singleton<ObjectPoolManager>
{
	public GameObject bombPrefab, bombMiniGameBonusPrefab, coinPrefab, timePrefab, magnetPrefab, flashPrefab, empPrefab, letterPrefab, fbBoxPrefab;
	public GameObject sniperPrefab, grenadierPrefab, droneUnitPrefab, taserUnitPrefab, grenadePrefab, smallBombExplosionPrefab, explosionSquarePrefab;

	public int bombPoolSize, bombMiniGameBonusPoolSize, coinPoolSize, timePoolSize, magnetPoolSize, flashPoolSize, empPoolSize, letterPoolSize, fbBoxPoolSize;
	public int sniperPoolSize, grenadierPoolSize, droneUnitPoolSize, taserUnitPoolSize, grenadePoolSize, smallBombExplosionPoolSize, explosionSquarePoolSize;

	[HideInInspector] public Pool bombPool, bombMiniGameBonusPool, coinPool, timePool, magnetPool, flashPool, empPool, letterPool, fbBoxPool;
	[HideInInspector] public Pool sniperPool, grenadierPool, droneUnitPool, taserUnitPool, grenadePool, smallBombExplosionPool, explosionSquarePool;

	private Pool[] pools;

	void Awake()
	{
		bombPool = Create(bombPrefab, bombPoolSize);
		bombMiniGameBonusPool = Create(bombMiniGameBonusPrefab, bombMiniGameBonusPoolSize);
		coinPool = Create(coinPrefab, coinPoolSize);
		timePool = Create(timePrefab, timePoolSize);
		magnetPool = Create(magnetPrefab, magnetPoolSize);
		flashPool = Create(flashPrefab, flashPoolSize);
		empPool = Create(empPrefab, empPoolSize);
		letterPool = Create(letterPrefab, letterPoolSize);
		fbBoxPool = Create(fbBoxPrefab, fbBoxPoolSize);
		sniperPool = Create(sniperPrefab, sniperPoolSize);
		grenadierPool = Create(grenadierPrefab, grenadierPoolSize);
		droneUnitPool = Create(droneUnitPrefab, droneUnitPoolSize);
		taserUnitPool = Create(taserUnitPrefab, taserUnitPoolSize);
		grenadePool = Create(grenadePrefab, grenadePoolSize);
		smallBombExplosionPool = Create(smallBombExplosionPrefab, smallBombExplosionPoolSize);
		explosionSquarePool = Create(explosionSquarePrefab, explosionSquarePoolSize);

		pools = new Pool[] { bombPool, bombMiniGameBonusPool, coinPool, timePool, magnetPool, flashPool, empPool, letterPool, fbBoxPool,
			sniperPool, grenadierPool, droneUnitPool, taserUnitPool, grenadePool, smallBombExplosionPool, explosionSquarePool };
	}

	Pool Create(GameObject prefab, int size)
	{
		Pool pool = new Pool();
		pool.Init(prefab, size, transform);
		pool.Populate();
		return pool;
	}

	void Update()
	{
		for (int i = 0; i < pools.Length; i++)
		{
			pools[i].UpdatePool();
		}
	}

	public void ReleaseAll()
	{
		for (int i = 0; i < pools.Length; i++)
		{
			pools[i].ReleaseAll();
		}
	}
}
