using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class RunView
{
	const string Legend = "legend: @ you, ! you in an air strike square, T obstacle, ~ water, b bridge, = barrel, - road, C car, # closed gate, _ open gate, B bomb, M bonus bomb, "
		+ "o coin, t time, m magnet, e emp, f flash, l letter, g gift, S sniper, G grenadier, Z taser, D drone, X air strike";

	static string Facing(float yaw) => new[] { "up", "right", "down", "left" }[Mathf.RoundToInt(yaw / 90) % 4];

	static int Col(float x) => Mathf.RoundToInt(x + 7.5f);

	public static IEnumerable<string> Lines()
	{
		GameMaster gm = Singleton<GameMaster>.Instance;
		UiGameBar bar = Singleton<UiManager>.Instance.gameBar;
		Vector3 p = Bounce.instance.transform.position;
		int pz = Mathf.RoundToInt(p.z);
		Dictionary<int, char[]> rows = Enumerable.Range(pz - 2, 14).ToDictionary(z => z, z => new string('.', 16).ToCharArray());
		void Put(Vector3 at, char c, float width = 1)
		{
			if (!rows.TryGetValue(Mathf.RoundToInt(at.z), out char[] row)) return;
			for (int i = Col(at.x - (width - 1) / 2); i <= Col(at.x + (width - 1) / 2); i++)
				if (i >= 0 && i < 16) row[i] = c;
		}
		foreach (Collider c in Object.FindObjectsOfType<Collider>())
		{
			Vector3 at = c.transform.position;
			if (c.tag == "Water" || c.name.StartsWith("Road_")) Put(at, c.tag == "Water" ? '~' : '-', 16);
		}
		foreach (Collider c in Object.FindObjectsOfType<Collider>())
		{
			Vector3 at = c.transform.position;
			switch (c.tag)
			{
				case "Obstacle": Put(at, 'T'); break;
				case "Bridge": Put(at, 'b'); break;
				case "MovingBridge": Put(at, '='); break;
				case "Car": Put(at, 'C', 2); break;
				case "Checkpoint": Put(at, c.GetComponent<Checkpoint>().door.transform.localPosition.y < -0.5f ? '_' : '#', ((BoxCollider)c).size.x); break;
			}
		}
		foreach (Collectable c in Object.FindObjectsOfType<Collectable>().Where(c => c.isActive))
			Put(c.transform.position, c is CollectableCoin ? 'o' : c is CollectableTime ? 't' : c is CollectableMagnet ? 'm' : c is CollectableEMP ? 'e' : c is CollectableFlash ? 'f' : c is CollectableLetter ? 'l' : 'g');
		foreach (ExplosionSquare x in Object.FindObjectsOfType<ExplosionSquare>()) Put(x.transform.position, 'X');
		foreach (BaseUnit u in Object.FindObjectsOfType<BaseUnit>())
			Put(u.transform.position, u is Sniper ? 'S' : u is Grenadier ? 'G' : u is TaserUnit ? 'Z' : 'D');
		List<BaseBomb> bombs = Singleton<BombManager>.Instance.bombList.Where(b => b.gameObject.activeInHierarchy && b.canBeVisibleTimer).ToList();
		foreach (BaseBomb b in bombs) Put(b.transform.position, b is Bomb ? 'B' : 'M');
		Put(p, rows.TryGetValue(pz, out char[] here) && here.ElementAtOrDefault(Col(p.x)) == 'X' ? '!' : '@');
		yield return "hearts " + bar.hearts.Count(h => h.gameObject.activeSelf && h.sprite == bar.heartFull) + "/" + bar.hearts.Count(h => h.gameObject.activeSelf)
			+ "  defused " + gm.totalDefusedBombs + "  level " + gm.level + (gm.player.magnetTime > 0 ? "  magnet " + gm.player.magnetTime.ToString("0.#") + "s" : "")
			+ (gm.empCooldown > 0 ? "  emp cooldown " + Mathf.CeilToInt(gm.empCooldown) + "s" : "") + (gm.flashCooldown > 0 ? "  flash cooldown " + Mathf.CeilToInt(gm.flashCooldown) + "s" : "")
			+ (gm.player.frozen ? "  stunned" : "") + (GameStateManager.isPaused ? "  paused" : "");
		foreach (BaseUnit u in Object.FindObjectsOfType<BaseUnit>())
			yield return "  " + u.GetType().Name.ToLower() + " at x " + u.transform.position.x + " z " + u.transform.position.z + (u is Sniper s ? " facing " + Facing(s.sniper.eulerAngles.y) : "") + (u.isStunned ? " stunned" : "");
		foreach (BaseBomb b in bombs)
			yield return "  " + (b is Bomb ? "" : "bonus ") + "bomb at x " + b.transform.position.x + " z " + b.transform.position.z + ": " + b.timeLabel + "s" + (b.isShortTimeAlertActive ? " ticking" : "") + (b.defusing ? " defusing " + Mathf.RoundToInt(b.defusingProgress * 100) + "%" : "");
		foreach (int z in rows.Keys.OrderByDescending(z => z)) yield return "  " + z.ToString().PadLeft(3) + " " + new string(rows[z]);
		yield return "  " + Legend;
	}
}
