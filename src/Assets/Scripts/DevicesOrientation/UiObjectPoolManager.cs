/*
 * Builds two object pools for bomb timer UI objects in Awake, each from its prefab, the number 2
 * and its container, followed by Populate. Because this happens in Awake, the pools exist before
 * Start runs on objects loaded with the scene. ReleaseAll forwards to both pools.
 */
using UnityEngine;

public class UiObjectPoolManager : Singleton<UiObjectPoolManager>
{
    #region BombTimer
    public Transform            bombTimerContainer;
    public GameObject           bombTimerPrefab;
    [HideInInspector] public Pool bombTimerPool;
    #endregion

    #region BonusBombTimer
    public Transform bonusBombTimerContainer;
    public GameObject bonusBombTimerPrefab;
    [HideInInspector] public Pool bonusBombTimerPool;
    #endregion

    void Awake()
    {
        bombTimerPool = new Pool();
        bombTimerPool.Init(bombTimerPrefab, 2, bombTimerContainer);
        bombTimerPool.Populate();

        bonusBombTimerPool = new Pool();
        bonusBombTimerPool.Init(bonusBombTimerPrefab, 2, bonusBombTimerContainer);
        bonusBombTimerPool.Populate();
    }

    public void ReleaseAll()
    {
        bombTimerPool.ReleaseAll();
        bonusBombTimerPool.ReleaseAll();
    }
}
