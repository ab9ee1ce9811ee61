/*
 * Saves and loads game data through a platform cloud object, logging in through the social manager
 * first when needed. Each entry point stores the given block object, shown while a login or cloud
 * call is pending and hidden in its callback. For that reason onClickSaveData or onClickLoadData
 * must run before any other method uses m_block. Saving asks for confirmation. Loading first reads
 * the saved timestamp and asks for confirmation showing that time. A successful load ends in the
 * app-quit prompt.
 */
using UnityEngine;
using System;
using static Global;

public class UIOptionPopupCloud 
{
	private GameObject m_block = null;
	private PlatformCloud m_cloud = new GoogleCloud();

	public void onClickSaveData(GameObject block)
	{
		m_block = block;
		if(SingletonMonoBehaviour<SocialDefaultManager>.Instance.IsLogin)
		{
			saveMessageBox();
		}
		else
		{
			m_block.SetActive(true);
			SingletonMonoBehaviour<AdManager>.Instance.isSystemPause = true;
			// The login callback hides the block. On success it refreshes the lobby user and
			// continues to the confirmation box; a failed login simply stops there.
			SingletonMonoBehaviour<SocialDefaultManager>.Instance.Login(this.callbackSocialLoginFromSaveData);
		}
	}

	private void callbackSocialLoginFromSaveData(LanviZa.ISocialDefaultResult defaultResult)
	{
		m_block.SetActive(false);
		if(defaultResult.Success)
		{
			updateLobbySocialUser();
			saveMessageBox();
		}
	}

	void saveMessageBox()
	{
		UIMessageBoxController.DelegateOk callOk = delegate()
		{
			saveCloudData();
		};
		
		UIMessageBoxController.DelegateCancel callCancel = delegate() {  };
		string title = SingletonMonoBehaviour<TableManager>.Instance.GetString("data_save");
		string contents = SingletonMonoBehaviour<TableManager>.Instance.GetString("data_save_popup");
		
		SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, contents, null, callOk, callCancel);
	}

	void saveCloudData()
	{
		m_block.SetActive(true);
		// Any result not listed below falls back to "data_save_fail", and the result box has only
		// an OK button.
		m_cloud.save(delegate(PlatformCloud.eResult result) 
		{
			m_block.SetActive(false);
			string str = string.Empty;
			if(result == PlatformCloud.eResult.SUCCESS)
				str = "data_save_success";
			else if(result == PlatformCloud.eResult.INTERNET_REACHABLE)
				str = "need_connect_internet";
			else if(result == PlatformCloud.eResult.NOT_LOGIN)
				str = "need_google_play_login";
			else str = "data_save_fail";

			UIMessageBoxController.DelegateOk callOk = delegate { };
			string title = SingletonMonoBehaviour<TableManager>.Instance.GetString("data_save");
			string contents = SingletonMonoBehaviour<TableManager>.Instance.GetString(str);
			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, contents, null, callOk); 
		});
	}

	public void onClickLoadData(GameObject block)
	{
		m_block = block;
		if(SingletonMonoBehaviour<SocialDefaultManager>.Instance.IsLogin)
		{
			loadCloudData();
		}
		else
		{
			m_block.SetActive(true);
			SingletonMonoBehaviour<AdManager>.Instance.isSystemPause = true;
			SingletonMonoBehaviour<SocialDefaultManager>.Instance.Login(this.callbackSocialLoginFromLoadData);
		}
	}

	private void callbackSocialLoginFromLoadData(LanviZa.ISocialDefaultResult defaultResult)
	{
		m_block.SetActive(false);
		if(defaultResult.Success)
		{
			updateLobbySocialUser();
			loadCloudData();
		}
	}

	void loadCloudData()
	{
		m_block.SetActive(true);
		// The block covers the screen while the timestamp is fetched and is hidden before either
		// message box appears.
		m_cloud.getSavedDataTime(delegate(long savedDataTick) 
		{
			m_block.SetActive(false);
			// A tick count of 0 is treated as no saved data.
			if(savedDataTick == 0)
			{
				UIMessageBoxController.DelegateOk callOk = delegate
				{ };
				string title = SingletonMonoBehaviour<TableManager>.Instance.GetString("data_load");
				string contents = SingletonMonoBehaviour<TableManager>.Instance.GetString("no_save_data");
				SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, contents, null, callOk);
			}
			else
			{
				UIMessageBoxController.DelegateOk callOk = delegate
				{
					okLoadCloudData();
				};
				UIMessageBoxController.DelegateCancel callCancel = delegate() {  };
				
				// savedDataTick is read as DateTime ticks, in 100-nanosecond units from the start
				// of DateTime's range. The month name in the format follows the current culture.
				var dateTime = new DateTime(savedDataTick);
				string savedTimeDesc = dateTime.ToString("MMM dd, yyyy(H:mm:ss)");
				
				string title = SingletonMonoBehaviour<TableManager>.Instance.GetString("data_caution");
				string contents = SingletonMonoBehaviour<TableManager>.Instance.GetString("data_load_question", savedTimeDesc);
				SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, contents, null, callOk, callCancel);								
			}
		});
	}

	void okLoadCloudData()
	{
		// Set before the load starts; the link popup's DestroyContents is where this code clears
		// it again.
		SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;
		m_block.SetActive(true);
		m_cloud.load(delegate(PlatformCloud.eResult result) 
		{
			m_block.SetActive(false);
			
			string str = string.Empty;
			if(result == PlatformCloud.eResult.SUCCESS)
			{
				str = "data_load_success";
			}
			else if(result == PlatformCloud.eResult.INTERNET_REACHABLE)
			{
				str = "need_connect_internet";
			}
			else if(result == PlatformCloud.eResult.NOT_LOGIN)
			{
				str = "need_google_play_login";
			}
			else 
			{
				// Other failures reuse the save-failure string key.
				str = "data_save_fail";
			}
			
			string title = SingletonMonoBehaviour<TableManager>.Instance.GetString("data_load");
			string contents = SingletonMonoBehaviour<TableManager>.Instance.GetString(str);
			
			// Only a successful load's OK leads to showApplicationQuit; other results just close
			// the box.
			if(result == PlatformCloud.eResult.SUCCESS)
			{
				UIMessageBoxController.DelegateOk callOk = delegate { 
					SingletonMonoBehaviour<AdManager>.Instance.showApplicationQuit();
				};				
				SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, contents, null, callOk); 
			}
			else
			{
				UIMessageBoxController.DelegateOk callOk = delegate { };				
				SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, contents, null, callOk); 	
			}
		});
	}

	/// <summary>
	/// Refreshes the app's social user and, if the lobby view exists, the user shown there.
	/// </summary>
	private void updateLobbySocialUser()
	{
		SingletonMonoBehaviour<AppController>.Instance.updateSoicalUser();
		LobbyRootViewController viewController = SingletonMonoBehaviour<ViewControllerManager>.Instance.GetLobbyViewController();
		if (null != viewController)
		{
			viewController.setUserFB();
		}	
	}
}
