/*
 * On Awake, gives the attached UILabel the Portuguese or Turkish font from FontManager to match
 * the app language; other languages keep their font.
 */
using UnityEngine;

public class UIFontDynamicSelector : MonoBehaviour
{
	void Awake()
	{
		selectFont();
	}

	void selectFont()
	{
		UILabel label = GetComponent<UILabel>();
		// Without a UILabel on this object nothing changes.
		if(null != label)
		{
			if(AppSettings.Instance.Language == SupportLanguage.pt)
			{
				label.trueTypeFont = SingletonMonoBehaviour<FontManager>.Instance.portugal;
			}
			else if(AppSettings.Instance.Language == SupportLanguage.tr)
			{
				label.trueTypeFont = SingletonMonoBehaviour<FontManager>.Instance.turkey;
			}
		}
	}
}
