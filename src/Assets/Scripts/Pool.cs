/*
 * Keeps instances of one prefab in three parallel lists that share an index: the object, whether
 * it is in use, and the seconds left before a delayed release. Init stores settings, Populate
 * creates poolSize inactive objects, Get hands one out, and the Release methods and ReleaseAll
 * return them. UpdatePool must run each frame for delayed releases to happen.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pool
{
    public GameObject   prefab;
    public int          poolSize;
    public Transform    parent;

    List<GameObject> pool = new List<GameObject>();
    List<bool> usedObjects = new List<bool>();
    List<float> releaseObjectForTime = new List<float>();

    public void Init(GameObject prefab, int poolSize, Transform parent)
    {
        this.prefab     = prefab;
        this.poolSize   = poolSize;
        this.parent     = parent;
    }


    public void UpdatePool()
    {
        for (int i = 0; i < usedObjects.Count; i++)
        {
            if(releaseObjectForTime[i] > 0)
            {
                releaseObjectForTime[i] -= Time.deltaTime;
                if(releaseObjectForTime[i] <= 0)
                {
                    usedObjects[i] = false;
                    pool[i].SetActive(false);
                }
            }
        }
    }



    GameObject Create(bool used = false)
    {
        GameObject go = GameObject.Instantiate(prefab, parent);
        go.SetActive(false);
        pool.Add(go);
        usedObjects.Add(used);
        releaseObjectForTime.Add(0);
        return go;
    }
    public void Populate()
    {
        for (int i = 0; i < poolSize; i++)
        {
            Create(false);
        }
    }

    /// <summary>
    /// Only marks the object as used; it stays inactive until the caller activates it. When all
    /// objects are in use, a new one is created already marked used, so the pool grows past
    /// poolSize.
    /// </summary>
    public GameObject Get()
    {
        for (int i = 0; i < pool.Count; i++)
        {
            if (!usedObjects[i])
            {
                usedObjects[i] = true;
                return pool[i];
            }
        }
        return Create(true);
    }

    public void Release(GameObject go)
    {
        go.SetActive(false);
        for (int i = 0; i < usedObjects.Count; i++)
        {
            if (pool[i].Equals(go))
            {
                usedObjects[i] = false;
                releaseObjectForTime[i] = 0;
                break;
            }
        }
    }

    /// <summary>
    /// Only arms the timer. The object stays active and in use until UpdatePool counts it down to
    /// zero.
    /// </summary>
    public void Release(GameObject go,float delay)
    {
        for (int i = 0; i < usedObjects.Count; i++)
        {
            if (pool[i].Equals(go))
            {
                releaseObjectForTime[i] = delay;
                break;
            }
        }
    }

    public void ReleaseAll()
    {
        for (int i = 0; i < usedObjects.Count; i++)
        {
            usedObjects[i] = false;
            releaseObjectForTime[i] = 0;
            pool[i].SetActive(false);
        }
    }
}
