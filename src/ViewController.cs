/*
 * Base component for a screen. It holds the screen's root GameObject, a render type, intent
 * dictionaries for data passed in and returned, a result callback, and a list of active
 * ViewSegmentController children. CreateContents, HideContents and DestroyContents are empty here
 * and meant to be overridden. Nothing in this class reads the intents or invokes the callback;
 * PushViewSegmentController and RemoveViewSegmentController only maintain the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ViewController : MonoBehaviour
{
    //============================================================//
    // Package
    //============================================================//
    public enum RenderType
    {
        Opaque,
        Transparent,
        Override
    }

    /// <summary>
    /// This delegate has the same shape as ViewSegmentController.OnIntentCallBack, but it is a
    /// distinct delegate type, so one cannot be assigned to the other without wrapping.
    /// </summary>
    public delegate void OnIntentCallBack(Dictionary<string, object> dic);

    //============================================================//
    // Inner
    //============================================================//
    [SerializeField]
    private GameObject m_rootView = null;

    /// <summary>
    /// Defaults to Opaque unless set in the Inspector or through RenderTypeInfo.
    /// </summary>
    [SerializeField]
    private RenderType m_renderType = RenderType.Opaque;
    //============================================================//
    // Property
    //============================================================//
    [SerializeField]
    private List<ViewSegmentController> m_activeViewSegmentList = new List<ViewSegmentController>();

    /// <summary>
    /// Both dictionaries start empty, but their setters accept any value, null included.
    /// </summary>
    private Dictionary<string, object> m_intentDic = new Dictionary<string, object>();
    private Dictionary<string, object> m_intentReturnDic = new Dictionary<string, object>();

    //============================================================//
    // Event or Delegate
    //============================================================//
    public OnIntentCallBack onIntentResultCallBack = null;
    //============================================================//
    // Virtual Func
    //============================================================//
    public virtual void CreateContents()
    {
    }

    public virtual void HideContents()
    {
    }

    public virtual void DestroyContents()
    {

    }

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

    public RenderType RenderTypeInfo
    {
        get { return m_renderType; }
        set { m_renderType = value; }
    }
    //============================================================//
    // Func
    //============================================================//
    public void PushViewSegmentController(ViewSegmentController viewSegmentController)
    {
        // No duplicate check: pushing the same segment twice lists it twice, and a single Remove
        // drops only the first entry.
        m_activeViewSegmentList.Add(viewSegmentController);
    }

    public void RemoveViewSegmentController(ViewSegmentController viewSegmentController)
    {
        // Removing a segment that is not listed does nothing.
        m_activeViewSegmentList.Remove(viewSegmentController);
    }

}
