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
		popUps.prefabRateUs = PopUp(typeof(UiPopUpRateUs), "ExecuteRateUs");
		popUps.prefabNotification = PopUp(typeof(UiPopUpNotification), "ExecuteYes");
		popUps.prefabICloud = PopUp(typeof(UiPopUpICloud));
		UiPopUpICloud cloud = popUps.prefabICloud.GetComponent<UiPopUpICloud>();
		foreach ((Component c, GameObject box) in new (Component, GameObject)[] { (cloud.loadButton, cloud.containerLoadSave), (cloud.saveButton, cloud.containerLoadSave),
			(cloud.noButton, cloud.containerQuestion), (cloud.transform.Find("ExecuteButtonYES"), cloud.containerQuestion), (cloud.okButton, cloud.containerTransFinished) })
			c.transform.SetParent(box.transform, false);

		GameObject storeCard = StoreCard("UiStoreCard", "ExecuteButtonPay");
		CompleteProject.Purchaser purchaser = Singleton<CompleteProject.Purchaser>.Instance;
		foreach (CompleteProject.Purchaser.IAPProduct p in purchaser.iapList) p.visualSettings.uiPrefab = storeCard;
		foreach (CompleteProject.Purchaser.ConsumableItem c in purchaser.consumablesList) c.visualSettings.uiPrefab = storeCard;

		foreach (Type t in managers) SceneKit.Fill(GameObject.Find(t.Name));
		SceneKit.Fill(popUps.gameObject);
	}

	public static GameObject StoreCard(string name, string button)
	{
		GameObject card = SceneKit.Prefab(name, go =>
		{
			UiStoreCard c = go.GetComponent<UiStoreCard>();
			c.button = SceneKit.Make(button, go.transform, typeof(Button), typeof(UiMoveHandler), typeof(UiMoveDisabler)).GetComponent<Button>();
			foreach (string n in new[] { "ContentCoins", "ContentMoney", "ContentGear" }) SceneKit.Make(n, c.button.transform);
			c.sprites = new Sprite[4];
		}, typeof(UiStoreCard), typeof(UiCard), typeof(TweenAlpha), typeof(CanvasGroup));
		GameObject.DestroyImmediate(card.transform.Find(button == "ExecuteButtonPay" ? "ExecuteRestorePurchases" : "ExecuteButtonPay").gameObject);
		return card;
	}

	static GameObject PopUp(Type type, string yes = null) => SceneKit.Prefab(type.Name, yes == null ? null : (Action<GameObject>)(go => type.GetField("button").SetValue(go.GetComponent(type), SceneKit.Make<Button>(yes, go.transform))),
		type, typeof(TweenAlpha), typeof(TweenScale));

	public static void BuildOverscan()
	{
		GameObject canvas = SceneKit.Make("OverscanCalibration", null, typeof(Canvas), typeof(GraphicRaycaster), typeof(OverscanCalibration));
		SceneKit.Make<Text>("Title", canvas.transform).text = "Overscan: fit the frame to your screen";
		SceneKit.Fill(canvas);
		SceneKit.Wire(canvas);
		canvas.GetComponent<OverscanCalibration>().firstFocused = canvas.GetComponentInChildren<Button>().gameObject;
	}
}
