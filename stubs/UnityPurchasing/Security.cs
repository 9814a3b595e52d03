// Stand-in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security): only receipts
// that the store stand-in issued for this app validate. The tangle classes are the generated,
// obfuscated store keys: here they hold no key.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    class PurchaseReceipt : IPurchaseReceipt
    {
        static readonly Dictionary<string, PurchaseReceipt> issued = new Dictionary<string, PurchaseReceipt>();

        public string productID { get; private set; }
        public DateTime purchaseDate { get; private set; }
        public string transactionID { get; private set; }
        string appId;

        internal static string Issue(string productId)
        {
            PurchaseReceipt r = new PurchaseReceipt
            {
                productID = productId,
                purchaseDate = DateTime.UtcNow,
                transactionID = Guid.NewGuid().ToString("N"),
                appId = Application.identifier
            };
            string text = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + r.transactionID + "\",\"Payload\":\"" + productId + "\"}";
            issued[text] = r;
            return text;
        }

        internal static PurchaseReceipt Find(string receipt, string appId)
        {
            PurchaseReceipt r;
            return receipt != null && issued.TryGetValue(receipt, out r) && r.appId == appId ? r : null;
        }
    }

    public class CrossPlatformValidator
    {
        readonly string appId;

        /// <summary>
        /// 402: Both keys are ignored and only the bundle id is kept, which Validate compares with
        /// the id a receipt was issued under. Unity's validator checks store signatures with these
        /// keys.
        /// </summary>
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { appId = appBundleId; }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            PurchaseReceipt r = PurchaseReceipt.Find(unityIAPReceipt, appId);
            if (r == null) throw new IAPSecurityException("Receipt not issued by this store for " + appId);
            return new IPurchaseReceipt[] { r };
        }
    }

    public static class GooglePlayTangle
    {
        public static byte[] Data() { return new byte[0]; }
    }

    public static class AppleTangle
    {
        public static byte[] Data() { return new byte[0]; }
    }
}
