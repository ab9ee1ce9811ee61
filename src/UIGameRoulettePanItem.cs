/*
 * Shows one roulette slot and refreshes it whenever its id is set. The id is looked up in the
 * roulette table: a zero item count shows the bomb marker, and any other count is shown as text.
 */
using UnityEngine;

public class UIGameRoulettePanItem : UIRoulettePanItem {
    [SerializeField] private UILabel m_count;
    [SerializeField] private GameObject m_bomb;

    public override int id {
        get {
            return base.id;
        }
        set {
            base.id = value;
            this.setCount(base.id);
        }
    }

    private void setCount(int itemId)
    {
        m_bomb.SetActive(false);
        m_count.gameObject.SetActive(false);

        TBRoulette table = SingletonMonoBehaviour<TableManager>.Instance.GetRoulette(itemId);
        // An unknown id leaves both the bomb and the count hidden.
        if (table == null)
        {
            return;
        }
        
        int itemCount = (int)table.ItemCount;
        if (itemCount == 0)
        {
            m_bomb.SetActive(true);
        }
        else
        {
            m_count.gameObject.SetActive(true);
            m_count.text = table.ItemCount.ToString();
        }
    }
}
