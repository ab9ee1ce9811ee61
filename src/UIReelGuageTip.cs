/*
 * Blinks a list of tip sprites in turn for players at level 3 or below, with one sprite visible at
 * a time and a step each second. run starts the cycle once and ignores repeat calls while it runs.
 * clear stops it and hides every sprite, so run can start again from the first sprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIReelGuageTip : MonoBehaviour {
    Coroutine m_coroutine = null;

    [SerializeField] private List<UISprite> m_sprites = new List<UISprite>();

    public void run() {
        //4레벨 이상이면 틱 처리가 없다
        if (3 < SingletonMonoBehaviour<AppController>.Instance.Level) {
            return;
        }

        if (null != m_coroutine) {
            return;
        }

        m_coroutine = StartCoroutine (coUpdate ());
    }

    public void clear() {
        if (null != m_coroutine) {
            StopCoroutine (m_coroutine);
            m_coroutine = null;
        }

        m_sprites.ForEach (x => {
            x.gameObject.SetActive(false);
        });
    }

    IEnumerator coUpdate() {
        var index = 0;

        while(true) {
            //안보이는 상태에서 지정된 인덱스만 띄운다
            m_sprites.ForEach (x => {
                x.gameObject.SetActive(false);
            });

            // Needs at least one sprite. With three sprites the order is 0, 1, 2, 0.
            m_sprites[index].gameObject.SetActive(true);

            ++index;

            if (index >= m_sprites.Count) {
                index = 0;
            }

            yield return new WaitForSeconds (1.0f);
        }
    }
}
