/*
 * Base component for a section of a view that is shown with incoming data and hidden with outgoing
 * data. CreateContents can replace the intent dictionary; it also stores the result callback and
 * activates the root GameObject. HideContents hands the return dictionary to that callback and
 * deactivates the root. The callback fired on hide is whichever one the most recent CreateContents
 * stored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ViewSegmentController : MonoBehaviour
{
    //============================================================//
    // Package
    //============================================================//
    public delegate void OnIntentCallBack(Dictionary<string, object> dic);

    //============================================================//
    // Inner
    //============================================================//
    [SerializeField]
    private GameObject m_rootView = null;
    //============================================================//
    // Property
    //============================================================//

    private Dictionary<string, object> m_intentDic = new Dictionary<string, object>();
    /// <summary>
    /// Kept across show/hide cycles unless replaced, so values written during an earlier cycle are
    /// reported again.
    /// </summary>
    private Dictionary<string, object> m_intentReturnDic = new Dictionary<string, object>();

    //============================================================//
    // Event or Delegate
    //============================================================//
    public OnIntentCallBack onIntentResultCallBack = null;

    //============================================================//
    // Getter Setter Func
    //============================================================//
    public GameObject RootView
    {
        get { return m_rootView; }
        set { m_rootView = value; }
    }

    public Dictionary<string, object> Intent
    {
        set { m_intentDic = value; }
        get { return m_intentDic; }
    }

    public Dictionary<string, object> IntentReturn
    {
        set { m_intentReturnDic = value; }
        get { return m_intentReturnDic; }
    }
    //============================================================//
    // Virtual Func
    //============================================================//
    public virtual void CreateContents(Dictionary<string, object> intent = null, OnIntentCallBack intentCallBack = null)
    {
        // A null intent keeps the previous dictionary, so data from an earlier show stays visible
        // to the segment.
        if (intent != null) {
            m_intentDic = intent;
        }
        // Assigned even when null, which clears a callback left over from an earlier show.
        onIntentResultCallBack = intentCallBack;
        // m_rootView must already be set, in the Inspector or through RootView.
        m_rootView.SetActive(true);
    }

    public virtual void HideContents()
    {
        // The callback is not cleared after it fires, so hiding twice reports the same dictionary
        // twice.
        if (m_intentReturnDic != null && onIntentResultCallBack != null) {
            onIntentResultCallBack(m_intentReturnDic);
        }
        m_rootView.SetActive(false);
    }

}
