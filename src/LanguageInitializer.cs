/*
 * Switches SmartLocalization's LanguageManager to the English culture when the loaded language
 * data provides it; otherwise it only logs and leaves the current language in place.
 */
using SmartLocalization;
using CydeVik.Log;

public class LanguageInitializer
{
    public static void Init()
    {
        LanguageManager languageManager = LanguageManager.Instance;
        SmartCultureInfo cultureLang = languageManager.GetCultureInfo("en");
        if (cultureLang != null)
        {
            languageManager.ChangeLanguage(cultureLang);
            DebugLog.Log("Selected language: {}", languageManager.CurrentlyLoadedCulture.ToString());
        }
        else
        {
            DebugLog.Log("The device language is not available in the current application. Loading default.");
        }
    }
}
