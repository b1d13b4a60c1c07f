/*
 * Turns off verbose Swrve logging on load and deactivates this object in the editor.
 */
using UnityEngine;

public class DisableSWRVE : MonoBehaviour {

    // Use this for initialization
    void Awake () {

        SwrveLog.Verbose = false;

        if (Application.isEditor)
        {
            this.gameObject.SetActive(false);
        }
	}

}
