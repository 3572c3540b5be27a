/*
 * On the listed platforms, which default to WebGL and the Windows web player, sets each assigned
 * button's navigation to None at Start, so keyboard and gamepad navigation skip those buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NavigationDisablerByPlatform : MonoBehaviour
{

    public List<RuntimePlatform> platforms = new List<RuntimePlatform>() { RuntimePlatform.WebGLPlayer, RuntimePlatform.WindowsWebPlayer };
    public Button[] buttons;

    // Use this for initialization
    void Start()
    {
        if (platforms.Contains(Application.platform))
        {
            foreach (Button button in buttons)
            {
                Navigation n = UnityEngine.UI.Navigation.defaultNavigation;
                n.mode = Navigation.Mode.None;
                button.navigation = n;
            }
        }
    }
	
}
