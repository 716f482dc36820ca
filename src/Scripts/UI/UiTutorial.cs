/*
 * Shows and hides tutorial overlays for each TutorialManager state. Show records the state, starts
 * a timer and fades the overlay in. For menu steps it also reparents a real UI element (the card
 * mixer, the characters button or a character card) into the overlay at sibling index 1. IE_Hide
 * puts that element back under its screen and fades out. Hide always acts on the state the last
 * Show stored, and DefuseBomb hides itself through the Update countdown.
 */
using UnityEngine;
using System.Collections;
using TouchControlsKit;
using I2.Loc;

public class UiTutorial : MonoBehaviour
{
	public Tween tweenAlpha;   
    public Animator animatorTouchSlide;
    public GameObject tutorialPromotion;
    public Transform promotionSiblingIndex;
	public GameObject tutorialDefuseBomb;
	public GameObject tutorialSwitchToCharacters;
	public GameObject tutorialBuyCharacter;

	private GameObject buttonCharacters;
	private GameObject characterCard;

	private GameObject[] powerUpCard;

	private TutorialManager.State state;
	private float timeToDeactivate;
    private bool isTimerRunning;

	public float timer
	{ get; set; }

    private bool isActivated;
	private bool hiding;

	void Update()
	{
		// Only DefuseBomb sets this, so only that step hides itself, 3 seconds after showing.
		if(timeToDeactivate > 0)
		{
			timeToDeactivate -= Time.deltaTime;
			if(timeToDeactivate <= 0)
			{
				Hide();
			}
		}

        // Counts up from Show until a hide finishes; slide hides use it to enforce a minimum
        // display time.
        if (isTimerRunning)
        {
            timer += Time.deltaTime;
        }
	}

    public void Show(TutorialManager.State state)
    {
		Debug.Log("Tutorial Show:" + state);
		// A fade that is still running is cut short first. Hide(true) stops it and runs the
		// instant path, which never yields, so the old step's elements are cleaned up before
		// this.state is overwritten below.
		if(hiding)
		{
			Hide(true);
		}
		hiding = false;

        this.state = state;
        isActivated = true;
        timer = 0;
        isTimerRunning = true;

        // Raycasts are blocked by default; only DefuseBomb with non-swipe controls lets touches
        // pass through.
        GetComponent<CanvasGroup>().blocksRaycasts = true;

        switch (state)
        {
            case TutorialManager.State.SlideHorizontal:
                {
                    animatorTouchSlide.gameObject.SetActive(true);
                    tweenAlpha.PlayForward();
                    animatorTouchSlide.SetTrigger("Horizontal");
                }
                break;
            case TutorialManager.State.SlideVertical:
                {
                    animatorTouchSlide.gameObject.SetActive(true);
                    tweenAlpha.PlayForward();
                    animatorTouchSlide.SetTrigger("Vertical");
                }
                break;
			case TutorialManager.State.DefuseBomb:
				{
					tutorialDefuseBomb.SetActive(true);
					timeToDeactivate = 3;
					tweenAlpha.PlayForward();

					if(Singleton<GameSettings>.Instance.data.options.controls != Controls.swipe)
					{
						GetComponent<CanvasGroup>().blocksRaycasts = false;
					}
				}
				break;
            case TutorialManager.State.Promotion:
                {
                    powerUpCard = new GameObject[3];
                    tutorialPromotion.SetActive(true);
                    tweenAlpha.PlayForward();
                    GameObject handObject = tutorialPromotion.transform.FindChild("HandParent").gameObject;
                    // The hand's alpha tween is rewound now and plays after 2.8 seconds.
                    StartCoroutine(IE_HideHand(2.8f, handObject));

                    // IE_Hide returns the mixer to the promotion screen at the same sibling index.
                    Singleton<UiManager>.Instance.screenPromotion.cardMixAnimator.transform.SetParent(tutorialPromotion.transform);
                    Singleton<UiManager>.Instance.screenPromotion.cardMixAnimator.transform.SetSiblingIndex(1);

                }
                break;
			case TutorialManager.State.SwitchToCharacters:
				{
					tutorialSwitchToCharacters.SetActive(true);
					tweenAlpha.PlayForward();
					buttonCharacters = Singleton<UiManager>.Instance.screenMainMenu.buttonCharacters.gameObject;
					buttonCharacters.transform.SetParent(tutorialSwitchToCharacters.transform);
					buttonCharacters.transform.SetSiblingIndex(1);
				}
				break;
			case TutorialManager.State.BuyCharacter:
				{
					tutorialBuyCharacter.SetActive(true);
					tweenAlpha.PlayForward();
					// Highlights the second entry of the characters list; IE_Hide moves it back
					// under the list's container.
					characterCard = Singleton<UiManager>.Instance.screenCharacters.characterList[1].gameObject;
					characterCard.transform.SetParent(tutorialBuyCharacter.transform);
					characterCard.transform.SetSiblingIndex(1);
				}
				break;
        }
    }

