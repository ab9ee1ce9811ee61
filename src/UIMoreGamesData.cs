using UnityEngine;

/// <summary>
/// Component holding only an index.
/// </summary>
public class UIMoreGamesData : MonoBehaviour
{
	// 크로스 프로모션 인덱스
	public long idx = 0;
}
