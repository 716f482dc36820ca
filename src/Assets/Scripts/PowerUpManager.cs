using System.Collections.Generic;

public class PowerUpManager : Singleton<PowerUpManager>
{
	public List<PowerUpSettings> powerUps = new List<PowerUpSettings>();

	public List<PowerUpSettings> GetList(PowerUp type)
	{
		return powerUps.FindAll(p => p.type == type);
	}

	int DataIndex(PowerUp type)
	{
		return System.Array.FindIndex(Singleton<GameSettings>.Instance.data.powerups, p => p.powerup == type);
	}

	public SL_PowerUps GetPowerUpData(PowerUp type)
	{
		return Singleton<GameSettings>.Instance.data.powerups[DataIndex(type)];
	}

	PowerUpSettings Current(PowerUp type)
	{
		return GetList(type)[GetPowerUpData(type).index];
	}

	public float GetPowerUpValue(PowerUp type)
	{
		return Current(type).value;
	}

	public float GetPowerUpRange(PowerUp type)
	{
		return Current(type).range;
	}

	public bool IsPowerUpExist(PowerUp type, int level)
	{
		return level < GetList(type).Count;
	}

	public void LevelUp(PowerUp type)
	{
		SL_PowerUps[] data = Singleton<GameSettings>.Instance.data.powerups;
		int i = DataIndex(type);
		if (data[i].index < GetList(type).Count - 1)
		{
			data[i].index++;
		}
	}

	public int GetBoughtPowerUpsCount()
	{
		int count = 0;
		foreach (SL_PowerUps data in Singleton<GameSettings>.Instance.data.powerups)
		{
			count += data.index;
		}
		return count;
	}

	public int GetAllPowerUpsCount()
	{
		int count = 0;
		foreach (SL_PowerUps data in Singleton<GameSettings>.Instance.data.powerups)
		{
			if (IsPowerUpExist(data.powerup, 0))
			{
				count += GetList(data.powerup).Count - 1;
			}
		}
		return count;
	}
}
