using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class UIDebugValueChanger : MonoBehaviour
{
	public string valueName = "firstLevelDifficulty";
	public Text nameText;
	public Text valueText;

	public void Activate()
	{
		nameText.text = valueName;
		valueText.text = typeof(GameSettings).GetField(valueName).GetValue(Singleton<GameSettings>.Instance).ToString();
	}

	public void ExecuteButtonLeft()
	{
		Change(-1);
	}

	public void ExecuteButtonRight()
	{
		Change(1);
	}

	private void Change(int step)
	{
		FieldInfo field = typeof(GameSettings).GetField(valueName);
		object value = field.GetValue(Singleton<GameSettings>.Instance);
		field.SetValue(Singleton<GameSettings>.Instance, value is bool ? !(bool)value : (object)((int)value + step));
		Activate();
	}
}
