using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public static class GameScene
{
	static readonly string[] sensors = { "Up", "Down", "Left", "Right", "Center", "UpLeft", "UpRight", "DownLeft", "DownRight" };

	public static void Build()
	{
		List<GameObject> roots = new List<GameObject>();
		GameObject Root(GameObject go)
		{
			roots.Add(go);
			return go;
		}

		CameraFollow follow = Root(SceneKit.Make("CameraRig", null, typeof(CameraFollow))).GetComponent<CameraFollow>();
		follow.transform.position = new Vector3(-14, 30, -31);
		Camera camera = SceneKit.Make("GameCamera", follow.transform, typeof(Camera), typeof(CameraZoom), typeof(OverscanCamera), typeof(CameraShake),
			typeof(PostProcessManager), typeof(ColorCorrectionCurves)).GetComponent<Camera>();
		camera.tag = "MainCamera";
		camera.orthographic = true;
		camera.orthographicSize = 6.2f;
		camera.transform.localRotation = Quaternion.LookRotation(new Vector3(14, -30, 31));
		CameraZoom zoom = camera.GetComponent<CameraZoom>();
		zoom.speed = 2;
		zoom.zoom = 6.2f;
		zoom.enabled = false;
		follow.camera = camera;

		GameObject root = Root(GamePrefabs.Obj("Bounce", null, new Vector3(0.5f, 0, 0), typeof(Bounce), typeof(TweenPosition), typeof(Rigidbody)));
		root.layer = GamePrefabs.IgnoreRaycast;
		root.GetComponent<Rigidbody>().isKinematic = true;
		follow.player = root;
		Bounce bounce = root.GetComponent<Bounce>();
		GameObject playerObject = GamePrefabs.Box(SceneKit.Make("PlayerObject", root.transform, typeof(Animation), typeof(AnimationController), typeof(TweenRotation)),
			0.5f, new Vector3(0.5f, 1, 0.5f), null, GamePrefabs.IgnoreRaycast);
		playerObject.GetComponent<Animation>().AddClip("Bounce", 0.3f);
		playerObject.GetComponent<TweenRotation>().duration = 0.1f;
		AnimationController animation = playerObject.GetComponent<AnimationController>();
		animation.playerObject = playerObject;
		Player player = GamePrefabs.Box(SceneKit.Make("Player", playerObject.transform, typeof(Player)), 0.5f, new Vector3(0.6f, 1, 0.6f), "Player", GamePrefabs.PlayerLayer).GetComponent<Player>();
		bounce.player = player;
		bounce.characterAnimation = animation;
		bounce.child = playerObject.transform;
		bounce.anim = playerObject.GetComponent<Animation>();
		foreach (string n in sensors)
		{
			GameObject sensor = GamePrefabs.Obj("Obstacle" + n, root.transform, new Vector3(n.Contains("Left") ? -1 : n.Contains("Right") ? 1 : 0, 0, n.StartsWith("Up") ? 1 : n.StartsWith("Down") ? -1 : 0), typeof(DirectionAvailability));
			typeof(Bounce).GetField("obstacle" + n).SetValue(bounce, GamePrefabs.Box(sensor, 0, new Vector3(0.4f, 2, 0.4f), null, GamePrefabs.IgnoreRaycast).GetComponent<DirectionAvailability>());
		}

		Transform effects = SceneKit.Make("Effects", root.transform).transform;
		player.animationController = animation;
		player.playerPos = root.transform;
		player.playerPosTo = root.GetComponent<TweenPosition>();
		player.splashParticle = SceneKit.Make<ParticleWaterSplash>("Splash", effects);
		player.splashParticleObject = player.splashParticle.gameObject;
		player.magnetParticle = SceneKit.Make<ParticleSystem>("Magnet", effects);
		player.dropRewardParticle = SceneKit.Make<ParticleSystem>("DropReward", effects);
		player.hitParticle = SceneKit.Make<ParticleSystem>("Hit", effects);
		player.stars = SceneKit.Make("Stars", effects);
		player.empBombAnimationPrefab = GamePrefabs.EmpAnimation();
		AnimatorController controller = GamePrefabs.CharacterController();
		player.playerModel = Enumerable.Range(0, 10).Select(i => GamePrefabs.Character("Character" + i, controller)).ToArray();
		player.playerSkinModel = ((SkinPreferences.SkinType[])Enum.GetValues(typeof(SkinPreferences.SkinType)))
			.Select(t => new Player.SkinStruct { skinType = t, model = GamePrefabs.Character("Skin" + t, controller) }).ToArray();

		PlayerFollower sun = Root(SceneKit.Make("Sun", null, typeof(Light), typeof(PlayerFollower))).GetComponent<PlayerFollower>();
		sun.currentObject = sun.transform;
		sun.axisY = false;

		foreach (Type t in new[] { typeof(BombManager), typeof(ExplosionManager), typeof(CollectablePreferences), typeof(HQPreferences), typeof(MGCodeLockPreferences),
			typeof(MGCutWirePreferences), typeof(MGDestroyChipPreferences), typeof(MGFusesPreferences), typeof(MGVoltageStabilizationPreferences),
			typeof(GameNotificationManager), typeof(GraphicsManager) })
			Root(SceneKit.Make(t.Name, null, t));

		ObjectPoolManager pools = Root(SceneKit.Make("ObjectPoolManager", null, typeof(ObjectPoolManager))).GetComponent<ObjectPoolManager>();
		pools.bombPrefab = GamePrefabs.Bomb();
		pools.bombMiniGameBonusPrefab = GamePrefabs.BombBonus();
		pools.coinPrefab = GamePrefabs.Collectable<CollectableCoin>("Coin");
		pools.timePrefab = GamePrefabs.Collectable<CollectableTime>("Time");
		pools.magnetPrefab = GamePrefabs.Collectable<CollectableMagnet>("Magnet");
		pools.flashPrefab = GamePrefabs.Collectable<CollectableFlash>("Flash");
		pools.empPrefab = GamePrefabs.Collectable<CollectableEMP>("Emp");
		pools.letterPrefab = GamePrefabs.Collectable<CollectableLetter>("Letter");
		pools.fbBoxPrefab = GamePrefabs.Collectable<CollectableFBBox>("FBBox");
		pools.sniperPrefab = GamePrefabs.Sniper();
		pools.grenadierPrefab = GamePrefabs.Grenadier();
		pools.droneUnitPrefab = SceneKit.Prefab("DronePilot", null, typeof(DronePilot));
		pools.taserUnitPrefab = GamePrefabs.Taser();
		pools.grenadePrefab = GamePrefabs.Grenade();
		pools.smallBombExplosionPrefab = GamePrefabs.SmallExplosion();
		pools.explosionSquarePrefab = GamePrefabs.ExplosionSquare();

		UiObjectPoolManager uiPools = Root(SceneKit.Make("UiObjectPoolManager", null, typeof(UiObjectPoolManager))).GetComponent<UiObjectPoolManager>();
		uiPools.bombTimerPrefab = GamePrefabs.BombTimer("BombTimer");
		uiPools.bonusBombTimerPrefab = GamePrefabs.BombTimer("BonusBombTimer");

		GroundGeneration ground = Root(SceneKit.Make("GroundGeneration", null, typeof(GroundGeneration))).GetComponent<GroundGeneration>();
		GamePrefabs.Lines(ground);
		ground.playerPosition = root.transform;

		GameMaster master = Root(SceneKit.Make("GameMaster", null, typeof(GameMaster))).GetComponent<GameMaster>();
		master.player = player;
		master.gameCamera = camera;
		master.cameraShake = camera.GetComponent<CameraShake>();
		master.cameraFollow = follow;
		master.levelObject = ground.gameObject;
		master.postProcessManager = camera.GetComponent<PostProcessManager>();

		foreach (GameObject go in roots)
		{
			SceneKit.Fill(go);
			SceneKit.Wire(go);
		}
	}
}