    public void Hide(bool instant = false)
    {
		if(instant)
		{
			// StopCoroutine with a name only stops coroutines started by that name, which is how
			// Hide starts them below.
			StopCoroutine("IE_Hide");
		}
				
        StartCoroutine("IE_Hide", instant);
    }

    IEnumerator IE_Hide(bool instant)
    {
		Debug.Log("Tutorial Hide:" + state + " instant:" + instant);

		hiding = true;
        switch (state)
        {
            case TutorialManager.State.SlideHorizontal:
            case TutorialManager.State.SlideVertical:
                {
                    if (instant)
                    {
                        animatorTouchSlide.gameObject.SetActive(false);
                    }
                    else
                    {
                        // Slides stay up at least 2.6 seconds from Show: hiding at timer 1.0 waits
                        // 1.6 seconds, then the 0.4-second fade runs.
                        if (timer < 2.6f)
                        {
                            yield return new WaitForSeconds(2.6f - timer);
                        }
                        tweenAlpha.PlayReverse();
                        yield return new WaitForSeconds(0.4f);
                        animatorTouchSlide.gameObject.SetActive(false);
                    }
                }
                break;
			case TutorialManager.State.DefuseBomb :
				{
					if (!instant)
					{
						tweenAlpha.PlayReverse();
						yield return new WaitForSeconds(0.4f);
					}
					tutorialDefuseBomb.gameObject.SetActive(false);
				}
				break;
            case TutorialManager.State.Promotion:
                {
                    // The borrowed element is reparented before the fade, so it leaves the overlay
                    // at once.
                    Singleton<UiManager>.Instance.screenPromotion.cardMixAnimator.transform.SetParent(Singleton<UiManager>.Instance.screenPromotion.transform);
                    Singleton<UiManager>.Instance.screenPromotion.cardMixAnimator.transform.SetSiblingIndex(1);

                    if (!instant)
                    {
                        tweenAlpha.PlayReverse();
                        yield return new WaitForSeconds(0.4f);
                    }
                    tutorialPromotion.SetActive(false);
                }
                break;
			case TutorialManager.State.SwitchToCharacters:
                {
					buttonCharacters.transform.SetParent(Singleton<UiManager>.Instance.screenMainMenu.transform);

					if (!instant)
					{
						tweenAlpha.PlayReverse();
						yield return new WaitForSeconds(0.4f);
					}
					tutorialSwitchToCharacters.SetActive(false);
				}
				break;
			case TutorialManager.State.BuyCharacter:
				{
					characterCard.transform.SetParent(Singleton<UiManager>.Instance.screenCharacters.container.transform);

					if (!instant)
					{
						tweenAlpha.PlayReverse();
						yield return new WaitForSeconds(0.4f);
					}
					tutorialBuyCharacter.SetActive(false);
				}
				break;
        }

        // Reached in both modes, so after any finished hide the timer is stopped and a later Show
        // needs no forced instant hide.
        isTimerRunning = false;
		hiding = false;
    }

    IEnumerator IE_HideHand(float delay, GameObject handObject)
    {
        handObject.GetComponent<TweenAlpha>().ResetToStart();
        yield return new WaitForSeconds(delay);

        handObject.GetComponent<TweenAlpha>().PlayForward();
    }
}
