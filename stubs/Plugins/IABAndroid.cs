// Stand-in for IABAndroid and IABAndroidEventListener (the Android in-app billing plugin): never
// paid. A purchase request is only recorded; it completes only when a test calls
// IABAndroidEventListener.SetResult, and resultStr() then hands that product id over once.
using System.Collections.Generic;

public static class IABAndroid
{
    static readonly List<string> requests = new List<string>();

    public static IList<string> Requests { get { return requests.AsReadOnly(); } }

    public static void init(string publicKey) { }

    public static void purchaseProduct(string productId) { requests.Add(productId); }

    public static void stopBillingService() { }

    internal static void Reset() { requests.Clear(); IABAndroidEventListener.SetResult(""); }
}

public static class IABAndroidEventListener
{
    static string result = "";

    // The product id of a completed purchase, once; "" while none completed.
    public static string resultStr()
    {
        string r = result;
        result = "";
        return r;
    }

    // Test-facing: completes a purchase with this product id (nothing else ever does).
    public static void SetResult(string productId) { result = productId ?? ""; }
}
