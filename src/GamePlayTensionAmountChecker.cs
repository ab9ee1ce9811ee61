/*
 * Watches tension being raised and released and counts each release that comes within 0.3 seconds
 * of the last raise. Once the five allowed quick releases are used up, both calls stop changing
 * state.
 */
using UnityEngine;

public class GamePlayTensionAmountChecker
{
	private enum eState
	{
		None,
		Up,
		Down,
	}

	private eState m_state;
	private int m_checkCount;
	private float m_tensionTime;


	public GamePlayTensionAmountChecker()
	{
	}

	public void initialize()
	{
		m_state = eState.None;
		// initialize sets the state back to None, so the next call in either direction is
		// accepted.
		m_checkCount = 5; // 5回失敗チェック可能
	}

	public void tensionUp()
	{
		if(m_state == eState.Up) {
			return;
		}

		if(isInvalidCheckCount()) {
			return;
		}

		m_state = eState.Up;
		m_tensionTime = Time.time;
	}

	public void tensionDown()
	{
		if(m_state == eState.Down) {
			return;
		}

		if(isInvalidCheckCount()) {
			return;
		}

		m_state = eState.Down;

		float t = Time.time - m_tensionTime;
		// A release at or under 0.3 s after the last raise uses up one check. For example, up at
		// 10.0 s and down at 10.2 s leaves 4. Down at 10.5 s leaves the count unchanged.
		if(0.3f >= t) {
			m_checkCount--;
		}
	}

	private void showToastMessage(string code)
	{
		string message = SingletonMonoBehaviour<TableManager>.Instance.GetDefaultOrString(code);
		SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(message, Global.ToastType.toast_default, 1.0f, 0, null, false, 0.1f, true, string.Empty);
	}

	// 残数チェック
	private bool isInvalidCheckCount()
	{
		return (0 >= m_checkCount);
	}
}
