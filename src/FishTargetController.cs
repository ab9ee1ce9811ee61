using UnityEngine;
using System.Collections;

/// <summary>
/// Fish target controller.
/// </summary>
public class FishTargetController : MonoBehaviour {
    private FishController m_fishController;

    /// <summary>
    /// UI Camera.
    /// </summary>
    public Camera m_uiCamera;

    /// <summary>
    /// UI Target Root.
    /// </summary>
    public GameObject m_uiTargetRoot;

    /// <summary>
    /// UI Target State.
    /// </summary>
    public UISprite m_uiTargetState;

    /// <summary>
    /// UI Target HP
    /// </summary>
    public UISprite m_uiTargetHp;

    /// <summary>
    /// UI Fish State
    /// </summary>
    public UISprite m_uiFishState;

    /// <summary>
    /// UI Target Distance.
    /// </summary>
    public UILabel m_uiTargetDistance;

    /// <summary>
    /// UI Target Damage.
    /// </summary>
    public UILabel m_uiTargetDamage;

    /// <summary>
    /// UI Fish Line Length.
    /// </summary>
    public UILabel m_uiFishLineLength;

    private bool m_isChase = false;
    /// <summary>
    /// The marker sits 1.6 world units above the mouth.
    /// </summary>
    private float m_addHeight = 1.6f;

    /// <summary>
    /// Start this instance.
    /// </summary>
	private void Start () {
        m_uiTargetRoot.SetActive(false);
    }
    
    private void LateUpdate()
    {
        if ((m_fishController != null) && (m_isChase == true))
        {
            Vector3 screenPos = m_fishController.GetMouth().position;
            screenPos.y += m_addHeight;
            // Maps world position to main-camera viewport, then to UI-camera world. Z is kept from
            // the marker so its NGUI depth is unchanged.
            Vector3 finalScreenPosition = m_uiCamera.ViewportToWorldPoint(Camera.main.WorldToViewportPoint(screenPos));
            finalScreenPosition.z = m_uiTargetRoot.transform.position.z;
            m_uiTargetRoot.transform.position = finalScreenPosition;

            FishController.States state = (FishController.States)m_fishController.GetState();
            FishController.States fishState = (FishController.States)m_fishController.GetState();

            // The icon changes only during fighting moods, e.g. HardCrazy gives
            // icon_fishfeel_hardcrazy. In later states the last icon stays.
            if(fishState < FishController.States.MaxFighting)
            {
                string spriteName = "icon_fishfeel_" + state.ToString().ToLower();
                m_uiFishState.spriteName = spriteName;
            }
        }
    }

    /// <summary>
    /// Stops the chase event.
    /// </summary>
    public void StopChaseEvent()
    {
        m_isChase = false;
        m_uiTargetRoot.SetActive(false);
    }
    
    /// <summary>
    /// Create the specified fishController and fishLineLength.
    /// </summary>
    /// <param name="fishController">Fish controller.</param>
    /// <param name="fishLineLength">Fish line length.</param>
    public void Create(FishController fishController, int fishLineLength)
    {
        this.m_fishController = fishController;
        // The line limit is shown as "Max " plus the converted length.
        m_uiFishLineLength.text = "Max " + Util.fishLineToStandardUnit(fishLineLength);

        m_isChase = true;
        m_uiTargetRoot.SetActive(true);
        m_uiTargetHp.fillAmount = calcTargetHpAmount();
    }

    /// <summary>
    /// Update the distance.
    /// </summary>
    /// <param name="distance">Distance.</param>
    /// <param name="danger">If set to <c>true</c> danger.</param>
    public void SetDistance(string distance, bool danger = false)
    {
        // The distance label blinks through its tweener only while danger is set.
        UITweener uiTweener = m_uiTargetDistance.GetComponent<UITweener>();

        if(danger == false)
        {
            m_uiTargetDistance.color = Color.white;
            m_uiTargetDistance.text = distance;

            if (uiTweener != null)
                uiTweener.enabled = false;
        }
        else
        {
            m_uiTargetDistance.color = Color.red;
            m_uiTargetDistance.text = distance;

            if (uiTweener != null)
                uiTweener.enabled = true;
        }
    }

    /// <summary>
    /// Inc the hp.
    /// </summary>
    /// <returns>The hp.</returns>
    /// <param name="nextAmount">Next amount.</param>
    private IEnumerator coIncHp(float nextAmount)
    {
        float speed = 0.3f;

        // Drains at 0.3 per second toward the target, so 0.75 to 0 takes 2.5 s. A target above the
        // current fill leaves the bar unchanged.
        while (m_uiTargetHp.fillAmount >= nextAmount)
        {
            m_uiTargetHp.fillAmount -= Time.deltaTime * speed;
            if (m_uiTargetHp.fillAmount <= nextAmount)
            {
                m_uiTargetHp.fillAmount = nextAmount;
                break;
            }

            yield return null;
        }

        yield return null;
    }

    /// <summary>
    /// Updates the damage.
    /// </summary>
    /// <param name="damage">Damage.</param>
    public void SetDamage(string damage)
    {
        // Matches DamagedEvent: hits on a groggy fish are not shown. Create must have set the fish
        // first.
        if ((FishController.States)m_fishController.GetState() == FishController.States.Groggy)
            return;

        m_uiTargetDamage.text = damage;

        // The label needs both TweenScale and TweenAlpha components.
        TweenScale uiTargetDamageTweenScale = m_uiTargetDamage.GetComponent<TweenScale>();
        TweenAlpha uiTargetDamageTweenAlpha = m_uiTargetDamage.GetComponent<TweenAlpha>();

        uiTargetDamageTweenScale.enabled = true;
        uiTargetDamageTweenAlpha.enabled = true;

        uiTargetDamageTweenScale.ResetToBeginning();
        uiTargetDamageTweenAlpha.ResetToBeginning();

        uiTargetDamageTweenScale.PlayForward();
        uiTargetDamageTweenAlpha.PlayForward();
        
        float nextAmount = calcTargetHpAmount();

        // Started by name so it can be stopped by name; a new hit restarts the drain toward the
        // newer target.
        StopCoroutine("coIncHp");
        StartCoroutine("coIncHp", nextAmount);
    }

    /// <summary>
    /// Calcs the target hp amount.
    /// </summary>
    /// <returns>The target hp amount.</returns>
    private float calcTargetHpAmount()
    {
        // The bar fills at most 0.75 of the sprite; 250 of 500 HP gives 0.375.
        return 0.75f * ((float)m_fishController.Hp / (float)m_fishController.MaxHp);
    }
}
