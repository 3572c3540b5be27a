/*
 * Sells vehicle skins through the Steam overlay and reads the player's Steam inventory. One
 * instance survives scene loads; Start begins an asynchronous request for all items, and Update
 * polls its status until it is OK, then OnSteamInventoryUpdate2 copies the items into playerItems,
 * unlocks each owned skin through SetChoppaAsPurchased
 * and releases the handle. PurchaseIAP maps a skin id to an item definition number, opens that
 * store page in the overlay and shows a loading overlay while the purchase flag is set.
 * SetChoppaAsPurchased adds an unlocked copy of a skin to the player state, saves it and refreshes
 * an open selection screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CydeVik.Log;
using SmartLocalization;
using Steamworks;

public class SteamIAPUtil : MonoBehaviour
{
    /// <summary>
    /// Single instance kept by Awake; PurchaseIAP and UpdateUI read and write purchase state
    /// through it rather than through this.
    /// </summary>
    public static SteamIAPUtil i;
    /// <summary>
    /// Items copied out of the last successful inventory result; emptied and refilled by
    /// OnSteamInventoryUpdate2.
    /// </summary>
    private List<SteamItemDetails_t> playerItems;
    /// <summary>
    /// Handle for the request made in Start; Update polls its status, and OnSteamInventoryUpdate2
    /// reads it and then destroys it.
    /// </summary>
    private SteamInventoryResult_t steamInventoryResult;

    public GameObject loadingOverlayPrefab;
    private GameObject loadingOverlayInstance;

    /// <summary>
    /// Set once the result has been read, so Update stops querying a handle that has already been
    /// destroyed.
    /// </summary>
    private bool inventoryUptodate = false;

    /// <summary>
    /// While true, further PurchaseIAP calls are ignored and UpdateUI shows the loading overlay.
    /// </summary>
    private bool m_PurchaseInProgress;

    /// <summary>
    /// Maps each skin id to its numeric item definition; FindItemDefId looks up by key and
    /// FindChoppaId by value, so values must stay unique for the reverse lookup to be unambiguous.
    /// </summary>
    private static readonly Dictionary<string, int> productIdMap = new Dictionary<string, int>
    {
        {"basic", 100},
        {"military", 103},
        {"cargo", 102},
        {"imaginary", 101},
        {"ufo", 107},
        {"redcamomilitary", 104},
        {"goldenboy", 106},
        {"balloon", 108},
        {"desertcamocargo", 105},
        {"santasled", 109},
    };

    void Awake()
    {
        // The first instance keeps itself across scene loads; any later copy, such as one created
        // when its scene loads again, destroys itself so only one instance handles the inventory.
        if (!i)
        {
            i = this;
            DontDestroyOnLoad(gameObject);
        } else
        {
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        playerItems = new List<SteamItemDetails_t>();

        if (SteamManager.Initialized)
        {
            // Request an inventory
            bool success = SteamInventory.GetAllItems(out steamInventoryResult);
            // GetAllItems only starts the request; the items are read later, once Update sees the
            // result status turn OK.
            if (!success)
            {
                DebugLog.Log("Failed to fetch inventory or an error occured.");
                return;
            }
        }
        else
        {
            DebugLog.Log("SteamManager not initialized.");
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Any status other than OK, such as still pending, leaves the flag false, so the status is
        // checked again next frame.
        if (SteamManager.Initialized && inventoryUptodate == false)
        {
            EResult result = SteamInventory.GetResultStatus(steamInventoryResult);
            if (result == EResult.k_EResultOK)
            {
                DebugLog.Log("Result OK!");
                inventoryUptodate = true;
                OnSteamInventoryUpdate2();
            }
        }
    }

    public void PurchaseIAP(string productId)
    {
        // Reads the singleton's flag, so a call made on any instance shares the one purchase
        // state.
        if(i.m_PurchaseInProgress)
        {
            DebugLog.Log("Purchase in progress. Ignoring...");
            return;
        }

        int id = FindItemDefId(productId);
        // An unknown id gives -1, so no page opens and the flag keeps its value; UpdateUI still
        // runs afterwards.
        if (id != -1)
        {
            i.m_PurchaseInProgress = true;
            // The item definition number becomes the last path segment; for example "military"
            // maps to 103.
            string storeUrl = "https://store.steampowered.com/buyitem/" + SteamUtils.GetAppID().m_AppId + "/" + id;

            SteamFriends.ActivateGameOverlayToWebPage(storeUrl);
        }
        
        UpdateUI();
    }

    void UpdateUI()
    {
        if (m_PurchaseInProgress)
        {
            i.loadingOverlayInstance = Instantiate(loadingOverlayPrefab);
            // Parented under the object named Canvas with worldPositionStays false, so the overlay
            // keeps its prefab layout in UI space.
            i.loadingOverlayInstance.transform.SetParent(GameObject.Find("Canvas").transform, false);
        } else
        {
            Destroy(i.loadingOverlayInstance);
            i.loadingOverlayInstance = null;
        }
    }

    public void OnSteamInventoryUpdate2()
    {
        if (!SteamManager.Initialized)
        {
            DebugLog.Log("SteamManager not initialized");
            return;
        }

        playerItems.Clear();
        // Passed as the array capacity and overwritten by GetResultItems with the number of items
        // actually written, so at most 1024 items are read.
        uint itemsInResultCount = 1024;
        SteamItemDetails_t[] itemsInResult = new SteamItemDetails_t[itemsInResultCount];
        bool ok = SteamInventory.GetResultItems(steamInventoryResult, itemsInResult, ref itemsInResultCount);
        if (ok)
        {
            for (uint i = 0; i < itemsInResultCount; i++)
            {
                SteamItemDetails_t currentItem = itemsInResult[i];
                playerItems.Add(itemsInResult[i]);
                string choppaId = FindChoppaId((int)currentItem.m_iDefinition);
                if (choppaId != string.Empty) SetChoppaAsPurchased(choppaId);
            }
        }
        // Released whether or not reading succeeded; the handle must not be used after this.
        SteamInventory.DestroyResult(steamInventoryResult);
    }

    /// <summary>
    /// Returns the item definition number for a skin id by scanning the keys, or -1 when the id is
    /// absent.
    /// </summary>
    private int FindItemDefId(string choppaId)
    {
        int itemDefId = -1;
        foreach (string key in productIdMap.Keys)
        {
            if(key == choppaId)
            {
                itemDefId = productIdMap[key];
                break;
            }
        }
        return itemDefId;
    }

    /// <summary>
    /// Reverse lookup that returns the first key whose value matches, or an empty string when none
    /// does; for example 106 gives "goldenboy".
    /// </summary>
    private string FindChoppaId(int productIdentifier)
    {
        string choppaId = string.Empty;
        foreach (string key in productIdMap.Keys)
        {
            if (productIdMap[key] == productIdentifier)
            {
                choppaId = key;
                break;
            }
        }
        return choppaId;
    }

    /// <summary>
    /// Returns the first skin with a matching Id, or null when there is none.
    /// </summary>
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

    

    private void SetChoppaAsPurchased(string choppaId)
    {
        Choppa choppa = FindChoppa(GlobalPlayerState.ALL_CHOPPAS, choppaId);
        GlobalPlayerState globalPlayerState = GlobalPlayerState.Instance;
        // A new object of the catalogue entry's runtime type is created, so the player's list does
        // not hold the instance from ALL_CHOPPAS.
        Choppa newChoppa = System.Activator.CreateInstance(choppa.GetType()) as Choppa;

        bool choppaExists = false;
        foreach (Choppa oc in globalPlayerState.Choppas)
        {
            // Matches by Name and unlocked state only; an owned but locked entry with the same
            // name does not stop another from being added.
            if (oc.Name == newChoppa.Name && oc.Unlocked)
            {
                DebugLog.Log("Choppa player tried to unlock already exists: Did nothing.");
                choppaExists = true;
                break;
            }
        }
        if (!choppaExists)
        {
            newChoppa.Unlocked = true;
            globalPlayerState.Choppas.Add(newChoppa);
            globalPlayerState.SelectedChoppa = newChoppa;
            GlobalPlayerState.Save();

            // Only found while the selection screen is loaded; elsewhere the unlock is still
            // saved, just not shown.
            SelectChoppa selectChoppa = FindObjectOfType<SelectChoppa>();
            if(selectChoppa != null)
            {
                selectChoppa.DisplayedChoppa = newChoppa;
                selectChoppa.UpdateChopperList(globalPlayerState);
                selectChoppa.OnChoppaPurchase(newChoppa);
                selectChoppa.HighlightPlayButton();
            }
             
        }
    }

    public void RestorePurchases()
    {
    }

    #region Localization

    public string GetLocalizedTitle(string id)
    {
        return string.Empty;
    }

    public string GetLocalizedPriceString(string id)
    {
        return string.Empty;
    }

    #endregion
}
