/*
 * Keeps a stack of view controllers for an NGUI interface and drives every change to it. Pushing a
 * view hides the one below and builds the new one's contents; popping or removing a view tears it
 * down, hands its IntentReturn to the new top and rebuilds that top's contents. After each change,
 * CheckPanelDepth restacks panel depths and z positions by list index, and SetUiTopController
 * moves the shared top bar above or below the new top view. Prefabs are loaded from Resources
 * under "UI/" and parented beneath the UICamera of the object tagged Uiroot, or UirootCommon for
 * the indicators. Toasts are queued and shown one at a time by a coroutine, and message boxes are
 * pushed as ordinary views.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Several methods here reach this object through the singleton Instance rather than this, so they
/// assume the scene holds only this one manager.
/// </summary>
public class ViewControllerManager : SingletonMonoBehaviour<ViewControllerManager>
{
	///////////////////////////////////////////////////////////////////////////////////////////////////////
	#region UI공통.
	private const string UIROOT_TAG				= "Uiroot";
	/// <summary>
	/// Tag of the second UI root; the loading and request indicators are parented under it, and
	/// NotRenderCommon turns off its camera.
	/// </summary>
	private const string UIROOT_COMMON_TAG		= "UirootCommon";
	/// <summary>
	/// SetUiTopController searches for this tag to find the top bar, and loads UITOP_MENU when
	/// nothing carries it yet.
	/// </summary>
	private const string UITOPCONTROLLER_TAG	= "UiTopController";

	// 기타.
	private const string SCENE_INDICATOR	= "Panel(SceneIndicator)";
	/// <summary>
	/// Each prefab name is loaded from Resources as "UI/" plus the name.
	/// </summary>
	private const string SERVER_INDICATOR	= "Panel(ServerIndicator)";
	private const string MESSAGEBOX			= "Panel(MessageBox)";
	private const string EVOLUTIONMATERIALMESSAGEBOX	= "Panel(EvolutionMaterialMessageBox)";
	private const string UITOP_MENU			= "Panel(UITop)";
	private const string TOAST				= "Panel(Toast)";
	#endregion


	///////////////////////////////////////////////////////////////////////////////////////////////////////
	#region UI공통 인스턴싱.

	// 제거 후 아래 뷰의 컨텐츠 재생성 막기.
	private bool m_isCheckDontCreateContents = false;
	/// <summary>
	/// Only RemoveViewController reads this. When it is set, the view left on top keeps its current
	/// contents, and that same call clears the flag again.
	/// </summary>
	public bool IsCheckDontCreateContents {
		get { return this.m_isCheckDontCreateContents; }
		set { this.m_isCheckDontCreateContents = value; }
	}

	// 핸드폰의 안드로이드 Back 버튼 막기.
	private bool m_isCheckDontAndroidBackButton = false;
	/// <summary>
	/// This class only stores this value and never reads it.
	/// </summary>
	public bool IsCheckDontAndroidBackButton {
		get { return this.m_isCheckDontAndroidBackButton; }
		set { this.m_isCheckDontAndroidBackButton = value; }
	}
	#endregion



	///////////////////////////////////////////////////////////////////////////////////////////////////////
	#region UI공통.
	private UIIndicatorController m_LoadingIndicator;
	/// <summary>
	/// The scene indicator made by ShowLoadingIndicator; it is null whenever none exists.
	/// </summary>
	public	UIIndicatorController LoadingIndicator
	{
		get { return m_LoadingIndicator; }
	}
	/// <summary>
	/// The server indicator made by ShowRequestIndicator; it is null whenever none exists.
	/// </summary>
	private UIIndicatorController m_RequestIndicator;
	public	UIIndicatorController RequestIndicator
	{
		get { return m_RequestIndicator; }
	}

	/// <summary>
	/// Holds a controller only while coShowToast has a toast on screen, and is null between toasts.
	/// </summary>
	private UIToastController m_toastController;
	public UIToastController ToastController
	{
		get { return m_toastController; }
	}
	#endregion

	// application pause is not shown messagebox.
	public	bool						isDontShowApplicationPauseMessageBox{ set; get; }

	/// <summary>
	/// Called with the new top view after PushViewController, PopViewController and
	/// RemoveViewController, once its contents are built. PushBackViewController does not call it.
	/// </summary>
	public System.Action<ViewController> onChangedTopControllerCallBack;
	

	///////////////////////////////////////////////////////////////////////////////////////////////////////
	#region 뷰컨트롤러들.
	// ViewController의 리스트이다. Push와 Pop으로만 수정한다.
	[SerializeField]
	private List<ViewController>		m_activeList = new List<ViewController>();
	#endregion



	#region 상단메뉴.
	/// <summary>
	/// Found lazily by tag in SetUiTopController. ShowLoadingIndicator clears it so that the next
	/// lookup finds the bar again.
	/// </summary>
	[SerializeField]
	private UITopController	m_uiTopController;
	#endregion



	#region Push
	/// <summary>
	/// ViewController의 Content를 생성하는 Push.
	/// </summary>
	public ViewController PushViewController(ViewController viewController)
	{
		// Drops entries whose objects were destroyed, since Unity's == reports them as null,
		// before the list is indexed below.
		CheckNullController();

		if (viewController != null)
		{
			if (m_activeList.Count > 0)
			{
				ViewController lastController = m_activeList[m_activeList.Count - 1];
				// The covered view loses its contents; PopViewController and RemoveViewController
				// rebuild them when it is on top again.
				lastController.HideContents();
			}

			// Runs before the add, so the incoming view is not yet in the list and its own entry
			// cannot be removed here.
			CheckEqualViewController(viewController);

			// 컨트롤러 리스트에 추가.
			m_activeList.Add(viewController);

			// Depths and the top bar depend on the new list order, so both run after the add and
			// before CreateContents.
			CheckPanelDepth();
			SetUiTopController(viewController);

			// 컨트롤러 컨텐츠를 생성한다.
			viewController.CreateContents();
			
			if (onChangedTopControllerCallBack != null)
			{
				onChangedTopControllerCallBack(viewController);
			}
		}
		
		return viewController;
	}
	
	// intent popup에서 back row 로 push
	public ViewController PushBackViewController(ViewController viewController)
	{
		CheckNullController();

		// 기존 active list를 저장
		List<ViewController> activeList = new List<ViewController>();

		// Copies the current stack so the new view can be placed at index 0, beneath everything
		// already there.
		activeList.AddRange(m_activeList);

		// active list clear
		m_activeList.Clear();

		// 맨 아래에 넣고 기존 리스트를 다시 쌓는다.
		m_activeList.Add(viewController);
		m_activeList.AddRange(activeList);

		CheckPanelDepth();
		// The top view is normally unchanged, but the top bar is placed against it again after the
		// depths are restacked.
		SetUiTopController(m_activeList[m_activeList.Count - 1]);

		viewController.CreateContents();

		// With anything above it, the new view is not on top, so its freshly built contents are
		// hidden at once; alone, it stays visible. No top-changed callback is raised here.
		if (2 <= m_activeList.Count)
		{
			viewController.HideContents();
		}

		return viewController;
	}
	#endregion


	#region Pop
	/// <summary>
	/// ViewController의 Content를 삭제 하느 Pop.
	/// </summary>
	public void PopViewController()
	{
		// The bottom view is never popped: with one view or none, this returns at once.
		if (m_activeList.Count <= 1)
			return;
		CheckNullController();

		ViewController viewController = m_activeList[m_activeList.Count - 1];
		if (viewController != null)
		{
			// 컨트롤러 컨텐츠를 삭제한다.
			viewController.DestroyContents();
			
			// The result callback sees IntentReturn after the view's contents are destroyed but
			// while the view is still in the list.
			if (viewController.onIntentResultCallBack != null)
			{
				viewController.onIntentResultCallBack(viewController.IntentReturn);
			}
						
			// 컨트롤러 리스트에서 제거.
			m_activeList.Remove(viewController);
			
			if (m_activeList.Count > 0)
			{
				ViewController lastController = m_activeList[m_activeList.Count - 1];
				
				// A null IntentReturn leaves the view below with its own previous value, and a
				// non-null one replaces it. For example, a popup that returns a dictionary hands
				// it down, so the revealed view can read it in CreateContents.
				if (viewController.IntentReturn != null)
				{
					lastController.IntentReturn = viewController.IntentReturn;
				}
				
				CheckPanelDepth();
				SetUiTopController(lastController);

				// 컨트롤러 컨텐츠를 생성한다.
				lastController.CreateContents();

				if (onChangedTopControllerCallBack != null)
				{
					onChangedTopControllerCallBack(lastController);
				}
			}
			
			// The GameObject is destroyed last, after every callback has used the controller.
			DestroyImmediate(viewController);
		}
	}
	#endregion



	#region Remove
	/// <summary>
	/// Removes a view from any position, not only the top. Whichever view is on top afterwards
	/// receives the removed view's IntentReturn and has its contents rebuilt, unless
	/// IsCheckDontCreateContents is set. Returns false when the view was not in the list, but its
	/// contents and GameObject are destroyed either way.
	/// </summary>
	public bool RemoveViewController(ViewController viewController)
	{
		CDebug.logFormat("Missing Test, RemoveViewController {0}", viewController.name);

		CheckNullController();

		// 컨트롤러 컨텐츠를 삭제한다.
		viewController.DestroyContents();
		
		if (viewController.onIntentResultCallBack != null)
		{
			viewController.onIntentResultCallBack(viewController.IntentReturn);
		}
						
		// 컨트롤러 리스트에서 제거.
		bool isRemove = m_activeList.Remove(viewController);
		
		if (m_activeList.Count > 0)
		{
			ViewController lastController = m_activeList[m_activeList.Count - 1];
			
			if (viewController.IntentReturn != null)
			{
				lastController.IntentReturn = viewController.IntentReturn;
			}
			
			CheckPanelDepth();
			SetUiTopController(lastController);

			// 컨트롤러 컨텐츠를 생성한다.
			if (!IsCheckDontCreateContents)
			{
				lastController.CreateContents();
			}
			else
			{
				// Clears the one-shot flag so that later removals rebuild normally.
				IsCheckDontCreateContents = false;
			}

			if (onChangedTopControllerCallBack != null)
			{
				onChangedTopControllerCallBack(lastController);
			}
		}
		
		// The removed view's GameObject goes last, after the new top has been set up.
		DestroyImmediate(viewController);

		return isRemove;
	}
	#endregion



	#region CheckNull.
	/// <summary>
	/// List에 담아져있는 ViewController에 Null값 이 들어갈 경우 체크.
	/// </summary>
	private void CheckNullController()
	{
		// Walks backward so that removing an entry does not shift entries still to be checked.
		for (var i=m_activeList.Count-1; i>=0; i--)
		{
			if (m_activeList[i] == null)
			{
				m_activeList.Remove(m_activeList[i]);
			}
		}
	}
	#endregion


	#region CheckPanelDepth.
	private void CheckPanelDepth()
	{
		// Each list index j maps to a z position and a depth band. For example, j = 0 puts the
		// root panel at z 2000 with depths from 10, and j = 2 gives z 1000 with depths from 20.
		for (int j = 0; j < m_activeList.Count; j++)
		{
			UIPanel uiPanel = m_activeList[j].RootView.GetComponent<UIPanel>();
			if (uiPanel != null)
			{
				// Passing true includes inactive children, so hidden panels get depths too.
				UIPanel[] childPanels = m_activeList[j].RootView.GetComponentsInChildren<UIPanel>(true);
				
				List<UIPanel> panels = new List<UIPanel>();
				
				if (uiPanel != null)
				{
					// z위치
					Vector3 pos = uiPanel.transform.localPosition;
					int zDepth = -500;
					float allZDepth = j * zDepth;
					// Each step up the stack lowers the root's local z by 500.
					pos.z = 2000 + allZDepth;
					uiPanel.transform.localPosition = pos;
					
					panels.Add(uiPanel);
				}
				
				panels.AddRange(childPanels);
				
				if (panels != null && panels.Count > 0)
				{
					for (int i = 0; i < panels.Count; i++)
					{
						// depth
						panels[i].depth = (j + 2) * 5 + i;
					}
				}
			}
		}
		
		// An empty list has no top view to activate.
		if (m_activeList.Count <= 0)
		{
			return;
		}
		
		ViewController topViewController = m_activeList[m_activeList.Count - 1];
		if (topViewController != null)
		{
			if (topViewController.RootView != null)
			{
				// The top view's root is always made active, even when nothing lies below it.
				topViewController.RootView.SetActive(true);
			}
			
			if (m_activeList.Count <= 1)
			{
				return;
			}
			
			// An Override view covers everything beneath it, so all lower roots are deactivated;
			// any other render type reactivates all lower roots.
			if (topViewController.RenderTypeInfo == ViewController.RenderType.Override)
			{
				for (int i = 0; i < m_activeList.Count - 1; i++)
				{
					ViewController otherController = m_activeList[i];
		
					if (otherController != null && otherController.RootView != null)
					{
						otherController.RootView.SetActive(false);
					}
				}
			}
			else
			{
				for (int i = 0; i < m_activeList.Count - 1; i++)
				{
					ViewController otherController = m_activeList[i];
					
					if (otherController != null && otherController.RootView != null)
					{
						otherController.RootView.SetActive(true);
					}
				}
			}
		}
	}
	#endregion

	#region Same 프리팹 체크
	private const string	MYBAG_VIEWCONTROLLER			= "UIMyBagController";
	private const string	MYBAG_ENCHANT_VIEWCONTROLLER	= "UIMyBagEnchantController";
	private const string	MYBAG_EVOLUTION_VIEWCONTROLLER	= "UIMyBagEvolutionController";
	private const string	MYBAG_DETAIL_VIEWCONTROLLER		= "UIMyBagDetailController";

	private void CheckEqualViewController(ViewController viewController)
	{
		if (viewController != null)
		{
			for (int i = 0; i < m_activeList.Count; i++)
			{
				// Types are compared by their full name string, so views match only when they are
				// the same class.
				string topViewControllerType = m_activeList[i].GetType().ToString();
				string targetViewControllerType = viewController.GetType().ToString();
				if (topViewControllerType == targetViewControllerType)
				{
					// Once any view in the stack has the incoming view's type, every controller of
					// the four bag types is removed, scanning from the top down. Views of other
					// types stay, including a duplicate that is not a bag type.
					for (int j = m_activeList.Count - 1; j >= 0; j--)
					{
						// 뒤에서부터 
						string removeViewControllerType = m_activeList[j].GetType().ToString();
						if (removeViewControllerType == MYBAG_VIEWCONTROLLER)
						{
							// Set before each removal so the view left on top is not rebuilt;
							// RemoveViewController clears the flag again.
							SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;
							SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(m_activeList[j]);
						}
						else if (removeViewControllerType == MYBAG_ENCHANT_VIEWCONTROLLER)
						{
							SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;
							SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(m_activeList[j]);
						}
						else if (removeViewControllerType == MYBAG_EVOLUTION_VIEWCONTROLLER)
						{
							SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;
							SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(m_activeList[j]);
						}
						else if (removeViewControllerType == MYBAG_DETAIL_VIEWCONTROLLER)
						{
							SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;
							SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(m_activeList[j]);
						}
					}
				}
			}
		}
	}
	#endregion


	#region LoadPrefab.
	/// <summary>
	/// Instantiates and parents a prefab the same way CreateViewController does, but pushes nothing
	/// onto the stack.
	/// </summary>
	public GameObject LoadPrefab(string prefabName)
	{
		var instance = Instantiate(Resources.Load("UI/" + prefabName), 
			Vector3.zero, Quaternion.identity) as GameObject;
		
		// 프리팹 생성.
		Transform parent = GameObject.FindGameObjectWithTag(UIROOT_TAG).GetComponentInChildren<UICamera>().transform;
		instance.transform.parent = parent;
		// Setting transform.parent keeps the world transform, so the local scale is reset to one
		// after reparenting.
		instance.transform.localScale = Vector3.one;
		
		return instance;
	}
	#endregion


	#region CreateViewController
	/// <summary>
	/// 프리팹 이름으로 뷰컨트롤러를 생성한다.
	/// </summary>
	public ViewController CreateViewController(string prefabName, Dictionary<string, object> intent = null, ViewController.OnIntentCallBack intentCallBack = null)
	{
		// 프리팹 생성.
		var instance = Instantiate(Resources.Load("UI/" + prefabName), 
			Vector3.zero, Quaternion.identity) as GameObject;
		
		Transform parent = GameObject.FindGameObjectWithTag(UIROOT_TAG).GetComponentInChildren<UICamera>().transform;
		instance.transform.parent = parent;
		instance.transform.localScale = Vector3.one;
		
		ViewController viewController = instance.GetComponent<ViewController>();
		
		// The intent and callback are attached before the push, because PushViewController calls
		// CreateContents, which can then read them.
		if (intent != null)
		{
			viewController.Intent = intent;
		}

		if (intentCallBack != null)
		{
			viewController.onIntentResultCallBack = intentCallBack;
		}
		
		// Only a found ViewController is pushed; the instantiated object stays in the scene either
		// way.
		if (viewController != null)
		{
			PushViewController(viewController);
		}

		return viewController;
	}
	#endregion


	#region DestroyImmediate.
	/// <summary>
	/// 뷰컨트롤러를 DestroyImmdiate로 삭제한다.
	/// </summary>
	private void DestroyImmediate(ViewController viewController)
	{
		if (viewController != null)
		{
			// Destroys the controller's whole GameObject immediately, not just the component.
			NGUITools.DestroyImmediate(viewController.gameObject);
		}
	}
	#endregion


	#region ToastController.

	/// <summary>
	/// Toast queue. The entry at index 0 is the one waiting or on screen, and it stays in the list
	/// until coShowToast has destroyed its toast.
	/// </summary>
	private List<UIToastData>	m_toastDatas = new List<UIToastData>();
	
	public void ShowToast(string message, Global.ToastType toastType = Global.ToastType.toast_default, 
	                      								float DestroyTime = 1.0f, float positionY = 0.0f, Texture2D texture = null, bool activeBlockBack = true, float startDelay = 0.1f, bool isAdd = true, string message2 = "")
	{
		if (isAdd)
		{
			// With isAdd, every queued toast except index 0 is discarded before the new one is
			// added. For example, the queue [A, B, C] becomes [A] and then [A, D]; the loop stops
			// at i = 1, so A, which may already be showing, is kept.
			if (1 < m_toastDatas.Count)
			{
				// 기존 1개 이상의 토스트는 지운다.
				for (int i=m_toastDatas.Count-1; 0<i; --i)
				{
					m_toastDatas.RemoveAt(i);
				}
			}
		}
		else
		{
			// Without isAdd, the toast is dropped whenever any toast is queued or showing.
			if (0 < m_toastDatas.Count)
			{
				// 추가하지 않고 여기서 리턴시킨다.
				return;
			}
		}

		// 토스트 데이터 추가.
		UIToastData data = new UIToastData(message, toastType, DestroyTime, positionY, texture, activeBlockBack, startDelay);
		data.message2 = message2;

		m_toastDatas.Add(data);

		// A count of one means the queue was empty, so no coroutine is running. Any other count
		// means the running coroutine will reach the new entry.
		if (m_toastDatas.Count == 1)
		{
			StartCoroutine(coShowToast());
		}
	}

	private IEnumerator coShowToast()
	{
		while (0 < m_toastDatas.Count)
		{
			UIToastData toastData = m_toastDatas[0];

			if (0.0f < toastData.startDelay)
			{
				yield return new WaitForSeconds(toastData.startDelay);
			}

			GameObject instance = Instantiate(Resources.Load("UI/" + TOAST), 
			                                  Vector3.zero, Quaternion.identity) as GameObject;
			Transform parent = GameObject.FindGameObjectWithTag(UIROOT_TAG).GetComponentInChildren<UICamera>().transform;
			instance.transform.parent = parent;
			instance.transform.localScale = Vector3.one;
			
			UIToastController toastController = instance.GetComponent<UIToastController>();
			// 토스트 컨트롤러 Set.
			toastController.Set(toastData.message, toastData.toastType, toastData.positionY, toastData.texture, toastData.message2, toastData.activeBlockBack);

			m_toastController = toastController;
			// The toast stays up for DestroyTime seconds, then is destroyed.
			yield return new WaitForSeconds(toastData.DestroyTime);
			toastController.destroy();
			m_toastController = null;

			// The entry is removed one frame after its toast is destroyed. The count stays above
			// zero until then, so ShowToast starts no second coroutine in the meantime.
			yield return null;
			m_toastDatas.RemoveAt(0);
		}
		
		yield break;
	}
	#endregion
	
	#region MessageBox.
	/// <summary>
	/// Builds a message box from the resName prefab, Panel(MessageBox) by default, and pushes its
	/// controller as a normal view before filling it in. The box therefore takes the top depth
	/// band, and the push callbacks run before SetMessageBox.
	/// </summary>
	public	UIMessageBoxController	ShowMessageBox(string title, 
	                                                string text, 
	                                                GameObject callbackGameObject,
		                                            UIMessageBoxController.DelegateOk delegateOk, 
													UIMessageBoxController.DelegateCancel delegateCancel = null,
	                                                Global.MessageBoxType messageBoxType = Global.MessageBoxType.message_default,	                                                
	                                                long value1 = 0,
	                                                long value2 = 0,
										            string resName = MESSAGEBOX)
	{
        if (null != callbackGameObject)
            CDebug.logFormat("Missing Test, ShowMessageBox {0}",callbackGameObject.name);
        else
            CDebug.logFormat("Missing Test, ShowMessageBox {0}", "null");

		// 프리팹 생성.
		var instance = Instantiate(Resources.Load("UI/" + resName), 
			                       Vector3.zero, Quaternion.identity) as GameObject;
		
		Transform parent = GameObject.FindGameObjectWithTag(UIROOT_TAG).GetComponentInChildren<UICamera>().transform;
		instance.transform.parent = parent;
		instance.transform.localScale = Vector3.one;

		// The controller is searched for in children, so it may sit below the prefab root. When
		// none is found, nothing is pushed and null is returned.
		UIMessageBoxController controller = instance.GetComponentInChildren<UIMessageBoxController>();
		if (controller != null)
		{
			PushViewController(controller);
			controller.SetMessageBox(title, text, callbackGameObject, delegateOk, delegateCancel, messageBoxType, value1, value2);
		}

		return controller;
	}
	#endregion






	///////////////////////////////////////////////////////////////////////////////////////////////////////
	#region UI상단 가져온 뒤 세팅.
	private	const string	LOBBY_ROOTVIEWCONTROLLER		= "LobbyRootViewController";
	private const string	GAME_ROOTVIEWCONTROLLER			= "GameRootViewController";
	private const string	PVP_GAME_ROOTVIEWCONTROLLER		= "PvpGameRootViewController";
	private	const string	UIMESSAGEBOX_VIEWCONTROLLER		= "UIMessageBoxController";
	
	public UITopController SetUiTopController(ViewController viewController)
	{
		if (m_uiTopController == null)
		{
			GameObject uiTop = GameObject.FindGameObjectWithTag(UITOPCONTROLLER_TAG);
			if (uiTop == null)
			{
				// A message box never brings up the top bar: if no bar exists yet, this returns
				// null and creates nothing.
				string viewControllerType = viewController.GetType().ToString();
                
                if (viewControllerType.Equals(UIMESSAGEBOX_VIEWCONTROLLER))
                {
                    return null;
                }

				// LoadPrefab parents the new bar, and the tag lookup below then finds it.
				GameObject uiTopMenu = LoadPrefab(UITOP_MENU);
			}

			UITopController uiTopController = GameObject.FindGameObjectWithTag(UITOPCONTROLLER_TAG).GetComponent<UITopController>();
			m_uiTopController = uiTopController;
		}

        UIPanel uitopPanel = m_uiTopController.GetComponent<UIPanel>();
		UIPanel viewPanel = viewController.RootView.GetComponent<UIPanel>();
		
		// An Override view puts the bar one depth above its root panel and picks a button set by
		// type name; a Transparent view puts it one below. For example, a root panel at depth 15
		// puts the bar at 16 or 14. Any other render type leaves the bar's depth unchanged.
		if (viewController.RenderTypeInfo == ViewController.RenderType.Override)
		{
			uitopPanel.depth = viewPanel.depth + 1;
			
			string viewControllerType = viewController.GetType().ToString();
			if (viewControllerType.Equals(LOBBY_ROOTVIEWCONTROLLER))
			{
				m_uiTopController.SetSettingTopButton();
			}
			else if (viewControllerType.Equals(GAME_ROOTVIEWCONTROLLER))
			{
				m_uiTopController.SetGamePauseTopButton();
			}
			else if (viewControllerType.Equals(PVP_GAME_ROOTVIEWCONTROLLER))
			{
				m_uiTopController.SetGamePauseTopButton();
			}
			else
			{
				// Any Override view not listed above gets the lobby back button.
				m_uiTopController.SetLobbyBackTopButton();
			}
		}
		else if(viewController.RenderTypeInfo == ViewController.RenderType.Transparent)
		{
			uitopPanel.depth = viewPanel.depth - 1;
		}
		
		return m_uiTopController;
	}
	
	/// <summary>
	/// This and the next two methods forward to the top bar, and do nothing until
	/// SetUiTopController has found one.
	/// </summary>
	public void UpdateCash()
	{
		if (m_uiTopController != null)
		{
			m_uiTopController.UpdateCash();
		}
	}

	public void UpdateLevelGauage(UILabel level = null, UISprite gauage = null, UILabel gauagePercent = null, 
	                              UILabel vipLevel = null, UISprite vipGauage = null, UILabel vipGauagePercent = null, bool isImediately = false)
	{
		if (m_uiTopController != null)
		{
			m_uiTopController.UpdateLevelGauage(level, gauage, gauagePercent, 
			                                    vipLevel, vipGauage, vipGauagePercent, isImediately); 
		}
	}

	public void ShowTopController(bool enable)
	{
		if (m_uiTopController != null)
		{
			m_uiTopController.Show(enable);
		}
	}
	#endregion
	
	
	
	#region 컨트롤러 스택.


	#region 현재 최상단 ViewController 가져오기.
	/// <summary>
	/// 현재 최상단 ViewController 가져오기.
	/// </summary>
	public ViewController GetTopViewController()
	{
		// 카운트 체크.
		if (m_activeList == null || m_activeList.Count < 1)
		{
			return null;
		}
		
		// 마지막 리스트 (즉 최상단) 반환.
		return m_activeList[m_activeList.Count-1].GetComponent<ViewController>();
	}
	#endregion
	
	#region 현재 최하단 ViewController 가져오기.
	/// <summary>
	/// 현재 최하의 ViewController를 가져온다.
	/// </summary>
	/// <returns>The back root view controller.</returns>
	public ViewController GetBackRootViewController()
	{
		// 카운트 체크.
		if (m_activeList == null || m_activeList.Count < 1)
		{
			return null;
		}
		
		// 첫번째 리스트 (즉 최하단) 반환.
		return m_activeList[0].GetComponent<ViewController>();
	}
	#endregion


	#region 최상단 ViewController가 사용하는 RootView와 같은것인지 체크
	/// <summary>
	/// 최상단 ViewController가 사용하는 RootView와 같은것인지 체크.
	/// </summary>
	public bool CheckTopViewController(GameObject rootView)
	{
		// The top view is compared with the ViewController on rootView itself. When rootView has
		// none and the stack is empty, both sides are null and this returns true.
		ViewController viewController = rootView.GetComponent<ViewController>();
		if (SingletonMonoBehaviour<ViewControllerManager>.Instance.GetTopViewController() != viewController)
		{
			return false;
		}
		
		return true;
	}
	#endregion

	public LobbyRootViewController GetLobbyViewController()
	{
		// 카운트 체크.
		if (m_activeList == null || m_activeList.Count < 1)
		{
			return null;
		}

		// 이름으로 로비 뷰컨트롤러 찾기.
		ViewController viewController = null;
		for (int i = 0; i < m_activeList.Count; ++i)
		{
			// Matches on the GameObject name, not the type, and takes the first match from the
			// bottom. The cast yields null if that object is not a LobbyRootViewController.
			if(m_activeList[i].name == LOBBY_ROOTVIEWCONTROLLER)
			{
				viewController = m_activeList[i];
				break;
			}
		}
		
		return viewController as LobbyRootViewController;
	}
	#endregion



	///////////////////////////////////////////////////////////////////////////////////////////////////////
	#region 로비 상단 버튼 상태(씬 인디게이터).
	public void ShowLoadingIndicator() 
	{
		// Only one loading indicator exists at a time; calling again while one is up does nothing.
		if (m_LoadingIndicator == null)
		{
            // Clearing the cached top bar makes the next SetUiTopController look it up by tag
            // again.
            m_uiTopController = null;

			string prefabName = SCENE_INDICATOR;
			GameObject instance = Instantiate(Resources.Load("UI/" + prefabName), 
			                                  Vector3.zero, Quaternion.identity) as GameObject;
			Transform parent = GameObject.FindGameObjectWithTag(UIROOT_COMMON_TAG).GetComponentInChildren<UICamera>().transform;
			instance.transform.parent = parent;
			instance.transform.localPosition = Vector3.zero;
			instance.transform.localScale = Vector3.one;			

			UIIndicatorController indicatorController = instance.GetComponent<UIIndicatorController>();
			indicatorController.m_isShowIndicator = true;
			// The loading indicator always shows, together with its background.
			indicatorController.m_isIndicatorBackBG = true;

			m_LoadingIndicator = indicatorController;
		}
	}

	public void NotRenderCommon()
	{
		// 기존 카메라는 출력 안하게 false.
		GameObject uirootCommon = GameObject.FindGameObjectWithTag(UIROOT_COMMON_TAG);
		if (uirootCommon != null)
		{
			// Disables the first Camera found under UirootCommon, which hides everything it draws,
			// the indicators included.
			Camera uiCam = uirootCommon.GetComponentInChildren<Camera>();
			if (uiCam != null)
			{
				uiCam.enabled = false;
			}
		}
	}

	public void StopLoadingIndicator() 
	{
		if (m_LoadingIndicator != null)
		{
			DestroyImmediate(m_LoadingIndicator);
			m_LoadingIndicator = null;
		}
	}
	#endregion



	#region 콘텐츠 인디게이터.
	public void ShowRequestIndicator(bool isShowIndicator) 
	{
		// isShowIndicator only matters when a new indicator is created; while one exists, the call
		// does nothing.
		if (m_RequestIndicator == null)
		{
			string prefabName = SERVER_INDICATOR;
			GameObject instance = Instantiate(Resources.Load("UI/" + prefabName), 
			                                  Vector3.zero, Quaternion.identity) as GameObject;
			Transform parent = GameObject.FindGameObjectWithTag(UIROOT_COMMON_TAG).GetComponentInChildren<UICamera>().transform;
			instance.transform.parent = parent;
			instance.transform.localPosition = Vector3.zero;
			instance.transform.localScale = Vector3.one;
			
			UIIndicatorController indicatorController = instance.GetComponent<UIIndicatorController>();
			indicatorController.m_isShowIndicator = isShowIndicator;
			indicatorController.m_isIndicatorBackBG = false;
			
			m_RequestIndicator = indicatorController;
		}
	}

	public void StopRequestIndicator()
	{
		if (m_RequestIndicator != null)
		{
			DestroyImmediate(m_RequestIndicator);
			m_RequestIndicator = null;
		}
	}
	#endregion



	#region 모든 획득물 수령.
	public void requestAllGifts(IDictionary json, string toastMessage, System.Action<bool> resultCallBack = null)
	{
		if (!json.Contains("isGift"))
		{
			return;
		}

		// The value must be a boxed long, since unboxing any other numeric type throws
		// InvalidCastException. A missing key or a zero means there is nothing to claim.
		long isGift = (long)json["isGift"];
		if (isGift == 0)
		{
			return;
		}

		m_virtualGiftRequester.request(toastMessage, resultCallBack);
	}
	/// <summary>
	/// One requester instance is shared by every call.
	/// </summary>
	VirtualGiftRequester m_virtualGiftRequester = new VirtualGiftRequester();
	#endregion
	
	#region 낚싯대 강화.
	public void openRodUpgrade(ViewController.OnIntentCallBack intentCallBack = null)
	{
		// Does nothing when no rod is equipped.
		EquipTool equipTool = SingletonMonoBehaviour<AppController>.Instance.GetEquipTool(Global.ItemType.rod.ToString());
		if (equipTool == null)
			return;
		
		long itemIdx = equipTool.ItemIdx;
		TBRodEnchant enchantTable = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(itemIdx);
		
		Dictionary<string, object> intent = new Dictionary<string, object>();
		UIMyBagDetailData detailData = new UIMyBagDetailData();
		detailData.m_userItemIdx = equipTool.Idx;
		detailData.m_idx = equipTool.ItemIdx;
		detailData.m_level = enchantTable.Level;
		detailData.m_count = 0;
		detailData.m_type = equipTool.ItemType;
		// The enchant screen receives the equipped rod as detail data under the "detail_data" key,
		// with count 0, equipped "y" and the level from the rod enchant table.
		detailData.m_equipped = "y";
		
		intent.Add("detail_data", detailData);
		// Goes through CreateViewController, so the intent is set before the enchant view is
		// pushed and can be read in CreateContents.
		SingletonMonoBehaviour<ViewControllerManager>.Instance
			.CreateViewController("Panel(MyBagEnchant)", intent, intentCallBack);
	}
	#endregion
	
	#region 릴 강화.
	/// <summary>
	/// Works the same way as openRodUpgrade, but uses the equipped reel and the reel enchant table.
	/// </summary>
	public void openReelUpgrade(ViewController.OnIntentCallBack intentCallBack = null)
	{
		EquipTool equipTool = SingletonMonoBehaviour<AppController>.Instance.GetEquipTool(Global.ItemType.reel.ToString());
		if (equipTool == null)
			return;
		
		long itemIdx = equipTool.ItemIdx;
		TBReelEnchant enchantTable = SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant(itemIdx);
		
		Dictionary<string, object> intent = new Dictionary<string, object>();
		UIMyBagDetailData detailData = new UIMyBagDetailData();
		detailData.m_userItemIdx = equipTool.Idx;
		detailData.m_idx = equipTool.ItemIdx;
		detailData.m_level = enchantTable.Level;
		detailData.m_count = 0;
		detailData.m_type = equipTool.ItemType;
		detailData.m_equipped = "y";
		
		intent.Add("detail_data", detailData);
		
		SingletonMonoBehaviour<ViewControllerManager>.Instance
			.CreateViewController("Panel(MyBagEnchant)", intent, intentCallBack);
	}
	#endregion
}
