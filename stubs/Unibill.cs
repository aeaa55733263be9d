// Stand-in for the Unibill store plug-in: no store is reached. Every purchase is answered
// unpaid; only a test's own call may set it paid (internal, seen by the tests alone).
using System;

public static class Unibiller
{
	internal static bool paid;

	public static void initiatePurchase(string item, Action<bool> answer)
	{
		answer(paid);
	}
}
