/*
 * Fills a fixed set of slot objects with package buttons for the packages listed in m_packageIdx,
 * and moves itself to m_noAdsGameObject's position when ads are removed. check empties the slots,
 * then keeps only the listed packages that have a table row, are active at the player's level,
 * have lobby data and are not yet purchased. It places one UIPackageButton for each kept package
 * into the next free slot, in list order.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenderex.Network;

public class UIPackage : MonoBehaviour
{
    [SerializeField]
    private GameObject m_noAdsGameObject;

    /// <summary>
    /// Slot parents, filled in order: the n-th kept package goes under m_buttons[n].
    /// </summary>
    [SerializeField]
    private List<GameObject> m_buttons = new List<GameObject>();

    /// <summary>
    /// Package indices in display order; each one is looked up in both TableManager and
    /// AppController.package.
    /// </summary>
    [SerializeField]
    private List<int> m_packageIdx = new List<int>();

    private void Start()
    {
        checkNoAds();
    }

    /// <summary>
    /// Repositions only when removeAds is true; no branch here restores the original position.
    /// </summary>
    public void checkNoAds()
    {
        if (true == SingletonMonoBehaviour<AdManager>.Instance.removeAds)
        {
            transform.position = m_noAdsGameObject.transform.position;
        }
    }

    public void check()
    {
        clearPackageButtons();

        long level = SingletonMonoBehaviour<AppController>.Instance.Level;
        int buttonIndex = 0;
        // Example: with m_packageIdx = {3, 5, 8} and package 5 already purchased, package 3 goes
        // to slot 0 and package 8 to slot 1.
        foreach (int packageIndex in m_packageIdx)
        {
            TBPackage tbPackage = SingletonMonoBehaviour<TableManager>.Instance.getPackage(packageIndex);
            if (tbPackage == null)
            {
                continue;
            }

            if (false == tbPackage.isActive(level))
            {
                continue;
            }

            SC_Lobby.Package package = SingletonMonoBehaviour<AppController>.Instance.package.getPackage(packageIndex);
            if (package == null)
            {
                continue;
            }

            if (true == package.isPurchase)
            {
                continue;
            }

            // The prefab is loaded once per kept package; each instance is parented to its slot
            // and reset to zero local position and unit scale, so it sits at the slot's origin.
            GameObject buttonPrefab = Resources.Load<GameObject>("UI/Package/UIPackageButton");
            GameObject buttonObject = Instantiate<GameObject>(buttonPrefab);
            buttonObject.transform.parent = m_buttons[buttonIndex++].transform;
            buttonObject.transform.localPosition = Vector3.zero;
            buttonObject.transform.localScale = Vector3.one;

            UIPackageButton uiPackageButton = buttonObject.GetComponent<UIPackageButton>();
            // endCoolTimeTick from the lobby data becomes the button's remaining-time tick value.
            uiPackageButton.initialize(packageIndex, package.endCoolTimeTick);
        }
    }

    /// <summary>
    /// Destroy takes effect only at the end of the frame, so childCount stays the same during the
    /// loop and indexing by i reaches every child.
    /// </summary>
    private void clearPackageButtons()
    {
        foreach (GameObject button in m_buttons)
        {
            for (int i = 0; i < button.transform.childCount; ++i)
            {
                Destroy(button.transform.GetChild(i).gameObject);
            }
        }
    }
}
