/*
 * Forwards a parameterless run call to the linked roulette and plays the shine sound.
 */
using UnityEngine;

public class UIGameRouletteAnimationEvent : MonoBehaviour {
    [SerializeField] private UIGameRoulette m_roulette;

    public void run()
    {
        m_roulette.run();
    }

    public void playShineEffect()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("RouletteShine");
    }
}
