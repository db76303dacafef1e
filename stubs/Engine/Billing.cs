// Stand-in for the app store's billing service, which can't be had here: every purchase answers
// unpaid unless a test itself calls SetPaidForTest.
namespace Billing
{
    public static class AppStore
    {
        static bool paid;

        public static void SetPaidForTest(bool value) { paid = value; }

        /// <summary>True when the store charged the player for the product.</summary>
        public static bool Purchase(string productId) { return paid; }
    }
}
