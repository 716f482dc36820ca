using iCloudKVS;

public class iCloudSave : Singleton<iCloudSave>
{
	public string GetiCloudSaveDate()
	{
		return KeyValueStore.GetString("saveDate");
	}

	public void SaveToCloud()
	{
		GameSettings gameSettings = Singleton<GameSettings>.Instance;
		gameSettings.data.saveDate = System.DateTime.Now.ToString();
		gameSettings.SaveAll();
		KeyValueStore.SetString("saveData", Serializer.SerializeObject(gameSettings.data));
		KeyValueStore.SetString("saveDate", gameSettings.data.saveDate);
	}

	public void LoadFromCloud(bool saveLocally)
	{
		GameSettings gameSettings = Singleton<GameSettings>.Instance;
		gameSettings.LoadAllWithData(KeyValueStore.GetString("saveData"));
		if (saveLocally)
		{
			gameSettings.SaveAll();
		}
	}
}
