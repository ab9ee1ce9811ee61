/*
 * Sets up the app when the entry scene starts. Start stops the screen from sleeping, stores a
 * language picked from the device setting into AppSettings, hides the logo and loads the "Intro"
 * level at once. coLogo is a coroutine that fades the logo in, holds it, then hides it and loads
 * the same level.
 */
using System.Collections;
using UnityEngine;

public class EntryRootViewController : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Logo texture. Start hides it, and coLogo shows it and fades its alpha from 0 to 1.
	/// </summary>
	public UITexture m_uiBlendingLogo;

    private void Start()
    {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		AppSettings.Instance.Language = this.GetDeviceLanguage();

		m_uiBlendingLogo.gameObject.SetActive(false);
		
		SingletonMonoBehaviour<AppController>.Instance.LoadLevel("Intro");
    }
	
	/// <summary>
	/// Alpha grows by each frame's deltaTime, so the fade takes about one second whatever the frame
	/// rate. At 60 fps that is about 60 frames of roughly 0.0167 each. The logo then holds for 1.2
	/// seconds before it is hidden and "Intro" loads.
	/// </summary>
	private IEnumerator coLogo()
	{
		m_uiBlendingLogo.gameObject.SetActive(true);
		
		m_uiBlendingLogo.alpha = 0.0f;
		while (true) {
			m_uiBlendingLogo.alpha += Time.deltaTime;
			
			// The check comes before the yield, so the frame that reaches full opacity goes
			// straight on to the 1.2-second wait.
			if (m_uiBlendingLogo.alpha >= 1.0f) {
				break;
			}
			
			yield return null;
		}
		
		yield return new WaitForSeconds(1.2f);
		
		m_uiBlendingLogo.gameObject.SetActive(false);
		SingletonMonoBehaviour<AppController>.Instance.LoadLevel("Intro");
		yield return null;
	}

    /// <summary>
    /// 디바이스 언어 확인 함수
    /// </summary>
    /// <returns></returns>
    private SupportLanguage GetDeviceLanguage()
    {
        // Each test reads Application.systemLanguage, and the first match returns. Languages with
        // no match fall through to the country-code check and then to English.
        if (Application.systemLanguage == SystemLanguage.Korean)
            return SupportLanguage.kr;

        if (Application.systemLanguage == SystemLanguage.English)
            return SupportLanguage.en;

        if (Application.systemLanguage == SystemLanguage.Japanese)
            return SupportLanguage.jp;

        if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
            return SupportLanguage.cn;

        if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
            return SupportLanguage.tw;

        if (Application.systemLanguage == SystemLanguage.Vietnamese)
            return SupportLanguage.vn;

        if (Application.systemLanguage == SystemLanguage.Thai)
            return SupportLanguage.th;

        if (Application.systemLanguage == SystemLanguage.Russian)
            return SupportLanguage.ru;

        if (Application.systemLanguage == SystemLanguage.Indonesian)
            return SupportLanguage.id;

        if (Application.systemLanguage == SystemLanguage.Spanish)
            return SupportLanguage.es;

        if (Application.systemLanguage == SystemLanguage.Portuguese)
            return SupportLanguage.pt;

        if (Application.systemLanguage == SystemLanguage.German)
            return SupportLanguage.de;

        if (Application.systemLanguage == SystemLanguage.Turkish)
            return SupportLanguage.tr;

        //인도  일본과 같은방법으로 처리하지 않았음 , 코드추가 인도어체크해서 힌디출력하게함
        if (!string.IsNullOrEmpty(SingletonMonoBehaviour<AppController>.Instance.pluginCountryCode)
            && SingletonMonoBehaviour<AppController>.Instance.pluginCountryCode.Equals("hi"))
            return SupportLanguage.hi;

        //English
        return SupportLanguage.en;
    }
}
