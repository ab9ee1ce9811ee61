/*
 * Swims a fish by steering its parent transform toward a random target in front of the world
 * origin, turning with Slerp and moving forward every frame. The states only change speeds and
 * animation: a timer switches between normal and faster swimming, and a touch triggers a struggle
 * that ends in fast swimming. CreateEvent attaches the fish to a parent, sizes it from the table,
 * adds a collider and leaves Load.
 */
using System;
using UnityEngine;
using Zenderex.StateMachine;
using Random = UnityEngine.Random;

public class UIWaterTankFishController : StateBehaviour
{
	public enum States
	{
		Load,
		NormalMove,
		SpeedUpMove,
		FearMove,
	}

	Animation m_animation = null;

	float m_nextTimeChangeTarget;
	/// <summary>
	/// Static, so shared by every instance.
	/// </summary>
	static float m_boundingRadius = 7;
	float m_rotationSpeed = 3.0f;
	float m_moveSpeed = 3.0f;

	public Vector3 m_targetPosition;
	/// <summary>
	/// Renderer depth from CreateEvent, 1 by default; speeds and target spread scale with it.
	/// </summary>
	float m_meshSizeZ = 1;

	void Awake()
	{
		m_animation = gameObject.GetComponentInChildren<Animation>();
		m_animation["move_slow"].wrapMode = WrapMode.Loop;

		Initialize<States>();
		ChangeState(States.Load);
	}

	void NormalMove_Enter()
	{
		// Speeds scale with depth: a depth of 2 gives 1, 3 and 10 units per second for normal,
		// speed-up and fear.
		m_moveSpeed = 0.5f * m_meshSizeZ;
		m_rotationSpeed = 1.0f;
		m_animation["move_slow"].speed = 1.0f;
		m_animation.Blend("move_slow");
	}

	void SpeedUpMove_Enter()
	{
		m_moveSpeed = 1.5f * m_meshSizeZ;
		m_rotationSpeed = 2.0f;
		m_animation["move_slow"].speed = 1.2f;
		m_animation.Blend("move_slow");
	}

	
	void FearMove_Enter()
	{
		m_moveSpeed = 5.0f * m_meshSizeZ;

		m_rotationSpeed = 2.0f;
		m_animation.Blend("struggle");
	}

	/// <summary>
	/// When struggle finishes the fish goes to SpeedUpMove, not NormalMove.
	/// </summary>
	void FearMove_Update()
	{
		if (m_animation.IsPlaying("struggle") == false)
			ChangeState(States.SpeedUpMove);
	}
	
	void Update()
	{
		// Rotate
		Vector3 toTarget = m_targetPosition - transform.parent.position;
		float distance = toTarget.magnitude;

		// Skipped at the target, where LookRotation would get a zero vector with no direction.
		if (distance > 0.001f)
		{
			Quaternion rotation = Quaternion.LookRotation(toTarget);
			transform.parent.rotation = Quaternion.Slerp(transform.parent.rotation, rotation, Time.deltaTime * m_rotationSpeed);
		}

		// Translate
		transform.parent.position += transform.parent.forward * Time.deltaTime * m_moveSpeed;

		CheckChangeState();
	}

	void CheckChangeState()
	{
		// Every 1.5 to 2.5 seconds a new target is picked on a sphere of radius 7 times depth,
		// centred 10 times depth along world z.
		if (m_nextTimeChangeTarget < Time.time)
		{
			m_nextTimeChangeTarget = Time.time + Random.Range(1.5f, 2.5f);

			m_targetPosition = Random.onUnitSphere * m_boundingRadius * m_meshSizeZ + Vector3.forward * 10.0f * m_meshSizeZ;

			// Values 801 to 999, about 20 percent, choose NormalMove; the rest choose SpeedUpMove.
			int v = Random.Range(0, 1000);

			if (v > 800)
				ChangeState(States.NormalMove);
			else
				ChangeState(States.SpeedUpMove);
		}
	}

	/// <summary>
	/// Only the two swimming states react, so touches during Load or FearMove are ignored.
	/// </summary>
	public void TouchEvent()
	{
		if ((States)GetState() == States.NormalMove ||
		   (States)GetState() == States.SpeedUpMove)
		{
			ChangeState(States.FearMove);
		}
	}
	public void CreateEvent(Transform parent, long fishGradeIdx)
	{
		// Setup runs once, only while still in Load.
		if ((States)GetState() == States.Load)
		{
			transform.parent = parent;
			transform.position = parent.position;
			// Turns the model half around inside the parent, whose forward is the swim direction.
			transform.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);

			Renderer render = GetComponentInChildren<Renderer>();
			if (render != null)
			{
				// Measured before the table scale is applied, so speeds use the unscaled depth.
				m_meshSizeZ = render.bounds.size.z;
			}


			TBFishGrade tbFishGrade = SingletonMonoBehaviour<TableManager>.Instance.GetFishGrade(fishGradeIdx);
			if (tbFishGrade != null)
			{
				TBFish tbFish = SingletonMonoBehaviour<TableManager>.Instance.GetFish(tbFishGrade.FishIdx);
				if (tbFish != null)
				{
					// UnityScale is a percentage: 150 makes the fish 1.5 times its current size.
					float scale = tbFish.UnityScale / 100.0f;
					this.transform.localScale = new Vector3(transform.localScale.x * scale, transform.localScale.y * scale, transform.localScale.z * scale);
				}
			}


			// The start spread uses the plain radius, while targets multiply it by depth.
			transform.parent.position = Random.insideUnitSphere * m_boundingRadius + Vector3.forward * 10.0f * m_meshSizeZ;
			m_nextTimeChangeTarget = Time.time + Random.Range(1.5f, 2.5f);

			m_targetPosition = Random.onUnitSphere * m_boundingRadius * m_meshSizeZ  + Vector3.forward * 10.0f * m_meshSizeZ;


			// The collider radius is raised by half, and the kinematic rigidbody keeps physics
			// from moving the fish.
			SphereCollider coll = gameObject.AddComponent<SphereCollider>();
			coll.radius *= 1.5f;
			Rigidbody rigidbody = gameObject.AddComponent<Rigidbody>();
			rigidbody.isKinematic = true;


			ChangeState(States.NormalMove);
		}
	}
}
