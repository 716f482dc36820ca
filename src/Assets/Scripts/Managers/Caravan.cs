using UnityEngine;

public class Caravan : MonoBehaviour
{
	
	public Line ln;
		
	private int generatePosition = -3;

	private void Start()
	{
		
	}
	
    private void Update()
    {
		// Spawns when within 0.1 of -3 or 3, then switches to the other point, so each point fires
		// once per pass.
		if (Mathf.Abs(gameObject.transform.position.x - generatePosition) < 0.1f)
		{
			GenerateItems();
			if (generatePosition == -3)
			{
				generatePosition = 3;
			} else if (generatePosition == 3)
			{
				generatePosition = -3;
			}
		}
    }

    private void GenerateItems()
    {
        // random item indexes
        int index = Random.Range(0, 3);

        GameObject go;
        // coin
        if (index == 0)
        {
            go = Singleton<ObjectPoolManager>.Instance.coinPool.Get();
        }
        // time
        else if (index == 1)
        {
            go = Singleton<ObjectPoolManager>.Instance.timePool.Get();
        }
        // magneto
        else
        {
            go = Singleton<ObjectPoolManager>.Instance.magnetPool.Get();
        }

        go.transform.position = gameObject.transform.position;

        go.SetActive(true);

        // Every pooled prefab must carry a Collectable, or this returns null.
        Collectable generatedItemCollectable = go.GetComponent<Collectable>();

        generatedItemCollectable.Activate();

        // By sending line object, those generated items can unregister from continous ground's children list.
        generatedItemCollectable.line = ln;

        // By adding generated item on continous ground's children list, when looping is performed for the generated objects, we handled them, too.
        if (index == 0)
        {
            ln.generatedCoins.Add(go);
        }
        else if (index == 1)
        {
            ln.generatedTimes.Add(go);
        }

        else
        {
            ln.generatedMagnets.Add(go);
        }

        // Released after 5 s whether or not it was collected.
        generatedItemCollectable.DeactivateOnTime(5.0f);
    }
}
