using System.Collections.Generic;
using UnityEngine;

public class SkinPreferences : Singleton<SkinPreferences>
{
	public enum SkinType
	{
		Beefeater,
		Stig,
		Pilot
	}

	[System.Serializable]
	public class Settings
	{
		public SkinType type;
		public int id;
		public string languageKey;
		public Sprite render;
		public Sprite storeRender;
		public Sprite leaderboardRender;

		public string LocalizedName
		{
			get { return I2.Loc.ScriptLocalization.Get(languageKey); }
		}
	}

	public List<Settings> settings = new List<Settings>();

	public Settings GetSettings(SkinType type)
	{
		return settings.Find(s => s.type == type);
	}

	public Settings GetSettings(int characterID)
	{
		return settings.Find(s => s.id == characterID);
	}

	public SL_Skins Data(SkinType type)
	{
		return Singleton<GameSettings>.Instance.data.skins.Find(s => s.type == type);
	}

	public void Equip(SkinType type)
	{
		foreach (SL_Skins skin in Singleton<GameSettings>.Instance.data.skins)
		{
			skin.isEquipped = skin.type == type ? 1 : 0;
		}
	}

	public bool IsSkinEquipped()
	{
		return Singleton<GameSettings>.Instance.data.skins.Exists(s => s.isEquipped == 1);
	}

	public int GetEquippedSkin()
	{
		return (int)Singleton<GameSettings>.Instance.data.skins.Find(s => s.isEquipped == 1).type;
	}
}
