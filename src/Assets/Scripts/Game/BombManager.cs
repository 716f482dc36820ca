using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BombManager : Singleton<BombManager>
{
	public float alertTime = 5;

	public List<BaseBomb> bombList = new List<BaseBomb>();

	private Dictionary<BaseBomb, GameObject> timers = new Dictionary<BaseBomb, GameObject>();

	public bool isAllBombsDefused
	{
		get
		{
			foreach (BaseBomb bomb in bombList)
			{
				if (bomb is Bomb && bomb.isInCurrentLevel && !bomb.wasDefused && !bomb.exploded)
				{
					return false;
				}
			}
			return true;
		}
	}

	public bool isDefusing
	{
		get
		{
			foreach (BaseBomb bomb in bombList)
			{
				if (bomb.defusing)
				{
					return true;
				}
			}
			return false;
		}
	}

	void Update()
	{
		foreach (BaseBomb bomb in bombList)
		{
			if (bomb.canBeVisibleTimer && bomb.timer <= alertTime && !bomb.isShortTimeAlertActive)
			{
				Alert(bomb);
			}
		}

		foreach (KeyValuePair<BaseBomb, GameObject> timer in timers)
		{
			timer.Value.SetActive(timer.Key.canBeVisibleTimer && timer.Key.isTimerVisible);
			timer.Value.GetComponentInChildren<Text>(true).text = timer.Key.timeLabel;
		}
	}

	Pool TimerPool(BaseBomb bomb)
	{
		return bomb is Bomb ? Singleton<UiObjectPoolManager>.Instance.bombTimerPool : Singleton<UiObjectPoolManager>.Instance.bonusBombTimerPool;
	}

	void Alert(BaseBomb bomb)
	{
		bomb.isShortTimeAlertActive = true;
		if (bomb is Bomb)
		{
			((Bomb)bomb).audioBombTicking.Play();
		}
	}

	public void AddBomb(GameObject go)
	{
		BaseBomb bomb = go.GetComponent<BaseBomb>();
		bombList.Add(bomb);
		timers[bomb] = TimerPool(bomb).Get();
	}

	public void RemoveBomb(GameObject go)
	{
		BaseBomb bomb = go.GetComponent<BaseBomb>();
		HideBombInfo(bomb);
		bombList.Remove(bomb);

		if (bomb is Bomb)
		{
			Singleton<ObjectPoolManager>.Instance.bombPool.Release(go);
		}
		else
		{
			Singleton<ObjectPoolManager>.Instance.bombMiniGameBonusPool.Release(go);
		}
	}

	public void Restart()
	{
		bombList.Clear();
		timers.Clear();
	}

	public void RecalculateBombs(int level)
	{
		foreach (BaseBomb bomb in bombList)
		{
			if (bomb.level == level && !bomb.wasDefused)
			{
				bomb.Activate();
			}
		}
	}

	public void SortBombsUi()
	{
		List<BaseBomb> sorted = new List<BaseBomb>(timers.Keys);
		sorted.Sort((a, b) => a.timer.CompareTo(b.timer));

		for (int i = 0; i < sorted.Count; i++)
		{
			timers[sorted[i]].transform.SetSiblingIndex(i);
		}
	}

	public void HideBombInfo(BaseBomb bomb)
	{
		GameObject timer;
		if (timers.TryGetValue(bomb, out timer))
		{
			TimerPool(bomb).Release(timer);
			timers.Remove(bomb);
		}
	}

	public void StopBeepSoundAllBombs()
	{
		foreach (BaseBomb bomb in bombList)
		{
			bomb.StopBeepSound();
		}
	}

	public void StopDefusingAllBombs()
	{
		foreach (BaseBomb bomb in bombList)
		{
			bomb.StopDefusing();
		}
	}

	public void DisableAllBombs()
	{
		foreach (BaseBomb bomb in bombList)
		{
			if (bomb.canBeVisibleTimer && bomb.isInCurrentLevel)
			{
				bomb.DisableByEmp();
				HideBombInfo(bomb);
			}
		}
	}

	public void DisableBombByMalfunction()
	{
		foreach (BaseBomb bomb in bombList)
		{
			if (bomb.canBeVisibleTimer && bomb.timer <= 0)
			{
				bomb.DisableByEmp();
				HideBombInfo(bomb);
				break;
			}
		}
	}

	public void AlertOnAllBombs()
	{
		foreach (BaseBomb bomb in bombList)
		{
			if (bomb.canBeVisibleTimer && bomb.isInCurrentLevel)
			{
				Alert(bomb);
			}
		}
	}

	public void CheckTimerAlert()
	{
		foreach (BaseBomb bomb in bombList)
		{
			if (bomb.isShortTimeAlertActive && bomb.timer > alertTime)
			{
				bomb.isShortTimeAlertActive = false;
				bomb.StopBeepSound();
			}
		}
	}
}
