// Stand-in for the store's billing service that InAppPurchase calls: no store is reached. Every purchase fails
// (answers unpaid) unless a test has set pays to true. The answer comes before Purchase returns.
using System;

namespace Billing
{
	public static class Store
	{
		/// <summary>False: every purchase fails. Only a test sets it.</summary>
		public static bool pays;

		public static void Purchase(string sku, Action<string, bool> onResult)
		{
			Console.WriteLine("[Billing] purchase " + sku + (pays ? ": paid" : ": failed"));
			onResult(sku, pays);
		}
	}
}
