/*
 * Rebuilds a grid of skin cards each time the screen opens: one card for each owned skin, in
 * settings order, then at most one unowned skin offered through the store. Cards are instantiated
 * from a prefab and subscribed to OnEquip, so equipping one refreshes them all, and they are
 * destroyed on deactivation. A skin change reported by Purchaser requests this screen again so the
 * list can be rebuilt.
 */
using UnityEngine;
using System.Collections.Generic;
using CompleteProject;

public class UiScreenSkins : UiScreen {

    #region REFERENCE

    public UiPlaceholderGrid grid;
    public GameObject cardPrefab;
    public Transform cardContainer;

    #endregion

    #region VARIABLES
    /// <summary>
    /// Cards created by the current activation; null while the screen is inactive.
    /// </summary>
    List<UiSkinCard> cards;
    #endregion

    protected override void ScreenActivation()
    {
        cards = new List<UiSkinCard>();

        grid.Clear(true);
        for (int i = 0; i < SkinPreferences.Instance.settings.Count; i++)
        {
            SkinPreferences.SkinType skinType = SkinPreferences.Instance.settings[i].type;

            if (SkinPreferences.Instance.Data(skinType).isBought == 1)
            {
                GameObject g = Instantiate(cardPrefab, cardContainer);
                g.transform.localScale = Vector3.one;
                g.transform.localPosition = Vector3.one;

                cards.Add(g.GetComponent<UiSkinCard>());
                grid.Add(g.GetComponent<RectTransform>());

                cards[cards.Count - 1].onEquipEvent += OnEquip;
                cards[cards.Count - 1].Activate(skinType);
                // The delay uses the settings index, so skipped unowned skins leave gaps in the
                // stagger; e.g. owned skins at indices 0 and 2 appear at 0.0 and 0.2 s.
                cards[cards.Count - 1].Show(0.1f * i, true);
            }
        }

        // Only the first store product whose key matches the skin key or the full skin key is
        // considered; the loop stops there even when that skin is already owned.
        for (int i = 0; i < Purchaser.Instance.iapList.Count; i++)
        {
            Purchaser.IAPProduct iap = Purchaser.Instance.iapList[i];

            if ((iap.key == Purchaser.Instance.GetSkinKey()) || (iap.key == Purchaser.Instance.GetSkinFullKey()))
            {
                SkinPreferences.SkinType skinType = iap.skinType;

                if (SkinPreferences.Instance.Data(skinType).isBought == 0)
                {
                    GameObject g = Instantiate(cardPrefab, cardContainer);
                    g.transform.localScale = Vector3.one;
                    g.transform.localPosition = Vector3.one;

                    cards.Add(g.GetComponent<UiSkinCard>());
                    grid.Add(g.GetComponent<RectTransform>());

                    cards[cards.Count - 1].onEquipEvent += OnEquip;
                    cards[cards.Count - 1].Activate(skinType);
                    // The offered card's delay follows on from the cards already shown.
                    cards[cards.Count - 1].Show(0.1f * (cards.Count - 1), true);
                }

                break;
            }
        }

        grid.RepositionAll();

        // Subscribed on every activation and removed in ScreenDeactivation, so the handler is
        // attached once per visit.
        Purchaser.Instance.onChangeSkinsEvent += OnChangeSkins;
    }

    protected override void ScreenDeactivation()
    {
        grid.Clear(true);

        Purchaser.Instance.onChangeSkinsEvent -= OnChangeSkins;

        // Each card was instantiated by ScreenActivation, so all of them are destroyed here before
        // the list is dropped.
        for (int i = 0; i < cards.Count; i++)
        {
            Destroy(cards[i].gameObject);
        }

        cards = null;
    }

    protected override void InternetConnectionChanged()
    {
        Debug.Log("InternetConnectionChanged:" + isInternet);
    }

    public override void DebugOnInputKeySpace()
    {
        ExecuteButtonBack();
    }

    public override void GoBack()
    {
        ExecuteButtonBack();
    }

    public void ExecuteButtonBack()
    {
        UiManager.Instance.SwitchToScreen(UiManager.Screens.Characters, 0.3f);
        AudioManager.Instance.PlayUiClick();
    }

    void OnEquip()
    {
        for (int i = 0; i < cards.Count; i++)
        {
            cards[i].SetVisual();
        }
    }

    void OnChangeSkins()
    {
        UiManager.Instance.SwitchToScreen(UiManager.Screens.Skins, 0.3f);
    }

    #region DEBUG
    /// <summary>
    /// Editor context-menu helpers that mark one skin as bought and equip it, which exercises the
    /// owned-card path.
    /// </summary>
    [ContextMenu("BuyItem1")]
    public void DebugBuyItem1()
    {
        var data = SkinPreferences.Instance.Data(SkinPreferences.SkinType.Beefeater);
        data.isBought = 1;
        SkinPreferences.Instance.Equip(SkinPreferences.SkinType.Beefeater);
    }

    [ContextMenu("BuyItem2")]
    public void DebugBuyItem2()
    {
        var data = SkinPreferences.Instance.Data(SkinPreferences.SkinType.Stig);
        data.isBought = 1;
        SkinPreferences.Instance.Equip(SkinPreferences.SkinType.Stig);
    }

    [ContextMenu("BuyItem3")]
    public void DebugBuyItem3()
    {
        var data = SkinPreferences.Instance.Data(SkinPreferences.SkinType.Pilot);
        data.isBought = 1;
        SkinPreferences.Instance.Equip(SkinPreferences.SkinType.Pilot);
    }

    #endregion
}
