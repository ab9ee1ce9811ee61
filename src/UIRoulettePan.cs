/*
 * Spins a wheel of item slots and brings it to rest on a slot holding a requested item id.
 * initialize restores the wheel and arrow to the pose recorded in Awake and assigns ids to the
 * slots. It also caches the slot angle, the arrow's angle from up, and a map from item id to slot
 * indexes. run stops running coroutines, marks the status Start and chains two coroutines. coStart
 * speeds the wheel up along the ready curve until it completes one turn. coStop then slows it onto
 * a randomly chosen matching slot, waits, sets Stop and calls the caller's callback.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class UIRoulettePan : MonoBehaviour {
    [Serializable]
    public class Options
    {
        /// <summary>
        /// Seconds for the ready curve's parameter to go from 0 to 1 during the start spin.
        /// </summary>
        public float readyTime = 10.0f;
        /// <summary>
        /// Base rotation speed. It is applied per frame in coStart, and multiplied by
        /// Time.deltaTime, as degrees per second, in coStop.
        /// </summary>
        public float spinV = 2000.0f;
        /// <summary>
        /// Smallest rotation step per frame while stopping, so the wheel reaches its target even
        /// where the stop curve is zero.
        /// </summary>
        public float minSpinV = 0.05f;
        /// <summary>
        /// Full turns before the final angle. Int Random.Range excludes its upper bound, so the
        /// defaults 6 and 7 always give 6.
        /// </summary>
        public int minSpinCount = 6;
        public int maxSpinCount = 7;
        public float startWaitTime = 0.5f;
        public float stopWaitTime = 2.0f;
        /// <summary>
        /// Fraction of one slot's angle used as the largest random extra rotation at the stop.
        /// </summary>
        [Range( 0.0f, 0.7f )] public float randAddRotationZRate = 0.617f;
    }

    public enum eStatus
    {
        Stop,
        Start
    }

    [SerializeField] private List<UIRoulettePanItem> m_items = new List<UIRoulettePanItem>();
    [SerializeField] private GameObject m_arrow;
    [SerializeField] private AnimationCurve m_readyAnimationCurve;
    [SerializeField] private AnimationCurve m_stopAnimationCurve;
    [SerializeField] private Options m_options = new Options();

    /// <summary>
    /// Unsigned angle in degrees, from 0 to 180, between world up and the direction from the wheel
    /// to the arrow.
    /// </summary>
    private float m_arrowAngle = 0.0f;
    private float m_itemAngle = 0.0f;
    /// <summary>
    /// Maps each item id to the slot indexes that hold it, so an id shown on several slots can stop
    /// on any of them.
    /// </summary>
    private Dictionary<int, List<int>> m_groupByItemId = new Dictionary<int, List<int>>();
    /// <summary>
    /// run sets this to Start, and it returns to Stop only after coStop's final wait.
    /// </summary>
    private eStatus m_status = eStatus.Stop;
    private Vector3 m_initLocalPosition = Vector3.zero;
    private Quaternion m_initLocalRotation = Quaternion.identity;
    private Quaternion m_initArrowLocalRotation = Quaternion.identity;
    private Vector3 m_initArrowLocalPosition = Vector3.zero;

    private void Awake()
    {
        // Records the starting pose once, so each initialize can undo a previous spin.
        m_initLocalPosition = transform.localPosition;
        m_initLocalRotation = transform.localRotation;
        m_initArrowLocalPosition = m_arrow.transform.localPosition;
        m_initArrowLocalRotation = m_arrow.transform.localRotation;
    }

    public void initialize(List<int> itemIds)
    {
        transform.localPosition = m_initLocalPosition;
        transform.localRotation = m_initLocalRotation;
        m_arrow.transform.localPosition = m_initArrowLocalPosition;
        m_arrow.transform.localRotation = m_initArrowLocalRotation;

        m_status = eStatus.Stop;
        // Ids must be set before grouping, and both angles are computed after the pose reset
        // above.
        this.initItemIds(itemIds);
        this.calcItemAngle();
        this.calcArrowAngle();
        this.makeGroupByItemId();
    }

    private void initItemIds(List<int> itemIds)
    {
        // A count mismatch logs an error and leaves every slot's previous id in place. Grouping
        // then uses those old ids.
        if (m_items.Count != itemIds.Count)
        {
            Debug.LogErrorFormat("Not equal item id count, m_items.Count {0}, itemIds.Count {1}", m_items.Count, itemIds.Count);
            return;
        }

        for (int index = 0; index < m_items.Count; ++index)
        {
            m_items[index].id = itemIds[index];
        }
    }

    private void calcItemAngle()
    {
        // With 8 slots, each slot covers 45 degrees.
        m_itemAngle = 360.0f / (float)m_items.Count;
    }

    private void calcArrowAngle()
    {
        // The direction is taken in world space. Vector3.Angle ignores sign, so arrows equally far
        // left or right of up give the same angle.
        Vector3 arrowDir = (m_arrow.transform.position - transform.position);
        arrowDir.Normalize();
        float angle = Vector3.Angle(Vector3.up, arrowDir);
        m_arrowAngle = (angle);
    }
    
    private void makeGroupByItemId()
    {
        m_groupByItemId.Clear();
        for (int index = 0; index < m_items.Count; ++index)
        {
            UIRoulettePanItem item = m_items[index];

            List<int> indexes = null;
            // Slot ids [5, 3, 5] produce {5: [0, 2], 3: [1]}.
            if (false == m_groupByItemId.TryGetValue(item.id, out indexes))
            {
                indexes = new List<int>();
                m_groupByItemId.Add(item.id, indexes);
            }

            indexes.Add(index);
        }
    }

    private void initRun()
    {
        m_status = eStatus.Start;
    }

    public void run(int stopItemId, Action stopCallback)
    {
        // Stopping all coroutines on this component cancels a spin still in progress before the
        // new one starts.
        StopAllCoroutines();
        this.initRun();
        StartCoroutine(coRun(stopItemId, stopCallback));
    }

    private IEnumerator coRun(int stopItemId, Action stopCallback)
    {
        // coStop starts only after coStart has finished its ready turn.
        yield return StartCoroutine(coStart());
        yield return StartCoroutine(coStop(stopItemId, stopCallback));
    }

    private IEnumerator coStart()
    {
        yield return new WaitForSeconds(m_options.startWaitTime);
        
        SingletonMonoBehaviour<SoundManager>.Instance.PlayLoopEffect("RouletteStart");

        // Only z is driven. x and y keep their current local Euler values.
        Vector3 euler = this.transform.localRotation.eulerAngles;

        float elapsedTime = 0.0f;
        float rotationZ = 0.0f;
        bool loop = true;
        while (loop)
        {
            elapsedTime += Time.deltaTime;
            if (elapsedTime > m_options.readyTime)
            {
                elapsedTime = m_options.readyTime;
            }

            float t = elapsedTime / m_options.readyTime;
            float scale = m_readyAnimationCurve.Evaluate(t);
            // The step is per frame, not scaled by Time.deltaTime. A curve value of 0.01 times the
            // default spinV gives 20 degrees per frame.
            float rotationZV = m_options.spinV * scale;
            rotationZ += rotationZV;
            // During a run the status is Start, so when the total first reaches 360 the wheel
            // snaps to 0 and the ready phase ends. The wrap branch applies only when the status is
            // Stop.
            if (360.0f <= rotationZ)
            {
                if (eStatus.Stop == m_status)
                {
                    rotationZ -= 360.0f;
                }
                else
                {
                    rotationZ = 0;
                    loop = false;
                }
            }

            euler.z = rotationZ;
            this.transform.localRotation = Quaternion.Euler(euler);

            yield return null;
        }
        
        SingletonMonoBehaviour<SoundManager>.Instance.StopLoopEffect("RouletteStart");
    }

    private IEnumerator coStop(int itemId, Action stopCallback)
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("RouletteStop");

        // Picks one of the slots holding itemId at random. An id with no slot falls back to slot
        // 0.
        int itemIndex = this.getRandItemIndex(itemId);
        float rotationZ = this.calcRotationZ(itemIndex);

        Vector3 euler = this.transform.localRotation.eulerAngles;

        // Rotation counts up from 0, because coStart left the wheel at z = 0.
        float rotationZ1 = 0.0f;

        while (rotationZ1 < rotationZ)
        {
            // t is the fraction of the total rotation already covered, and it drives the stop
            // curve from 0 to 1.
            float t = rotationZ1 / rotationZ;
            float scale = m_stopAnimationCurve.Evaluate(t);
            float rotationZV = m_options.spinV * Time.deltaTime * scale;
            // The floor keeps the loop moving forward, and the clamp below lands it exactly on the
            // target angle.
            rotationZV = Mathf.Max(m_options.minSpinV, rotationZV);
            rotationZ1 += rotationZV;
            rotationZ1 = Mathf.Min(rotationZ, rotationZ1);

            euler.z = rotationZ1;
            this.transform.localRotation = Quaternion.Euler(euler);

            if (0.9f <= t)
            {
                this.setSpinSelect(rotationZ1);
            }

            yield return null;
        }
        
        yield return new WaitForSeconds(m_options.stopWaitTime);

        // The status returns to Stop only after the wait, just before the callback runs.
        m_status = eStatus.Stop;

        if (stopCallback != null)
        {
            stopCallback();
        }

        yield break;
    }

    private void setSpinSelect(float curRotationZ)
    {
        var halfItemAngle = m_itemAngle * 0.5f;
        
        var minAngle = m_arrowAngle - halfItemAngle;
        var maxAngle = m_arrowAngle + halfItemAngle;

        if (360.0f < curRotationZ)
        {
            int round = (int)(curRotationZ / 360.0f);
            curRotationZ -= 360.0f * round;
        }

        for (int index = 0; index < m_items.Count; ++index)
        {
            float itemAngle = index * m_itemAngle;
            float angle = curRotationZ + itemAngle;

            if (360.0f < angle)
            {
                angle -= 360.0f;
            }

            if (minAngle <= angle && maxAngle > angle)
            {
                break;
            }
        }
    }

    private int getRandItemIndex(int itemId)
    {
        List<int> indexes = null;
        if (m_groupByItemId.TryGetValue(itemId, out indexes) == false)
        {
            return 0;
        }

        // Int Random.Range excludes its upper bound, so rand is a valid index from 0 to Count - 1.
        int rand = UnityEngine.Random.Range(0, indexes.Count);
        return indexes[rand]; 
    }

    private float calcRotationZ(int itemIndex)
    {
        UIRoulettePanItem item = m_items[itemIndex];
        // Negating the slot's local z rotation and lifting negative results into 0 to 360 gives
        // the wheel turn for that slot. A slot at 45 degrees gives 315.
        float angle = -item.transform.localRotation.eulerAngles.z;
        if (0.0f > angle)
        {
            angle += 360.0f;
        }

        int round = UnityEngine.Random.Range(m_options.minSpinCount, m_options.maxSpinCount);
        // Example: 6 turns, a slot value of 315 and an arrow angle of 30 give 2160 + 315 + 30 =
        // 2505 degrees. With 8 slots, the random extra stays below 45 * 0.617, about 27.8 degrees.
        float rotationZ = round * 360.0f;
        rotationZ += angle;
        rotationZ += m_arrowAngle;

        // 바늘의 끝에 걸리지 않도록 +N도 해줌.
        rotationZ += UnityEngine.Random.Range(0.0f, m_itemAngle * m_options.randAddRotationZRate);

        return rotationZ;
    }

    private void stopCoroutine(MonoBehaviour obj, ref Coroutine coroutine)
    {
        if (coroutine != null)
        {
            obj.StopCoroutine(coroutine);
            coroutine = null;
        }
    }

    private IEnumerator coBounceLocalScaleByTime(GameObject obj, float bounceScale, float bounceScaleTime, float oriScaleTime)
    {
        float curScale = obj.transform.localScale.x;
        float scale = curScale;

        float scaleDiff = Mathf.Abs(bounceScale - curScale);
        float bounceScaleV = scaleDiff / bounceScaleTime;
        float oriScaleV = scaleDiff / oriScaleTime;

        if (bounceScale < curScale)
        {
            while (scale > bounceScale)
            {
                this.setBounceLocalScaleDown(ref scale, bounceScale, bounceScaleV, obj);
                yield return null;
            }

            while (scale < curScale)
            {
                this.setBounceLocalScaleUp(ref scale, curScale, oriScaleV, obj);
                yield return null;
            }
        }
        else
        {
            while (scale < bounceScale)
            {
                this.setBounceLocalScaleUp(ref scale, bounceScale, bounceScaleV, obj);
                yield return null;
            }

            while (scale > curScale)
            {
                this.setBounceLocalScaleDown(ref scale, curScale, oriScaleV, obj);
                yield return null;
            }
        }

        yield return null;
    }

    private void setBounceLocalScaleDown(ref float scale, float minScale, float scaleV, GameObject obj)
    {
        scale = scale - Time.deltaTime * scaleV;
        scale = Mathf.Max(minScale, scale);
        obj.transform.localScale = new Vector3(scale, scale, scale);
    }

    private void setBounceLocalScaleUp(ref float scale, float maxScale, float scaleV, GameObject obj)
    {
        scale = scale + Time.deltaTime * scaleV;
        scale = Mathf.Min(maxScale, scale);
        obj.transform.localScale = new Vector3(scale, scale, scale);
    }

    private IEnumerator coFadeColor(UISprite sprite, Color srcColor, Color destColor, float fadeInTime)
    {
        float curTime = 0.0f;
        while (curTime < fadeInTime)
        {
            curTime += Time.deltaTime;
            if (curTime > fadeInTime)
            {
                curTime = fadeInTime;
            }
            
            float t = curTime / fadeInTime;
            sprite.color = Color.Lerp(srcColor, destColor, t);

            yield return null;
        }
    }
}
