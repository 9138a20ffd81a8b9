// Stand-in for the platform's in-app billing (the store payment behind a diamond pack). No money
// moves here: every purchase is recorded and answered unpaid, unless a test has called SetPaid.
using System.Collections.Generic;

namespace Billing
{
    public static class BillingService
    {
        private static bool s_Paid;

        /// <summary>The purchases asked for, in order: "name price num".</summary>
        public static readonly List<string> requests = new List<string>();

        /// <summary>Only a test calls this, to make the next purchases come back paid.</summary>
        public static void SetPaid(bool paid)
        {
            s_Paid = paid;
        }

        /// <summary>Asks the player to pay; true only when the purchase was paid.</summary>
        public static bool Purchase(string productName, uint price, uint num)
        {
            requests.Add(productName + " " + price + " " + num);
            return s_Paid;
        }
    }
}
