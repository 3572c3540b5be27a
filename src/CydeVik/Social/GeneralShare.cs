/*
 * Builds an Android send intent from a subject, title, text and optional image path, and hands it
 * to the current Unity activity. The three Share overloads differ only in which arguments they
 * fill, passing null for the rest, and all end in DoShare. DoShare checks its inputs, fills the
 * intent's extras and type, attaches the image as a stream only if the file exists, and then
 * starts the activity for a result.
 */
using UnityEngine;
using CydeVik.Log;

namespace CydeVik.Social
{
    public class GeneralShare
    {
        internal static void Share(string title, string text)
        {
            DoShare(null, title, text, null);
        }

        internal static void Share(string title, string text, string imagePath)
        {
            DoShare(null, title, text, imagePath);
        }

        internal static void Share(string subject, string title, string text, string imagePath)
        {
            DoShare(subject, title, text, imagePath);
        }

        internal static void DoShare(string subject, string title, string text, string imagePath)
        {
            // A missing subject falls back to the title before the title itself is checked, so
            // Share(title, text) sets both the subject and the title extras to the same string.
            if (subject == null)
            {
                DebugLog.Log("GeneralShare: Subject attribute is null. Assigned possible title as subject.");
                subject = title;
            }
            // A null title or text ends the share after a log line, so nothing is started and no
            // exception is raised.
            if (title == null)
            {
                DebugLog.Log("GeneralShare: Title attribute is null. Please provide title.");
                return;
            }
            if (text == null)
            {
                DebugLog.Log("GeneralShare: Text attribute is null. Please provide text.");
                return;
            }

            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            // The Java setAction, putExtra and setType calls each return the intent itself, which
            // is why they are called with an AndroidJavaObject result that is then ignored.
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), title);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), text);
            intentObject.Call<AndroidJavaObject>("setType", "text/plain");

            if (!string.IsNullOrEmpty(imagePath))
            {
                intentObject.Call<AndroidJavaObject>("setType", "image/*");
                AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
                AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", imagePath);
                AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", fileObject);

                // The Uri is built from the path either way, but it is attached as EXTRA_STREAM
                // only when the file is present. A missing file leaves the intent without a stream
                // extra and adds a log line.
                bool fileExists = fileObject.Call<bool>("exists");
                if (fileExists)
                {
                    DebugLog.Log("GeneralShare: File FOUND from path: {}", imagePath);
                    intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
                }
                else
                {
                    DebugLog.Log("GeneralShare: File NOT FOUND from path: {}", imagePath);
                }
            }

            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");
            // The intent is started from Unity's current activity with request code 199.
            currentActivity.Call ("startActivityForResult", intentObject, 199);
            DebugLog.Log("GeneralShare: Trying to run on an unsupported platform! Currently supported platforms are: Android");
        }
    }
}
