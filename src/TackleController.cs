/*
 * Drives a fishing rod, reel, line and float as a state machine. Create builds the tackle from
 * loaded prefabs and textures. Public *Event methods then move it through casting, waiting for a
 * bite, hooking, fighting, landing and losing, each acting only from its expected state. Entering
 * a state plays matching rod and reel animations and forwards the event to the line or float
 * controller. Fight updates turn the tackle toward the fish and bend the rod by the tension
 * reported by whichever root controller Create stored.
 */
using UnityEngine;
using System;
using Zenderex.StateMachine;

public class TackleController : StateBehaviour
{
	public enum States
	{
		Load,
		Idle,
		FlyFishLine,
		HookDelay,
		Hook,
		FightStart,
		FightIdle,
		FightAttackNormal,
		Landing,
		ResultFail,
		PvpResultLose,
	}

	private Animation m_rodAnimation;
	private Animation m_reelAnimation;
	private FishLineController m_fishLineController;

	private FloatController m_floatController;

	private GameObject m_rootRod;
	private GameObject m_rootReel;
	private GameObject m_rootGrip;

	/// <summary>
	/// Create sets at most one of these. Every method checks the normal controller first and falls
	/// back to the PvP one.
	/// </summary>
	private GameRootViewController GameRootViewController { get; set; }
	private PvpGameRootViewController PvpGameRootViewController { get; set; }

	private TweenPosition m_tweenPosition;
	private Vector3 m_cachedPosition;

	/// <summary>
	/// Guards Create and Unload, so the tackle is built only once until Unload clears it.
	/// </summary>
	[SerializeField]
	private bool m_isLoad = false;
	private bool IsLoad { get { return m_isLoad; } }
	
	/// <summary>
	/// Reads and writes straight through to the line controller, which exists only after Create.
	/// </summary>
	public Vector3 FishLineStartPosition
	{
		get
		{
			return m_fishLineController.StartPosition;
		}
		set
		{
			m_fishLineController.StartPosition = value;
		}
	}

	public Transform GetFishLineEnd()
	{
		return m_fishLineController.GetEnd();
	}

	public int GetFishLineLength()
	{
		return m_fishLineController.Length;
	}

	// Use this for initialization
	void Awake () {
		// Load is a holding state with no behaviour; Create moves the machine to Idle once the
		// tackle is built.
		Initialize<States>();
		ChangeState(States.Load);
	}

	private void Load_Enter()
	{
		
	}

	//	待機
	private void Idle_Enter()
	{	
		m_reelAnimation.Play("idle01");
		m_rodAnimation.Play("idle01");
	}

	public void ThrowFishLineEvent()
	{
		if(GetState() == States.Idle)
		{
			ChangeState(States.FlyFishLine);
		}
	}

	//	釣り糸飛ばし
	private void FlyFishLine_Enter()
	{
		m_reelAnimation.Play("throw01");
		m_rodAnimation.Play("throw01");
		// The line controller was created with this component as its owner. FlyEndFishLineEvent is
		// honoured only while still in FlyFishLine.
		m_fishLineController.ThrowStartEvent();
	}

	//	ウキ待機
	private void HookDelay_Enter()
	{
		m_reelAnimation.Play("idle02");
		m_rodAnimation.Play("idle02");
		m_floatController.ReadyEvent();
	}

	public void HookStartEvent()
	{
		if(GetState() == States.HookDelay)
		{
			ChangeState(States.Hook);
		}
	}

	/// <summary>
	/// A missed hook goes straight to ResultFail, but only while in Hook.
	/// </summary>
	public void HookFailEvent()
	{
		if(GetState() == States.Hook)
		{
			ChangeState(States.ResultFail);
		}
	}

	//	ウキアタリ
	private void Hook_Enter()
	{
		m_floatController.HookStartEvent();
	}

	public void FlyEndFishLineEvent(Transform fishLineEnd)
	{
		if(GetState() == States.FlyFishLine)
		{
			// Notifies whichever root controller is set, then waits for a bite in HookDelay.
			if(GameRootViewController != null)
			{
				GameRootViewController.FishLineFlyEndEvent();
			}
			else if(PvpGameRootViewController != null)
			{
				PvpGameRootViewController.FishLineFlyEndEvent();
			}

			ChangeState(States.HookDelay);
		}
	}

