using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class GamePrefabs
{
	public const int IgnoreRaycast = 2, PlayerLayer = 8, BarrelLayer = 11;

	public static GameObject Obj(string name, Transform parent, Vector3 position, params Type[] components)
	{
		GameObject go = SceneKit.Make(name, parent, components);
		go.transform.localPosition = position;
		return go;
	}

	public static GameObject Box(GameObject go, float y, Vector3 size, string tag = null, int layer = 0, bool trigger = true)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = new Vector3(0, y, 0);
		box.size = size;
		box.isTrigger = trigger;
		go.tag = tag ?? go.tag;
		go.layer = layer;
		return go;
	}

	static void Set(object target, string field, object value) => target.GetType().GetField(field)?.SetValue(target, value);

	static T Tween<T>(GameObject go, int group, float duration, Tween.Style style = global::Tween.Style.Once) where T : Tween
	{
		T t = go.AddComponent<T>();
		t.group = group;
		t.duration = duration;
		t.style = style;
		return t;
	}

	static AudioClip[] Clips(string name) => new[] { AudioClip.Create(name, 1) };

	static Material Mat(string shader) => new Material(Shader.Find(shader)) { name = shader };

	static GameObject Mesh(GameObject parent, TweenPlayer player)
	{
		GameObject mesh = Obj("Mesh", parent.transform, Vector3.zero, typeof(MeshRenderer));
		Tween<TweenPosition>(mesh, 0, 1, global::Tween.Style.PingPong).to = new Vector3(0, 0.2f, 0);
		TweenScale pop = Tween<TweenScale>(mesh, 1, 0.3f);
		pop.from = Vector3.one;
		pop.to = Vector3.one * 1.3f;
		player.group = 1;
		return mesh;
	}

	public static GameObject Line(string name, int minLevel, string tag, GameObject car, GameObject barrel, params string[] rows) => SceneKit.Prefab(name, go =>
	{
		Line line = go.GetComponent<Line>();
		line.height = rows.Length;
		line.minLevel = minLevel;
		line.currentGameObject = go;
		line.currentTransform = go.transform;
		line.mainMaterialList = new List<MaterialManager>();
		line.waterMaterialList = new List<MaterialManager>();
		line.spawns = new List<GameObject>();
		line.sniperSpawns = new List<GameObject>();
		go.tag = tag ?? go.tag;
		for (int r = 0; r < rows.Length; r++)
		{
			string row = rows[r];
			bool water = row.IndexOfAny(new[] { '~', 'b', '=' }) >= 0, road = row[0] == 'r';
			GameObject ground = Box(Obj((water ? "Acid_0_" : road ? "Road_" : "Grass_") + r, go.transform, new Vector3(0, 0, r), typeof(MeshRenderer), typeof(MaterialManager)),
				water ? -0.35f : -0.25f, new Vector3(40, 0.5f, 1), water ? "Water" : null, 0, false);
			MaterialManager material = ground.GetComponent<MaterialManager>();
			material.mat = ground.GetComponent<MeshRenderer>();
			material.mat.sharedMaterial = Mat(water ? "WaterWithShadow" : "Mobile/Diffuse");
			(water ? line.waterMaterialList : line.mainMaterialList).Add(material);
			if (road || row[0] == '=')
			{
				ObjectGeneration generation = Obj("ObjectGeneration", go.transform, new Vector3(0, 0, r), typeof(ObjectGeneration)).GetComponent<ObjectGeneration>();
				generation.carPrefab = road ? car : barrel;
				generation.toLeft = r % 2 == 1;
				generation.speed = road ? 3 : 1.5f;
				generation.interval = road ? 3 : 2.5f;
			}
			int gate = row.IndexOf('c');
			if (gate >= 0)
			{
				int width = row.LastIndexOf('c') - gate + 1;
				GameObject checkpoint = Obj("checkpoint", go.transform, new Vector3(0, 0, r));
				GameObject gateObject = Box(Obj("Gate", checkpoint.transform, new Vector3(gate + width / 2f - 8, 0, 0), typeof(Checkpoint)), 0.5f, new Vector3(width, 1, 0.9f), "Checkpoint");
				GameObject door = Obj("Door", gateObject.transform, Vector3.zero, typeof(TweenPosition));
				door.GetComponent<TweenPosition>().to = new Vector3(0, -1.2f, 0);
				gateObject.GetComponent<Checkpoint>().door = door;
			}
			for (int i = 0; i < row.Length; i++)
			{
				Vector3 p = new Vector3(i - 7.5f, 0, r);
				if (row[i] == 'T' || row[i] == 'S') Box(Obj("Tree", go.transform, p), 0.5f, new Vector3(0.8f, 1, 0.8f), "Obstacle", 0, false);
				if (row[i] == 'b') Box(Obj("Bridge", go.transform, p), -0.1f, new Vector3(0.9f, 0.3f, 0.9f), "Bridge", 0, false);
				if (row[i] == 's') line.spawns.Add(Obj("Spawn", go.transform, p));
				if (row[i] == 'S') line.sniperSpawns.Add(Obj("SniperSpawn", go.transform, p));
			}
		}
		line.GenerateSubLines();
		line.PopulateObjectGeneration();
	}, typeof(Line));

	public static void Lines(GroundGeneration ground)
	{
		GameObject car = SceneKit.Prefab("Car", go => Box(go, 0.5f, new Vector3(1.6f, 1, 0.8f), "Car", IgnoreRaycast), typeof(MeshRenderer));
		GameObject barrel = SceneKit.Prefab("Barrel", go => Box(go, -0.05f, new Vector3(1.2f, 0.3f, 0.9f), "MovingBridge", BarrelLayer, false), typeof(MeshRenderer));
		GameObject grass = Line("Line_Grass", 0, null, car, barrel, "T..s....s....s.T");
		List<GameObject> kinds = new List<GameObject>
		{
			grass,
			Line("Line_Trees", 0, null, car, barrel, "TT.s..T...s..TTT", "T...s...T..s...T"),
			Line("Line_Snipers", 0, null, car, barrel, "S..s..T...s....S"),
			Line("Line_Rocks", 0, null, car, barrel, "T.T..s.....s.T.T", "T...T..s..T....T", "TT.s.......s.T.T"),
			Line("Line_Road", 1, null, car, barrel, "T..s.s...s..s..T", "rrrrrrrrrrrrrrrr", "S...s....s...s.T"),
			Line("Line_Water", 1, null, car, barrel, "T.s...s....s...T", "~~~b~~~~~~b~~~~~", "T...s..s..s....S"),
			Line("Line_Roads", 2, null, car, barrel, "T...s...s...s..T", "rrrrrrrrrrrrrrrr", "rrrrrrrrrrrrrrrr", "T.s....s....s..T"),
			Line("Line_Barrels", 2, null, car, barrel, "T..s...s...s...T", "================", "T.s....s....s..S"),
		};
		ground.lines = Enumerable.Range(0, 53).Select(i => i == 25 || i == 52 ? grass : kinds[i % kinds.Count]).ToList();
		GameObject first = Line("Line_First", 0, "Line_FIRST", car, barrel, "TT............TT", "T..............T", "TT............TT");
		ground.initLines = new List<GameObject> { first, first };
		GameObject cp = Line("Line_Checkpoint", 0, "Line_CP", car, barrel, "TTTTTTccccTTTTTT", "T..............T");
		ground.CPLines = Enumerable.Repeat(cp, 5).ToList();
		ground.SpaceLines = new List<GameObject> { Line("Line_Space", 0, null, car, barrel, "T..............T") };
		ground.ac = new AnimationCurve(new Keyframe(0, 0.5f), new Keyframe(1, 1));
	}

	static Transform BombBase(GameObject go, BaseBomb bomb)
	{
		Box(go, 0.5f, new Vector3(0.6f, 1, 0.6f), "Bomb", IgnoreRaycast);
		bomb.tweenPlayer = go.GetComponent<TweenPlayer>();
		GameObject mesh = Mesh(go, bomb.tweenPlayer);
		Set(bomb, "meshRenderer", new[] { mesh.GetComponent<MeshRenderer>() });
		Set(bomb, "explosionObject", Obj("Explosion", go.transform, new Vector3(0, 1, 0), typeof(Light)));
		bomb.highscoreAura = Obj("HighscoreAura", go.transform, Vector3.zero, typeof(ParticleSystem));
		return mesh.transform;
	}

	public static GameObject Bomb() => SceneKit.Prefab("Bomb", go =>
	{
		Bomb bomb = go.GetComponent<Bomb>();
		bomb.meshTransform = BombBase(go, bomb);
		bomb.tweenLight = Tween<TweenLightIntensity>(bomb.explosionObject, 2, 0.5f);
		bomb.tweenLight.to = 4;
		bomb.playSound = Obj("Sound", go.transform, Vector3.zero, typeof(AudioSource), typeof(PlaySound)).GetComponent<PlaySound>();
		bomb.playSound.clips = Clips("Explosion");
		Box(Obj("Alert", go.transform, Vector3.zero, typeof(BombAlertTrigger)), 0.5f, new Vector3(3, 1, 3), null, IgnoreRaycast);
	}, typeof(Bomb), typeof(TweenPlayer));

	static GameObject Reward(string name) => SceneKit.Prefab(name, go =>
	{
		go.GetComponent<Reward3D>().player = go.GetComponent<TweenPlayer>();
		Tween<TweenScale>(go, 0, 0.3f);
	}, typeof(Reward3D), typeof(TweenPlayer), typeof(MeshRenderer));

	public static GameObject BombBonus() => SceneKit.Prefab("BombBonus", go =>
	{
		BombBonus bomb = go.GetComponent<BombBonus>();
		bomb.type = BaseBomb.Type.MiniGame;
		BombBase(go, bomb);
		bomb.reward3DPlayer = Obj("Reward", go.transform, new Vector3(0, 1.5f, 0), typeof(Reward3DPlayer)).GetComponent<Reward3DPlayer>();
		bomb.reward3DPlayer.coinPrefab = Reward("RewardCoin");
		bomb.reward3DPlayer.moneyPrefab = Reward("RewardMoney");
		bomb.reward3DPlayer.timePrefab = Reward("RewardTime");
	}, typeof(BombBonus), typeof(TweenPlayer));

	public static GameObject Collectable<T>(string tag) where T : Collectable => SceneKit.Prefab(typeof(T).Name, go =>
	{
		T c = go.GetComponent<T>();
		Box(go, 0.5f, new Vector3(0.6f, 1, 0.6f), tag, IgnoreRaycast);
		Animation animation = go.GetComponent<Animation>();
		animation.AddClip("Collect", 0.5f);
		TweenPlayer player = go.GetComponent<TweenPlayer>();
		Set(c, "meshTransform", Mesh(go, player).transform);
		Set(c, "tweenPlayer", player);
		Set(c, "animation", animation);
	}, typeof(T), typeof(TweenPlayer), typeof(Animation));

	static Transform Vision(Unit unit, Transform body)
	{
		unit.fireDirection = Obj("FireDirection", body, new Vector3(0, 0.5f, 0)).transform;
		unit.fireDirection.localRotation = Quaternion.Euler(90, 0, 0);
		unit.fireVisionPlane = Obj("FireVisionPlane", unit.fireDirection, Vector3.zero, typeof(MeshRenderer)).transform;
		return body;
	}

	public static GameObject Sniper() => SceneKit.Prefab("Sniper", go =>
	{
		Sniper sniper = go.GetComponent<Sniper>();
		sniper.sniper = Vision(sniper, Obj("Body", go.transform, Vector3.zero).transform);
		sniper.tweenRotation = Tween<TweenRotation>(sniper.sniper.gameObject, 0, 0.5f);
		sniper.animator = SceneKit.Animate(Obj("Model", sniper.sniper, Vector3.zero), SceneKit.Triggers("Idle", 0.3f, "Shot"));
		sniper.directions = new float[] { 0, 90, 180, 270 };
		sniper.ACBeforeFire = Clips("Fire");
		sniper.ACRandom = Clips("Voice");
	}, typeof(Sniper));

	public static GameObject Taser() => SceneKit.Prefab("TaserUnit", go =>
	{
		TaserUnit taser = go.GetComponent<TaserUnit>();
		taser.animator = SceneKit.Animate(Obj("Model", Vision(taser, go.transform), Vector3.zero), SceneKit.Triggers("Idle", 0.3f, "Shot"));
	}, typeof(TaserUnit));

	public static GameObject Grenadier() => SceneKit.Prefab("Grenadier", go =>
	{
		Grenadier grenadier = go.GetComponent<Grenadier>();
		grenadier.rotatingObject = Obj("Rotating", go.transform, Vector3.zero);
		GameObject model = Obj("Model", grenadier.rotatingObject.transform, Vector3.zero, typeof(GrenadierEvent));
		model.GetComponent<GrenadierEvent>().g = grenadier;
		grenadier.animator = SceneKit.Animate(model, new AnimatorController("Idle").AddState("Idle").AddState("Shoot", 1, "Shoot", (0.5f, "ShootEvent"))
			.AddState("Reload", 2, "Idle", (1.9f, "ReloadCompleteEvent")).AddTrigger("Reload", "Reload")
			.AddTransition("Shoot", true, "Shoot", "Idle").AddTransition("Shoot", false, "Idle", "Shoot"));
		grenadier.grenadeInitPos = Obj("GrenadeInitPos", grenadier.rotatingObject.transform, new Vector3(0, 1.2f, 0.3f)).transform;
		grenadier.muzzleLight = Obj("MuzzleLight", grenadier.grenadeInitPos, Vector3.zero, typeof(Light)).GetComponent<Light>();
		grenadier.ACBeforeFire = Clips("Throw");
		grenadier.ACRandom = Clips("Voice");
	}, typeof(Grenadier));

	public static GameObject Grenade() => SceneKit.Prefab("Grenade", go =>
		go.GetComponent<Grenade>().positionY = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, -1.5f), new Keyframe(1, 1)), typeof(Grenade), typeof(MeshRenderer));

	public static GameObject ExplosionSquare() => SceneKit.Prefab("ExplosionSquare", go =>
	{
		ExplosionSquare square = Box(go, 0.5f, new Vector3(0.9f, 1, 0.9f), null, IgnoreRaycast).GetComponent<ExplosionSquare>();
		square.graphics = Obj("Graphics", go.transform, new Vector3(0, 0.01f, 0), typeof(MeshRenderer));
		square.tween = Tween<TweenScale>(square.graphics, 0, 1);
		square.tween.from = new Vector3(0, 1, 0);
		square.bombTween = Tween<TweenPosition>(Obj("Bomb", go.transform, new Vector3(0, 6, 0), typeof(MeshRenderer)), 0, 0.4f);
		square.bombTween.from = new Vector3(0, 6, 0);
	}, typeof(ExplosionSquare));

	public static GameObject SmallExplosion() => SceneKit.Prefab("SmallBombExplosion", go =>
	{
		Obj("BurntGround", go.transform, Vector3.zero, typeof(MeshRenderer));
		Obj("Light", go.transform, new Vector3(0, 1, 0), typeof(Light));
	});

	public static GameObject EmpAnimation() => SceneKit.Prefab("EmpBombAnimation", go =>
	{
		go.GetComponent<MeshRenderer>().sharedMaterial = Mat("Particles/Additive");
		TweenScale scale = Tween<TweenScale>(go, 0, 1);
		scale.from = Vector3.one * 0.1f;
		scale.to = new Vector3(12, 1, 12);
		Tween<TweenTextureOffset>(go, 0, 1).to = new Vector2(0, 1);
	}, typeof(MeshRenderer));

	public static GameObject Character(string name, AnimatorController controller) => SceneKit.Prefab(name, go =>
	{
		SceneKit.Animate(go, controller);
		Obj("Mesh", go.transform, Vector3.zero, typeof(MeshRenderer));
	});

	public static AnimatorController CharacterController() => SceneKit.Triggers("Idle", 0.5f, "SmallJump", "LeftLeg", "RightLeg", "CatchingHead", "JumpToWater",
			"Hit", "HitLeft", "HitRight", "HitFront", "HitBack", "FallToLeft", "FallToRight", "FallToFront", "FallToBack", "IdleFromHit")
		.AddTrigger("Idle", "Idle").AddState("Defusing").AddTransition("Defusing", true, "Defusing", "Idle").AddTransition("Defusing", false, "Idle", "Defusing");

	public static GameObject BombTimer(string name) => SceneKit.Prefab(name, go => SceneKit.Make<Text>("Text", go.transform), typeof(RectTransform));
}
