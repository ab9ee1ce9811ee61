/*
 * Builds a rod, grip and reel display on this object, loading each texture and prefab through
 * ResourceManager. The grip goes under the rod's grip_p_dummy and the reel under a dummy inside
 * the grip. The object starts in Load, and Create moves it to Idle, whose enter handler plays both
 * idle01 animations.
 */
using UnityEngine;
using Zenderex.StateMachine;

public class UITackleController : StateBehaviour
{
	public enum States
	{
		Load,
		Idle,
	}

	/// <summary>
	/// Set only in Create, which must run before Idle is entered.
	/// </summary>
	Animation m_rodAnimation = null;
	Animation m_reelAnimation = null;

	void Awake()
	{
		Initialize<States>();
		ChangeState(States.Load);
	}

	void Idle_Enter()
	{
		m_rodAnimation.Play("idle01");
		m_reelAnimation.Play("idle01");
	}

	public void Create(string rodTextureName, string gripPrefabName, string gripTexutreName, string reelType, string reelPrefabName, string reelBodyTextureName, string reelHandleTextureName)
	{
		// The rod animation sits on this object, while the reel animation comes from the reel
		// prefab.
		m_rodAnimation = gameObject.GetComponent<Animation>();

		string prefabPath = string.Empty;
		
		// Only the first skinned mesh renderer found gets the rod texture; with none, the rod
		// keeps its material.
		SkinnedMeshRenderer smr_Rod = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
		if (smr_Rod != null)
		{
			prefabPath = "Rod/Texture/" + rodTextureName;
			smr_Rod.material.mainTexture = SingletonMonoBehaviour<ResourceManager>.Instance.Load(prefabPath) as Texture;

		}

		prefabPath = "Grip/" + gripPrefabName;
		// Spawned at Vector3.one, then reparented to grip_p_dummy and moved to its local origin.
		GameObject obj_Grip = Instantiate(SingletonMonoBehaviour<ResourceManager>.Instance.Load(prefabPath), Vector3.one, Quaternion.identity) as GameObject;
		if (obj_Grip != null)
		{
			obj_Grip.transform.parent = Util.GetGameObjectInChildren(gameObject, "grip_p_dummy").transform;
			obj_Grip.transform.localPosition = Vector3.zero;
			
			MeshRenderer mr_Grip = obj_Grip.GetComponentInChildren<MeshRenderer>();

			prefabPath = "Grip/Texture/" + gripTexutreName;
			mr_Grip.material.mainTexture = SingletonMonoBehaviour<ResourceManager>.Instance.Load(prefabPath) as Texture;
			
		}

		prefabPath = "Reel/" + reelPrefabName;
		GameObject obj_Reel = Instantiate(SingletonMonoBehaviour<ResourceManager>.Instance.Load(prefabPath), Vector3.one, Quaternion.identity) as GameObject;
		if (obj_Reel != null)
		{
			string dummyName = "reel_p_dummy";
			
			// A "bait" reel mounts on reel_p_dummy_r and any other type on reel_p_dummy; both are
			// looked up inside the grip, so the reel needs the grip prefab.
			if (reelType == "bait")
			{
				dummyName = "reel_p_dummy_r";
			}

			Transform p_Trans = Util.GetGameObjectInChildren(obj_Grip, dummyName).transform;

			// World position and rotation are copied before parenting so the reel lines up with
			// the dummy.
			obj_Reel.transform.position = p_Trans.position;
			obj_Reel.transform.rotation = p_Trans.rotation;
			obj_Reel.transform.parent = p_Trans;
					
			MeshRenderer mr = null;

			mr = Util.GetGameObjectInChildren(obj_Reel, "Brake").GetComponent<MeshRenderer>();

			// Brake and Round share the body texture; Handle gets its own.
			prefabPath = "Reel/Texture/" + reelBodyTextureName;
			mr.material.mainTexture = SingletonMonoBehaviour<ResourceManager>.Instance.Load(prefabPath) as Texture;

			mr = Util.GetGameObjectInChildren(obj_Reel, "Round").GetComponent<MeshRenderer>();
			mr.material.mainTexture = SingletonMonoBehaviour<ResourceManager>.Instance.Load(prefabPath) as Texture;
						
			mr = Util.GetGameObjectInChildren(obj_Reel, "Handle").GetComponent<MeshRenderer>();

			prefabPath = "Reel/Texture/" + reelHandleTextureName;
			mr.material.mainTexture = SingletonMonoBehaviour<ResourceManager>.Instance.Load(prefabPath) as Texture;

			m_reelAnimation = obj_Reel.GetComponent<Animation>();
		}

		// Loop modes are set once both animations are found, so idle01 repeats when Idle_Enter
		// plays it.
		m_rodAnimation["idle01"].wrapMode = WrapMode.Loop;
		m_reelAnimation["idle01"].wrapMode = WrapMode.Loop;

		ChangeState(States.Idle);
	}
}
