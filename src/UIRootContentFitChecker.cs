/*
 * On Awake, switches a UIRoot on the same object from fitting width to fitting height when
 * Util.calcResolutionRadio reports a 3:4 width-to-height ratio. Other ratios, and objects without
 * a UIRoot, are left unchanged.
 */
using UnityEngine;

public class UIRootContentFitChecker : MonoBehaviour {
    void Awake() {
        setContentFit ();
    }

    void setContentFit() {
        var uiroot = GetComponent<UIRoot>();

        if (null == uiroot) {
            return;
        }

        int w_ratio;
        int h_ratio;
        Util.calcResolutionRadio (out w_ratio, out h_ratio);

        if (isGallaxyTabS3(w_ratio, h_ratio)) {
            uiroot.fitWidth = false;
            uiroot.fitHeight = true;
        }
    }

    bool isGallaxyTabS3(int w_ratio, int h_ratio) {
        if (3 == w_ratio && 4 == h_ratio) {
            return true;
        }

        return false;
    }
}
