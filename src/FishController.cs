/*
 * Runs one hooked fish as a state machine, from idle and hook through the fight to landing and
 * result, while keeping the fishing line's end pinned to the fish's mouth. Awake caches the mouth
 * and renderer, adds jump splash events and parks the fish in Load. Create then stores the line
 * end, stats and movement bounds and moves it to Idle. Public events switch state only from
 * particular earlier states. DamagedEvent lowers Hp and asks TableManager for the next fight
 * state. Most fight-state updates call UpdateAi, which wanders the fish left and right within the
 * bounds.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Fish controller.
/// </summary>
public class FishController : Zenderex.StateMachine.StateBehaviour {
    /// <summary>
    /// Fish state.
    /// </summary>
    public enum States
    {
        Run,	//도망치기(강약)
        Crazy,	//광폭모드(단 strenth감소가 10%늦어짐)
        HardCrazy,	//특수광폭모드(단 strenth감소가 25%늦어짐)
        Keep,	//진행방향유지(거의 직진하는 물고기.)
        Jump,	//뛰어오르기
        Stun,	//기절
        Slow,	//이동속도 감소(신경쓰지 않아도 될 정도)
        SplashWater,	//급 슬로우. (물타개타개)...나중에 광폭모드하면서 아래로 내려감.(광폭모드+다이브혼합형)
        Dive,	//급 텐션 다운.
        Provocation,	// 채비 전력사용량을 초과했습니다! 어쩌면 좋지?'
        Groggy,	// 물고기 제압

        HardDive,	//잠력소모하면서 반응하는놈, 과하게 소모하면 도망가는놈
        ReverseDive,// 잠력오름.
        StealHook,	//프로보케이션처럼 도망가는 상태이지만 미끼도망침.
        HardSplashWater,	//물박차기에서 여러가지 파생됨(광폭화, 다이브...셋다로 프로보케이션함)
        ReverseMotion,	//물박차기처럼 버티는 상태이지만 발악하다 죽는경우.
        ReverseProvocation,//프로보케이션처럼 도망가다가 거리늘어나거나 텐션오름.
        DiveAndReverseDive,	//시뻘개졌다가 다이브하면서 텐션이 매우잘오름. 

        /// <summary>
        /// FishTargetController shows a state icon only for values below MaxFighting, so fight
        /// states added later must be declared above it.
        /// </summary>
        MaxFighting,

        Load,
        Idle,
        Hook,
        Landing,            // 물고기 히어로 착지후 순서
        ResultSuccess,      // 물고기 히어로 착지후 순서
        ResultSuccessShake, // 물고기 히어로 착지후 순서
        ResultFail,         // 낚지 실패
        PvpResultLose,           // Pvp 낚지 실패
    };

    /// <summary>
    /// The damage count.
    /// </summary>
    [SerializeField]
    private long m_damageCount;

    /// <summary>
    /// The hp.
    /// </summary>
    [SerializeField]
    private long m_maxHp = 500;

    /// <summary>
    /// The hp.
    /// </summary>
    [SerializeField]
    private long m_hp = 500;

    /// <summary>
    /// The original provocation.
    /// </summary>
    [SerializeField]
    private float m_orignalProvocation = 300.0f;

    /// <summary>
    /// The max provocation.
    /// </summary>
    [SerializeField]
    private float m_maxProvocation = 300.0f;
    
    /// <summary>
    /// The provocation.
    /// </summary>
    [SerializeField]
    private float m_provocation = 300.0f;

    /// <summary>
    /// The rare.
    /// </summary>
    [SerializeField]
    private long m_rare = 1;

    /// <summary>
    /// The state of the fish.
    /// </summary>
    [SerializeField]
    private long m_fishStateGroupIdx = 1;

	/// <summary>
	/// The speed.
	/// </summary>
	[SerializeField]
	private float m_speed = 0.0f;

    /// <summary>
    /// The animation.
    /// </summary>
    [SerializeField]
    private Animation m_animation;

    /// <summary>
    /// 입구 체크
    /// </summary>
    private Transform m_mouth;

    /// <summary>
    /// 낚시줄
    /// </summary>
    private Transform m_fishLineEnd;

    /// <summary>
    /// 터치처리등 Update 호출 하지 않게.
    /// </summary>
    [SerializeField]
    private bool m_isLoad = false;

    /// <summary>
    /// Set by ResultSuccessEvent just before ResultSuccess_Enter reparents the fish under it; it is
    /// null until then.
    /// </summary>
    private Transform m_successTransform;

    /// <summary>
    /// 물고기 Mesh Renderer.
    /// </summary>
    private Renderer m_fishMeshRenderer;

    /// <summary>
    /// True moves the fish toward +x in UpdateAi; the x bounds flip it.
    /// </summary>
    private bool m_isRightDirection = true;
    /// <summary>
    /// Starts as offsets around the casting point; Create turns them into absolute x bounds, e.g.
    /// casting x 5 gives (3, 7).
    /// </summary>
    private Vector2 m_moveMinMax = new Vector2(-2, 2);
    private float m_leftRightSpeed = 1.0f;
    /// <summary>
    /// Time.time after which UpdateAi rerolls direction and speed.
    /// </summary>
    private float m_nextRandomTime = 1.0f;
    /// <summary>
    /// Base (min, max) sideways speed range; each fight-state update copies or scales it into
    /// m_leftRightRandom before UpdateAi samples from it.
    /// </summary>
    private Vector2 m_leftRightRandomDefault = new Vector2(0.05f, 1.2f);
    private Vector2 m_leftRightRandom = new Vector2(0.05f, 1.2f);

    /// <summary>
    /// Lowest hp-ratio band limit seen from table results, starting at full health (1.0); dropping
    /// into a lower band resets the hit counter in DamagedEvent.
    /// </summary>
    private float m_oldCheckMaxHp = 1.0f;

    /// <summary>
    /// Gets the rare.
    /// </summary>
    /// <value>The rare.</value>
    public long Rare
    {
        get
        {
            return m_rare;
        }
    }

    /// <summary>
    /// Create assigns exactly one of this pair, chosen by the runtime type name of the controller
    /// it receives.
    /// </summary>
    private GameRootViewController GameRootViewController
    {
        get;
        set;
    }

    private PvpGameRootViewController PvpGameRootViewController
    {
        get;
        set;
    }

    /// <summary>
    /// Guards Create against running twice and UnLoad against running before Create.
    /// </summary>
    private bool IsLoad
    {
        get
        {
            return m_isLoad;
        }
    }

    public long MaxHp
    {
        get
        {
            return m_maxHp;
        }
        set
        {
            m_maxHp = value;
        }
    }

    public long Hp
    {
        get
        {
            return m_hp;
        }
        set
        {
            m_hp = value;
        }
    }

    public float OriginalProvocation
    {
        get
        {
            return m_orignalProvocation;
        }
        set
        {
            m_orignalProvocation = value;
        }
    }

    public float MaxProvocation
    {
        get
        {
            return m_maxProvocation;
        }
        set
        {
            m_maxProvocation = value;
        }
    }

    public float Provocation
    {
        get
        {
            return m_provocation;
        }
        set
        {
            m_provocation = value;
        }
    }

    public float Speed
    {
        get
        {
            return m_speed;
        }
        set
        {
            m_speed = value;
        }
    }

    /// <summary>
    /// Gets the mouth.
    /// </summary>
    /// <returns>The mouth.</returns>
    public Transform GetMouth()
    {
        return m_mouth;
    }

    #region Unity Function
    /// <summary>
    /// Awake this instance.
    /// </summary>
	private void Awake()
	{
        // The mouth dummy is the attach point for the line end and the anchor for the target UI.
        m_mouth = Util.GetComponentInChildren<Transform>(gameObject, "fish_mouth_dummy");
        m_animation = gameObject.GetComponentInChildren<Animation>();
        // The child Animation must have "move_slow" and "jump" states, or these lookups fail.
        m_animation["move_slow"].wrapMode = WrapMode.Loop;

        AnimationEvent ev1 = new AnimationEvent();
        ev1.time = 0.1f;
        ev1.functionName = "JumpStartCallBack";

        AnimationEvent ev2 = new AnimationEvent();
        // End event fires one second before the jump clip ends, e.g. 1.5 s into a 2.5 s clip.
        ev2.time = m_animation["jump"].length - 1.0f;
        ev2.functionName = "JumpEndCallBack";

        m_animation["jump"].clip.AddEvent(ev1);
        m_animation["jump"].clip.AddEvent(ev2);

        m_fishMeshRenderer = GetComponentInChildren<Renderer>();

        // Initialize must run before the first ChangeState.
        Initialize<States>();
        // Load has no handlers, so the fish does nothing until Create moves it to Idle.
        ChangeState(States.Load);
	}

    private void JumpStartCallBack()
    {
        // The splash spawns at water level (y = 0) directly under the fish.
        SingletonMonoBehaviour<ResourceManager>.Instance.SpawnPoolEffect("water_jump", new Vector3(transform.position.x, 0.0f, transform.position.z), Quaternion.identity, false);
    }

    private void JumpEndCallBack()
    {
        SingletonMonoBehaviour<ResourceManager>.Instance.SpawnPoolEffect("water_jump", new Vector3(transform.position.x, 0.0f, transform.position.z), Quaternion.identity, false);
    }
	#endregion

    #region Idle
    private void Idle_Enter()
    {
        // The mesh stays hidden while idle.
        setActiveFish(false);
        m_animation.Play("move_slow");
    }

    private void Idle_Exit()
    {
        // 50/50 start direction: 0–499 means right.
        int random = UnityEngine.Random.Range(0, 1000);

        if (random < 500)
            m_isRightDirection = true;
        else
            m_isRightDirection = false;

    }
    #endregion

    #region Hook
    /// <summary>
    /// Hooking is accepted only from Idle; calls in any other state are ignored.
    /// </summary>
    public void HookStartEvent()
    {
        if ((States)GetState() == States.Idle)
        {
            ChangeState(States.Hook);
        }
    }
    private void Hook_Enter()
    {
    }
    private void Hook_Update()
    {
        // m_fishLineEnd comes from Create, so this state must not be entered before Create.
        m_fishLineEnd.transform.position = m_mouth.position; 
    }
    #endregion

    #region Fighting
    /// <summary>
    /// The fight starts only from Hook, always in Run.
    /// </summary>
    public void FightStartEvent()
    {
        if ((States)GetState() == States.Hook)
        {
            ChangeState(States.Run);
        }
    }

    private void Run_Update()
    {
        m_fishLineEnd.transform.position = m_mouth.position;
        m_leftRightRandom = m_leftRightRandomDefault;
        UpdateAi();
    }

    private void Crazy_Update()
    {
        m_fishLineEnd.transform.position = m_mouth.position;
        // Doubles the range, e.g. (0.05, 1.2) becomes (0.1, 2.4), so swings are faster.
        m_leftRightRandom = m_leftRightRandomDefault * 2.0f;
        UpdateAi();
    }

    private void HardCrazy_Update()
    {
        m_fishLineEnd.transform.position = m_mouth.position;
        // Scales the range to (0.075, 1.8).
        m_leftRightRandom = m_leftRightRandomDefault * 1.5f;
        UpdateAi();
    }

    private void Keep_Update()
    {
        m_fishLineEnd.transform.position = m_mouth.position;
        m_leftRightRandom = m_leftRightRandomDefault;
        UpdateAi();
    }

    private void Jump_Enter()
    {
        setActiveFish(true);
        // The mesh is shown only for the jump; Jump_Exit hides it again.
        m_animation.CrossFade("jump");
    }

    private void Jump_Update()
    {
        m_fishLineEnd.transform.position = m_mouth.position;

        // Wandering pauses until the jump clip stops playing.
        if (m_animation.IsPlaying("jump") == false)
            UpdateAi();
    }

    private void Jump_Exit()
    {
        setActiveFish(false);
    }
    

    private void Stun_Update()
    {
        m_fishLineEnd.transform.position = m_mouth.position;
        m_leftRightRandom = m_leftRightRandomDefault;
        UpdateAi();
    }

    private void Slow_Update()
    {
        m_fishLineEnd.transform.position = m_mouth.position;
        m_leftRightRandom = m_leftRightRandomDefault;
        UpdateAi();
    }

    private void SplashWater_Update()
    {
        m_fishLineEnd.transform.position = m_mouth.position;
        m_leftRightRandom = m_leftRightRandomDefault;
        UpdateAi();
    }

    private void Dive_Update()
    {
        m_fishLineEnd.transform.position = m_mouth.position;
        m_leftRightRandom = m_leftRightRandomDefault;
        UpdateAi();
    }

    private void Provocation_Update()
    {
        m_fishLineEnd.transform.position = m_mouth.position;
        m_leftRightRandom = m_leftRightRandomDefault;
        UpdateAi();
    }

    private void Groggy_Update()
    {
        // Groggy keeps the line pinned but no longer moves the fish.
        m_fishLineEnd.transform.position = m_mouth.position;
    }

    // NewState
    private void HardDive_Update()
    {
        m_fishLineEnd.transform.position = m_mouth.position;
        m_leftRightRandom = m_leftRightRandomDefault;
        UpdateAi();
    }

    private void ReverseDive_Update()
    {
        m_fishLineEnd.transform.position = m_mouth.position;
        m_leftRightRandom = m_leftRightRandomDefault;
        UpdateAi();
    }

    private void StealHook_Enter()
    {
        // Unlike Jump, the mesh is not shown here, and m_leftRightRandom keeps the range from the
        // previous state.
        m_animation.CrossFade("jump");
    }

    private void StealHook_Update()
    {
        m_fishLineEnd.transform.position = m_mouth.position;

        if (m_animation.IsPlaying("jump") == false)
            UpdateAi();
    }

    private void HardSplashWater_Update()
    {
        m_fishLineEnd.transform.position = m_mouth.position;
        m_leftRightRandom = m_leftRightRandomDefault;
        UpdateAi();
    }

    private void ReverseMotion_Update()
    {
        m_fishLineEnd.transform.position = m_mouth.position;
        m_leftRightRandom = m_leftRightRandomDefault;
        UpdateAi();
    }

    private void ReverseProvocation_Update()
    {
        m_fishLineEnd.transform.position = m_mouth.position;
        m_leftRightRandom = m_leftRightRandomDefault;
        UpdateAi();
    }

    private void DiveAndReverseDive_Update()
    {
        m_fishLineEnd.transform.position = m_mouth.position;
        m_leftRightRandom = m_leftRightRandomDefault;
        UpdateAi();
    }

    

    #endregion

    #region Event
    // Ai
    private void UpdateAi()
    {
        // Random value;
        if (Time.time > m_nextRandomTime)
        {
            // Values 501–999 turn right and 0–500 turn left, so right is picked slightly less than
            // half the time.
            int random = UnityEngine.Random.Range(0, 1000);

            if (random > 500)
                m_isRightDirection = true;
            else
                m_isRightDirection = false;

            // Direction and speed hold for 0.3–1.2 s before the next reroll.
            m_nextRandomTime = Time.time + UnityEngine.Random.Range(0.3f, 1.2f);
            // Speed is in world units per second, taken from the range the current state set.
            m_leftRightSpeed = UnityEngine.Random.Range(m_leftRightRandom.x, m_leftRightRandom.y);
        }

        Vector3 position = Vector3.zero;
        
        if (m_isRightDirection)
        {
            position = new Vector3(transform.position.x + m_leftRightSpeed * Time.deltaTime, transform.position.y, transform.position.z);
            // The look vector is the old position minus the new one, so the transform's forward
            // axis points against the travel direction.
            Vector3 relativePos = transform.position - position;
            Quaternion rotation = Quaternion.LookRotation(relativePos);
            // Turns gradually at a rate of 2 × deltaTime per frame instead of snapping to the new
            // heading.
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 2.0f);
            transform.position = position;
   


            // The bound is checked after moving, so the fish can pass it by one frame's step
            // before reversing.
            if (transform.position.x > m_moveMinMax.y)
                m_isRightDirection = false;
        }
        else
        {
            position = new Vector3(transform.position.x - m_leftRightSpeed * Time.deltaTime, transform.position.y, transform.position.z);
            Vector3 relativePos = transform.position - position;
            Quaternion rotation = Quaternion.LookRotation(relativePos);
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 2.0f);
            transform.position = position;
    

            if (transform.position.x < m_moveMinMax.x)
                m_isRightDirection = true;
        }
    }

    /// <summary>
    /// Ai Damaged Event call.
    /// </summary>
    /// <param name="damageType">Damage type.</param>
    /// <param name="damage">Damage.</param>
    public void DamagedEvent(Global.DamageType damageType, long damage)
    {
        // Damage is ignored once Groggy or once Hp has already reached zero.
        if (((States)GetState() == States.Groggy) || (Hp <= 0))
            return;

        Hp -= damage;

        if (Hp <= 0)
        {
            // Clamps overkill, e.g. 30 Hp hit for 50 stores 0, not −20.
            Hp = 0;

            // Groggy stops further damage handling through the guard above.
            ChangeState(States.Groggy);

            // Pvp
            if(SingletonMonoBehaviour<AppController>.Instance.GameMode == GameMode.Pvp)
            {
                // In PvP, the zero Hp and the new state's name are sent to the network manager.
                SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.SendPacketFishHp((int)Hp);
                SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.SendPacketFishCondition(GetState().ToString());
            }
        }
        else
        {
            // For normal and critical hits, the table picks the next state from the hp ratio and
            // the hit count, e.g. 300/500 gives 0.6.
            if ((damageType == Global.DamageType.Normal) ||
                (damageType == Global.DamageType.Critical))
            {
                m_damageCount++;

                FishStateChangeRet changeState = SingletonMonoBehaviour<TableManager>.Instance.GetFishState(
                    m_fishStateGroupIdx,
                    (States)GetState(),
                    (float)m_hp/(float)m_maxHp,
                    m_damageCount);

                // The counter wraps: the tenth hit is queried with 10, then the count restarts at
                // 0.
                if (m_damageCount >= 10)
                    m_damageCount = 0;

                // 초기화
                if (m_oldCheckMaxHp > changeState.m_maxCheckHp)
                {
                    m_damageCount = 0;
                    m_oldCheckMaxHp = changeState.m_maxCheckHp;
                }

                // The state from the table is applied even if it equals the current one.
                ChangeState(changeState.m_nextState);
            }
            else if (damageType == Global.DamageType.Fever)
            {
                long nextDamageCounterResetValue;

                // Fever hits take a random state from the table, which also returns the counter's
                // next value through the out parameter.
                FishStateChangeRet changeState = SingletonMonoBehaviour<TableManager>.Instance.GetFishFeverRandomState(
                    m_fishStateGroupIdx,
                    (States)GetState(),
                    (float)m_hp/(float)m_maxHp,
                    m_damageCount,
                    out nextDamageCounterResetValue);

                m_damageCount = nextDamageCounterResetValue;

                // Reset
                if (m_oldCheckMaxHp > changeState.m_maxCheckHp)
                    m_oldCheckMaxHp = changeState.m_maxCheckHp;

                ChangeState(changeState.m_nextState);
            }

            // Pvp
            if(SingletonMonoBehaviour<AppController>.Instance.GameMode == GameMode.Pvp)
            {
                SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.SendPacketFishHp((int)Hp);
                SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.SendPacketFishCondition(GetState().ToString());
            }
        }
    }

    /// <summary>
    /// Ai Stun event call.
    /// </summary>
    public void StunEvent()
    {
        // Stun is entered only from Jump; every other state returns without sending anything.
        if ((((States)GetState() == States.Jump) && ((States)GetState() != States.Groggy)) == false)
            return;

        ChangeState(States.Stun);

        // Pvp
        if(SingletonMonoBehaviour<AppController>.Instance.GameMode == GameMode.Pvp)
        {
            SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.SendPacketFishCondition(GetState().ToString());
        }
    }

    /// <summary>
    /// Lowers Provocation with a floor at zero, e.g. 300 with inc 350 gives 0.
    /// </summary>
    public void ProvocationEvent(long inc)
    {
        Provocation -= inc;

        if (Provocation <= 0.0f)
            Provocation = 0.0f;
    }
    #endregion

    #region Result
    #region Landing
    /// <summary>
    /// Shows the fish tilted, puts it at y = −1 and tweens it up 4 units over 2.5 s while the
    /// struggle clip loops.
    /// </summary>
    private IEnumerator Landing_Enter()
    {
        setActiveFish(true);
        m_animation["struggle"].wrapMode = WrapMode.Loop;
        m_animation.CrossFade("struggle", 0.3f);

        transform.eulerAngles = new Vector3(60, 90, 0);
        transform.position = new Vector3(transform.position.x, -1.0f, transform.position.z);

        Hashtable ht1 = new Hashtable();
        ht1.Add("y", transform.position.y + 4.0f);
        ht1.Add("time", 2.5f);

        iTween.MoveTo(gameObject, ht1);

        // 물고기 등장
        yield return new WaitForSeconds(0.1f);

        yield return null;
    }

    private void Landing_LateUpdate()
    {
        m_fishLineEnd.transform.position = m_mouth.position;
    }

    private void Landing_Exit()
    {
        // Stops any running tween so a landing left early does not keep moving the fish.
        iTween[] iTweens = GetComponentsInChildren<iTween>();
        for (int i = 0; i < iTweens.Length; ++i)
            iTweens[i].enabled = false;

        // Returns struggle to play-once so the blend in ShakeEvent ends and
        // ResultSuccessShake_Update can switch back to move_slow.
        m_animation["struggle"].wrapMode = WrapMode.Once;
    }

    public void LandingStartEvent()
    {
        // Calls during Landing are ignored, so the tween is not restarted.
        if ((States)GetState() != States.Landing)
        {
            ChangeState(States.Landing);
        }
    }
    #endregion

    #region ResultSuccess

    private void ResultSuccess_Enter()
    {
        setActiveFish(true);
        // The fish becomes a child of the target, so later forces on the target's Rigidbody carry
        // it along.
        transform.parent = m_successTransform;
        transform.position = m_successTransform.position;

        // 포지션 보정.
        transform.position = transform.position - (Vector3.Distance(transform.position, m_mouth.position) * Vector3.up);

        transform.eulerAngles = new Vector3(90, 90, 0);

        m_animation.CrossFade("move_slow");

        float randomValue0 = UnityEngine.Random.Range(-15, 15);
        float randomValue1 = UnityEngine.Random.Range(-15, 15);

        // The Rigidbody is optional; without one the fish just sits at the target.
        Rigidbody rigidbody = transform.parent.GetComponent<Rigidbody>();

        if(rigidbody != null)
        {
            rigidbody.velocity = Vector3.zero;
            rigidbody.angularVelocity = Vector3.zero;

            // The integer Range overload excludes its max, so each force component is −15 to 14.
            rigidbody.AddForce(new Vector3(randomValue0, 0, randomValue1));

            // Values from −1000 to 0 give −10 torque, so 1001 of the 2000 outcomes spin one way
            // and 999 the other.
            int rt = UnityEngine.Random.Range(-1000, 1000);
            float rv = 10.0f;

            if (rt <= 0.0f)
                rv = -10.0f;

            rigidbody.AddTorque(new Vector3(0, rv, 0));
        }
    }

    private void ResultSuccess_LateUpdate()
    {
        m_fishLineEnd.transform.position = m_mouth.position; 
    }

    public void ResultSuccessEvent(Transform target)
    {
        // Success is accepted only after Landing; m_successTransform must be set before the state
        // changes.
        if ((States)GetState() == States.Landing)
        {
            m_successTransform = target;
            ChangeState(States.ResultSuccess);
        }
    }
    #endregion

    #region ResultFail
    private IEnumerator ResultFail_Enter()
    {
        m_animation.Play("jump");
        yield return null;
    }

    /// <summary>
    /// Ai Result event call.
    /// </summary>
    public void ResultFailEvent()
    {
        // Failure is ignored once landing or any result state has started.
        if (((States)GetState() != States.ResultFail) &&
            ((States)GetState() != States.ResultSuccess) &&
            ((States)GetState() != States.Landing))
        {
            ChangeState(States.ResultFail);
        }
    }
    #endregion

    #region Pvp Result
    public void PvpResultLoseEvent()
    {
        // A PvP loss is ignored in the same states as ResultFailEvent, plus an existing loss.
        if (((States)GetState() != States.PvpResultLose) &&
            ((States)GetState() != States.ResultSuccess) &&
            ((States)GetState() != States.Landing))
        {
            ChangeState(States.PvpResultLose);
        }
    }

    private IEnumerator PvpResultLose_Enter()
    {
        yield return null;
    }
    #endregion
    #endregion

    #region Process Function

    /// <summary>
    /// Create the specified gameRootViewController, fishLineEnd, castingPostion, rare, hp, provocation and fishStateGroupIdx.
    /// </summary>
    /// <param name="gameRootViewController">Game root view controller.</param>
    /// <param name="fishLineEnd">Fish line end.</param>
    /// <param name="castingPostion">Casting postion.</param>
    /// <param name="rare">Rare.</param>
    /// <param name="hp">Hp.</param>
    /// <param name="provocation">Provocation.</param>
    /// <param name="fishStateGroupIdx">Fish state group index.</param>
    public void Create(
        ViewController gameRootViewController, 
        Transform fishLineEnd, 
        Vector3 castingPostion, 
        long rare, 
        long hp, 
        long provocation,
        long fishStateGroupIdx)
    {
        // Runs once per load; later calls are ignored until UnLoad clears the flag.
        if(IsLoad == true)
            return;

        // Matches on the type name string, so a controller of any other type leaves both
        // properties as they were.
        if(gameRootViewController.GetType().ToString() == "GameRootViewController")
        {
            this.GameRootViewController = (GameRootViewController)gameRootViewController;
            this.PvpGameRootViewController = null;
        }
        else if(gameRootViewController.GetType().ToString() == "PvpGameRootViewController")
        {
            this.GameRootViewController = null;
            this.PvpGameRootViewController = (PvpGameRootViewController)gameRootViewController;
        }

        m_fishLineEnd = fishLineEnd;
        m_rare = rare;
        m_fishStateGroupIdx = fishStateGroupIdx;
        transform.position = castingPostion;
        MaxHp = hp;
        Hp = hp;
        // Makes the wander bounds absolute around the casting x.
        m_moveMinMax = new Vector2(castingPostion.x + m_moveMinMax.x, castingPostion.x + m_moveMinMax.y);

        OriginalProvocation = provocation;
        MaxProvocation = provocation;
        Provocation = provocation;

        // The flag is set before Idle so Create cannot run again while this fish is live.
        m_isLoad = true;
		ChangeState(States.Idle);
    }

    /// <summary>
    /// Unload this instance.
    /// </summary>
    public void UnLoad()
    {
        if (IsLoad == false)
            return;

        // The game object goes back to ResourceManager before the flag is cleared.
        SingletonMonoBehaviour<ResourceManager>.Instance.UnLoad(gameObject);

        // destory 이기 때문에.
        m_isLoad = false;
    }
    #endregion

    #region ResultSuccessShake
    private void ResultSuccessShake_Enter()
    {
    }

    private void ResultSuccessShake_Update()
    {
        // Once the struggle blend from ShakeEvent finishes, the swim loop is blended back in.
        if (m_animation.IsPlaying("struggle") == false)
            m_animation.Blend("move_slow");

        m_fishLineEnd.transform.position = m_mouth.position; 
    }

    public void ShakeEvent()
    {
        // The state changes only from ResultSuccess, but the push and struggle below apply in any
        // state while the fish has a parent.
        if ((States)GetState() == States.ResultSuccess)
        {
            ChangeState(States.ResultSuccessShake);
        }

        
        if (transform.parent != null)
        {
            // Integer draws from −20 to 19 for a push on the x and z axes.
            float randomValue0 = UnityEngine.Random.Range(-20, 20);
            float randomValue1 = UnityEngine.Random.Range(-20, 20);

            Rigidbody rigidbody = transform.parent.GetComponent<Rigidbody>();

            if(rigidbody != null)
            {
                rigidbody.AddForce(new Vector3(randomValue0, 0, randomValue1));
                rigidbody.AddTorque(new Vector3(0, UnityEngine.Random.Range(-5.0f, 5.0f), 0));
            }

            m_animation.Blend("struggle");
        }
        
    }
    #endregion

    /// <summary>
    /// Toggles only the mesh renderer's game object and does nothing when it is already in the
    /// requested state, so it logs only real changes.
    /// </summary>
    private void setActiveFish(bool active)
    {
        if(active == true)
        {
            if(m_fishMeshRenderer.gameObject.activeSelf == true)
                return;
        }
        else
        {
            if(m_fishMeshRenderer.gameObject.activeSelf == false)
                return;
        }

        CDebug.logFormat("setActiveFish {0}", active);
        m_fishMeshRenderer.gameObject.SetActive(active);
    }
}
