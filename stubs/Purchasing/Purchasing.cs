// Stand-in for Unity IAP (codeless): the store initialises on the next frame with a price for each product; every purchase fails as unpaid unless a test calls PayNextPurchase.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason
    {
        PurchasingUnavailable = 0,
        PaymentDeclined = 5
    }

    public class ProductMetadata
    {
        public string localizedPriceString;
    }

    public class Product
    {
        public ProductMetadata metadata;
    }

    public class CodelessIAPStoreListener
    {
        static CodelessIAPStoreListener s_Instance;
        static bool s_Initializing;
        static bool s_PayNextPurchase;
        readonly Dictionary<string, Product> m_Products = new Dictionary<string, Product>();

        public event Action<bool> onInitializedEvent;

        public static bool initializationComplete { get; private set; }

        public static CodelessIAPStoreListener Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new CodelessIAPStoreListener();
                    InitializePurchasing();
                }
                return s_Instance;
            }
        }

        // Как в Unity, ответ магазина приходит позже: на следующем кадре, через скрытый объект
        public static void InitializePurchasing()
        {
            if (initializationComplete || s_Initializing)
            {
                return;
            }
            s_Initializing = true;
            GameObject util = new GameObject("IAPUtil");
            Object.DontDestroyOnLoad(util);
            util.AddComponent<StoreInitializer>();
        }

        internal static void CompleteInitialization()
        {
            s_Initializing = false;
            initializationComplete = true;
            // Always reports success here, whereas the real listener passes false when the store
            // fails to initialise.
            Instance.onInitializedEvent?.Invoke(true);
        }

        public Product GetProduct(string productID)
        {
            if (string.IsNullOrEmpty(productID))
            {
                return null;
            }
            if (!m_Products.TryGetValue(productID, out Product product))
            {
                // Any non-empty id gets a product here, priced from the sum of its character codes
                // ("ab": 97+98=195, so "$5.99"). The real listener returns only catalog products,
                // with their store prices.
                string price = "$" + productID.Sum(c => c) % 10 + ".99";
                product = new Product { metadata = new ProductMetadata { localizedPriceString = price } };
                m_Products[productID] = product;
            }
            return product;
        }

        internal void InitiatePurchase(IAPButton button)
        {
            Product product = GetProduct(button.productId);
            if (!initializationComplete || product == null)
            {
                button.onPurchaseFailed.Invoke(product, PurchaseFailureReason.PurchasingUnavailable);
            }
            else if (s_PayNextPurchase)
            {
                s_PayNextPurchase = false;
                button.onPurchaseComplete.Invoke(product);
            }
            else
            {
                // The real store would show its own purchase dialog instead of answering at once
                // inside the click.
                button.onPurchaseFailed.Invoke(product, PurchaseFailureReason.PaymentDeclined);
            }
        }

        public static void PayNextPurchase()
        {
            s_PayNextPurchase = true;
        }

        public static void ResetStandIn()
        {
            s_Instance = null;
            s_Initializing = false;
            s_PayNextPurchase = false;
            initializationComplete = false;
        }
    }

    class StoreInitializer : MonoBehaviour
    {
        void Start()
        {
            Destroy(gameObject);
            CodelessIAPStoreListener.CompleteInitialization();
        }
    }

    public class IAPButton : MonoBehaviour
    {
        public class OnPurchaseCompletedEvent : UnityEvent<Product>
        {
        }

        public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason>
        {
        }

        public string productId;
        public Text priceText;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

        void Start()
        {
            Button button = GetComponent<Button>();
            if (button != null)
            {
                button.onClick.AddListener(() => CodelessIAPStoreListener.Instance.InitiatePurchase(this));
            }
            if (CodelessIAPStoreListener.initializationComplete)
            {
                UpdateText();
            }
        }

        public void UpdateText()
        {
            Product product = CodelessIAPStoreListener.Instance.GetProduct(productId);
            if (product != null && priceText != null)
            {
                priceText.text = product.metadata.localizedPriceString;
            }
        }
    }
}
