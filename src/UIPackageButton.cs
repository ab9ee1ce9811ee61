/*
 * Shows one package's icon, title and countdown in the lobby, and opens the purchase panel for
 * that package when clicked. initialize fills the visuals from the package table and starts the
 * countdown, which hides the whole button once it ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenderex.Network;

public class UIPackageButton : MonoBehaviour
{
    [SerializeField]
    private UISprite m_icon;

    [SerializeField]
    private UILabel m_title;

    [SerializeField]
    private UILabel m_remainTime;

    private int m_packageIdx;

    /// <summary>
    /// If the package has no table row, this returns before any field is set, so m_packageIdx keeps
    /// its earlier value (0 on a new instance) and onClick would send that.
    /// </summary>
    public void initialize(int packageIdx, long remainTimeTick)
    {
        TBPackage tbPackage = SingletonMonoBehaviour<TableManager>.Instance.getPackage(packageIdx);
        if (tbPackage == null)
        {
            return;
        }

        m_packageIdx = packageIdx;
        m_icon.spriteName = tbPackage.spriteName;
        m_title.text = SingletonMonoBehaviour<TableManager>.Instance.GetString(tbPackage.nameCode);

        setRemainTime(remainTimeTick);
    }

    private void setRemainTime(long remainTimeTick)
    {
        // Zero or negative ticks mean no end time: the label is hidden and no countdown starts.
        if(0L >= remainTimeTick)
        {
            m_remainTime.gameObject.SetActive(false);
            return;
        }

        m_remainTime.gameObject.SetActive(true);

        // Unity cannot start a coroutine on an inactive GameObject, so the countdown starts only
        // while the button is active; otherwise the label is shown with no countdown running.
        if (true == gameObject.activeInHierarchy)
        {
            // The tick value is read as .NET DateTime ticks and passed to Util.coRemainTimeCheck
            // as its default ToString() text.
            DateTime dateTime = new DateTime(remainTimeTick);
            StartCoroutine(Util.coRemainTimeCheck(dateTime.ToString(), m_remainTime, 60, (isEnd) => {
                if(true == isEnd)
                {
                    // When the countdown reports its end, all coroutines stop and the button's own
                    // GameObject is deactivated, removing it from view.
                    StopAllCoroutines();
                    gameObject.SetActive(false);
                }
            }));
        }
    }
    
    public void onClick()
    {
        // UIPurchasePackageController.CreateContents reads "packageIdx" back with an (int) cast,
        // so the value added here must stay an int.
        Dictionary<string, object> Intent = new Dictionary<string, object>();
        Intent.Add("packageIdx", m_packageIdx);

        SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(PurchasePackage)", Intent);
    }
}
