/*
 * Queues one-time gameplay notifications per level and shows the first one that matches the
 * current level after a delay of unpaused time. AddNotification skips types already recorded in
 * GameSettings or already queued. Showing a notification records its type there, so that type is
 * not queued again later.
 */
using System.Collections.Generic;

using UnityEngine;

public class GameNotificationManager : Singleton<GameNotificationManager>
{
	public enum Type {
		Barrel,
		Sniper,
		Grenadier,
		BombStrike,
		Caravan,
		Minigames,
		Cars,
		Dron
	}

	struct Notification {
		public Type type;
		public int level;

		public Notification(Type type,int level) {
			this.type = type;
			this.level = level;
		}
	}

	List<Notification> list;
	bool inited;

	/// <summary>
	/// Starts the countdown only if an entry matches the current level; otherwise nothing is shown.
	/// </summary>
	public void Show(float delay) {
		if (list != null) {
			for (int i = 0; i < list.Count; i++) {
				if (list[i].level == GameMaster.Instance.level) {
                    print("Show notification:" + list[i].type + " level:" + list[i].level);
					time = delay;
					break;
				}
			}
		}
	}

	void Init() {
		if (!inited) {
			list = new List<Notification>();
			inited = true;
		}
	}

	float time;

	/// <summary>
	/// When the countdown ends, only the first entry for the current level is activated and
	/// recorded, even if several match.
	/// </summary>
	void Update() {
		if (!GameStateManager.isPaused) {
			if (time > 0) {
				time -= Time.deltaTime;
				if (time <= 0) {
					bool needShow = false;
					for (int i = 0; i < list.Count; i++) {
						if (list[i].level == GameMaster.Instance.level) {
							Type type = list[i].type;

							if (!needShow) {
								UiManager.Instance.screenGame.uiGameNotification.Activate(type);
								needShow = true;
								Notified(type);
							}
						}
					}
				}
			}
		}
	}

	bool WasNotified(Type type) {
		for (int i = 0; i < GameSettings.Instance.data.gameNotifications.Count; i++) {
			if (GameSettings.Instance.data.gameNotifications[i] == type) {
				return true;
			}
		}

		return false;
	}

	void Notified(Type type) {
		GameSettings.Instance.data.gameNotifications.Add(type);
	}

	public void AddNotification(Type type,int level) {
		Init();

		if (!WasNotified(type)) {
			bool exists = false;
			for (int i = 0; i < list.Count; i++) {
				if (list[i].type == type) {
					exists = true;
					break;
				}
			}

			if (!exists) {
                print("add notification:" + type + " level:" + level);
				list.Add(new Notification(type,level));
			}
		}
	}

	public void Clear() {
		if (list != null) {
			list.Clear();
		}
	}
}