	//	戦闘開始
	private void FightStart_Enter()
	{
		m_rodAnimation.Play("hook");
		m_reelAnimation.Play("hook");
		m_fishLineController.FightingStartEvent();
	}

	private void FightStart_Update()
	{
		FishController fishController = null;

		if(GameRootViewController != null)
		{
			fishController = GameRootViewController.FishController;
		}
		else if(PvpGameRootViewController != null)
		{
			fishController = PvpGameRootViewController.FishController;
		}

		if(fishController != null)
		{
			// Only the yaw changes: the look rotation's y angle replaces the tackle's own while x
			// and z are kept. The tackle turns toward the fish without tilting.
			Quaternion rotLook = Quaternion.LookRotation(fishController.transform.position - transform.position, Vector3.up);
			transform.eulerAngles = new Vector3(transform.eulerAngles.x, rotLook.eulerAngles.y, transform.eulerAngles.z);
		}
	}

	public void FightStartEvent()
	{
		if(GetState() == States.Hook)
		{
			ChangeState(States.FightStart);
		}
	}
	
	//	戦闘時通常ロッド
	public void FightIdle_Enter()
	{
		// Only the reel is started here; the rod clip is positioned every frame in
		// FightIdle_Update.
		m_reelAnimation.Play("fight_def");
	}
	
	public void FightIdle_Update()
	{
		FishController fishController = null;
		
		if(GameRootViewController != null)
		{
			fishController = GameRootViewController.FishController;
		}
		else if(PvpGameRootViewController != null)
		{
			fishController = PvpGameRootViewController.FishController;
		}

		if(fishController != null)
		{
			Quaternion rotLook = Quaternion.LookRotation(fishController.transform.position - transform.position, Vector3.up);
			transform.eulerAngles = new Vector3(transform.eulerAngles.x, rotLook.eulerAngles.y, transform.eulerAngles.z);
		}

		//	テンションがある程度あったら、ロッド曲げ
		if(GameRootViewController != null)
		{
			// Tension positions the rod clip rather than playing it. Tension 0.6 gives
			// normalizedTime 0.2, and full tension 1.0 reaches a third of the clip.
			m_rodAnimation["fight_def"].normalizedTime = GameRootViewController.GetTensionNormalizedAmount() / 3;
		}
		else if(PvpGameRootViewController != null)
		{
			m_rodAnimation["fight_def"].normalizedTime = PvpGameRootViewController.GetTensionNormalizedAmount() / 3;
		}
		m_rodAnimation.Play("fight_def");

		// A negative speed plays the looping reel clip backwards while idling in the fight.
		m_reelAnimation["fight_def"].speed = -1.5f;
	}

	//	戦闘時通常ロッド
	private void FightAttackNormal_Enter()
	{
		//	テンションがある程度あったら、ロッド曲げ
		if(GameRootViewController != null)
		{
			// Sets the bend before the first frame so the rod does not snap when the update takes
			// over.
			m_rodAnimation["fight_def"].normalizedTime = GameRootViewController.GetTensionNormalizedAmount() / 3;
		}
		else if(PvpGameRootViewController != null)
		{
			m_rodAnimation["fight_def"].normalizedTime = PvpGameRootViewController.GetTensionNormalizedAmount() / 3;
		}

		m_rodAnimation.Play("fight_def");
		m_reelAnimation.Play("fight_def");
	}

	private void FightAttackNormal_Update()
	{
		if(GameRootViewController != null)
		{
			m_rodAnimation["fight_def"].normalizedTime = GameRootViewController.GetTensionNormalizedAmount() / 3;
		}
		else if(PvpGameRootViewController != null)
		{
			m_rodAnimation["fight_def"].normalizedTime = PvpGameRootViewController.GetTensionNormalizedAmount() / 3;
		}

		m_rodAnimation.Play("fight_def");

		if(GameRootViewController != null)
		{
			if(0 < GameRootViewController.GetTensionNormalizedAmount())
			{
				// Reel speed falls as tension rises: 0.5 gives 1.5 / 1.0 = 1.5, and 1.0 gives
				// 0.75. At zero tension the division is skipped and the previous speed stays.
				m_reelAnimation["fight_def"].speed = 1.5f / (GameRootViewController.GetTensionNormalizedAmount() * 2.0f);
			}
		}
		else if(PvpGameRootViewController != null)
		{
			if(0 < PvpGameRootViewController.GetTensionNormalizedAmount())
			{
				m_reelAnimation["fight_def"].speed = 1.5f / (PvpGameRootViewController.GetTensionNormalizedAmount() * 2.0f);
			}
		}

		FishController fishController = null;
		
		if(GameRootViewController != null)
		{
			fishController = GameRootViewController.FishController;
		}
		else if(PvpGameRootViewController != null)
		{
			fishController = PvpGameRootViewController.FishController;
		}

		if(fishController != null)
		{
			Quaternion rotLook = Quaternion.LookRotation(fishController.transform.position - transform.position, Vector3.up);
			transform.eulerAngles = new Vector3(transform.eulerAngles.x, rotLook.eulerAngles.y, transform.eulerAngles.z);
		}
	}

