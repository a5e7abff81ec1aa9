// Stand-in for the app store's billing (not a store): every purchase is answered unpaid and
// nothing is restored. Only test code can make it answer paid.
using System;
using UnityEngine;

namespace Store
{
    public static class AppStore
    {
        internal static bool AnswersPaid;

        public static void Purchase(string productId, Action<string, bool> onResult)
        {
            Debug.Log("Store: purchase of " + productId + (AnswersPaid ? " paid" : " not paid"));
            onResult(productId, AnswersPaid);
        }

        public static void RestorePurchases(Action<string[]> onRestored) => onRestored(new string[0]);
    }
}
