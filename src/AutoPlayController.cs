/*
 * Drives automatic play of a fishing round with a state machine that mirrors the game root
 * controller's state and presses or releases the tap input for the player. Idle waits for the
 * AppController auto flag. AutoPlay checks whether play can continue and may divert to
 * SendRepurchasePacket, which sends one repair or buy request at a time and returns to AutoPlay on
 * success. Result states wait on the result screens and then return to Idle. A user tap moves to
 * UserPlayReady, which freezes time for a countdown before handing control back. Create must run
 * before auto play, because the states use the references it stores.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Zenderex.StateMachine;
using Zenderex.Network;

public class AutoPlayController : StateBehaviour
{
	enum States
	{
		Idle,
		SendRepurchasePacket,
		AutoPlay,
		ResultSuccess,
		ResultFail,
		UserPlayReady,
	}
	
	enum ReelingStates
	{
		Stop = 0,
		Start,
	}

	/// <summary>
	/// Copy of the root controller's current state, written only by
	/// GameRootViewStateChangedCallBack; AutoPlay_Update and the result coroutines decide by this
	/// copy alone.
	/// </summary>
	[SerializeField] GameRootViewController.States m_rootViewControllerState;

	GameRootViewController m_gameRootViewController;
	ResultSuccessController m_resultSuccessController;
	ResultFailController m_resultFailController;

	public GameObject m_uiRootAutoPlay;
	public UIToggle m_uiToggleAutoPlay;
	public GameObject m_uiRootToast;
	public UILabel m_uiToastText;
	public UISprite m_uiReelBody;
	public UISprite m_uiReel;
	public UIButton m_uiAutoOn;
	public UIButton m_uiAutoOff;

	/// <summary>
	/// Unscaled seconds since the countdown last ticked; reset to 0 on each tick and on entering
	/// UserPlayReady.
	/// </summary>
	private float m_nextDeltaTime = 0f;
	private float m_nextDeltaMaxTime = 1f;
	private int m_restartCount = 0;  
	private int m_restartMaxCount;

	/// <summary>
	/// Time scale saved on entering UserPlayReady so it can be restored after the freeze, both on
	/// exit and when the countdown finishes.
	/// </summary>
	private float m_oldTimeScale = 1f;

	/// <summary>
	/// Reeling hysteresis flag for the Fight state: Start keeps tapping until tension nears the
	/// maximum, Stop releases until it has dropped further.
	/// </summary>
	private ReelingStates m_reelingState;

	/// <summary>
	/// True while a repair or buy request is waiting for its reply; the send coroutine will not
	/// send another until a success callback clears it.
	/// </summary>
	bool m_isSendPacket;
	/// <summary>
	/// Requests still to be answered successfully; reaching zero in a callback sends the machine
	/// back to AutoPlay.
	/// </summary>
	int m_queueCount;

	static UIMessageBoxController.DelegateCancel arm;

	private List<EquipTool> m_repurchaseToolQueue = new List<EquipTool>();
	private List<EquipItem> m_repurchaseItemQueue = new List<EquipItem>();
	void Awake()
	{
		// Initialize must run before the first ChangeState, since the state machine is set up from
		// the States enum.
		Initialize<States>();
		ChangeState(States.Idle);
	}

	void GameRootViewStateChangedCallBack(System.Enum state)
	{
		m_rootViewControllerState = (GameRootViewController.States) state;
	}

	public void Create(GameRootViewController gameRootViewController, ResultSuccessController resultSuccessController, ResultFailController resultFailController)
	{
		m_gameRootViewController = gameRootViewController;
		m_resultSuccessController = resultSuccessController;
		m_resultFailController = resultFailController;

		// Subscribing keeps m_rootViewControllerState current from now on; without it
		// AutoPlay_Update would keep acting on a stale state.
		m_gameRootViewController.StateMachine.Changed += GameRootViewStateChangedCallBack;
		ChangeState(States.Idle);
		// Full opacity marks the reel as not under auto control; AutoPlay_Enter dims it to 0.5.
		setReelAlpha(1);
	}

	public void RestartEvent()
	{
		ChangeState(States.Idle);
	}

	void Idle_Enter()
	{

	}
	
	void Idle_Update()
	{
		// Polled every frame, so switching the app-wide auto flag on is enough to start auto play
		// on the next Update.
		if(SingletonMonoBehaviour<AppController>.Instance.IsAutoPlay)
		{
			ChangeState(States.AutoPlay);
		}
		else
		{
			m_uiRootAutoPlay.SetActive(false);
		}
	}

	void AutoPlay_Enter()
	{
		setReelAlpha(0.5f);

		// Entry only acts when the root is Idle or waiting for the cast input; in any other root
		// state the machine stays in AutoPlay and lets AutoPlay_Update follow the round.
		if(m_rootViewControllerState == GameRootViewController.States.Idle || m_rootViewControllerState == GameRootViewController.States.CastingUserInput)
		{
			if(SingletonMonoBehaviour<AppController>.Instance.IsAutoPlay)
			{
				bool enableRePurchase = SingletonMonoBehaviour<AutoManager>.Instance.EnableRePurchase;
				// When CheckWhetherGamePlay returns false and clear tickets remain, the auto UI is
				// shown and play goes on; otherwise the code either tries repurchasing or shuts
				// auto play off.
				if(! m_gameRootViewController.CheckWhetherGamePlay(enableRePurchase) && SingletonMonoBehaviour<AppController>.Instance.ClearTicketCount > 0)
				{
					m_uiRootAutoPlay.SetActive(true);
					m_uiToggleAutoPlay.gameObject.SetActive(true);
					m_uiToggleAutoPlay.value = SingletonMonoBehaviour<AppController>.Instance.IsAutoPlay;
				}
				else
				{
					// Repurchase needs all three: the AutoManager setting, at least one clear
					// ticket and a positive Hook count.
					if(enableRePurchase && SingletonMonoBehaviour<AppController>.Instance.ClearTicketCount > 0 && SingletonMonoBehaviour<AppController>.Instance.Hook > 0)
					{
						ChangeState(States.SendRepurchasePacket);
					}
					else
					{
						// Turning auto off means clearing the app flag, the back-button block and
						// both UI roots, the same teardown used on failures and in
						// CheckAutoServerStream.
						SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontAndroidBackButton = false;
						
						SingletonMonoBehaviour<AppController>.Instance.IsAutoPlay = false;
						m_uiToggleAutoPlay.value = false;
						m_uiRootAutoPlay.SetActive(false);
						m_uiToggleAutoPlay.gameObject.SetActive(false);
						
						ChangeState(States.Idle);
					}
				}
			}
		}
	}

	void SendRepurchasePacket_Enter()
	{
		EquipTool rod = SingletonMonoBehaviour<AppController>.Instance.GetEquipTool(Global.ItemType.rod.ToString());
		EquipTool reel = SingletonMonoBehaviour<AppController>.Instance.GetEquipTool(Global.ItemType.reel.ToString());
		EquipItem fishLine = SingletonMonoBehaviour<AppController>.Instance.GetEquipItem(Global.ItemType.fish_line.ToString());
		EquipItem fishBait = SingletonMonoBehaviour<AppController>.Instance.GetEquipItem(Global.ItemType.fish_bait.ToString());
		
		m_repurchaseToolQueue.Clear();
		m_repurchaseItemQueue.Clear();
		
		m_isSendPacket = false;
		
		// The else-if chain queues at most one missing piece, checked in the order rod, reel,
		// line, bait. After it succeeds, AutoPlay_Enter runs again and can come back here for the
		// next one.
		if(! rod.IsUse || rod.Durability <= 0)
		{
			m_repurchaseToolQueue.Add(rod);
		}
		else if(! reel.IsUse || reel.Durability <= 0)
		{
			m_repurchaseToolQueue.Add(reel);
		}
		else if(! fishLine.IsUse || fishLine.ItemCount <= 0)
		{
			m_repurchaseItemQueue.Add(fishLine);
		}
		else if(! fishBait.IsUse || fishBait.ItemCount <= 0)
		{
			m_repurchaseItemQueue.Add(fishBait);
		}
		
		// Count of requests that must succeed, 0 or 1 here given the chain above.
		m_queueCount = 0;
		m_queueCount += m_repurchaseToolQueue.Count;
		m_queueCount += m_repurchaseItemQueue.Count;
		
		// Started by name so SendRepurchasePacket_Exit can stop it by the same name.
		StartCoroutine("coSendAutoPurchasePacket");
	}

	IEnumerator coSendAutoPurchasePacket()
	{
		while(m_queueCount > 0)
		{
			// Only one request is in flight at a time; while a reply is pending the loop just
			// yields each frame.
			if(! m_isSendPacket)
			{
				if( m_repurchaseToolQueue.Count >= 1 )
				{
					EquipTool tool = m_repurchaseToolQueue[0];
					if( tool != null )
					{
						Packet.ToolRepair(SingletonMonoBehaviour<AppController>.Instance.UIdx, SingletonMonoBehaviour<AppController>.Instance.AdmitCode, tool.Idx, tool.ItemType, gameObject, ToolRepairCallBack);
						// Removed once sent, so a later pass does not send the same entry twice.
						m_repurchaseToolQueue.Remove(tool);
						m_isSendPacket = true;
					}
				}
				else if( m_repurchaseItemQueue.Count >= 1 )
				{
					EquipItem item = m_repurchaseItemQueue[0];
					if( item != null )
					{
						Packet.ItemBuy(SingletonMonoBehaviour<AppController>.Instance.UIdx, SingletonMonoBehaviour<AppController>.Instance.AdmitCode, item.ItemIdx, item.ItemType, gameObject, ItemBuyCallBack);
						m_repurchaseItemQueue.Remove(item);
						m_isSendPacket = true;
					}
				}

				// After each send attempt the loop pauses two seconds before it looks again.
				yield return new WaitForSeconds(2f);
			}

			yield return null;
		}

		yield return null;
	}

	/// <summary>
	/// Clearing the queues and the count on exit keeps a later entry from resuming an old batch.
	/// </summary>
	void SendRepurchasePacket_Exit()
	{
		m_repurchaseToolQueue.Clear();
		m_repurchaseItemQueue.Clear();
		m_queueCount = 0;
		
		StopCoroutine("coSendAutoPurchasePacket");
	}

	void ToolRepairCallBack(IDictionary json)
	{ 
		// Replies that arrive after the machine has left SendRepurchasePacket are ignored.
		if((States) GetState() == States.SendRepurchasePacket)
		{
			long code = (long) json["code"];
			
			// On success the updated tool data and cash display are refreshed before the count is
			// lowered, so AutoPlay_Enter sees the repaired tool when it runs.
			if(code == (long)NetTable.ResultInfo.success)
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("game_buy_or_repair_ok");
				
				SingletonMonoBehaviour<AppController>.Instance.RecvToolRepair(json);
				SingletonMonoBehaviour<ViewControllerManager>.Instance.UpdateCash();
				
				string strMessage = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_item_repair_01");
				SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(strMessage, Global.ToastType.toast_default, 1f, 0f, null, true, 0.1f, true, string.Empty);
				
				m_isSendPacket = false;
				m_queueCount--;
				if( m_queueCount == 0 )
				{
					ChangeState(States.AutoPlay);
				}
			}
			else
			{
				// Any failure ends auto play before the error is shown, so a store prompt or error
				// dialog never appears while auto play is still running.
				SingletonMonoBehaviour<AppController>.Instance.IsAutoPlay = false;
				
				SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontAndroidBackButton = false;
				
				m_uiRootAutoPlay.SetActive(false);
				m_uiToggleAutoPlay.gameObject.SetActive(false);

				ChangeState(States.Idle);
				
				// Gold and cash shortages both go to CheckCurrency, which picks the matching
				// store; other codes go to the app's default error handler.
				if( code == (long)eServerError.ERR_NOT_ENOUGH_GOLD )
				{
					// Gold
					CheckCurrency(code);
				}
				else if( code == (long)eServerError.ERR_NOT_ENOUGH_CASH )
				{
					// Cash
					CheckCurrency(code);
				}
				else
				{
					SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
				}
			}
		}
	}

	void ItemBuyCallBack(IDictionary json)
	{ 
		// Same flow as ToolRepairCallBack but for consumables, with a different success string and
		// RecvItemBuy applying the reply.
		if((States) GetState() == States.SendRepurchasePacket)
		{
			long code = (long) json["code"];
			if(code == (long)NetTable.ResultInfo.success)
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("game_buy_or_repair_ok");
				
				SingletonMonoBehaviour<AppController>.Instance.RecvItemBuy(json);
				SingletonMonoBehaviour<ViewControllerManager>.Instance.UpdateCash();
				
				string strMessage = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_item_repair_02");
				SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(strMessage, Global.ToastType.toast_default, 1f, 0f, null, true, 0.1f, true, string.Empty);
				
				m_isSendPacket = false;
				m_queueCount--;
				if( m_queueCount == 0 )
				{
					ChangeState(States.AutoPlay);
				}
				
			}
			else
			{
				SingletonMonoBehaviour<AppController>.Instance.IsAutoPlay = false;
				
				SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontAndroidBackButton = false;
				
				m_uiRootAutoPlay.SetActive(false);
				m_uiToggleAutoPlay.gameObject.SetActive(false);

				ChangeState(States.Idle);
				
				if( code == (long)eServerError.ERR_NOT_ENOUGH_GOLD )
				{
					// Gold
					CheckCurrency(code);
				}
				else if( code == (long)eServerError.ERR_NOT_ENOUGH_CASH )
				{
					// Cash
					CheckCurrency(code);
				}
				else
				{
					SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
				}
			}
		}
	}

	/// <summary>
	/// Builds a shortage message box whose OK button opens the matching store panel. Gold shortage
	/// uses the gold store and the gold message box type. Cash shortage uses the cash store and the
	/// default type. Any other code shows nothing.
	/// </summary>
	void CheckCurrency(long resultCode)
	{
		string tempTitle = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_ready_05");
		string tempMsg = string.Empty;
		string curName = string.Empty;
		string tempLinkCurrency = "Panel(UIGoldStore)";
		
		if(resultCode == (long)eServerError.ERR_NOT_ENOUGH_GOLD)
		{
			tempLinkCurrency = "Panel(UIGoldStore)";
			curName = SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_currency_gold");
		}
		else if(resultCode == (long)eServerError.ERR_NOT_ENOUGH_CASH)
		{
			tempLinkCurrency = "Panel(UICashStore)";
			curName = SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_currency_cash");
		}
		
		// The currency name is passed into the first table string; the second string is appended
		// after a blank line.
		tempMsg = SingletonMonoBehaviour<TableManager>.Instance.GetString("system_message_emety", curName) + "\n\n" + SingletonMonoBehaviour<TableManager>.Instance.GetString("system_message_qucikgoing");
		
		UIMessageBoxController.DelegateOk okDele = delegate ()
		{
			SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController(tempLinkCurrency, null, null);
			
			// Set after the store view is created, when the user presses OK.
			SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;
		};
		
		UIMessageBoxController.DelegateCancel cancelDele = delegate ()
		{
		};
		
		if(resultCode == (long)eServerError.ERR_NOT_ENOUGH_GOLD)
		{
			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(tempTitle, tempMsg, gameObject, okDele, cancelDele, Global.MessageBoxType.message_ads_gold, 0, 0, "Panel(MessageBox)");
		}
		else if(resultCode == (long)eServerError.ERR_NOT_ENOUGH_CASH)
		{
			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(tempTitle, tempMsg, gameObject, okDele, cancelDele, Global.MessageBoxType.message_default, 0, 0, "Panel(MessageBox)");
		}		
	}

	/// <summary>
	/// Runs each frame while auto play is active and acts according to the mirrored root state.
	/// Casting taps only when the score reads Perfect. Hook taps once and arms reeling. Fight
	/// steers tension. A result state hands over to the matching result state here.
	/// </summary>
	void AutoPlay_Update()
	{
		if(m_rootViewControllerState == GameRootViewController.States.CastingUserInput)
		{
			
			if( m_gameRootViewController.GetScoreCasting() == GameRootViewController.Score.Perfect )
			{
				m_gameRootViewController.OnTapPressEvent();
			}
		}
		else if(m_rootViewControllerState == GameRootViewController.States.ThrowBaitUserInput)
		{
			
		}
		else if(m_rootViewControllerState == GameRootViewController.States.Hook)
		{
			m_gameRootViewController.OnTapPressEvent();	
			m_reelingState = ReelingStates.Start;
		}
		else if(m_rootViewControllerState == GameRootViewController.States.Fight)
		{
			// Taps while tension is more than 0.1 below its normalized maximum and releases
			// otherwise.
			if( m_gameRootViewController.GetTensionNormalizedAmount() < m_gameRootViewController.TensionNormalizedMax - 0.1f )
			{
				m_gameRootViewController.OnTapPressEvent();
			}
			else
			{
				m_gameRootViewController.OnTapReleaseEvent();
			}
			
			// Hysteresis: with a maximum of 1.0, reeling stops once tension rises above 0.9 and
			// starts again only after it falls below 0.8, so input does not flip every frame near
			// one threshold.
			if( m_reelingState == ReelingStates.Start )
			{	
				m_gameRootViewController.OnTapPressEvent();
				
				if(m_gameRootViewController.GetTensionNormalizedAmount() > m_gameRootViewController.TensionNormalizedMax - 0.1f)
				{
					m_reelingState = ReelingStates.Stop;
				}
			}
			else
			{
				m_gameRootViewController.OnTapReleaseEvent();
				
				if(m_gameRootViewController.GetTensionNormalizedAmount() < m_gameRootViewController.TensionNormalizedMax - 0.2f)
				{
					m_reelingState = ReelingStates.Start;
				}
			}
		}
		else if(m_rootViewControllerState == GameRootViewController.States.ResultSuccess)
		{
			ChangeState(States.ResultSuccess);
		}
		else if(m_rootViewControllerState == GameRootViewController.States.ResultFail)
		{
			ChangeState(States.ResultFail);
		}
	}

	void ResultSuccess_Enter()
	{
		StartCoroutine(coResultSuccess());
	}

	IEnumerator coResultSuccess()
	{
		if(SingletonMonoBehaviour<AppController>.Instance.IsAutoPlay)
		{
			float nextTime = Time.time + 5.0f;
			// Waits until the success screen is active or five seconds pass, whichever comes
			// first, so a screen that never shows cannot hold the coroutine forever.
			while(!(m_resultSuccessController.gameObject.activeSelf || Time.time > nextTime))
			{
				yield return null;
			}

			// Leaves the result on screen six seconds before the automatic choice is made.
			yield return new WaitForSeconds(6.0f);

			// The AutoManager setting chooses between putting the fish in the water tank and the
			// default result action.
			if( SingletonMonoBehaviour<AutoManager>.Instance.EnableWaterTankPut )
			{
				m_resultSuccessController.SetAutoPlayWaterPut();
			}
			else
			{
				m_resultSuccessController.SetAutoPlayDefault();
			}
			
			while(true)
			{
				// Polls every frame until the root returns to Idle, then waits half a second
				// before restarting the cycle from Idle.
				if(m_rootViewControllerState == GameRootViewController.States.Idle)
				{
					yield return new WaitForSeconds(0.5f);
					ChangeState(States.Idle);
					break;
				}
				else
				{
					// If the user turned auto play off while waiting, the auto UI is torn down and
					// the machine goes back to Idle.
					if(! SingletonMonoBehaviour<AppController>.Instance.IsAutoPlay)
					{
						SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontAndroidBackButton = false;
						
						m_uiRootAutoPlay.SetActive(false);
						m_uiToggleAutoPlay.gameObject.SetActive(false);
						
						ChangeState(States.Idle);
					}
				}
				yield return null;
			}
		}
		
		yield return null;
	}

	void ResultFail_Enter()
	{
		StartCoroutine(coResultFail());
	}

	/// <summary>
	/// Mirrors coResultSuccess for the fail screen, with an eight-second pause and a single
	/// automatic action.
	/// </summary>
	IEnumerator coResultFail()
	{
		if(SingletonMonoBehaviour<AppController>.Instance.IsAutoPlay)
		{
			float nextTime = Time.time + 5.0f;
			while(!(m_resultFailController.gameObject.activeSelf || Time.time > nextTime))
			{
				yield return null;
			}
			
			yield return new WaitForSeconds(8.0f);
			
			m_resultFailController.ResultAutoGamePlay();
			
			while(true)
			{
				if(m_rootViewControllerState == GameRootViewController.States.Idle)
				{
					yield return new WaitForSeconds(0.5f);
					ChangeState(States.Idle);
					break;
				}
				else
				{
					if(! SingletonMonoBehaviour<AppController>.Instance.IsAutoPlay)
					{
						SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontAndroidBackButton = false;
						
						m_uiRootAutoPlay.SetActive(false);
						m_uiToggleAutoPlay.gameObject.SetActive(false);
						
						ChangeState(States.Idle);
					}
				}
				yield return null;
			}
		}
			
		yield return null;
	}

	public void OnAutoClick()
	{
		// Stops the result and repurchase coroutines so none of them can change state during the
		// handover.
		StopAllCoroutines();
		
		m_uiToggleAutoPlay.gameObject.SetActive(false);
		ChangeState(States.UserPlayReady);
	}

	public void OnInfoClick()
	{
		string strMessage = SingletonMonoBehaviour<TableManager>.Instance.GetString("auto_off_message");
		SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(strMessage, Global.ToastType.toast_default, 1f, 0f, null, true, 0.1f, false, string.Empty);
	}

	void UserPlayReady_Enter()
	{
		m_uiRootToast.SetActive(true);
		m_restartCount = 0;
		m_nextDeltaTime = 0f;
		m_oldTimeScale = Time.timeScale;
		
		// Freezes scaled time for the handover countdown; the countdown in Update runs on unscaled
		// time for that reason.
		Time.timeScale = 0f;
		m_uiToastText.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_auto_stop_01");
		
		setReelAlpha(1);
	}

	void UserPlayReady_Exit()
	{
		Time.timeScale = m_oldTimeScale;
	}

	/// <summary>
	/// Drives the UserPlayReady countdown outside the state machine's own update. Each time more
	/// than m_nextDeltaMaxTime unscaled seconds pass, the count goes up and the label shows 4 minus
	/// the count, for example 3 after the first tick. Once the count reaches m_restartMaxCount and
	/// another interval passes, time is restored, the tap is released and auto play ends in Idle.
	/// </summary>
	void Update()
	{
		if(GetState() != null)
		{
			if((States) GetState() == States.UserPlayReady)
			{
				if(m_restartCount >= m_restartMaxCount)
				{
					if(m_nextDeltaTime > m_nextDeltaMaxTime)
					{
						Time.timeScale = m_oldTimeScale;
						m_gameRootViewController.OnTapReleaseEvent();
						SingletonMonoBehaviour<AppController>.Instance.IsAutoPlay = false;
						
						SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontAndroidBackButton = false;
						
						m_uiRootAutoPlay.SetActive(false);
						m_uiRootToast.SetActive(false);
						
						ChangeState(States.Idle);
					}
				}
				else 
				{
					if( m_nextDeltaTime > m_nextDeltaMaxTime)
					{
						m_restartCount++;
						
						m_uiToastText.text = (4 - m_restartCount).ToString();
						m_nextDeltaTime = 0;
					}
				}
				
				// Unscaled delta is required because Time.timeScale is 0 in this state, which
				// would make the scaled delta zero.
				m_nextDeltaTime += Time.unscaledDeltaTime;
			}
		}
	}

	public void CheckEquipAutoTime()
	{
		if(SingletonMonoBehaviour<AppController>.Instance.AutoCount < SingletonMonoBehaviour<AppController>.Instance.MaxAutoCount)
		{
			
		}
	}

	/// <summary>
	/// Public way to force auto play off from outside, using the same teardown as the failure
	/// paths.
	/// </summary>
	public void CheckAutoServerStream()
	{
		SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontAndroidBackButton = false;
		
		SingletonMonoBehaviour<AppController>.Instance.IsAutoPlay = false;
		m_uiToggleAutoPlay.value = false;
		m_uiRootAutoPlay.SetActive(false);
		m_uiToggleAutoPlay.gameObject.SetActive(false);
		
		ChangeState(States.Idle);
	}

	/// <summary>
	/// Tints both reel sprites white with the given alpha: 0.5 while auto play runs, 1 for manual
	/// play.
	/// </summary>
	private void setReelAlpha(float alpha)
	{
		m_uiReel.color = new Color(1f,1f,1f, alpha);
		m_uiReelBody.color = new Color(1f,1f,1f, alpha);
	}
}
