using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class UiFuse : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public Image image;
	public Text text;

	public int colorIndex { get; private set; }
	public string letter { get; private set; }
	public bool isPlugged { get; set; }

	private Vector3 startPosition;


	public void Init(Color color, Color textColor, int colorIndex, string letter)
	{
		this.colorIndex = colorIndex;
		this.letter = letter;
		image.color = color;
		text.color = textColor;
		text.text = letter;
		isPlugged = false;
		GetComponent<CanvasGroup>().blocksRaycasts = true;
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		if (!isPlugged)
		{
			startPosition = transform.localPosition;
			GetComponent<CanvasGroup>().blocksRaycasts = false;
			Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.FuseGrab);
		}
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (!isPlugged)
		{
			transform.position = eventData.position;
		}
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (!isPlugged)
		{
			transform.localPosition = startPosition;
			GetComponent<CanvasGroup>().blocksRaycasts = true;
		}
	}
}
