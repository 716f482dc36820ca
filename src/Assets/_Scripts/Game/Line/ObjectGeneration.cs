using System.Collections.Generic;
using UnityEngine;

public class ObjectGeneration : MonoBehaviour
{
	public GameObject carPrefab;
	public int poolSize = 3;
	public float speed = 3;
	public float interval = 3;
	public float length = 24;
	public bool toLeft;

	private Pool pool;
	private List<GameObject> cars = new List<GameObject>();
	private float timeToSpawn;

	public bool isVisible
	{
		set { gameObject.SetActive(value); }
	}

	void Awake()
	{
		pool = new Pool();
		pool.Init(carPrefab, poolSize, transform);
		pool.Populate();
	}

	void Update()
	{
		if (GameStateManager.isPaused)
		{
			return;
		}

		float direction = toLeft ? -1 : 1;

		timeToSpawn -= Time.deltaTime;
		if (timeToSpawn <= 0)
		{
			timeToSpawn = interval;
			GameObject car = pool.Get();
			Vector3 scale = car.transform.localScale;
			scale.x = Mathf.Abs(scale.x) * direction;
			car.transform.localScale = scale;
			car.transform.localPosition = new Vector3(-direction * length / 2, 0, 0);
			car.SetActive(true);
			cars.Add(car);
		}

		for (int i = cars.Count - 1; i >= 0; i--)
		{
			Transform car = cars[i].transform;
			car.localPosition = new Vector3(car.localPosition.x + direction * speed * Time.deltaTime, car.localPosition.y, car.localPosition.z);
			if (Mathf.Abs(car.localPosition.x) > length / 2)
			{
				pool.Release(cars[i]);
				cars.RemoveAt(i);
			}
		}
	}

	public void ReleaseAllCars()
	{
		pool.ReleaseAll();
		cars.Clear();
	}
}
