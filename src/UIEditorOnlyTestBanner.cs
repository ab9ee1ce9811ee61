/*
 * Hides its own GameObject as soon as the component wakes.
 */
using UnityEngine;

public class UIEditorOnlyTestBanner : MonoBehaviour {
    void Awake () {
        this.gameObject.SetActive (false);
    }
}
