/*
 * Fetches a cross-promotion JSON feed and builds one UI item per listed game. Each item gets an
 * asynchronously loaded image, an upper-cased description and a button that opens the game's link.
 * Start issues the first request, and Update polls it, builds the items once (guarded by
 * initialized), then counts stateTime. Re-enabling the panel more than 5 s after a finished load
 * destroys the old items and their textures and fetches the feed again. While the panel is active
 * the listed menu buttons are non-interactable; OnDisable restores them and returns focus to the
 * main menu.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CrossPromo : MonoBehaviour
{
    public GameObject crossPromoItemPrefab;
    public Button[] buttonsToBeDisabled;
    public Button buttonToBeSelectedAfterClosing;

    private MainMenu mainMenu;
    private GameObject backButton;
    /// <summary>
    /// The previous request is disposed before each new one, so only one feed download is held at a
    /// time.
    /// </summary>
    private WWW promoRequest;
    string response;
    private bool initialized;

    /// <summary>
    /// Counts seconds since the feed finished loading. It stays 0 until then, so re-enabling the
    /// panel before the first load completes never triggers a reload.
    /// </summary>
    private float stateTime;

    void Awake()
    {
        mainMenu = FindObjectOfType<MainMenu>();
        backButton = transform.Find("BackButton").gameObject;
    }

    void Start()
    {
        LoadWWW();
    }

    public void LoadWWW()
    {
        if (promoRequest != null)
        {
            promoRequest.Dispose();
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            promoRequest = new WWW(Constants.CHOPPA_CROSSPROMO_ANDROID_URL);
        }
        else
        {
            promoRequest = new WWW(Constants.CHOPPA_CROSSPROMO_IOS_URL);
        }
    }

    void OnEnable()
    {
        // Reload if enough time has passed
        if (stateTime > 5f)
        {
            // Destroy old items
            Transform items = transform.FindChild("CrossPromoItems").transform;
            foreach (Transform child in items)
            {
                // The texture was created in code for each item, so it is destroyed explicitly;
                // destroying the item's GameObject does not free it.
                GameObject.Destroy(child.FindChild("RawImage").GetComponent<RawImage>().texture);
                GameObject.Destroy(child.gameObject);
            }

            // show loader text
            transform.FindChild("Loading").gameObject.SetActive(true);

            stateTime = 0f;

            LoadWWW();
            // Clearing initialized after issuing the new request makes Update build fresh items
            // when that request completes.
            initialized = false;
        }

        foreach (Button b in buttonsToBeDisabled)
        {
            b.interactable = false;
        }

        if (PlatformUtil.IsControllerSupportedPlatform())
        {
            EventSystem.current.SetSelectedGameObject(backButton);
        }
	}

    void OnDisable()
    {
        // A synthetic pointer-exit is sent to each re-enabled button to clear any hover highlight
        // left from before the panel opened.
        PointerEventData eventData = new PointerEventData(EventSystem.current);

        foreach (Button b in buttonsToBeDisabled)
        {
            b.interactable = true;
            ExecuteEvents.Execute(b.gameObject, eventData, ExecuteEvents.pointerExitHandler);
        }
        
        mainMenu.HighLightButton(buttonToBeSelectedAfterClosing.gameObject);
    }
    
    void Update()
    {
        // An empty response still sets initialized, so it is only logged. The feed is fetched
        // again when the panel is re-enabled more than 5 s later.
        if (promoRequest.isDone && !initialized)
        {
            transform.FindChild("Loading").gameObject.SetActive(false);
            initialized = true;

            response = promoRequest.text;
            if (string.IsNullOrEmpty(response))
            {
                CydeVik.Log.DebugLog.Log("JSON was empty. Trying again after a while...");
            }
            else
            {
                JSONNode promoResponse = JSON.Parse(response);

                JSONNode games = promoResponse["games"];

                // The feed is expected to have a "games" array whose entries carry imgUrl,
                // description, buttonUrl and buttonText.
                for (int count = games.Count, index = 0; index < count; index++)
                {
                    JSONNode game = games[index];
                    GameObject go = GameObject.Instantiate(crossPromoItemPrefab, transform.position, Quaternion.identity);

                    // Pick the right image from JSON
                    JSONNode imgUrl = game["imgUrl"];
                    
                    // Use constructor to get around mobile texture size constraints
                    Texture2D texture = new Texture2D(1000, 500, TextureFormat.RGBA32, false);
                    // The placeholder texture is assigned to the item at once and filled in when
                    // the coroutine finishes, so items appear before their images do.
                    StartCoroutine(LoadPromoTexture(imgUrl, texture));

                    go.transform.FindChild("RawImage").GetComponent<RawImage>().texture = texture;                    
                    go.transform.FindChild("Description").GetComponent<Text>().text = ToUpper(game["description"]);

                    

                    // Setup button
                    Transform promoButtonTransform = go.transform.FindChild("GoButton");
                    if (promoButtonTransform != null)
                    {
                        GameObject promoButton = promoButtonTransform.gameObject;
                        // The game variable is declared inside the loop body, so each lambda
                        // captures its own node and opens its own buttonUrl.
                        promoButton.GetComponent<Button>().onClick.AddListener(() => {
                            Application.OpenURL(game["buttonUrl"]);
                        });

                        JSONNode buttonText = game["buttonText"];
                        // A missing or empty buttonText keeps the prefab's default label.
                        if(!string.IsNullOrEmpty(buttonText))
                        {
                            promoButton.transform.FindChild("Text").GetComponent<Text>().text = buttonText;
                        }
                    }
                   

                    // Items are parented under CrossPromoItems, which is the container OnEnable
                    // walks when it clears items for a reload.
                    go.transform.SetParent(transform.FindChild("CrossPromoItems").transform);                    
                }
            }                        
        }

        if (initialized)
        {
            // Next state!
            stateTime += Time.deltaTime;
        }       

    }

    /// <summary>
    /// Checks the download every half second rather than every frame. When it finishes, the image
    /// is copied into the given texture and the request is released.
    /// </summary>
    public IEnumerator LoadPromoTexture(string url, Texture2D texture)
    {
        WWW www = new WWW(url);
        while (!www.isDone)
        {
            yield return new WaitForSeconds(0.5f);
        }
        www.LoadImageIntoTexture(texture);
        www.Dispose();
        yield return null;
    }

    public void OpenCrossPromo()
    {
        transform.gameObject.SetActive(true);
    }

    public void CloseCrossPromo()
    {
        transform.gameObject.SetActive(false);
    }

    // Quick hack to make API always show the capitalized version.
    private string ToUpper(string inputString)
    {
        // Upper-cases one character at a time, so "new game" becomes "NEW GAME".
        string outputString = string.Empty;
        foreach (char c in inputString)
        {
            outputString += char.ToUpper(c);
        }
        return outputString;
    }
}
