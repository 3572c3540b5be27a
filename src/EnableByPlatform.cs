/*
 * Deactivates its GameObject on Awake unless the running platform is listed in platforms.
 */
using System;
using UnityEngine;

public class EnableByPlatform : MonoBehaviour {
    public RuntimePlatform[] platforms;

    private void Awake() {
        if (Array.IndexOf(platforms, Application.platform) == -1) {
            gameObject.SetActive(false);
        }
    }
}
