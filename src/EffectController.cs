/*
 * Drives in-game screen effects: scripted moves of the main root camera through iTween, a
 * SmoothLookAt chase, timed flashes of fade, focus and warning overlays, device vibration, a
 * screen-water effect and a blur that hides fish-related layers. The component enters Load on
 * Awake and reaches Idle only when Create is called with the owning view controller. Create also
 * fetches the SmoothLookAt that Idle_Enter and the chase methods use, so those must not run before
 * it. Every CameraAnimation case works on the one root camera, so the Casting and ResultSuccess
 * cases first strip tweens still attached to it.
 */
using UnityEngine;
using Zenderex;
using Zenderex.StateMachine;
using System.Collections;
using System;


/// <summary>
/// ゲーム中の画面エフェクト演出用クラス
/// </summary>
public class EffectController : StateBehaviour
{
    // 状態
    public enum States
    {
        Load =0,
        Idle,
    }
    public enum AnimationName
    {
        Start    = 0,
        Casting  ,   
        Normal_failed,
        Landing,
        ResultSuccess,
        FeverSkillShake,
        PowerSkillShake,
    }
    public enum VibrationIntensity
    {
        Low =0,
        Mid,
        High,
    }

    /// <summary>
    /// Fetched from m_mainRootCamera in Create; stays null until then, so Idle_Enter,
    /// ChaseStartEvent and ChaseStopEvent depend on Create having run.
    /// </summary>
    private SmoothLookAt m_mainCameraSmoothLookAt;
    private Transform m_target;
    private float m_chaseEndTime;
    public Transform m_mainRootCamera;
    public GameObject m_mainCamera;
    public GameObject m_nearCamera;
    public Transform m_uiCamera;

    public GameObject m_rootWhiteFadeIn;
    public GameObject m_rootFocus;
    public GameObject m_rootWarning;
    public GameObject m_rootRainCamera;

    /// <summary>
    /// Start snaps here and then tweens to m_startPosition, moving 0.7 forward on z (-2.86 to
    /// -2.16) over 4 seconds.
    /// </summary>
    private Vector3 m_introPosition     = new Vector3(0.35f, 1.68f, -2.86f);
    private Vector3 m_startPosition     = new Vector3(0.35f, 1.68f, -2.16f);
    private Vector3 m_startAngles       = new Vector3(10f  , 0.53f, 0.50f);
    private Vector3 m_resultSuccessPostion   = new Vector3(0.054f, 2.32f, -2.092f);
    private Vector3 m_resultSuccessAngles    = new Vector3(20.354f,  7.09f,   1.31f);

    /// <summary>
    /// Create sets at most one of these two, chosen by the runtime type name of the controller it
    /// receives.
    /// </summary>
    private GameRootViewController GameRootViewController { get; set; }
    private PvpGameRootViewController PvpGameRootViewController { get; set; }


    // デフォルト実装 //

    private void Awake()
    {
        this.Initialize<States>();
        ChangeState(States.Load);
    }

    private void Load_Enter()
    {
    }


