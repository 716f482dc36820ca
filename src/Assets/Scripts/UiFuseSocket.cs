using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class UiFuseSocket : MonoBehaviour, IDropHandler
{
	public Image image;
	public Text text;

	public bool isInitiated { get; set; }
	public bool isPlugged { get; private set; }

	private int colorIndex;
	private string letter;
	private bool empty;


	public void Init(Color color, Color textColor, int colorIndex, string letter, bool empty)
	{
		isInitiated = true;
		isPlugged = false;
		this.colorIndex = colorIndex;
		this.letter = letter;
		this.empty = empty;
		image.color = color;
		text.color = textColor;
		text.text = letter;
	}

	public void OnDrop(PointerEventData eventData)
	{
		UiFuse fuse = eventData.pointerDrag.GetComponent<UiFuse>();
		if (!empty && !isPlugged && !fuse.isPlugged && fuse.colorIndex == colorIndex && fuse.letter == letter)
		{
			isPlugged = true;
			fuse.isPlugged = true;
			fuse.transform.position = transform.position;
			Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.FuceClick);
			Singleton<UiManager>.Instance.screenMiniGames.miniGameFuses.Check();
		}
	}
}
