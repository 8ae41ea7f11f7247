// Stand-in for the billing store: asked to buy, it always answers unpaid (purchaseFailed) unless a test's
// own call has set paying to true, then it answers paid (purchaseSuccessful).
public static class InAppStore
{
	public static bool paying;

	public static void BuyProduct(string productId, System.Action<string> purchaseSuccessful, System.Action<string> purchaseFailed)
	{
		if (paying)
			purchaseSuccessful(productId);
		else
			purchaseFailed(productId);
	}
}
