using UnityEngine;

/// <summary>
/// PvP twin of GameRootViewController: holds the match data and the tackle and fish that the PvP
/// controllers read, and ends the match on the result they report. The cast and the fight input
/// come from the screen's widgets, which live in the PvpGame scene.
/// </summary>
public class PvpGameRootViewController : ViewController
{
    public Transform m_dummyTacklePosition = null;
    public TackleController m_tackleController = null;
    private FishController m_fishController = null;

    public PvpThrowData m_pvpThrowData = new PvpThrowData();
    /// <summary>
    /// m_fishGradeIdx is the grade of the match's target fish.
    /// </summary>
    public FishingThrowData m_fishingThrowData = new FishingThrowData();

    public FishController FishController
    {
        get
        {
            return m_fishController;
        }
    }

    /// <summary>
    /// The tackle reports the landed cast.
    /// </summary>
    public void FishLineFlyEndEvent()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("game_casting_fall");
    }

    /// <summary>
    /// Called by PvpUserFishStateController, once a match, when the match result is this player's win.
    /// </summary>
    public void CheckMatchedUserWin()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("game_fish_jump");

        if (m_tackleController != null)
        {
            m_tackleController.LandingEvent();
        }
        if (m_fishController != null)
        {
            m_fishController.LandingStartEvent();
        }
    }

    /// <summary>
    /// Called for a loss, a draw and a lost connection alike.
    /// </summary>
    public void CheckMatchedUserLose()
    {
        if (m_tackleController != null)
        {
            m_tackleController.PvpResultLoseEvent();
        }
        if (m_fishController != null)
        {
            m_fishController.PvpResultLoseEvent();
        }
    }

    /// <summary>
    /// The line tension on 0..1, as GameRootViewController gives it; the fight input is the
    /// PvpGame scene's, so it stays 0.
    /// </summary>
    public float GetTensionNormalizedAmount()
    {
        return 0.0f;
    }

    /// <summary>
    /// Pause button: freezes time and asks to quit the match to the lobby, or closes whatever view
    /// is on top instead.
    /// </summary>
    public void OnPvpGameRootViewPauseClick()
    {
        if (SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontAndroidBackButton == true)
        {
            return;
        }

        var topViewController = SingletonMonoBehaviour<ViewControllerManager>.Instance.GetTopViewController();
        if (topViewController == null
            || SingletonMonoBehaviour<ViewControllerManager>.Instance.LoadingIndicator != null
            || SingletonMonoBehaviour<ViewControllerManager>.Instance.RequestIndicator != null
            || SingletonMonoBehaviour<ViewControllerManager>.Instance.ToastController != null)
        {
            return;
        }

        if (topViewController.GetType() == this.GetType())
        {
            Time.timeScale = 0.0f;

            string title = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_pause_01");
            string message = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_pause_02");

            UIMessageBoxController.DelegateOk okHandler = () =>
            {
                SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontAndroidBackButton = false;
                SingletonMonoBehaviour<PvpLocalPlayManager>.Instance.ResetPvpLocalPlay();
                Time.timeScale = 1.0f;
                SingletonMonoBehaviour<AppController>.Instance.LoadLevel("Lobby");
            };

            UIMessageBoxController.DelegateCancel cancelHandler = () =>
            {
                SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;

                Time.timeScale = 1.0f;
            };

            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, message, gameObject, okHandler, cancelHandler, Global.MessageBoxType.message_default);
        }
        else
        {
            Time.timeScale = 1.0f;

            SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(topViewController);
        }
    }
}
