// Stand-in for the app store's billing: no store here. Every purchase answers unpaid, unless a
// test's own call has set that product as paid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Billing
{
    public static class BillingStandIn
    {
        static readonly HashSet<string> sPaidInTest = new HashSet<string>();

        public static void SetPaidForTest(string productId) => sPaidInTest.Add(productId);
        public static void ClearForTest() => sPaidInTest.Clear();
        public static void Initialize() => Debug.Log("Billing initialized");
        public static void Purchase(string productId, Action<bool> onResult)
        {
            bool paid = sPaidInTest.Contains(productId);
            Debug.Log("Billing purchase " + productId + ": " + (paid ? "paid" : "unpaid"));
            onResult(paid);
        }
    }
}
