/*
 * Confirmation popup that, on OK, closes itself and then opens the lobby bottom bar's treasure box
 * when a lobby controller exists.
 */
using UnityEngine;

public class UILuckyBoxFreeAlarmController : ViewController
{
    public void onOk()
    {
        onCancel();

        LobbyRootViewController lobbyController = ViewControllerManager.Instance.GetLobbyViewController();
        if (null != lobbyController)
        {
            lobbyController.m_uiLobbyBottomController.OnTresureBoxClick();
        }
    }

    public void onCancel()
    {
        ViewControllerManager.Instance.RemoveViewController(this);
    }

}