    /// <summary>
    /// Switches the look-at off so the camera stops chasing until ChaseStartEvent enables it again.
    /// </summary>
    private void Idle_Enter()
    {
        m_mainCameraSmoothLookAt.m_target = null;
        m_mainCameraSmoothLookAt.enabled = false;
    }
    public void CameraAnimation(AnimationName name, Transform target = null)
    {
        CDebug.logFormat("CameraAnimation {0}", name.ToString());
        if (AnimationName.Start == name)
        {
            m_mainRootCamera.transform.position = m_introPosition;
            m_mainRootCamera.transform.eulerAngles = m_startAngles;

            Hashtable args = new Hashtable();
            args.Add("position", m_startPosition);
            args.Add("time", 4.0f);
            iTween.MoveTo(m_mainRootCamera.gameObject, args);
        }else if (name == AnimationName.Casting)
        {
            // Removes every iTween still on the root camera, such as the 4-second Start move, so
            // it cannot fight the rotations added below.
            iTween[] tweens = m_mainRootCamera.gameObject.GetComponents<iTween>();
            for (int i= 0; i < tweens.Length; i++)
            {
                tweens[i].enabled = false;
                Destroy(tweens[i]);
            }

            Hashtable args = new Hashtable();
            args.Add("x", -0.03f);
            args.Add("delay", 0.5f);
            args.Add("time",  1.5f);
            args.Add("space", Space.Self);
            // iTween's RotateBy counts in full turns, so -0.03 on x tilts about -10.8 degrees,
            // running from 0.5 s to 2.0 s.
            iTween.RotateBy(m_mainRootCamera.gameObject, args);

            Hashtable args2 = new Hashtable();
            args2.Add("rotation", m_startAngles);
            args2.Add("delay", 2.0f);
            args2.Add("time",  2.0f);
            // Its 2.0 s delay matches the end of the RotateBy above, so the camera swings back to
            // m_startAngles only after the tilt ends.
            iTween.RotateTo(m_mainRootCamera.gameObject, args2);
        }else if (name == AnimationName.Normal_failed)
        {
            iTween.ShakePosition(m_mainRootCamera.gameObject, new Vector3(0, 0, 3), 0.3f);
            iTween.ShakeRotation(m_mainRootCamera.gameObject, new Vector3(3.0f, 0, 0), 0.3f);
        }
        else if (name == AnimationName.Landing)
        {
            // Jumps the camera 3 units up in its own space before the eased move below, which
            // keeps facing the target.
            m_mainRootCamera.transform.Translate(0, 3, 0, Space.Self);

            Hashtable args = new Hashtable();
            args.Add("time",  0.3f);
            args.Add("looktarget",  target);
            args.Add("z",  2.4f);
            args.Add("space", Space.Self );
            args.Add("easetype",iTween.EaseType.easeOutBack  );


            // Random.Range with ints returns 0 to 99: 0-25 (26 values) pushes z to 3.0, 26-50 sets
            // x to 2, 51-75 sets x to -2, and 76-99 keeps the plain 2.4 move on z.
            int rnd = UnityEngine.Random.Range(0, 100);
            if (rnd <= 25)
            {
                args["z"] = 3.0f;
            }else if (rnd <=50)
            {
                args.Add("x", 2.0f );
            } else if (rnd <= 75)
            {
                args.Add("x",-2.0f );
            }

            iTween.MoveBy(m_mainRootCamera.gameObject, args);
        }else if (name == AnimationName.ResultSuccess)
        {
            // Clears running tweens first; otherwise a leftover move or shake would pull the
            // camera off the fixed result pose set next.
            iTween[] tweens = m_mainRootCamera.gameObject.GetComponents<iTween>();
            for (int i = 0; i < tweens.Length; i++)
            {
                tweens[i].enabled = false;
                Destroy(tweens[i]);
            }

            m_mainRootCamera.position = m_resultSuccessPostion;
            m_mainRootCamera.eulerAngles = m_resultSuccessAngles;
        }else if (name == AnimationName.FeverSkillShake)
        {
            iTween.ShakePosition(m_mainRootCamera.gameObject, new Vector3(0, 1, 0), 0.7f);
        }  else if (name == AnimationName.PowerSkillShake)
        {
            iTween.ShakePosition(m_mainRootCamera.gameObject, new Vector3(2, 0, 0), 0.7f);
        }
        
    }
    /// <summary>
    /// Enables SmoothLookAt on the given transform; ChaseStopEvent or entering Idle undoes it.
    /// </summary>
    public void ChaseStartEvent(Transform target)
    {
        m_mainCameraSmoothLookAt.enabled = true;
        m_mainCameraSmoothLookAt.m_target = target;
    }

    public void ChaseStopEvent()
    {
        m_mainCameraSmoothLookAt.enabled = false;
        m_mainCameraSmoothLookAt.m_target = null;
    }

    public void StartWhiteFadeIn()
    {
        StartCoroutine(coWhiteFadeIn());
    }

    /// <summary>
    /// Shows the overlay, replays its TweenAlpha from the start, and hides it 0.1 s after the
    /// tween's duration so the fade has finished first. If the object or its TweenAlpha is missing,
    /// nothing happens.
    /// </summary>
    private IEnumerator coWhiteFadeIn()
    {
        if (m_rootWhiteFadeIn != null)
        {
            TweenAlpha tweenAlpha = m_rootWhiteFadeIn.GetComponent<TweenAlpha>();
            if (tweenAlpha != null)
            {
                m_rootWhiteFadeIn.SetActive(true);
                tweenAlpha.ResetToBeginning();
                tweenAlpha.PlayForward();
                yield return new WaitForSeconds(tweenAlpha.duration + 0.1f);
                m_rootWhiteFadeIn.SetActive(false);
            }
        }
        yield return null;
    }

