/*
 * Opens the tips address from AppSettings through Application.OpenURL when clicked.
 */
using UnityEngine;
public class UITips : MonoBehaviour
{
    public void onClick()
    {
        Application.OpenURL(AppSettings.Instance.tipsUrl);
    }
}
