using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace CompleteProject
{
	public class Purchaser : Singleton<Purchaser>, IStoreListener
	{
		public enum Type
		{
			Coins,
			Money,
			ConvertGear,
			InAppGear,
			Skin,
			SkinFull,
			Restore
		}

		[Serializable]
		public class VisualSettings
		{
			public Type type;
			public int cardNumber;
			public GameObject uiPrefab;
			public string languageKey;
			public bool bestSeller;
		}

		[Serializable]
		public class IAPProduct
		{
			public string key;
			public VisualSettings visualSettings;
			public int rewardCoins;
			public int rewardMoney;
			public int rewardFlash;
			public int rewardEMP;
			public bool rewardSkin;
			public SkinPreferences.SkinType skinType;
			public string price;
		}

		[Serializable]
		public class ConsumableItem
		{
			public string key;
			public VisualSettings visualSettings;
			public int priceMoney;
			public int flash;
			public int emp;
		}

		public List<IAPProduct> iapList;
		public List<ConsumableItem> consumablesList;
		public int skinOfferHours;

		public event Action onChangeSkinsEvent;
		public event Action<TimeSpan> onChangeCountdownEvent;

		IStoreController storeController;
		IExtensionProvider storeExtensionProvider;

		void Start()
		{
			ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			foreach (IAPProduct product in iapList)
			{
				builder.AddProduct(product.key, product.rewardSkin ? ProductType.NonConsumable : ProductType.Consumable);
			}
			UnityPurchasing.Initialize(this, builder);

			InvokeRepeating("UpdateSkinOffer", 0f, 1f);
		}

		public bool IsInitialized()
		{
			return storeController != null && storeExtensionProvider != null;
		}

		public void BuyProductID(string key)
		{
			storeController.InitiatePurchase(storeController.products.WithID(key));
		}

		public bool ConvertProductID(string key)
		{
			ConsumableItem item = consumablesList.Find(c => c.key == key);
			GameSettings gameSettings = Singleton<GameSettings>.Instance;
			if (!gameSettings.BuyForPrice(Currency.money, item.priceMoney))
			{
				return false;
			}

			gameSettings.data.flashCount += item.flash;
			gameSettings.data.empCount += item.emp;
			gameSettings.data.convertedMoney += item.priceMoney;
			Singleton<UiManager>.Instance.menuBar.UpdateMoney(true);
			Analytics.Instance.logPurchaseEvent(key, Currency.money, item.priceMoney);
			gameSettings.SaveAll();
			return true;
		}

		public void RestorePurchases()
		{
			storeExtensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions(result => Debug.Log("Purchaser: restore finished: " + result));
		}

		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			storeController = controller;
			storeExtensionProvider = extensions;
			foreach (IAPProduct product in iapList)
			{
				product.price = controller.products.WithID(product.key).metadata.localizedPriceString;
			}
		}

		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
		{
			IAPProduct product = iapList.Find(p => p.key == e.purchasedProduct.definition.id);
			SaveData data = Singleton<GameSettings>.Instance.data;
			data.coins += product.rewardCoins;
			data.money += product.rewardMoney;
			data.flashCount += product.rewardFlash;
			data.empCount += product.rewardEMP;
			data.usdSpent += (int)Math.Round(e.purchasedProduct.metadata.localizedPrice);
			if (product.rewardSkin)
			{
				Singleton<SkinPreferences>.Instance.Data(product.skinType).isBought = 1;
				Singleton<SkinPreferences>.Instance.Equip(product.skinType);
			}

			Singleton<UiManager>.Instance.menuBar.UpdateCoins(true);
			Singleton<UiManager>.Instance.menuBar.UpdateMoney(true);
			Singleton<GameSettings>.Instance.SaveAll();

			if (product.rewardSkin && onChangeSkinsEvent != null)
			{
				onChangeSkinsEvent();
			}
			return PurchaseProcessingResult.Complete;
		}

		public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
		{
			Debug.Log("Purchaser: purchase of " + product.definition.id + " failed: " + failureReason);
		}

		public string GetSkinKey()
		{
			return OfferKey(Singleton<GameSettings>.Instance.data.selectedSkinIAP);
		}

		public string GetSkinFullKey()
		{
			return OfferKey(Singleton<GameSettings>.Instance.data.selectedSkinFullIAP);
		}

		string OfferKey(string key)
		{
			IAPProduct product = iapList.Find(p => p.key == key);
			return product != null && Singleton<SkinPreferences>.Instance.Data(product.skinType).isBought == 0 ? key : string.Empty;
		}

		void UpdateSkinOffer()
		{
			SaveData data = Singleton<GameSettings>.Instance.data;
			long now = Functions.ToUnixTime(DateTime.UtcNow);
			if (now >= data.nextChooseSkin)
			{
				ChooseSkinOffer(data);
				data.nextChooseSkin = now + skinOfferHours * 3600L;
				if (onChangeSkinsEvent != null)
				{
					onChangeSkinsEvent();
				}
			}

			if (onChangeCountdownEvent != null)
			{
				onChangeCountdownEvent(TimeSpan.FromSeconds(data.nextChooseSkin - now));
			}
		}

		void ChooseSkinOffer(SaveData data)
		{
			data.selectedSkinIAP = string.Empty;
			data.selectedSkinFullIAP = string.Empty;
			int count = Singleton<SkinPreferences>.Instance.settings.Count;
			for (int i = 1; i <= count; i++)
			{
				SkinPreferences.SkinType skinType = (SkinPreferences.SkinType)((data.actualSkinID + i) % count);
				IAPProduct skin = iapList.Find(p => p.visualSettings.type == Type.Skin && p.skinType == skinType);
				if (skin != null && Singleton<SkinPreferences>.Instance.Data(skinType).isBought == 0)
				{
					data.actualSkinID = (int)skinType;
					data.selectedSkinIAP = skin.key;
					data.selectedSkinFullIAP = iapList.Find(p => p.visualSettings.type == Type.SkinFull && p.skinType == skinType).key;
					return;
				}
			}
		}
	}
}