	public void FightAttackNormalEvent()
	{
		// An attack can begin directly after the hook (FightStart) or from the idle fight loop.
		if(GetState() == States.FightStart || GetState() == States.FightIdle)
		{
			ChangeState(States.FightAttackNormal);
		}
	}

	public void FightAttackEndEvent()
	{
		// Ending an attack returns to FightIdle, which re-targets the fish and resumes the
		// reversed reel.
		if(GetState() == States.FightAttackNormal)
		{
			ChangeState(States.FightIdle);
		}
	}

	private void Landing_Enter()
	{
		m_rodAnimation.Play("landing01");
		m_reelAnimation.Play("landing01");

		m_fishLineController.LandingEvent();
	}

	private void Landing_Update()
	{
		// Each frame, both clips are held at their halfway point, so the landing pose freezes
		// there instead of finishing.
		if(m_rodAnimation.IsPlaying("landing01"))
		{
			if(m_rodAnimation["landing01"].normalizedTime > 0.5f)
			{
				m_rodAnimation["landing01"].normalizedTime = 0.5f;
			}
		}

		if(m_reelAnimation.IsPlaying("landing01"))
		{
			if(m_reelAnimation["landing01"].normalizedTime > 0.5f)
			{
				m_reelAnimation["landing01"].normalizedTime = 0.5f;
			}
		}
	}

	public void LandingEvent()
	{
		// Entering from any state other than Landing first stops every coroutine on this
		// component.
		if(GetState() != States.Landing)
		{
			StopAllCoroutines();
			ChangeState(States.Landing);
		}
	}

	public void ResultSuccessEvent()
	{
		// Stops the shake before hiding the parts. Each null check covers a part that Create did
		// not obtain.
		TensionEvent(false);

		if(m_rootRod != null)
		{
			m_rootRod.SetActive(false);
		}
		if(m_rootReel != null)
		{
			m_rootReel.SetActive(false);
		}
		if(m_rootGrip != null)
		{
			m_rootGrip.SetActive(false);
		}
	}

	public void TensionEvent(bool high)
	{
		if(high)
		{
			// Enables the ping-pong shake that Create set up along x.
			m_tweenPosition.enabled = true;
		}
		else
		{
			m_tweenPosition.enabled = false;
		}
	}

	//	負け
	private void ResultFail_Enter()
	{
		StopAllCoroutines();

		m_rodAnimation.Play("idle02");
		m_reelAnimation.Play("idle02");

		// Removes every iTween in the hierarchy so none keeps moving the tackle, then restores the
		// position captured in Create before LookAt.
		iTween[] tweenInfo = gameObject.GetComponentsInChildren<iTween>();
		if(tweenInfo != null)
		{
			for(int i = 0; i < tweenInfo.Length; i++)
			{
				tweenInfo[i].enabled = false;
				Destroy(tweenInfo[i]);
			}
		}
		m_tweenPosition.enabled = false;

		transform.position = m_cachedPosition;
		
		m_fishLineController.ResultFailEvent();
	}

	public void ResultFailEvent()
	{
		if(GetState() != States.ResultFail)
		{
			ChangeState(States.ResultFail);
		}
	}

	public void PvpResultLoseEvent()
	{
		if(GetState() != States.PvpResultLose)
		{
			ChangeState(States.PvpResultLose);
		}
	}

