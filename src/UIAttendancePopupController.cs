/*
 * Drives a daily attendance popup: CreateContents asks the server for the roll book,
 * EventAttendanceCallBack sorts its entries by login_count, and SetAttendanceItem writes them into
 * the day slots. Past days get a stamp, and the current day gets a Get button when attendance_flag
 * is zero or less. Pressing Get sends a reward request for that slot's login count. On success the
 * stamp animation plays, the attendance flag is saved as 1, and ResetAttendance requests the roll
 * book again so the slots are redrawn. m_allBlock is switched on when Get is pressed and switched
 * off by the next CreateContents.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIAttendancePopupController : ViewController
{
    public GameObject m_allBlock;
    public UILabel m_uiTitle;
    public UILabel m_uiInfo01;
    public UILabel m_uiClose;

    /// <summary>
    /// One slot per day. Each needs an AttendanceData component and named children such as
    /// Label(AttendanceTitle) and Sprite(Stamp), and slot i shows the i-th entry of the sorted roll
    /// book.
    /// </summary>
    public List<GameObject> m_uiRootAttendance = new List<GameObject>();

    long m_attendanceFlag = 1;           // 출석 체크(0이면 아직 미체크, 1 이상이면 출석 체크되어 있음)
    /// <summary>
    /// Roll book entries from the server, kept sorted ascending by login_count so that list order
    /// matches slot order.
    /// </summary>
    List<IDictionary> m_attendanceItemDic = new List<IDictionary>();

    /// <summary>
    /// Server login_count plus one, that is, the login count of the day that can be claimed now.
    /// </summary>
    long m_loginCount;
    /// <summary>
    /// AttendanceData of the slot whose Get button was last pressed; coShowStampEffect uses it to
    /// pick the stamp and the reward icon.
    /// </summary>
    AttendanceData m_attendanceData = null;

    /// <summary>
    /// When false, the next CreateContents call returns early without a server request and sets it
    /// back to true.
    /// </summary>
    bool m_isCheckCreateContents = true;

    void Start()
    {
        m_uiTitle.text              = SingletonMonoBehaviour<TableManager>.Instance.GetString("dailyreward_text_02");
        m_uiInfo01.text             = SingletonMonoBehaviour<TableManager>.Instance.GetString("dailyreward_text_05");
        m_uiClose.text              = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_profile_03");
    }

    public override void CreateContents()
    {
        // Cleared on every call, the skipped one included, so m_allBlock, switched on by
        // OnAttendanceGetClick, is off again after any refresh.
        m_allBlock.SetActive(false);

        if (m_isCheckCreateContents == false)
        {
            m_isCheckCreateContents = true;
            return;
        }

        long uIdx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
        string admitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
        Zenderex.Network.Packet.EventAttendance(uIdx, admitCode,
                                               gameObject, EventAttendanceCallBack);
    }

    public override void DestroyContents()
    {
    }

    void ResetAttendance()
    {
        // Forcing the flag makes the following CreateContents always perform a fresh roll book
        // request.
        m_isCheckCreateContents = true;
        CreateContents();
    }

    public void OnCloseAttendanceClick()
    {
        SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(this);
		checkLuckyBoxFreeOpen();
    }

	void checkLuckyBoxFreeOpen() {

		// The lucky box check runs only when a lobby view controller exists.
		LobbyRootViewController lobbyRootViewController = SingletonMonoBehaviour<ViewControllerManager>.Instance.GetLobbyViewController ();
		if ( null != lobbyRootViewController ) {
			
			lobbyRootViewController.checkLuckyBoxFreeOpen ();
		}

	}

    public void OnAttendanceGetClick()
    {
        // Disables the pressed button and turns on m_allBlock before any request; CreateContents
        // turns m_allBlock off again on the next refresh.
        UIButton.current.isEnabled = false;

        m_allBlock.SetActive(true);

        TweenScale tweenScale = UIButton.current.gameObject.GetComponent<TweenScale>();
        if (tweenScale != null)
        {
            ResetTweenScale(tweenScale);
        }
        
        // The slot is found among the pressed button's parents. A login count of zero or less
        // sends nothing, and a missing slot triggers a full reload instead.
        AttendanceData attendanceData = UIButton.current.GetComponentInParent<AttendanceData>();
        m_attendanceData = attendanceData;
        if(m_attendanceData != null)
        {
            if(m_attendanceData.m_attendanceLoginCount > 0){
                long uIdx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
                string admitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
                long loginCount = m_attendanceData.m_attendanceLoginCount;
                Zenderex.Network.Packet.EventAttendanceReward(uIdx, admitCode, loginCount,
                                                             gameObject, EventAttendanceRewardCallBack);
            }
        }
        else
        {
            ResetAttendance();
        }
    }

    void EventAttendanceCallBack(IDictionary json)
    {
        long returnCode = (long)json["code"];

        if (returnCode == (long)NetTable.ResultInfo.success)     
        {
            // 성공

            m_loginCount    = (long)json["login_count"];
            // Example: login_count 3 from the server gives m_loginCount 4, so slots for days 1 to
            // 3 get a stamp and day 4 is the one that can show Today and Get.
            m_loginCount++;
            m_attendanceFlag = (long)json["attendance_flag"];

            IList rollBook = (IList)json["roll_book"];
            
            // Cleared before refilling so that a repeated request does not append a second copy of
            // the roll book.
            m_attendanceItemDic.Clear();

            if (rollBook.Count > 0)
            {
                for (int i = 0; i < rollBook.Count; i ++)
                {
                    IDictionary rollBookDic = (IDictionary)rollBook[i];

                    m_attendanceItemDic.Add(rollBookDic);
                }

                m_attendanceItemDic.Sort(sortCallBack);
            }

            SetAttendanceItem();
        }
        else
        {
            SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
        }
    }

    void EventAttendanceRewardCallBack(IDictionary json)
    {
        long returnCode = (long)json["code"];

        if (returnCode == (long)NetTable.ResultInfo.success)
        {
            // The stamp animation and reward toast run in a coroutine, which ends with
            // ResetAttendance.
            StartCoroutine(coShowStampEffect());

			// analytics
			SingletonMonoBehaviour<AnalyticsManager>.Instance.ClickAttandanceEvent(m_loginCount);

			// Flag SAVE
			SingletonMonoBehaviour<AppController>.Instance.AttendanceFlag = 1;
			// Saved as 1 both in AppController and locally, which SetAttendanceItem treats as
			// already attended, so no Get button appears after the reload.
			m_attendanceFlag = 1;

            // On a virtual server the gifts come from this reply through requestAllGifts, and
            // coShowStampEffect skips its reward toast.
            if(AppSettings.Instance.isVirtualServer)
            {
                // set gifts
                ViewControllerManager.Instance.requestAllGifts(json, null, null);
            }
        }
        else if(returnCode == 2093)
        {
            // The message key is built from the code, here server_error_2093. The OK handler does
            // nothing, and this branch does not reload the slots.
            string key = "server_error_" + returnCode.ToString();

            string title = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_ready_05");
            string message = SingletonMonoBehaviour<TableManager>.Instance.GetString(key);

            UIMessageBoxController.DelegateOk okDelegate = delegate(){
                
            };

            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, message, this.gameObject, okDelegate);
        }
        else
        {
            SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);

            // Any other failure reloads the roll book so the slots show the server's state again.
            ResetAttendance();
        }
    }

    IEnumerator coShowStampEffect(float waitTime = 0.5f)
    {
        if (m_attendanceData != null)
        {
            // The slot index is the login count minus one; for example, login count 3 uses
            // m_uiRootAttendance[2]. This relies on the slots being in day order starting at day
            // 1.
            int index = (int)m_attendanceData.m_attendanceLoginCount - 1;
            UISprite spriteStamp = m_uiRootAttendance[index].GetComponentInChildren<UISprite>("Sprite(Stamp)");
            spriteStamp.gameObject.SetActive(true);
            // The stamp starts at 12 times its size and shrinks to 1 over 0.9 s with a bounce,
            // unaffected by the time scale.
            spriteStamp.transform.localScale = new Vector3(12.0f, 12.0f, 0.0f);

            Hashtable ht = new Hashtable();
            ht.Add("scale", new Vector3(1.0f, 1.0f, 1.0f));
            ht.Add("time", 0.9);
            ht.Add("ignoretimescale", true);
            ht.Add("easetype", iTween.EaseType.easeOutBounce);
            
            iTween.ScaleTo(spriteStamp.gameObject, ht);

            // The wait, 0.5 s by default, is shorter than the 0.9 s tween, so the toast and the
            // reload begin while the stamp is still bouncing.
            yield return new WaitForSeconds(waitTime);

            if (AppSettings.Instance.isVirtualServer == false)
            {
                // get item icon
                string message                      = SingletonMonoBehaviour<TableManager>.Instance.GetString("common_rewardsend_01");
                Texture2D texture2D                 = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(m_attendanceData.m_itemType, m_attendanceData.m_itemIdx);
                
                SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(message, Global.ToastType.reward_item, 1.5f, 0f, texture2D);
            }
            
            yield return null;
        }
        else
        {
            string tempMessage          = SingletonMonoBehaviour<TableManager>.Instance.GetString("common_rewardsend_01");
            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(tempMessage);

            yield return null;
        }

        // Both branches end in a reload, which also switches m_allBlock off through
        // CreateContents.
        ResetAttendance();
    }

    int sortCallBack(IDictionary compare1, IDictionary compare2)
    {
        // Orders entries ascending by login_count, so entries 3, 1, 2 become 1, 2, 3; equal counts
        // return 0.
        if ((long)compare1["login_count"] > (long)compare2["login_count"])
        {
            return 1;
        }
        else if ((long)compare1["login_count"] < (long)compare2["login_count"])
        {
            return -1;
        }
        return 0;
    }

    void ResetTweenScale(TweenScale tweenScale, bool isTweenScale = false)
    {
        // Reversing and then rewinding leaves the scale at its start value. enabled then decides
        // whether the tween keeps playing: false by default, true for the Today icon.
        tweenScale.PlayReverse();
        tweenScale.ResetToBeginning();
        tweenScale.enabled = isTweenScale;
    }

    void SetAttendanceItem()
    {
        if (m_attendanceItemDic.Count > 0)
        {                
            // Loops over slots, not entries, so the roll book must hold at least as many entries
            // as there are slots.
            for(int i = 0; i < m_uiRootAttendance.Count; i++)
            {
                IDictionary dic = m_attendanceItemDic[i];
                long loginCount = (long)dic["login_count"];
                string itemType = (string)dic["item_type"];
                long itemIdx    = (long)dic["item_idx"];
                long itemCount  = (long)dic["item_count"];

                UILabel uiTitle         = m_uiRootAttendance[i].GetComponentInChildren<UILabel>("Label(AttendanceTitle)");
                UITexture uiItemIcon    = m_uiRootAttendance[i].GetComponentInChildren<UITexture>("Texture(ItemIcon)");
                UILabel uiItemName      = m_uiRootAttendance[i].GetComponentInChildren<UILabel>("Label(ItemName)");
                UILabel uiRewardValue   = m_uiRootAttendance[i].GetComponentInChildren<UILabel>("Label(RewardValue)");
                UISprite uiIconToday    = m_uiRootAttendance[i].GetComponentInChildren<UISprite>("Sprite(Today)");
                UIButton uibuttonGet    = m_uiRootAttendance[i].GetComponentInChildren<UIButton>("Sprite(GetButton)");
                UILabel uiLabelGetButton = m_uiRootAttendance[i].GetComponentInChildren<UILabel>("Label(Get)");
                UISprite uiSpriteStamp  = m_uiRootAttendance[i].GetComponentInChildren<UISprite>("Sprite(Stamp)");

                AttendanceData attendanceData = m_uiRootAttendance[i].GetComponent<AttendanceData>();
                // Stores the entry in the slot so that a later Get click and the stamp effect can
                // read it.
                attendanceData.m_attendanceLoginCount   = loginCount;
                attendanceData.m_itemType               = itemType;
                attendanceData.m_itemIdx                = itemIdx;

                uiTitle.text        = SingletonMonoBehaviour<TableManager>.Instance.GetString("dailyreward_text_01", loginCount);
                uiLabelGetButton.text   = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_message_02");
                uiItemIcon.mainTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(itemType, itemIdx);
                uiItemName.text     = Util.GetItemName(itemType, itemIdx);
                uiRewardValue.text  = "x  " + Util.GetComma(itemCount);
                // The Today icon and Get button start hidden in every slot and are shown only for
                // the claimable day below.
                uiIconToday.gameObject.SetActive(false);
                uibuttonGet.gameObject.SetActive(false);

                if (loginCount < m_loginCount)                  // 출석 전
                {
                    uiSpriteStamp.gameObject.SetActive(true);
                }
                else                                            // 출석 당일 & 출석 후
                {
                    uiSpriteStamp.gameObject.SetActive(false);
                }

                // Needs both attendance_flag of 0 or less and a slot login count equal to
                // m_loginCount; with flag 1, no slot gets the button.
                if (m_attendanceFlag <= 0 && loginCount == m_loginCount)             // 오늘 아직 출석 안 함(1 이상이면 출석 한 것)
                {
                    uiIconToday.gameObject.SetActive(true);
                    uibuttonGet.gameObject.SetActive(true);

                    TweenScale tweenScale = uiIconToday.gameObject.GetComponent<TweenScale>();
                    if (tweenScale != null)
                    {
                        ResetTweenScale(tweenScale, true);
                    }
                }
            }
        }
    }
}
