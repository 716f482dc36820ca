using System.Collections;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class UiGameNotification : MonoBehaviour
{
	public Text text;
	public TweenAlpha tween;
	public float duration = 3;

	public void Activate(GameNotificationManager.Type type)
	{
		gameObject.SetActive(true);
		text.text = ScriptLocalization.Get("NOTIFICATION_" + type.ToString().ToUpper());
		StopAllCoroutines();
		StartCoroutine(IE_Show());
	}

	IEnumerator IE_Show()
	{
		tween.ResetToStart();
		tween.PlayForward();
		yield return new WaitForSeconds(duration);
		tween.PlayReverse();
		yield return new WaitForSeconds(tween.duration);
		gameObject.SetActive(false);
	}
}
