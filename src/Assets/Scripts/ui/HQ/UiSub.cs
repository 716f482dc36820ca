/*
 * Base for HQ purchase cards. Subclasses set currency and price and then call Activate, which
 * shows the one buy button matching that currency and enables it either at once or after a delay.
 * Update counts that delay down in unscaled time. For video-priced cards, Update also swaps to an
 * offline currency and price while no ad video is available, and swaps back once one is.
 * ExecuteBuyButton passes the active currency and price to GameSettings.BuyForPrice, and
 * OnBuyFinished plays feedback, calls the subclass's OnBuyButtonExecution and then raises
 * BuyFinished.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public abstract class UiSub : UiCard {
    public UiScreenHQ screenHQ;
    public Button button;
    public GameObject checkMark;

    public GameObject buyButtonCoins;
    public GameObject buyButtonMoney;
    public GameObject buyButtonFree;
    public GameObject buyButtonVideo;

    public int price;
    public Currency currency;

    public int offlinePrice;
    public Currency offlineCurrency;

    /// <summary>
    /// Seconds left until the button is enabled; zero means Activate enables it straight away.
    /// </summary>
    protected float enableButtonForTime;
    private float waitForVideoTime;
    private bool isVideoAvailable;

    /// <summary>
    /// True while the offline fallback price is shown; it decides which currency and price pair is
    /// charged and reported to analytics.
    /// </summary>
    [HideInInspector]
    public bool isOfflineCurrency;

    public virtual void Activate(float enableButtonForTime = 0, bool hide = true) {

        if (hide)
            BaseInit();

        this.enableButtonForTime = enableButtonForTime;
        waitForVideoTime = 0f;

        gameObject.SetActive(true);

        if (checkMark != null)
            checkMark.SetActive(false);

        SetOnlineBuyButton();

        // With a positive delay, the button is enabled later by Update once the countdown reaches
        // zero.
        if (enableButtonForTime == 0)
            EnableButton();

        Singleton<Controller>.Instance.SetButtonTrigger(button);
    }

    protected override void Update() {
        base.Update();

        //Button enable logic
        if (enableButtonForTime > 0) {
            // Unscaled time, so the countdown keeps running when Time.timeScale is zero.
            enableButtonForTime -= Time.unscaledDeltaTime;
            if (enableButtonForTime <= 0) {
                EnableButton();
            }
        }

        //Video Change logic
        if (currency == Currency.video && Application.platform != RuntimePlatform.OSXEditor && button.interactable) {
            if (!Singleton<AdsController>.Instance.IsVideoAvailable() && !isOfflineCurrency) {
                // No video and still online: the card switches to the offline price and enables
                // its button right away.
                SetOfflinePrice();
                SetOfflineBuyButton();
                EnableButton();
            }
            else if (Singleton<AdsController>.Instance.IsVideoAvailable() && isOfflineCurrency) {
                // Video available again: the card returns to the video button, and
                // SetOnlineBuyButton clears isOfflineCurrency.
                SetOnlineBuyButton();
            }
        }
    }

    public void EnableButton() {
        button.interactable = true;
        button.enabled = true;
    }

    public void DisableButton() {
        button.interactable = false;
    }

    /// <summary>
    /// Default offline fallback for video cards is 100 coins; subclasses can override it.
    /// </summary>
    protected virtual void SetOfflinePrice() {
        if (currency == Currency.video) {
            offlineCurrency = Currency.coins;
            offlinePrice = 100;
        }
    }

    /// <summary>
    /// Hides all four buttons and then shows the one for currency. The price label is looked up as
    /// child "Price", or as "Layout/Price" if that child is missing.
    /// </summary>
    protected virtual void SetOnlineBuyButton() {
        isOfflineCurrency = false;
        buyButtonCoins.SetActive(false);
        buyButtonMoney.SetActive(false);
        buyButtonFree.SetActive(false);
        buyButtonVideo.SetActive(false);

        switch (currency) {
            case Currency.coins:
                buyButtonCoins.SetActive(true);

                Transform priceTrans = buyButtonCoins.transform.FindChild("Price");
                if (priceTrans == null)
                    priceTrans = buyButtonCoins.transform.FindChild("Layout/Price");
                priceTrans.GetComponent<Text>().text = Functions.GetCurrencyFormat(price);

                if (buyButtonCoins.GetComponent<TweenAlpha>() != null) buyButtonCoins.GetComponent<TweenAlpha>().ResetToStart();
                break;
            case Currency.money:
                buyButtonMoney.SetActive(true);


                Transform priceTrans2 = buyButtonMoney.transform.FindChild("Price");
                if (priceTrans2 == null)
                    priceTrans2 = buyButtonMoney.transform.FindChild("Layout/Price");
                priceTrans2.GetComponent<Text>().text = Functions.GetCurrencyFormat(price);

                if (buyButtonMoney.GetComponent<TweenAlpha>() != null) buyButtonMoney.GetComponent<TweenAlpha>().ResetToStart();
                break;
            case Currency.free:
                buyButtonFree.SetActive(true);

                if (buyButtonFree.GetComponent<TweenAlpha>() != null) buyButtonFree.GetComponent<TweenAlpha>().ResetToStart();
                break;
            case Currency.video:
                buyButtonVideo.SetActive(true);

                if (buyButtonVideo.GetComponent<TweenAlpha>() != null) buyButtonVideo.GetComponent<TweenAlpha>().ResetToStart();
                break;
        }
    }

    /// <summary>
    /// Mirrors SetOnlineBuyButton with the offline pair; it has no video case, so an offline
    /// currency of video leaves every button hidden.
    /// </summary>
    private void SetOfflineBuyButton() {
        isOfflineCurrency = true;
        waitForVideoTime = 0f;
        buyButtonCoins.SetActive(false);
        buyButtonMoney.SetActive(false);
        buyButtonFree.SetActive(false);
        buyButtonVideo.SetActive(false);


        switch (offlineCurrency) {
            case Currency.coins:
                buyButtonCoins.SetActive(true);

                Transform priceTrans = buyButtonCoins.transform.FindChild("Price");
                if (priceTrans == null)
                    priceTrans = buyButtonCoins.transform.FindChild("Layout/Price");
                priceTrans.GetComponent<Text>().text = Functions.GetCurrencyFormat(offlinePrice);

                if (buyButtonCoins.GetComponent<TweenAlpha>() != null) buyButtonCoins.GetComponent<TweenAlpha>().ResetToStart();
                break;
            case Currency.money:
                buyButtonMoney.SetActive(true);

                Transform priceTrans2 = buyButtonMoney.transform.FindChild("Price");
                if (priceTrans2 == null)
                    priceTrans2 = buyButtonMoney.transform.FindChild("Layout/Price");
                priceTrans2.GetComponent<Text>().text = Functions.GetCurrencyFormat(offlinePrice);

                if (buyButtonMoney.GetComponent<TweenAlpha>() != null) buyButtonMoney.GetComponent<TweenAlpha>().ResetToStart();
                break;
            case Currency.free:
                buyButtonFree.SetActive(true);
                if (buyButtonFree.GetComponent<TweenAlpha>() != null) buyButtonFree.GetComponent<TweenAlpha>().ResetToStart();
                break;
        }
    }

    public virtual void ExecuteBuyButton() {
        // Video purchases disable the button and fade it before the request, since the result does
        // not arrive immediately.
        Currency tempCurrency = isOfflineCurrency ? offlineCurrency : currency;
        if (tempCurrency == Currency.video) {
            DisableButton();
            if (buyButtonVideo.GetComponent<TweenAlpha>() != null) buyButtonVideo.GetComponent<TweenAlpha>().PlayForward();
        }
        waitForVideoTime = 0f;
        Singleton<GameSettings>.Instance.BuyForPrice(isOfflineCurrency ? offlineCurrency : currency, isOfflineCurrency ? offlinePrice : price, this);
    }

    public delegate void BuyFinishedHandler(bool bought);

    public BuyFinishedHandler BuyFinished = bought => { };

    private static BuyFinishedHandler sp;

    /// <summary>
    /// On success it disables the button, fades the charged currency's button, plays the Buy sound
    /// for coins or money, shows the check mark, then runs the subclass logic. On failure the
    /// subclass runs first, then the Wrong sound plays. BuyFinished fires in both cases.
    /// </summary>
    public virtual void OnBuyFinished(bool bought) {
        if (bought) {
            DisableButton();
            // Video has no case here, because its fade already played in ExecuteBuyButton.
            switch (isOfflineCurrency ? offlineCurrency : currency) {
                case Currency.coins:
                    if (buyButtonCoins.GetComponent<TweenAlpha>() != null) buyButtonCoins.GetComponent<TweenAlpha>().PlayForward();
                    Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Buy);
                    break;
                case Currency.money:
                    if (buyButtonMoney.GetComponent<TweenAlpha>() != null) buyButtonMoney.GetComponent<TweenAlpha>().PlayForward();
                    Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Buy);
                    break;
                case Currency.free:
                    if (buyButtonFree.GetComponent<TweenAlpha>() != null) buyButtonFree.GetComponent<TweenAlpha>().PlayForward();
                    break;
            }
            if (checkMark != null)
                checkMark.SetActive(true);
            OnBuyButtonExecution(true);
        }
        else {
            OnBuyButtonExecution(false);
            Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Wrong);
        }
        BuyFinished(bought);
    }

    protected abstract void OnBuyButtonExecution(bool bought);

    /// <summary>
    /// Refreshes both the coin and money displays, because a purchase can change either.
    /// </summary>
    protected void UpdateCurrency() {
        Singleton<UiManager>.Instance.menuBar.UpdateCoins(true);
        Singleton<UiManager>.Instance.menuBar.UpdateMoney(true);
    }

    /// <summary>
    /// Disables and hides every buy button; the check mark is left as it is.
    /// </summary>
    public void HideAllButtons() {
        DisableButton();
        buyButtonCoins.SetActive(false);
        buyButtonMoney.SetActive(false);
        buyButtonFree.SetActive(false);
        buyButtonVideo.SetActive(false);
    }
}
