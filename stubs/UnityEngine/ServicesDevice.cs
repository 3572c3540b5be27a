// Stand-in for the game engine's scripting API: the Android bridge (AndroidJavaClass/Object) and the purchasing types IAPUtil names.
using System;
using System.Linq;

namespace UnityEngine
{
    // Stands for the Android device: each call is printed and answers the type's default value,
    // or a new object for AndroidJavaObject so chained calls go on.
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) : this(className)
        {
            Debug.Log("Android: new " + className + Args(args));
        }

        protected AndroidJavaObject(string className) { this.className = className; }

        static string Args(object[] args)
        {
            return "(" + (args == null ? "null" : string.Join(", ", args.Select(a => a == null ? "null" : a.ToString()))) + ")";
        }

        T Answer<T>(string member, string args)
        {
            Debug.Log("Android: " + className + "." + member + args);
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + member);
            return default(T);
        }

        public void Call(string methodName, params object[] args) { Answer<object>(methodName, Args(args)); }
        public T Call<T>(string methodName, params object[] args) { return Answer<T>(methodName, Args(args)); }
        public void CallStatic(string methodName, params object[] args) { Answer<object>(methodName, Args(args)); }
        public T CallStatic<T>(string methodName, params object[] args) { return Answer<T>(methodName, Args(args)); }
        public T GetStatic<T>(string fieldName) { return Answer<T>(fieldName, ""); }
        /// <summary>
        /// Does nothing, while Unity releases the Java reference here.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.Purchasing
{
    // No store is behind these types: nothing starts one.
    public interface IStoreController { }
    public interface IExtensionProvider { }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, UserCancelled, PaymentDeclined, Unknown }

    /// <summary>
    /// Unlike Unity IAP's class, it carries no purchasedProduct.
    /// </summary>
    public class PurchaseEventArgs { }

    public class ProductDefinition
    {
        public ProductDefinition(string id) { this.id = id; }
        public string id { get; private set; }
    }

    public class ProductMetadata
    {
        public ProductMetadata(string localizedPriceString, string localizedTitle)
        {
            this.localizedPriceString = localizedPriceString;
            this.localizedTitle = localizedTitle;
        }
        public string localizedPriceString { get; private set; }
        public string localizedTitle { get; private set; }
    }

    public class Product
    {
        public Product(ProductDefinition definition, ProductMetadata metadata) { this.definition = definition; this.metadata = metadata; }
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
    }
}
