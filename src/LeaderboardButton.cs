/*
 * Opens the leaderboard menu through the scene's MenuManager, which Start finds, and shows the
 * platform's leaderboard UI when the authentication result passed in is true.
 */
using UnityEngine;
using UnityEngine.UI;

using CydeVik.Log;

public class LeaderboardButton : MonoBehaviour
{

    public MenuManager menuManager;

    private void Start()
    {
        menuManager = FindObjectOfType<MenuManager>();
    }

    public void OpenLeaderboard()
    {
        menuManager.ShowLeaderboardMenu();
    }

    public void ProcessAuthentication(bool success)
    {
        if(success)
        {
            Social.ShowLeaderboardUI();
        }  
    }
}
