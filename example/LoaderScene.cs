using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class LoaderScene
{
	static readonly Type[] managers =
	{
		typeof(BuildPreferences), typeof(GameSettings), typeof(DatabaseHandler), typeof(Analytics), typeof(QuestManager), typeof(TutorialManager),
		typeof(SkinPreferences), typeof(ThemeLetters), typeof(OverscanManager), typeof(LootManager), typeof(Controller), typeof(AudioManager),
		typeof(CompleteProject.Purchaser), typeof(AdsController), typeof(SocialManager), typeof(FacebookController), typeof(iCloudSave),
		typeof(PowerUpManager), typeof(RankPreferences), typeof(CharacterPreferences), typeof(LeaderboardData), typeof(EventSystem)
	};

	static GameObject Persistent(string name, params Type[] components)
	{
		GameObject go = SceneKit.Make(name, null, components);
		go.tag = name;
		SceneKit.Add<DontDestroyOnLoad>(go);
		return go;
	}

	public static void Build()
	{
		foreach (Type t in managers) Persistent(t.Name, t);
		AudioManager audio = Singleton<AudioManager>.Instance;
		audio.soundAudioSourceDefusing = SceneKit.Make<AudioSource>("soundAudioSourceDefusing", audio.transform);
		SceneKit.Add<PlaySound>(audio.soundAudioSourceDefusing.gameObject).clips = new AudioClip[1];

		PopUpManager popUps = Persistent("PopUpManager", typeof(RectTransform), typeof(Canvas), typeof(PopUpManager)).GetComponent<PopUpManager>();
		popUps.background = SceneKit.Make("background", popUps.transform, typeof(Image), typeof(TweenAlpha));
		popUps.prefabRateUs = PopUp(typeof(UiPopUpRateUs));
		popUps.prefabNotification = PopUp(typeof(UiPopUpNotification));
		popUps.prefabICloud = PopUp(typeof(UiPopUpICloud));

		GameObject storeCard = SceneKit.Prefab("UiStoreCard", go =>
		{
			UiStoreCard card = go.GetComponent<UiStoreCard>();
			card.button = SceneKit.Make("button", go.transform, typeof(Button), typeof(UiMoveHandler), typeof(UiMoveDisabler)).GetComponent<Button>();
			foreach (string n in new[] { "ContentCoins", "ContentMoney", "ContentGear" }) SceneKit.Make(n, card.button.transform);
			card.sprites = new Sprite[4];
		}, typeof(UiStoreCard), typeof(UiCard), typeof(TweenAlpha), typeof(CanvasGroup));
		CompleteProject.Purchaser purchaser = Singleton<CompleteProject.Purchaser>.Instance;
		foreach (CompleteProject.Purchaser.IAPProduct p in purchaser.iapList) p.visualSettings.uiPrefab = storeCard;
		foreach (CompleteProject.Purchaser.ConsumableItem c in purchaser.consumablesList) c.visualSettings.uiPrefab = storeCard;

		foreach (Type t in managers) SceneKit.Fill(GameObject.Find(t.Name));
		SceneKit.Fill(popUps.gameObject);
	}

	static GameObject PopUp(Type type) => SceneKit.Prefab(type.Name, null, type, typeof(TweenAlpha), typeof(TweenScale));

	public static void BuildOverscan()
	{
		GameObject canvas = SceneKit.Make("OverscanCalibration", null, typeof(Canvas), typeof(GraphicRaycaster));
		OverscanManager overscan = Singleton<OverscanManager>.Instance;
		SceneKit.Make<Text>("Title", canvas.transform).text = "Overscan: fit the frame to your screen";
		float[] size = { 1, 1 };
		Text value = SceneKit.Make<Text>("Value", canvas.transform);
		Action show = () => value.text = Mathf.RoundToInt(size[0] * 100) + "% x " + Mathf.RoundToInt(size[1] * 100) + "%";
		show();
		foreach ((string label, int axis, float step) in new[] { ("Wider", 0, 0.01f), ("Narrower", 0, -0.01f), ("Taller", 1, 0.01f), ("Shorter", 1, -0.01f) })
			Button(canvas.transform, label, () =>
			{
				size[axis] = Mathf.Clamp(size[axis] + step, 0.8f, 1);
				overscan.Calibrate(size[0], size[1]);
				show();
			});
		Button(canvas.transform, "Done", overscan.FinishCalibration);
	}

	static void Button(Transform parent, string label, UnityEngine.Events.UnityAction action)
	{
		Button b = SceneKit.Make<Button>(label, parent);
		SceneKit.Make<Text>("Label", b.transform).text = label;
		b.onClick.AddListener(action);
	}
}
