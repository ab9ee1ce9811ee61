using System.Collections;
using UnityEngine;

/// <summary>
/// PvP twin of GameRootViewController: holds the match data and the tackle and fish that the PvP
/// controllers read, and ends the match on the result they report. The cast and the fight input
/// come from the screen's widgets, which live in the PvpGame scene.
/// </summary>
public class PvpGameRootViewController : ViewStateController
{
    public enum States
    {
        Load,
        Idle,
        HookDelay,
        Hook,
        ResultWin,
        ResultLose,
    }

    public Transform m_dummyCastingPosition = null;
    public Transform m_dummyTacklePosition = null;
    public EffectController m_effectController = null;

    private const float REAL_VIEW_SCALE = 10f;
    private const float LANDING_Z_DISTANCE = 4f;

    private Vector2 m_tensionMinMax = new Vector2(0.1f, 0.9f);
    private float m_tensionStartAmount = 0.5f;
    private float m_tensionCurAmount = 0.0f;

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

    void Start()
    {
        Initialize<States>();
        ChangeState(States.Load);

        SingletonMonoBehaviour<ViewControllerManager>.Instance.PushBackViewController(this);
        // The local bot match places its fish from this root's tackle.
        SingletonMonoBehaviour<PvpLocalPlayManager>.Instance.SetPvpLocalPlayRootView(this);
    }

    void Load_Enter()
    {
        if (m_fishController != null)
        {
            m_fishController.UnLoad();
        }

        if (m_tackleController != null)
        {
            m_tackleController.Unload();
        }

        m_tackleController = GameRootViewController.CreateTackle(this, m_dummyTacklePosition, m_dummyCastingPosition);
        if (m_effectController != null)
        {
            m_effectController.Create(this);
        }

        SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM("bgm_game_start");
        ChangeState(States.Idle);
    }

    /// <summary>
    /// The tackle reports the landed cast; ignored outside Idle so a late report cannot move a
    /// later state.
    /// </summary>
    public void FishLineFlyEndEvent()
    {
        if (GetState() == States.Idle)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("game_casting_fall");
            ChangeState(States.HookDelay);
        }
    }

    IEnumerator HookDelay_Enter()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(2.0f, 4.0f));

        m_fishController = CreateFish();

        ChangeState(States.Hook);
    }

    void Hook_Enter()
    {
        m_tensionCurAmount = m_tensionStartAmount;

        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("game_hook_voice");

        if (m_fishController != null)
        {
            m_fishController.HookStartEvent();
        }
        m_tackleController.HookStartEvent();
    }

    /// <summary>
    /// Called by PvpUserFishStateController when the match result is this player's win; only the
    /// first result of a match is taken.
    /// </summary>
    public void CheckMatchedUserWin()
    {
        if (GetState() == States.ResultWin || GetState() == States.ResultLose)
        {
            return;
        }

        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("game_fish_jump");

        if (m_tackleController != null)
        {
            m_tackleController.LandingEvent();
        }
        if (m_fishController != null)
        {
            m_fishController.LandingStartEvent();
        }

        ChangeState(States.ResultWin);
    }

    /// <summary>
    /// Called for a loss, a draw and a lost connection alike.
    /// </summary>
    public void CheckMatchedUserLose()
    {
        if (GetState() == States.ResultWin || GetState() == States.ResultLose)
        {
            return;
        }

        if (m_tackleController != null)
        {
            m_tackleController.PvpResultLoseEvent();
        }
        if (m_fishController != null)
        {
            m_fishController.PvpResultLoseEvent();
        }

        ChangeState(States.ResultLose);
    }

    /// <summary>
    /// Maps raw 0.1..0.9 onto 0..1, as GameRootViewController does.
    /// </summary>
    public float GetTensionNormalizedAmount()
    {
        float normalized = (m_tensionCurAmount - m_tensionMinMax.x) / (m_tensionMinMax.y - m_tensionMinMax.x);
        normalized = Mathf.Clamp(normalized, 0.0f, 1.0f);

        return normalized;
    }

    /// <summary>
    /// Builds the target fish of m_fishingThrowData at the line end, placed like
    /// GameRootViewController places its fish; null when its rows or prefab are missing.
    /// </summary>
    FishController CreateFish()
    {
        TBFishGrade tbFishGrade = SingletonMonoBehaviour<TableManager>.Instance.GetFishGrade(m_fishingThrowData.m_fishGradeIdx);
        if (tbFishGrade == null)
        {
            return null;
        }
        TBFish tbFish = SingletonMonoBehaviour<TableManager>.Instance.GetFish(tbFishGrade.FishIdx);
        if (tbFish == null)
        {
            return null;
        }

        UnityEngine.Object res = SingletonMonoBehaviour<ResourceManager>.Instance.Load("Fish/" + tbFish.UnityFile);
        if (res == null)
        {
            return null;
        }
        GameObject resInst = Instantiate(res, m_tackleController.GetFishLineEnd().position, Quaternion.identity) as GameObject;

        float scale = tbFish.UnityScale / 100.0f;
        resInst.transform.localScale = new Vector3(scale, scale, scale);
        Util.ChangeLayerAll(resInst, "Fish");

        FishController fishController = resInst.GetComponent<FishController>();
        if (fishController == null)
        {
            fishController = resInst.AddComponent<FishController>();
        }

        float spawn = UnityEngine.Random.Range(tbFishGrade.SpawnMin, tbFishGrade.SpawnMax);
        Vector3 fixTacklePos = m_dummyTacklePosition.position
                                + LANDING_Z_DISTANCE * Vector3.forward
                                + spawn / REAL_VIEW_SCALE * Vector3.forward;
        fixTacklePos += Vector3.down * 1.0f;

        fishController.Create(this,
                              m_tackleController.GetFishLineEnd(),
                              fixTacklePos,
                              tbFish.Rare,
                              tbFishGrade.Hp,
                              tbFishGrade.Provocation,
                              tbFishGrade.FishStateGroupIdx);

        return fishController;
    }

    /// <summary>
    /// Escape is the Android back button; it opens the same pause flow as the pause button.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnPvpGameRootViewPauseClick();
        }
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
