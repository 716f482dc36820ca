// Stand-in for Unity IAP's UnityEngine.Purchasing products: plain data, prices from the stand-in store.
using System;
using System.Globalization;

namespace UnityEngine.Purchasing
{
	public class ProductDefinition
	{
		public string id { get; }
		public ProductType type { get; }

		public ProductDefinition(string id, ProductType type)
		{
			this.id = id;
			this.type = type;
		}
	}

	public class ProductMetadata
	{
		public decimal localizedPrice { get; }
		public string localizedPriceString => "$" + localizedPrice.ToString("0.00", CultureInfo.InvariantCulture);

		public ProductMetadata(decimal price)
		{
			localizedPrice = price;
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get; }

		public Product(ProductDefinition definition, ProductMetadata metadata)
		{
			this.definition = definition;
			this.metadata = metadata;
		}
	}

	public class ProductCollection
	{
		public Product[] all { get; }

		public ProductCollection(Product[] all)
		{
			this.all = all;
		}

		public Product WithID(string id)
		{
			return Array.Find(all, p => p.definition.id == id);
		}
	}
}
