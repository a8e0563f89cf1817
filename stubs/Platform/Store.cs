// Stand-in for the phone's app store (billing): nothing is paid here, so a purchase completes only for a product a test has marked paid.
using System.Collections.Generic;

namespace Platform {
	public static class Store {
		static readonly List<string> paid = new List<string>();

		// for tests only: one payment for the product, used up by the next Purchase of it
		public static void MarkPaid(string productCode) {
			paid.Add(productCode);
		}

		// the store gives no prices here
		public static string GetPrice(string productCode) {
			return null;
		}

		public static void Purchase(string productCode, System.Action onPurchased) {
			if (paid.Remove(productCode))
				onPurchased();
		}
	}
}
