using UnityEngine;
using UnityEngine.UI;

public class UiLeaderboardLine : MonoBehaviour
{
	public GameObject content;
	public GameObject background;
	public GameObject background2;
	public new Text name;
	public Text rank;
	public Text highscore;
	public Image profilePicture;
	public Image character;
	public Image flag;

	public Transform currentTransform
	{
		get { return transform; }
	}

	public bool isVisible
	{
		set { content.SetActive(value); }
	}
}
