using System.Collections;
using UnityEngine;

public class BombBonus : BaseBomb{

	public GameObject explosionObject;
	public AudioSource audioBombTicking;
	public MeshRenderer[] meshRenderer;
	public Reward3DPlayer reward3DPlayer;

	void Awake(){
		Init();
	}

	void Update(){
		if (!GameStateManager.isPaused && active && !wasDefused) {
			if (timer > 0) {
				timer -= Time.deltaTime;
				timeLabel = timer.ToString("F1");
			}
			else
			{
				Explode();
			}
		}
	}

	public override void Init(){
		base.Init();
		for (int i = 0; i < meshRenderer.Length; i++) {
			meshRenderer[i].enabled = true;
		}

		active = false;
		wasDefused = false;
		defusing = false;

		tweenPlayer.ResetToStartAllGroups();
		tweenPlayer.Play(0, true);

		explosionObject.SetActive(false);
		reward3DPlayer.Hide();
	}

	public override void StartDefusing(){
		if (active && !wasDefused && !defusing) {
			defusing = true;
			audioBombTicking.Play();
			Singleton<GameMaster>.Instance.ActivateMiniGame(this);
		}
	}

	public override void StopDefusing(){
		defusing = false;
	}

	public override void StopBeepSound(){
		audioBombTicking.Stop();
	}

	public override void Explode(){
		base.Explode();

		StopDefusing();
		StopBeepSound();
		active = false;
		explosionObject.SetActive(true);

		for (int i = 0; i < meshRenderer.Length; i++) {
			meshRenderer[i].enabled = false;
		}

		Singleton<BombManager>.Instance.HideBombInfo(this);
		tweenPlayer.StopAllGroups();
	}

	public override void Defuse(float delay = 0){
		base.Defuse(delay);

		if (!wasDefused) {
			wasDefused = true;
			timeLabel = "OFF";

			StopDefusing();
			StopBeepSound();
			Singleton<BombManager>.Instance.HideBombInfo(this);
			StartCoroutine(IE_Hide(delay));
		}
	}

	IEnumerator IE_Hide(float delay){
		yield return new WaitForSeconds(delay);
		gameObject.SetActive(false);
	}

	public void ShowReward(bool coins, bool money, bool time){
		reward3DPlayer.Show(coins, money, time);
	}
}
