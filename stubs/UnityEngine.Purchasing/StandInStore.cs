// Stand-in for the app store behind Unity IAP: every purchase is declined unless a test sets payNextPurchase; restore restores nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
	{
		public static bool payNextPurchase;

		static readonly Dictionary<string, decimal> prices = new Dictionary<string, decimal>
		{
			{ "coins_1", 0.99m }, { "coins_2", 1.99m }, { "coins_3", 4.99m }, { "coins_4", 9.99m },
			{ "money_1", 0.99m }, { "money_2", 1.99m }, { "money_3", 4.99m }, { "money_4", 9.99m },
			{ "gear_1", 0.99m }, { "gear_2", 1.99m },
			{ "skin_beefeater", 1.99m }, { "skin_stig", 1.99m }, { "skin_pilot", 1.99m },
			{ "skinfull_beefeater", 4.99m }, { "skinfull_stig", 4.99m }, { "skinfull_pilot", 4.99m },
		};

		readonly IStoreListener listener;

		public ProductCollection products { get; }

		public StandInStore(IStoreListener listener, List<ProductDefinition> definitions)
		{
			this.listener = listener;
			products = new ProductCollection(definitions.Select(d => new Product(d, new ProductMetadata(prices.TryGetValue(d.id, out decimal price) ? price : 0.99m))).ToArray());
		}

		public void InitiatePurchase(Product product)
		{
			Debug.Log("Store: purchase of " + product.definition.id + " for " + product.metadata.localizedPriceString + (payNextPurchase ? ": paid" : ": declined"));
			if (payNextPurchase)
			{
				payNextPurchase = false;
				listener.ProcessPurchase(new PurchaseEventArgs(product));
			}
			else
			{
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
			}
		}

		public T GetExtension<T>() where T : IStoreExtension
		{
			return (T)(object)this;
		}

		public void RestoreTransactions(Action<bool> callback)
		{
			Debug.Log("Store: restore transactions: nothing to restore");
			callback(true);
		}
	}
}
