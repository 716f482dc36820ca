using UnityEngine;
using UnityEngine.UI;

public class UiGameBar : MonoBehaviour
{
	public Text defusedBombs;
	public TweenScale defusedBombsTween;
	public Image[] hearts;
	public Sprite heartFull;
	public Sprite heartEmpty;
	public TweenScale healthTween;

	public void SetMaxHealth(int maxHealth)
	{
		for (int i = 0; i < hearts.Length; i++)
		{
			hearts[i].gameObject.SetActive(i < maxHealth);
		}
	}

	public void SetHealth(int hp, bool animate = true)
	{
		for (int i = 0; i < hearts.Length; i++)
		{
			hearts[i].sprite = i < hp ? heartFull : heartEmpty;
		}

		if (animate)
		{
			healthTween.ResetToStart();
			healthTween.PlayForward();
		}
	}

	public void AnimateIncreasingDefusedBombs()
	{
		defusedBombs.text = Singleton<GameMaster>.Instance.totalDefusedBombs.ToString();
		defusedBombsTween.ResetToStart();
		defusedBombsTween.PlayForward();
	}
}
