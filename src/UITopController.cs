/*
 * Runs the top bar of the UI: the header buttons, animated hook, gold and cash counters, the level
 * and VIP gauges, and the prompts that follow a level-up. The m_checkPrev* fields hold the shared
 * state. The first call of UpdateCash or UpdateLevelGauage only seeds them from AppController and
 * writes the labels directly. Later calls animate from the cached values toward the current
 * AppController values and then store the new ones. After a level-up, coShowLevelUp shows a toast,
 * a new-map toast and the ad-reward box, and most outcomes of that box go on through ShowReview to
 * showPackageItem. OnEnable registers UpdateCash as ScheduleManager's hook callback, OnDisable
 * clears it, and Update refreshes the hook timer text every frame.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using Zenderex;
using System.Security.Cryptography;

public class UITopController : MonoBehaviour
{
	public GameObject       m_uiRootOption;

	public GameObject       m_uiMain;
	public UIButton         m_uiSettingButton;
	public UIButton         m_uiLobbyBackButton;
	public UIButton         m_uiGamePauseButton;

	public UILabel          m_uiFishTicketLabel;
	public UILabel          m_uiGoldLabel;
	public UILabel          m_uiCashLabel;
	public UISprite         m_uiGoldIcon;
	public UISprite         m_uiCashIcon;
	public GameObject       m_levelGauageEffect;
	public UILabel			m_uiMinusEffect;

	public GameObject       m_goldUpEffect;
	public ParticleSystem   m_goldEffectSystem;
	public GameObject       m_cashUpEffect;
	public ParticleSystem   m_cashEffectSystem;

	/// <summary>
	/// Cached values from the last completed update; -1 means not yet seeded for hook, gold, cash,
	/// VIP level and exp, while the level uses 0 as its unseeded mark.
	/// </summary>
	[SerializeField]
	private long            m_checkPrevVipLevel = -1;
	[SerializeField]
	private long            m_checkPrevLevel    = 0;
	[SerializeField]
	private long            m_checkPrevHook     = -1;
	[SerializeField]
	private long            m_checkPrevGold     = -1;
	[SerializeField]
	private long            m_checkPrevCash     = -1;
	[SerializeField]
	private long            m_checkPrevLevelExp = -1;
	[SerializeField]
	private long            m_checkPrevMaxLevelExp = -1;

	/// <summary>
	/// Levels at which ShowReview may ask for a store review; at any other level it goes straight
	/// to the package offer.
	/// </summary>
	[SerializeField]
	private List<long> 		m_reviewLimitLevels = new List<long> ();

	public UILabel          m_uiHookTime;

	//--------------------------------------------------------------------
	private long       m_goldSmall    = 1000;
	/// <summary>
	/// With m_goldSmall these set particle tiers by gold gained: up to 1000 gives 10, 1001 to 10000
	/// gives 20, 10001 and up gives 30; the cash fields do the same with 22, 220 and 221.
	/// </summary>
	private long       m_goldNormal   = 10000;
	private long       m_goldMany     = 10001;
	private long       m_cashSmall    = 22;
	private long       m_cashNormal   = 220;
	private long       m_cashMany     = 221;

    /// <summary>
    /// These setters show one header button and hide the others; the pause variant hides all three
    /// while TutorialManager reports a tutorial.
    /// </summary>
    public void SetSettingTopButton()
    {
        this.m_uiSettingButton.gameObject.SetActive( true );
        this.m_uiLobbyBackButton.gameObject.SetActive( false );
        this.m_uiGamePauseButton.gameObject.SetActive( false );
    }

    public void SetLobbyBackTopButton()
    {
        this.m_uiSettingButton.gameObject.SetActive( false );
        this.m_uiLobbyBackButton.gameObject.SetActive( true );
        this.m_uiGamePauseButton.gameObject.SetActive( false );
    }

    public void SetGamePauseTopButton()
    {
        this.m_uiSettingButton.gameObject.SetActive( false );
        this.m_uiLobbyBackButton.gameObject.SetActive( false );
        if (SingletonMonoBehaviour<TutorialManager>.Instance.IsCheckTutorial) {
            this.m_uiGamePauseButton.gameObject.SetActive( false );
        } else {
            this.m_uiGamePauseButton.gameObject.SetActive( true );
        }
    }

    public void UpdateCash()
	{
        // The countdown label is visible only while hooks are below the maximum; Update writes its
        // text.
        if( SingletonMonoBehaviour<AppController>.Instance.Hook < SingletonMonoBehaviour<AppController>.Instance.MaxHook )
        {
            this.m_uiHookTime.gameObject.SetActive( true );
        }
        else
        {
            this.m_uiHookTime.gameObject.SetActive( false );
        }

		// Seeding happens only while all three caches are still negative, so the first call writes
		// plain labels with no animation, sound or particles.
		if (this.m_checkPrevGold < 0 && this.m_checkPrevCash < 0 && this.m_checkPrevHook < 0) {
			this.m_checkPrevHook	= SingletonMonoBehaviour<AppController>.Instance.Hook;
			this.m_checkPrevGold	= SingletonMonoBehaviour<AppController>.Instance.Gold;
			this.m_checkPrevCash	= SingletonMonoBehaviour<AppController>.Instance.Cash;

			this.m_uiFishTicketLabel.text		= SingletonMonoBehaviour<AppController>.Instance.Hook.ToString();
			this.m_uiGoldLabel.text				= Util.GetComma(SingletonMonoBehaviour<AppController>.Instance.Gold);
			this.m_uiCashLabel.text				= Util.GetComma(SingletonMonoBehaviour<AppController>.Instance.Cash);

			return;
		}

		// Each later call starts its own coroutine, even if an earlier one is still running.
		StartCoroutine (this.coShowCurruncy ());
	}

	/// <summary>
	/// Counts each changed currency from its cached value to the current one. Lerp clamps its t at
	/// 1 and timer grows by deltaTime*1.5, so a counter reaches its target after about 0.67 seconds
	/// of frame time. For example, gold going from 1000 to 5000 shows 3000 at timer 0.5.
	/// </summary>
	private IEnumerator	coShowCurruncy()
	{
		float loopTimeLimit = 2.0f;//최대 루프 시간 
		float 	speed		= 1.5f;
		float	timer		= 0f;

		long tempHook = SingletonMonoBehaviour<AppController>.Instance.Hook;
		long tempGold = SingletonMonoBehaviour<AppController>.Instance.Gold;
		long tempCash = SingletonMonoBehaviour<AppController>.Instance.Cash;

		bool isCheckHook =false;
		bool isCheckGold =false;
		bool isCheckCash =false;

		if(this.m_checkPrevHook != tempHook) {
			isCheckHook = true;
		}

		if(this.m_checkPrevGold != tempGold) {
			isCheckGold = true;
		}

		if(this.m_checkPrevCash != tempCash) {
			isCheckCash = true;
		}

		// This must run before the loop writes the caches, because SetCurrencyEffect measures the
		// gains against the cached values.
		this.SetCurrencyEffect(tempHook , tempGold , tempCash);

		int hook = 0;
		int gold = 0;
		int cash = 0; 

		while(true)
		{
			if(isCheckHook) {
				hook = (int)Mathf.Lerp(this.m_checkPrevHook , tempHook , timer);
				this.m_uiFishTicketLabel.text = hook.ToString(); 
			}

			if(isCheckGold) {
				gold = (int)Mathf.Lerp(this.m_checkPrevGold , tempGold , timer);
				this.m_uiGoldLabel.text = Util.GetComma(gold);
			}

			if(isCheckCash) {
				cash = (int)Mathf.Lerp(this.m_checkPrevCash , tempCash , timer);
				this.m_uiCashLabel.text = Util.GetComma(cash);
			}
			
			timer += Time.deltaTime * speed;

			if( (hook == (int)tempHook && gold == (int)tempGold && cash == (int)tempCash) || timer > loopTimeLimit)
			{
				// The labels are rewritten from the exact long totals because the float Lerp and
				// int cast can land off the true value for large amounts.
				this.m_uiFishTicketLabel.text = tempHook.ToString();
				this.m_uiGoldLabel.text = Util.GetComma(tempGold);
				this.m_uiCashLabel.text = Util.GetComma(tempCash);

				m_checkPrevHook = tempHook;
				m_checkPrevGold = tempGold;
				m_checkPrevCash = tempCash;
				break;
			}

			yield return new WaitForSeconds(0.01f);
		}

		// After half a second, every child under both icons is destroyed, which removes the
		// particle objects spawned by SetCurrencyEffect.
		yield return new WaitForSeconds(0.5f);
		Util.DestroyChildAll(this.m_uiGoldIcon.transform);
		Util.DestroyChildAll(this.m_uiCashIcon.transform);

		yield return null;
	}

	/// <summary>
	/// Plays a sound and spawns a particle child only for gold or cash that went up, sizing the
	/// burst by the gain. For example, a gold gain of 500 sets 10 particles, 5000 sets 20 and 20000
	/// sets 30. maxParticles is set on the serialized system's main module before the prefab is
	/// instanced.
	/// </summary>
	private void SetCurrencyEffect(long currentHook , long currentGold , long currentCash)
	{
		GameObject goldEffect = null;
		GameObject cashEffect = null;
		long diffGold = currentGold - this.m_checkPrevGold;
		long diffCash = currentCash - this.m_checkPrevCash;

		if(this.m_checkPrevGold < currentGold)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("gold_up");

			var main = this.m_goldEffectSystem.main;

			if(diffGold <= this.m_goldSmall) {
				main.maxParticles = 10;
			} else if(diffGold > this.m_goldSmall && diffGold <= this.m_goldNormal) {
				main.maxParticles = 20;
			} else if(diffGold >= this.m_goldMany) {
				main.maxParticles = 30;
			}

			// The child is turned -90 degrees on X and moved 20 units down. Its render queue is
			// set 250 above the icon material so the particles draw over the NGUI sprite.
			goldEffect = NGUITools.AddChild(this.m_uiGoldIcon.gameObject , this.m_goldUpEffect);
			goldEffect.transform.localEulerAngles = new Vector3(-90 , 0 , 0);
			goldEffect.transform.localPosition = new Vector3(0 , -20 , 0);

			goldEffect.AddComponent<SimpleMaterialRenderQueue>();
			SimpleMaterialRenderQueue renderQ = goldEffect.GetComponent<SimpleMaterialRenderQueue>();
			renderQ.renderQueue = this.m_uiGoldIcon.material.renderQueue + 250;
		}

		if(this.m_checkPrevCash < currentCash)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot( "exp_or_gold" );

			var main = this.m_cashEffectSystem.main;

			if(diffCash <= this.m_cashSmall) {
				main.maxParticles = 10;
			} else if(diffCash > this.m_cashSmall && diffCash <= this.m_cashNormal) {
				main.maxParticles = 20;
			} else if(diffCash >= this.m_cashMany) {
				main.maxParticles = 30;
			}

			cashEffect = NGUITools.AddChild(this.m_uiCashIcon.gameObject , this.m_cashUpEffect);
			cashEffect.transform.localEulerAngles = new Vector3(-90 , 0 , 0);
			cashEffect.transform.localPosition = new Vector3(0 , -20 , 0);

			cashEffect.AddComponent<SimpleMaterialRenderQueue>();
			SimpleMaterialRenderQueue renderQ = cashEffect.GetComponent<SimpleMaterialRenderQueue>();
			renderQ.renderQueue = this.m_uiCashIcon.material.renderQueue + 250;
		}
	}

	/// <summary>
	/// Spawns a copy of the minus label under the gold, cash or hook label and shows the value. It
	/// slides the copy 35 units down over 0.7 seconds and fades it toward 0.1 after a 0.1 second
	/// delay. After 0.5 seconds it clears every child of that label.
	/// </summary>
	private IEnumerator	coMinusEffect(Global.CurrencyType currencyType , long value)
	{
		GameObject minusEffectObject = null;
		GameObject minusRootObject = null;
		if(currencyType == Global.CurrencyType.gold)
		{
			minusEffectObject = NGUITools.AddChild(this.m_uiGoldLabel.gameObject , this.m_uiMinusEffect.gameObject);
			minusRootObject = this.m_uiGoldLabel.gameObject;	
		}
		else if(currencyType == Global.CurrencyType.cash)
		{
			minusEffectObject = NGUITools.AddChild(this.m_uiCashLabel.gameObject , this.m_uiMinusEffect.gameObject);
			minusRootObject = this.m_uiCashLabel.gameObject;
		}
		else if(currencyType == Global.CurrencyType.hook)
		{
			minusEffectObject = NGUITools.AddChild(this.m_uiFishTicketLabel.gameObject , this.m_uiMinusEffect.gameObject);
			minusRootObject = this.m_uiFishTicketLabel.gameObject;
		}
		UILabel minusLabel = minusEffectObject.GetComponent<UILabel>();
		minusLabel.text = value.ToString();
		TweenPosition tweenPosition = TweenPosition.Begin(minusEffectObject , 0.7f , Vector3.zero);
		tweenPosition.to = new Vector3(0, -35, 0);
		TweenAlpha tweenAlpha = TweenAlpha.Begin(minusEffectObject , 0.3f , 1);
		tweenAlpha.to = 0.1f;
		tweenAlpha.delay = 0.1f;

		yield return new WaitForSeconds(0.5f);
		if(null != minusRootObject)
			Util.DestroyChildAll(minusRootObject.transform);
	}

	/// <summary>
	/// On the first call, or while the VIP cache is unseeded, this only stores level, VIP level and
	/// exp and fills the gauge directly. Later calls update the level text and then either set the
	/// gauge at once or hand off to coShowLevelUp.
	/// </summary>
	public void UpdateLevelGauage(UILabel level = null, UISprite gauage = null, UILabel gauagePercent = null, UILabel vipLevel = null, UISprite vipGauage = null, UILabel vipGauagePercent = null, bool isImmediately = false)
	{
		if( this.m_checkPrevLevel == 0 || this.m_checkPrevVipLevel == -1 )
		{
			this.m_checkPrevLevel		= SingletonMonoBehaviour<AppController>.Instance.Level;
			this.m_checkPrevVipLevel	= SingletonMonoBehaviour<AppController>.Instance.VipLevel;
			this.m_checkPrevLevelExp	= SingletonMonoBehaviour<AppController>.Instance.Exp;
			this.m_checkPrevMaxLevelExp = SingletonMonoBehaviour<AppController>.Instance.MaxExp;

			if( null != level && null != gauage && null != gauagePercent )
			{
				level.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("common_level_text") + SingletonMonoBehaviour<AppController>.Instance.Level;
				gauage.fillAmount = (float)SingletonMonoBehaviour<AppController>.Instance.Exp / (float)SingletonMonoBehaviour<AppController>.Instance.MaxExp;
				// Percent keeps one decimal by flooring, so a fill of 0.4567 becomes floor(456.7)
				// / 10 = 45.6 before the percent string is appended.
				gauagePercent.text = ((Mathf.Floor(gauage.fillAmount * 1000)) / 10) + SingletonMonoBehaviour<TableManager>.Instance.GetString("system_font_percent");
			}
		}
		else
		{
			if( null != level && null != gauage )
			{
				level.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("common_level_text") + SingletonMonoBehaviour<AppController>.Instance.Level;
			}

			// The immediate path leaves the level and exp caches untouched, so a later animated
			// call still measures change from the older cached values.
			if( isImmediately && null != gauage && null != gauagePercent )
			{
				gauage.fillAmount = (float)SingletonMonoBehaviour<AppController>.Instance.Exp / (float)SingletonMonoBehaviour<AppController>.Instance.MaxExp;
				gauagePercent.text = ((Mathf.Floor(gauage.fillAmount * 1000)) / 10) + SingletonMonoBehaviour<TableManager>.Instance.GetString("system_font_percent");
			}
			else
			{
				// The coroutine also runs when no gauge is passed, so level-up toasts and prompts
				// still appear; only the gauge animation is skipped.
				StartCoroutine(this.coShowLevelUp(gauage , gauagePercent));
			}
		}

		//vip
		if( null != vipLevel && null != vipGauage && null != vipGauagePercent )
		{
			// The VIP gauge is always written straight from AppController, with no animation and
			// no comparison against the cache.
			vipLevel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_vip_text") + " " +  SingletonMonoBehaviour<AppController>.Instance.VipLevel;
			vipGauage.fillAmount = (float)SingletonMonoBehaviour<AppController>.Instance.VipExp / (float)SingletonMonoBehaviour<AppController>.Instance.VipMaxExp;
			vipGauagePercent.text = ((Mathf.Floor(vipGauage.fillAmount * 1000)) / 10) + SingletonMonoBehaviour<TableManager>.Instance.GetString("system_font_percent");
		}
	}

	/// <summary>
	/// On a level-up, this toasts, checks for a newly opened map, waits 1.5 seconds and then opens
	/// the ad prompt. If exp changed and a gauge was given, it animates the gauge. Without a
	/// level-up it moves from the old fill to the new fill, both against the current MaxExp. With a
	/// level-up it runs two passes: the first fills from old exp over old max up to 1.0, and the
	/// second runs from 0 to new exp over MaxExp. For example, 80/100 followed by 30/200 animates
	/// 0.8 to 1.0, then 0 to 0.15.
	/// </summary>
	private IEnumerator coShowLevelUp(UISprite gauage = null, UILabel gauagePercent = null)
	{
		bool isCheckLevelUp = false;

		float levelupWaitTime = 1.5f;

		if(this.m_checkPrevLevel < SingletonMonoBehaviour<AppController>.Instance.Level)
		{
			isCheckLevelUp	= true;

			long prevLevel = this.m_checkPrevLevel;
			// The level cache is updated before the yield, so a second call during the wait sees
			// no level rise and does not repeat the toast.
			this.m_checkPrevLevel = SingletonMonoBehaviour<AppController>.Instance.Level;

			string sMessage = SingletonMonoBehaviour<TableManager>.Instance.GetString("level_up_text_01");
			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(sMessage, Global.ToastType.level_up, levelupWaitTime);

			showNewOpenMapMessage(prevLevel, m_checkPrevLevel);
		}

		if(isCheckLevelUp)
		{
			yield return new WaitForSeconds(levelupWaitTime);
			showLevelUpAdsReward();
		}

		long tempPrevExp = this.m_checkPrevLevelExp;
		long tempExp = SingletonMonoBehaviour<AppController>.Instance.Exp;
		long tempMaxExp = SingletonMonoBehaviour<AppController>.Instance.MaxExp;

		// The exp caches are written only inside this branch, so with no gauge or unchanged exp
		// they keep their earlier values.
		if(gauage != null && tempPrevExp != tempExp)
		{
			GameObject instance = NGUITools.AddChild( gauage.gameObject , this.m_levelGauageEffect );
			instance.transform.localEulerAngles = new Vector3 (-90, 0, 0);

	        instance.AddComponent<SimpleMaterialRenderQueue>();
	        SimpleMaterialRenderQueue renderQ = instance.GetComponent<SimpleMaterialRenderQueue>();
	        renderQ.renderQueue = gauage.material.renderQueue + 250;
	        
			float loopTimeLimit = 2.0f;//최대 루프 시간
			float 	speed		= 1.5f;
			float	timer		= 0f;

			float tempPrevFillAmount = 0;
			float tempCurrentFillAmount = 0;

			if(!isCheckLevelUp) {
				tempPrevFillAmount = (float)this.m_checkPrevLevelExp / (float)SingletonMonoBehaviour<AppController>.Instance.MaxExp;
				tempCurrentFillAmount = (float)tempExp / (float)SingletonMonoBehaviour<AppController>.Instance.MaxExp;
			} else {
				tempPrevFillAmount = (float)this.m_checkPrevLevelExp / (float)this.m_checkPrevMaxLevelExp;
				tempCurrentFillAmount = 1.0f;
			}

			while(true)
			{
				float fillAmount = Mathf.Lerp(tempPrevFillAmount , tempCurrentFillAmount , timer);
				
				gauage.fillAmount = fillAmount;
				// gauagePercent is optional, so the label is written only when one was passed.
				if(null != gauagePercent)
					gauagePercent.text = ((Mathf.Floor(gauage.fillAmount * 1000)) / 10) + SingletonMonoBehaviour<TableManager>.Instance.GetString("system_font_percent");

				timer += Time.deltaTime * speed;

				// Equal endpoints end a pass at once. Otherwise the fill reaches its target at
				// timer 1 (about 0.67 seconds) and holds until timer passes 2, about 1.33 seconds
				// in all.
				if(tempPrevFillAmount == tempCurrentFillAmount  || timer > loopTimeLimit)
				{
					if(!isCheckLevelUp) {
						
						gauage.fillAmount = tempCurrentFillAmount;
						this.m_checkPrevLevelExp = tempExp;
						this.m_checkPrevMaxLevelExp = tempMaxExp;
						break;
					}
					else
					{
						// The second pass reuses the loop: it resets the timer and start point,
						// and the caches already hold the new exp.
						isCheckLevelUp = false;
						this.m_checkPrevLevelExp = tempExp;
						this.m_checkPrevMaxLevelExp = tempMaxExp;
						timer = 0;
						tempPrevFillAmount = 0;
						tempCurrentFillAmount = (float)tempExp / (float)SingletonMonoBehaviour<AppController>.Instance.MaxExp;
					}
				}

				yield return new WaitForSeconds(0.01f);
			}

			yield return new WaitForSeconds(0.5f);

			// Half a second after the animation, every child of the gauge is destroyed, including
			// the spawned effect.
			if(null != gauage)
				Util.DestroyChildAll(gauage.transform);
		}

		yield return null;
	}

	/// <summary>
	/// Compares the map order that firstCanEnterMapOrderByDesc gives for the old and the new level,
	/// and toasts only when the order rose. It returns early when the level did not rise.
	/// </summary>
	private void showNewOpenMapMessage(long prevLevel, long newLevel) {
		if (prevLevel >= newLevel) {
			return;
		}

		int prevMapOrder = SingletonMonoBehaviour<TableManager>.Instance.firstCanEnterMapOrderByDesc (
			(int)prevLevel
		);

		int newMapOrder = SingletonMonoBehaviour<TableManager>.Instance.firstCanEnterMapOrderByDesc (
			(int)newLevel
		);

		if (prevMapOrder < newMapOrder) {
			string sMessage = SingletonMonoBehaviour<TableManager>.Instance.GetDefaultOrString (
				"world_new_map_open"
			);

			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast (
				sMessage, Global.ToastType.toast_default, 1.0f
			);
		}
	}

	/// <summary>
	/// When OK is pressed, a rewarded ad is shown with levelupAdsRewardCallback. If there is no
	/// network, only a toast appears and the chain stops there. If the ads are exhausted, the
	/// reward is requested directly. Cancel goes straight to ShowReview, and other ad results
	/// continue through the callback.
	/// </summary>
	private void showLevelUpAdsReward() {
		string ok_text = SingletonMonoBehaviour<TableManager> .Instance.GetDefaultOrString("ads_levelup_title");
		string cancel_text = SingletonMonoBehaviour<TableManager> .Instance.GetDefaultOrString("ads_levelup_text");

		UIMessageBoxController.DelegateOk fun_ok = ( () => {

			AdManager.eResult result = SingletonMonoBehaviour<AdManager>.Instance.showPackage(
				AdCom.eAdType.Reward, levelupAdsRewardCallback
			);

			if (result == AdManager.eResult.InternetNotRechable) {
				SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(
					SingletonMonoBehaviour<TableManager>.Instance.GetDefaultOrString("Ads_nonetwork"),
					Global.ToastType.toast_default, 1.0f
				);
			} else if (result == AdManager.eResult.Exhausted) {
				reqAdsLevelUp();
			}
		} );

		UIMessageBoxController.DelegateCancel fun_cancel = ( () => {
			ShowReview ();
		} );

		var obj = SingletonMonoBehaviour<ViewControllerManager> .Instance.ShowMessageBox (
			ok_text, cancel_text,
			this.gameObject, fun_ok, fun_cancel,
			Global.MessageBoxType.message_levelup
		);

		obj.setActiveLevelUpAds (true);
	}

	/// <summary>
	/// A finished ad requests the server reward; any other result skips the reward and continues to
	/// ShowReview.
	/// </summary>
	private void levelupAdsRewardCallback(AdCom.eCallBackResult result, AdCom.eAdCom adCom) {
		if (result == AdCom.eCallBackResult.Done) {
			reqAdsLevelUp ();
		} else {
			ShowReview ();
		}
	}

	/// <summary>
	/// Sends the user index and admit code. The response is passed to requestAllGifts, and
	/// ShowReview follows whatever resultGift reports.
	/// </summary>
	private void reqAdsLevelUp() {
		long UIdx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
		string admitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;

		Zenderex.Network.Packet.AdsLevelUp (
			UIdx, admitCode,
			this.gameObject,
			(IDictionary json) => {

			SingletonMonoBehaviour<ViewControllerManager> .Instance .requestAllGifts (
				json,
				SingletonMonoBehaviour<TableManager> .Instance.GetDefaultOrString("reward_04"),
				(bool resultGift) =>
				{
					ShowReview ();
				}
			);

			}
		);
	}

	/// <summary>
	/// Asks for a review only when the current level is listed in m_reviewLimitLevels and the
	/// "review" preference is not 1. An unlisted level goes to the package offer, while a stored 1
	/// returns with no offer at all. By the time this runs, m_checkPrevLevel already holds the new
	/// level that the message shows.
	/// </summary>
	private void ShowReview() {
		bool isExist = m_reviewLimitLevels.Exists (
			(long x) => {
				return x == SingletonMonoBehaviour<AppController>.Instance.Level;
			}
		);

		if (!isExist) {
			showPackageItem ();
			return;
		}

		int isReview = PlayerPrefs.GetInt("review", 0);

		if(isReview == 1) {
			return;
		}

		string sTitle = SingletonMonoBehaviour<TableManager>.Instance.GetString("review_text_01");
		string sContent = SingletonMonoBehaviour<TableManager>.Instance.GetString("review_text_02", m_checkPrevLevel);

		UIMessageBoxController.DelegateOk OkFunction = () => {

			// The preference is saved before the store opens, so later calls return early.
			PlayerPrefs.SetInt("review", 1);
			PlayerPrefs.Save();

			string url = AppSettings.Instance.CurrentBuild.storeUrl;
			Application.OpenURL(url);
			showPackageItem();
		};

		UIMessageBoxController.DelegateCancel CancelFunction = () => {
			showPackageItem();
		};

		SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(sTitle , sContent , this.gameObject  , OkFunction , CancelFunction, Global.MessageBoxType.message_default );
	}

	/// <summary>
	/// Walks the package table and shows one box for the first package whose minLevel was above
	/// oldLevel and that isActive at the current level. OK loads the lobby and Cancel does nothing.
	/// For example, oldLevel 9, level 10 and minLevel 10 shows the box if isActive(10) holds.
	/// </summary>
	private void showPackageItem()
	{
		Dictionary<long, TBPackage>.Enumerator e = SingletonMonoBehaviour<TableManager>.Instance.getPackageEnumerator ();

		while(e.MoveNext()) {
			long prevLevel = SingletonMonoBehaviour<AppController>.Instance.oldLevel;
			long newLevel = SingletonMonoBehaviour<AppController>.Instance.Level;
			TBPackage pack = e.Current.Value as TBPackage;

			if (prevLevel < pack.minLevel && pack.isActive(newLevel)) {
				string sProductName = SingletonMonoBehaviour<TableManager>.Instance.GetString(pack.nameCode);
				string sTitle = SingletonMonoBehaviour<TableManager>.Instance.GetString("messagebox_information");
				string sContent = SingletonMonoBehaviour<TableManager>.Instance.GetString("package_msg_text", sProductName);

				UIMessageBoxController.DelegateOk OkFunction = () => {
					SingletonMonoBehaviour<AppController>.Instance .LoadLevel ("Lobby");
				};

				UIMessageBoxController.DelegateCancel CancelFunction = () => {
				};

				SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(sTitle, sContent, this.gameObject, OkFunction, CancelFunction, Global.MessageBoxType.message_default);

				break;
			}
		}
	}

	/// <summary>
	/// Removes the top view controller and does nothing when there is none.
	/// </summary>
	public void OnLobbyBackClick()
	{
		ViewController viewController = SingletonMonoBehaviour<ViewControllerManager>.Instance.GetTopViewController();
		if(viewController != null)
		{
			SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(viewController);
		}
	}

    /// <summary>
    /// Each plus button opens its store panel by prefab name.
    /// </summary>
    public void OnHookPlusClick()
    {
        SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIHookStore)" , null , null);
    }

	public void OnGoldPlusClick()
	{
        SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIGoldStore)" , null , null);
    }

	public void OnCashPlusClick()
    {
        SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UICashStore)" , null , null);
    }

    public void OnSettingClick()
    {
        SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIOptionPopup)" , null , null);
    }

    public void OnGamePauseClick()
    {
        // Dispatches by the runtime type name string, so only these two exact class names get the
        // pause call; any other root controller is ignored.
        ViewController viewController = SingletonMonoBehaviour<ViewControllerManager>.Instance.GetBackRootViewController();
		
        if( viewController.GetType().ToString() == "GameRootViewController" )
        {
            GameRootViewController tempVC = ( GameRootViewController )viewController;
            if( tempVC != null )
            {
                tempVC.OnGameRootViewPauseClick();
            }
        }
		else if( viewController.GetType().ToString() == "PvpGameRootViewController" )
		{
			PvpGameRootViewController tempVC = ( PvpGameRootViewController )viewController;
			if( tempVC != null )
			{
				tempVC.OnPvpGameRootViewPauseClick();
			}
		}
    }

    public void Show( bool enable )
    {
        this.m_uiMain.SetActive( enable );
    }

    void OnEnable()
    {
        // While enabled, ScheduleManager calls UpdateCash on hook changes; OnDisable sets the
        // callback to null.
        SingletonMonoBehaviour<ScheduleManager>.Instance.UpdateHookCallBack = this.UpdateCash;
    }

    void OnDisable()
    {
        SingletonMonoBehaviour<ScheduleManager>.Instance.UpdateHookCallBack = null;
    }

    void Update()
    {
    	// The timer text is refreshed every frame only while hooks are below the maximum, the same
    	// condition UpdateCash uses to show the label.
    	if( SingletonMonoBehaviour<AppController>.Instance.Hook < SingletonMonoBehaviour<AppController>.Instance.MaxHook )
    	{
    		this.m_uiHookTime.text = Util.GetFormatTimeMin( (int)SingletonMonoBehaviour<ScheduleManager>.Instance.HookTimer );
    	}
    }
}
