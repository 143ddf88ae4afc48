// Stands in for the platform's in-app purchase service (the app store) that MgrUnlock talks to.
// It answers every request unpaid: the product cannot be had, a purchase fails, a restore finds
// nothing. Only a test's own AnswerPaid call reports a payment, to the paid handler of the app's
// last purchase or restore, as the store does when a payment goes through.
using System;

public static class AppStore
{
	static Action<string> s_Paid;

	public static void RequestProduct(string productId, Action failed)
	{
		failed();
	}

	public static void Purchase(string productId, Action<string> paid, Action failed)
	{
		s_Paid = paid;
		failed();
	}

	public static void Restore(Action<string> paid, Action nothingRestored)
	{
		s_Paid = paid;
		nothingRestored();
	}

	// Test only: the store reports productId paid to the app.
	public static void AnswerPaid(string productId)
	{
		s_Paid(productId);
	}
}
