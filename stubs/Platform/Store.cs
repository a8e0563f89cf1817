// Stand-in for the phone's app store (billing): nothing is paid here, so a purchase completes only for a product a test has marked paid.
using System.Collections.Generic;

namespace Platform {
	public static class Store {
		static readonly List<string> paid = new List<string>();
		static readonly Dictionary<string, string> prices = new Dictionary<string, string>();

		// for tests only: one payment for the product, used up by the next Purchase of it
		public static void MarkPaid(string productCode) {
			paid.Add(productCode);
		}

		// a product as the app's store listing holds it
		public static void AddProduct(string productCode, string price) {
			prices[productCode] = price;
		}

		// the listed price; null for a product the store does not sell
		public static string GetPrice(string productCode) {
			string price;
			return prices.TryGetValue(productCode, out price) ? price : null;
		}

		public static void Purchase(string productCode, System.Action onPurchased) {
			if (paid.Remove(productCode))
				onPurchased();
		}
	}
}
