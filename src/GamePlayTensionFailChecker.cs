/*
 * Turns tension that stays out of range into a tension failure, after a grace delay. The caller
 * sets Under or Over, which starts a coroutine on the controller that waits 2 s (under) or 1 s
 * (over) and then calls setTensionFail. A warning is shown for at most five entries of each kind.
 * Each update, once the current tension is back past the relevant bound, the state returns to
 * None, which cancels the pending failure. initialize must run first, because every path touches
 * the warning objects it stores.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GamePlayTensionFailChecker
{
	public enum eState
	{
		None,
		Under, // テンション不足によるもの
		Over,  // テンションオーバーによるもの
	}

	private eState m_state;
	private Coroutine m_coroutine;
	private int m_underShowToastCount;
	private int m_overShowToastCount;

	private GameObject m_tensionWarningRoot;
	private UILabel m_tensionWarningLabel;

	public GamePlayTensionFailChecker()
	{
	}

	public void initialize(GameObject tensionWarningRoot, UILabel tensionWarningLabel)
	{
		m_state = eState.None;
		// The two counters are separate, so running out of under-warnings does not affect
		// over-warnings.
		m_underShowToastCount = 5; // 5件トーストをだす可能性がある
		m_overShowToastCount = 5;  // 5件トーストをだす可能性がある
		m_tensionWarningRoot = tensionWarningRoot;
		m_tensionWarningLabel = tensionWarningLabel;

		setActiveWarning(false);
	}

	public void update(GameRootViewController controller, float tensionNormalizedMin, float tensionNormalizedMax, float tensionNormalizedCur)
	{
		if(m_state == eState.None) {
			return;
		}

		if(m_state == eState.Under)
		{
			if(tensionNormalizedCur > tensionNormalizedMin) {
				setState(controller, eState.None);
				setActiveWarning(false);
			}
		}
		else
		{
			// Any state other than None and Under is Over, which clears once the tension drops
			// below the max.
			if(tensionNormalizedCur < tensionNormalizedMax) {
				setState(controller, eState.None);
				setActiveWarning(false);
			}
		}
	}

	public void setState(GameRootViewController controller, eState state)
	{
		if(m_state == state) {
			return;
		}

		m_state = state;
		// Any state change cancels the pending failure first. Going from Under to Over therefore
		// restarts the timer with the new delay instead of letting the old one fire.
		stopCoroutine(controller);

		if (state == eState.Under)
		{
			setFailCheck(controller, 2.0f, "ingame_tension_01", ref m_underShowToastCount);
		}
		else if(state == eState.Over)
		{
			setFailCheck(controller, 1.0f, "ingame_tension_02", ref m_overShowToastCount);
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("game_relling_drag");
		}
	}

	private void setFailCheck(GameRootViewController controller, float checkTime, string stringCode, ref int checkCount)
	{
		// The warning only appears while this kind's counter is above zero, but the fail timer
		// starts either way. After five warnings, a failure still triggers with no warning shown.
		if(0 < checkCount)
		{
			checkCount--;
			setActiveWarning(true, stringCode);
		}

		m_coroutine = controller.StartCoroutine(coFailCheck(controller, checkTime));
	}

	private IEnumerator coFailCheck(GameRootViewController controller, float checkTime)
	{
		yield return new WaitForSeconds(checkTime);
		
		// Reached only if no state change stopped the coroutine during the wait.
		controller.setTensionFail();

		setActiveWarning(false);
	}

	private void stopCoroutine(GameRootViewController controller)
	{
		if(m_coroutine == null) {
			return;
		}

		controller.StopCoroutine(m_coroutine);
		m_coroutine = null;

		setActiveWarning(false);
	}

	private void setActiveWarning(bool active, string stringCode = null)
	{
		m_tensionWarningRoot.SetActive(active);

		// Without a code only the visibility changes, so the label keeps whatever text it last
		// had.
		if(string.IsNullOrEmpty(stringCode)) {
			return;
		}

		m_tensionWarningLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetDefaultOrString(stringCode);
	}
}
