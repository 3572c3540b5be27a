/*
 * Keeps one persistent store helper, reached through the static i, that implements Unity IAP's
 * IStoreListener and shows a loading overlay under the scene's Canvas while a purchase is marked
 * in progress. The purchase and restore entry points refresh that overlay, and the failure and
 * restore callbacks clear the in-progress flag before refreshing it. SetChoppaAsPurchased unlocks,
 * selects and saves a chopper by id. Most members read and write fields through i rather than
 * this, so the state lives on the surviving instance.
 */
using System;
using CydeVik.Log;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPUtil : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Set by the first Awake; later copies destroy themselves.
    /// </summary>
    public static IAPUtil i;

    private bool m_isInitialized;

    private bool m_PurchaseInProgress;

    public GameObject loadingOverlayPrefab;

    private GameObject loadingOverlayInstance;

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        return PurchaseProcessingResult.Complete;
    }

    private void SetChoppaAsPurchased(string choppaId)
    {
        // Since we have called restore purchases - we need to deliver the 
        // purchasable items to the user.
        Choppa choppa = FindChoppa(GlobalPlayerState.ALL_CHOPPAS, choppaId);

        /**
		 * Create the instance
		 */
        GlobalPlayerState instance = GlobalPlayerState.Instance;

        // A fresh object of the template's runtime type is made through its parameterless
        // constructor, so the ALL_CHOPPAS template itself is not added or changed.
        Choppa newChoppa = (Choppa) Activator.CreateInstance(choppa.GetType());

        bool choppaAlreadyUnlocked = false;

        /* First make sure Choppa isn't already unlocked */
        foreach (Choppa c in instance.Choppas)
        {
            // Ownership is matched by Name and needs Unlocked, so a same-named entry that is still
            // locked does not stop an unlocked copy being added.
            if (c.Name == newChoppa.Name && c.Unlocked)
            {
                DebugLog.Log("Choppa player tried to unlock already exists: Did nothing.");
                choppaAlreadyUnlocked = true;
                break;
            }
        }

        if (!choppaAlreadyUnlocked)
        {

            newChoppa.Unlocked = true;

            instance.Choppas.Add(newChoppa);

            // The new chopper is selected before the save, so it is stored as the selection.
            instance.SelectedChoppa = newChoppa;
            /**
		 * Save the data
		 */
            GlobalPlayerState.Save();

            // When the chopper selection screen is present, it is refreshed to show and react to
            // the new chopper.
            SelectChoppa selectChoppa = UnityEngine.Object.FindObjectOfType<SelectChoppa>();
            if (selectChoppa != null)
            {
                selectChoppa.DisplayedChoppa = newChoppa;
                selectChoppa.UpdateChopperList(instance);
                selectChoppa.OnChoppaPurchase(newChoppa);
            }
        }
    }

    public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
    {
        DebugLog.Log("Purchase failed: {}", item.definition.id);
        DebugLog.Log(r.ToString());
        // Clearing the flag before UpdateUI makes it remove the overlay.
        i.m_PurchaseInProgress = false;
        UpdateUI();
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        DebugLog.Log("Billing failed to initialize!");
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                DebugLog.Log("Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                DebugLog.Log("No products available for purchase!");
                break;
        }
    }

    public void Awake()
    {
        // The first instance survives scene loads, and any later one destroys its GameObject. The
        // rest of Awake still runs on i, whose m_isInitialized flag makes it return early.
        if (!i)
        {
            i = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

        if (i.m_isInitialized)
        {
            return;
        }

        UpdateUI();
        i.m_isInitialized = true;
    }

    private void OnTransactionsRestored(bool success)
    {
        i.m_PurchaseInProgress = false;
        UpdateUI();
        if (success)
        {
            DebugLog.Log("Transactions restored.");
            ConfigureMenu ConfigureMenu = FindObjectOfType<ConfigureMenu>();
            if (ConfigureMenu != null)
            {
            }
        }
    }

    private Choppa FindChoppa(Choppa[] choppas, string choppaId)
    {
        foreach (Choppa choppa in choppas)
        {
            if (choppa.Id == choppaId)
            {
                return choppa;
            }
        }
        return null;
    }

    /**
	 * Only on iOS.
	 */

    private void OnDeferred(Product item)
    {
        DebugLog.Log("Purchase deferred: {}", item.definition.id);
    }


    public void PurchaseIAP(string productId)
    {
        // The flag on i blocks a second purchase until a failure or restore callback clears it.
        if (i.m_PurchaseInProgress)
        {
            DebugLog.Log("Purchase in progress. Ignoring...");
            return;
        }

        Product product = FindProduct(productId);

        if (product != null)
        {
        }
        
        UpdateUI();
    }

    private void UpdateUI()
    {
        if (m_PurchaseInProgress)
        {
            // The overlay is parented to the GameObject named Canvas with worldPositionStays
            // false, so it keeps its prefab layout inside the UI.
            i.loadingOverlayInstance = UnityEngine.Object.Instantiate(loadingOverlayPrefab);
            i.loadingOverlayInstance.transform.SetParent(GameObject.Find("Canvas").transform, false);
        }
        else
        {
            UnityEngine.Object.Destroy(i.loadingOverlayInstance);
            i.loadingOverlayInstance = null;
        }
    }

    public string GetLocalizedPriceString(string productId)
    {
        Product product = FindProduct(productId);
        if (product != null)
        {
            return product.metadata.localizedPriceString;
        }
        return string.Empty;
    }

    public string GetLocalizedTitle(string productId)
    {
        Product product = FindProduct(productId);
        if (product != null)
        {
            return product.metadata.localizedTitle;
        }
        return null;
    }

    private Product FindProduct(string productId)
    {
        Product product = null;
        return product;
    }

    public void RestorePurchases()
    {
        UpdateUI();
    }
}