	//	pvp負け
	private void PvpResultLose_Enter()
	{
		// Same teardown as ResultFail_Enter, but it ends with the line's PvP-loss event.
		StopAllCoroutines();
		
		m_rodAnimation.Play("idle02");
		m_reelAnimation.Play("idle02");
		
		iTween[] tweenInfo = gameObject.GetComponentsInChildren<iTween>();
		if(tweenInfo != null)
		{
			for(int i = 0; i < tweenInfo.Length; i++)
			{
				tweenInfo[i].enabled = false;
				Destroy(tweenInfo[i]);
			}
		}
		m_tweenPosition.enabled = false;
		
		transform.position = m_cachedPosition;

		m_fishLineController.PvpResultLoseEvent();
	}
	
	public void Create(ViewController gameRootViewController, Transform castingPosition, string rodTextureName, string gripPrefabName, string gripTexutreName, string reelType, string reelPrefabName, string reelBodyTextureName, string reelHandleTextureName, int fishLineLength)
	{
		// Runs only while unloaded. The controller is chosen by its exact runtime type name, so a
		// type with any other name sets neither field.
		if (IsLoad == false)
		{
			if (gameRootViewController.GetType().ToString() == "GameRootViewController") {
				GameRootViewController = (GameRootViewController)gameRootViewController;
				PvpGameRootViewController = null;
			}
			else if (gameRootViewController.GetType().ToString() == "PvpGameRootViewController") {
				GameRootViewController = null;
				PvpGameRootViewController = (PvpGameRootViewController)gameRootViewController;
			}

			m_rodAnimation = gameObject.GetComponent<Animation>();

			// The position is captured here, before LookAt and before the shake tween, and the
			// failure states return to it.
			m_cachedPosition = transform.position;

			//	釣り竿テクスチャ
			string path = string.Empty;
			SkinnedMeshRenderer rodSkinnedMeshRenderer = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
			if(rodSkinnedMeshRenderer != null)
			{
				path = "Rod/Texture/"+rodTextureName;
				rodSkinnedMeshRenderer.material.mainTexture = SingletonMonoBehaviour<ResourceManager>.Instance.Load(path) as Texture;
			}

			//	グリップ
			path = "Grip/"+gripPrefabName;
			// Spawned at Vector3.one, then zeroed locally after parenting, because assigning the
			// parent keeps the world position.
			m_rootGrip = Instantiate(SingletonMonoBehaviour<ResourceManager>.Instance.Load(path), Vector3.one, Quaternion.identity) as GameObject;
			if(m_rootGrip != null)
			{
				m_rootGrip.transform.parent = Util.GetGameObjectInChildren(gameObject, "grip_p_dummy").transform;
				m_rootGrip.transform.localPosition = Vector3.zero;
				
				MeshRenderer meshRenderer = m_rootGrip.GetComponentInChildren<MeshRenderer>();
				path = "Grip/Texture/"+gripTexutreName;
				meshRenderer.material.mainTexture = SingletonMonoBehaviour<ResourceManager>.Instance.Load(path) as Texture;

				//	ロッド
				m_rootRod = Util.GetGameObjectInChildren(gameObject, "Stick");
			}

			//	リール
			path = "Reel/"+reelPrefabName;
			GameObject rootReel = Instantiate(SingletonMonoBehaviour<ResourceManager>.Instance.Load(path), Vector3.one, Quaternion.identity) as GameObject;
			if(rootReel != null)
			{
				string dummyName = "reel_p_dummy";
				// Bait reels mount on the grip dummy named reel_p_dummy_r; all other types use
				// reel_p_dummy.
				if(reelType == "bait") {
					dummyName = "reel_p_dummy_r";
				}

				// The reel depends on the grip: it copies the dummy's world pose and then becomes
				// its child.
				Transform dummyTransform = Util.GetGameObjectInChildren(m_rootGrip, dummyName).transform;
				rootReel.transform.position = dummyTransform.position;
				rootReel.transform.rotation = dummyTransform.rotation;
				rootReel.transform.parent = dummyTransform;

				MeshRenderer meshRenderer = Util.GetGameObjectInChildren(rootReel, "Brake").GetComponent<MeshRenderer>();
				path = "Reel/Texture/"+reelBodyTextureName;
				meshRenderer.material.mainTexture = SingletonMonoBehaviour<ResourceManager>.Instance.Load(path) as Texture;
				// The body texture loaded from one path is applied to both the Brake and Round
				// meshes.
				meshRenderer = Util.GetGameObjectInChildren(rootReel, "Round").GetComponent<MeshRenderer>();
				meshRenderer.material.mainTexture = SingletonMonoBehaviour<ResourceManager>.Instance.Load(path) as Texture;

				path = "Reel/Texture/"+reelHandleTextureName;
				meshRenderer = Util.GetGameObjectInChildren(rootReel, "Handle").GetComponent<MeshRenderer>();
				meshRenderer.material.mainTexture = SingletonMonoBehaviour<ResourceManager>.Instance.Load(path) as Texture;

				m_reelAnimation = rootReel.GetComponent<Animation>();

				m_rootReel = rootReel;
			}

			//	釣り糸
			path = "Item/FishLine";
			// The line becomes a child of the tackle. It starts at the "dummy" node and is told
			// the casting position and length.
			GameObject fishLine = Instantiate(SingletonMonoBehaviour<ResourceManager>.Instance.Load(path), Vector3.one, Quaternion.identity) as GameObject;
			if(fishLine != null)
			{
				fishLine.transform.parent = transform;
				m_fishLineController = fishLine.AddComponent<FishLineController>();

				GameObject fishLineStart = Util.GetGameObjectInChildren(gameObject, "dummy");
				m_fishLineController.Create(this, fishLineStart.transform, fishLineLength, castingPosition);
			}
			
			// Idle and fight clips loop. Throw, hook and landing keep whatever wrap mode their
			// clips already have.
			m_reelAnimation["fight_def"].wrapMode = WrapMode.Loop;

			m_rodAnimation["idle01"].wrapMode = WrapMode.Loop;
			m_reelAnimation["idle01"].wrapMode = WrapMode.Loop;
			m_rodAnimation["idle02"].wrapMode = WrapMode.Loop;
			m_reelAnimation["idle02"].wrapMode = WrapMode.Loop;

			// Turns the tackle toward the casting point once; fight updates later change only its
			// yaw.
			transform.LookAt(castingPosition);
			
			m_tweenPosition = gameObject.AddComponent<TweenPosition>();
			// The shake swings x between -0.02 and 0.02 at the current y and z, over 0.08 s per
			// leg. It stays off until TensionEvent(true).
			m_tweenPosition.from = new Vector3(-0.02f, transform.position.y, transform.position.z);
			m_tweenPosition.to = new Vector3(0.02f, transform.position.y, transform.position.z);
			m_tweenPosition.style = UITweener.Style.PingPong;
			m_tweenPosition.duration = 0.08f;
			m_tweenPosition.enabled = false;
			
			path = "Float/float03";
			UnityEngine.Object float_resource = SingletonMonoBehaviour<ResourceManager>.Instance.Load(path);
			if (float_resource != null)
			{
				GameObject float_obj = (GameObject)UnityEngine.Object.Instantiate(float_resource, new Vector3(0, 0, 0), Quaternion.identity);
				if (float_obj != null)
				{
					FloatController floatController = float_obj.AddComponent<FloatController>();

					// The float receives the line's end transform from the line controller created
					// above.
					if(GameRootViewController != null)
					{
						floatController.Create(GameRootViewController, GetFishLineEnd());
					}
					else if(PvpGameRootViewController != null)
					{
						floatController.Create(PvpGameRootViewController, GetFishLineEnd());
					}

					m_floatController = floatController;
				}
			}

			// Layers are assigned after all children are attached, so the spawned grip, reel and
			// float children are covered too.
			Util.ChangeLayerAll(gameObject, "FishTackle");
			Util.ChangeLayerAll(m_fishLineController.gameObject, "FishLine");

			// The flag is set only after the build, and the switch to Idle starts the looping idle
			// clips.
			m_isLoad = true;

			ChangeState(States.Idle);
		}
	}
	
	public void Unload()
	{
		if (IsLoad == true)
		{
			// Hands this game object to the ResourceManager and clears the flag, which lets Create
			// run again.
			SingletonMonoBehaviour<ResourceManager>.Instance.UnLoad(gameObject);
			
			m_isLoad = false;
		}
	}

	public void HideBody()
	{
		Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
		for(int i = 0; i < renderers.Length; i++)
		{
			// The exact type check disables every renderer except LineRenderer ones, so the line
			// stays visible while the body is hidden.
			if(renderers[i].GetType() != typeof(LineRenderer))
			{
				renderers[i].enabled = false;
			}
		}
	}
}
