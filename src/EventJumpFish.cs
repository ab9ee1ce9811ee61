/*
 * Periodically spawns a random fish that leaps out of the water at a random spot between a near
 * and a far marker plane. Start launches an endless coroutine. Each round it waits a random
 * interval, picks an event from TableManager, loads and places that fish's prefab, plays its jump
 * clip between two normalized times with a splash at each end, and then destroys the fish. The
 * marker objects only define the spawn area and are hidden on Awake. A missing table row or prefab
 * skips the round, and the loop waits again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventJumpFish : MonoBehaviour
{
    /// <summary>
    /// A pair of markers giving a horizontal span. y and z are read from the left marker only.
    /// </summary>
    [System.Serializable]
    public class JumpPlane
    {
        [SerializeField]
        GameObject left;

        [SerializeField]
        GameObject right;

        public float z {get{ return left.transform.position.z;} }
        public float y {get{ return left.transform.position.y;} }

        public float leftX {get{ return left.transform.position.x;} }
        public float rightX { get { return right.transform.position.x; } }
        public void inactive()
        {
            left.SetActive(false);
            right.SetActive(false);
        }
    }

    [SerializeField]
    bool m_isTest = false;

    [SerializeField]
    JumpPlane m_near = new JumpPlane();

    [SerializeField]
    JumpPlane m_far = new JumpPlane();

    [SerializeField]
    float m_eventMinInterval = 30.0f;

    [SerializeField]
    float m_eventMaxInterval = 30.0f;

    [SerializeField]
    float m_testActiveNormalizedTime = 0.3f;

    [SerializeField]
    float m_testInactiveNormalizedTime = 0.7f;

    void Awake()
    {
        m_near.inactive();
        m_far.inactive();
    }

    void Start()
    {
        StartCoroutine(coUpdate());
    }

    IEnumerator coUpdate()
    {
        while (true)
        {
            yield return new WaitForSeconds(calcInterval());

            // A null event spawns nothing this round; the loop goes straight back to waiting a
            // fresh interval.
            TBEventJumpFish anEvent = TableManager.Instance.getRandEventJumpFish();

            if (anEvent == null)
            {
                continue;
            }

            GameObject goFish = loadFish(anEvent.FishIdx);

            if (null == goFish)
            {
                continue;
            }

            // Waiting on the nested coroutine keeps only one fish alive at a time, because the
            // next interval starts only after this fish is destroyed.
            yield return StartCoroutine(coJumpFish(goFish, anEvent.ActiveNormalizedTime, anEvent.InactiveNormalizedTime));
            
            GameObject.DestroyObject(goFish);
        }
    }

    float calcInterval()
    {
        // Random.Range with floats can return either bound, so with both bounds at 30 every
        // interval is exactly 30 seconds.
        float randTime = Random.Range(m_eventMinInterval, m_eventMaxInterval);
        CDebug.logFormat("event jump interval {0}", randTime);
        return randTime;
    }

    Vector3 calcJumpPosition()
    {
        // One ratio drives x bounds, y and z together, so the fish sits on a plane interpolated
        // between near and far. Example: near leftX -10, far leftX -20, ratio 0.5 gives startX
        // -15, and x is then random between startX and endX.
        float ratioFarNear = Random.Range(0, 1.0f);
        float startX = Mathf.Lerp(m_near.leftX, m_far.leftX, ratioFarNear);
        float endX = Mathf.Lerp(m_near.rightX, m_far.rightX, ratioFarNear);        
        float x = Random.Range(startX, endX);
        float y = Mathf.Lerp(m_near.y, m_far.y, ratioFarNear);
        float z = Mathf.Lerp(m_near.z, m_far.z, ratioFarNear);
        return new Vector3(x, y, z);
    }

    GameObject loadFish(long fishIdx)
    {
        TBFish tbFish = TableManager.Instance.GetFish(fishIdx);

        if (tbFish == null)
        {
            return null;
        }

        string strPrefabPath = "Fish/" + tbFish.UnityFile;

        UnityEngine.Object resObject = ResourceManager.Instance.Load(strPrefabPath);

        if (null == resObject)
        {
            return null;
        }

        Vector3 pos = calcJumpPosition();

        GameObject goFish = Instantiate(resObject, pos, Quaternion.identity) as GameObject;

        // UnityScale is divided by 100, so a value of 150 gives a uniform scale of 1.5.
        float scale = tbFish.UnityScale / 100.0f;

        goFish.transform.localScale = new Vector3(scale, scale, scale);

        return goFish;
    }

    IEnumerator coJumpFish(GameObject goFish, float activeNormalizedTime, float inactiveNormalizedTime)
    {
        Animation animation = goFish.GetComponent<Animation>();

        if (null == animation)
        {
            // Without an Animation there is no jump or splash, but the caller still destroys the
            // fish.
            yield break;
        }

        animation["jump"].normalizedTime = activeNormalizedTime;
        animation.Play("jump");
        spawnPoolEffect(goFish.transform.position);

        float jumpTime = animation["jump"].length;
        // Starting at activeNormalizedTime skips the start of the clip, and the wait covers only
        // the span up to inactiveNormalizedTime. Example: a 2 s clip with 0.3 and 0.7 waits 0.8 s.
        float waitTime = (inactiveNormalizedTime - activeNormalizedTime) * jumpTime;
        yield return new WaitForSeconds(waitTime);

        spawnPoolEffect(goFish.transform.position);
        goFish.SetActive(false);
    }

    void spawnPoolEffect(Vector3 position)
    {
        ResourceManager.Instance.SpawnPoolEffect("water_jump", position, Quaternion.identity, false);
    }
}
