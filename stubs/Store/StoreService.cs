// Stand-in for the app store's billing service (in-app purchases) behind the game's IAPManager.
// No store and no payment here: every purchase answers unpaid, at once, unless a test has set AnswerPaid.
using System;

namespace Store
{
    public static class StoreService
    {
        // Only a test's own call sets this; the game and the host never do.
        public static bool AnswerPaid { get; set; }

        // Answers onResult(paid, productId).
        public static void Purchase(string productId, Action<bool, string> onResult)
        {
            if (onResult != null) onResult(AnswerPaid, productId);
        }
    }
}
