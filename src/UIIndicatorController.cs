/// <summary>
/// View controller whose CreateContents shows both the loading and back-background sprites when
/// m_isIndicatorBackBG is set, and otherwise shows or hides both by m_isShowIndicator. Destroying
/// it tears nothing down.
/// </summary>
public class UIIndicatorController : ViewController {

    public UISprite m_uiIndicatorBackBG;
    public UISprite m_uiLoadingBG;
    public bool m_isShowIndicator = false;
    public bool m_isIndicatorBackBG = false;   

    public override void CreateContents() {

        if (m_isIndicatorBackBG) {
            m_uiLoadingBG.gameObject.SetActive (m_isIndicatorBackBG);
            m_uiIndicatorBackBG.gameObject.SetActive (m_isIndicatorBackBG);
        } else {
            m_uiLoadingBG.gameObject.SetActive (m_isShowIndicator);
            m_uiIndicatorBackBG.gameObject.SetActive (m_isShowIndicator);
        }
    }

    public override void DestroyContents() {
    }
}