    public void StartFocus()
    {
        StartCoroutine(coFocus());
    }

    /// <summary>
    /// Same show, replay and hide cycle as coWhiteFadeIn, applied to the focus overlay.
    /// </summary>
    private IEnumerator coFocus()
    {
        if (m_rootFocus != null)
        {
            TweenAlpha tweenAlpha = m_rootFocus.GetComponent<TweenAlpha>();
            if (tweenAlpha != null)
            {
                m_rootFocus.SetActive(true);
                tweenAlpha.ResetToBeginning();
                tweenAlpha.PlayForward();
                yield return new WaitForSeconds(tweenAlpha.duration + 0.1f);
                m_rootFocus.SetActive(false);
            }
        }
        yield return null;
    }
    public void StartWarning()
    {
        // The coroutine is started by name so it can be stopped by name; a new call cancels a
        // flash still running and restarts the 0.1 s blink.
        StopCoroutine("coWarning");
        StartCoroutine("coWarning");
    }
    private IEnumerator coWarning()
    {
        if (m_rootWarning != null)
        {
            m_rootWarning.SetActive(true);
            yield return new WaitForSeconds(0.1f );
            m_rootWarning.SetActive(false);
        }
        yield return null;
    }

    public void StartVibration( VibrationIntensity intensity)
    {
        // High passes 150 and Mid 80; Low and any other value fall to the else branch and pass 20.
        if (intensity == VibrationIntensity.High)
        {
            Vibration.Vibrate(150);
        }else if ( intensity ==  VibrationIntensity.Mid)
        {
            Vibration.Vibrate(80);
        }else
        {
            Vibration.Vibrate(20);
        }
    }

    public void StartScreenWaterEffect()
    {
        // The component is looked up on each call, so m_rootRainCamera must carry a
        // WaterScreenController.
        m_rootRainCamera.GetComponent<WaterScreenController>().Refresh();
    }

    public void StopScreenWaterEffect()
    {
        m_rootRainCamera.GetComponent<WaterScreenController>().Stop();
    }



    public void StartBlurEffect()
    {
        m_nearCamera.SetActive(true);

        // Clears the Fish, FishLine and FishTackle bits from the main camera's culling mask, so
        // those layers stop drawing in it while the blur is on.
        Camera.main.cullingMask &= ~(1 << LayerMask.NameToLayer("Fish"));
        Camera.main.cullingMask &= ~(1 << LayerMask.NameToLayer("FishLine"));
        Camera.main.cullingMask &= ~(1 << LayerMask.NameToLayer("FishTackle"));


        m_mainCamera.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>().enabled = true;
    }

    public void StopBlurEffect()
    {
        // Sets the same three layer bits back; StopBlurEffect restores the mask regardless of its
        // state before StartBlurEffect.
        Camera.main.cullingMask |= 1 << LayerMask.NameToLayer("Fish");
        Camera.main.cullingMask |= 1 << LayerMask.NameToLayer("FishLine");
        Camera.main.cullingMask |= 1 << LayerMask.NameToLayer("FishTackle");


        m_nearCamera.SetActive(false);
        m_mainCamera.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>().enabled = false;
    }
    public void Create(ViewController gameRootViewController)
    {

        // Compares exact type names, so a subclass of either controller matches neither branch and
        // both properties keep their earlier values.
        if (gameRootViewController.GetType().ToString() == "GameRootViewController")
        {
            GameRootViewController = (GameRootViewController)gameRootViewController;
            PvpGameRootViewController = null;
        }
        else if (gameRootViewController.GetType().ToString() == "PvpGameRootViewController")
        {
            GameRootViewController = null;
            PvpGameRootViewController = (PvpGameRootViewController)gameRootViewController;
        }
        // Must come before ChangeState, because Idle_Enter dereferences m_mainCameraSmoothLookAt.
        m_mainCameraSmoothLookAt =  m_mainRootCamera.GetComponent<SmoothLookAt>();

        ChangeState(States.Idle);
    }

}
