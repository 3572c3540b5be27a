/*
 * Keeps a UI Text showing the string for localizedKey in the current language. Start caches the
 * Text, subscribes to the language manager's change event and fills the text once. OnDestroy
 * unsubscribes so the manager stops calling into a destroyed component.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace SmartLocalization.Editor
{
    [RequireComponent(typeof(Text))]
    public class LocalizedText : MonoBehaviour
    {
        private Text textObject;
        public string localizedKey = "INSERT_KEY_HERE";

        void Start()
        {
            textObject = GetComponent<Text>();

            LanguageManager languageManager = LanguageManager.Instance;
            //Listen for changes on the language 
            languageManager.OnChangeLanguage += OnChangeLanguage;

            // Called directly so the text is filled at start, not only after the first language
            // change.
            OnChangeLanguage(languageManager);
        }

        void OnDestroy()
        {
            // Checked first so that teardown unsubscribes only from a manager that still exists.
            if (LanguageManager.HasInstance)
            {
                //Remove the change language watcher
                LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
            }
        }

        /// <summary>
        /// If the language changes we need to update the texts with the new language.
        /// </summary>
        /// <param name="languageManager"></param>
        void OnChangeLanguage(LanguageManager languageManager)
        {
            textObject.text = LanguageManager.Instance.GetTextValue(localizedKey);
        }
    }
}
