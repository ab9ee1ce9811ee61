// Stand-in for the iTween animation plug-in: visual only, so the calls apply nothing.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeOutQuart, easeOutBack, easeOutBounce }

	public enum LoopType { none }

	/// <summary>
	/// Each call leaves the target untouched, whereas iTween animates it over time.
	/// </summary>
	public static void MoveTo(GameObject target, Hashtable args) { }

	public static void MoveBy(GameObject target, Hashtable args) { }

	public static void RotateTo(GameObject target, Hashtable args) { }

	public static void RotateBy(GameObject target, Hashtable args) { }

	public static void ScaleTo(GameObject target, Hashtable args) { }

	public static void ShakePosition(GameObject target, Vector3 amount, float time) { }

	public static void ShakeRotation(GameObject target, Vector3 amount, float time) { }
}
