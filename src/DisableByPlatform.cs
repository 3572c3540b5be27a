/*
 * Deactivates its GameObject on Awake when the running platform is listed in disableForPlatforms.
 */
using System;
using UnityEngine;

public class DisableByPlatform : MonoBehaviour {
    public RuntimePlatform[] disableForPlatforms;

    private void Awake() {
        if (Array.IndexOf(disableForPlatforms, Application.platform) > -1) {
            gameObject.SetActive(false);
        }
    }
}
