using UnityEngine;

// 장비에 대한 상세 정보를 표시(레이팅, 획득 레벨, 일시적인 능력치, 추가 변경 옵션)
public class UIMyBagDetailData : MonoBehaviour
{
	// 레벨 게이지
	public UISprite m_uiLevelGauge;

	// 레벨 표시 텍스트
	public UILabel m_uiLevel;

	// 레벨 데이터 게이지 표시
	public UILabel m_uiLevelGaugePercent;

	// 공격력 표시 텍스트
	public UILabel m_uiDamageValue;

	// 장착한 3D에 표시될 대표 루트
	public GameObject m_root3DMyBag;

	// 장착한 3D에 표시될 낚시대
	public GameObject m_Rod3DMyBag;

	// 장비 인벤토리 인덱스
	public long m_userItemIdx = 0;

	// 인벤토리에 참조되는 장비 인덱스
	public long m_idx = 0;

	// 레벨
	public long m_level = 0;

	// 장비 귯지(획득 횟수), 단 장비 창고에만 적용(장비 인벤토리는 해당 사항 없음)
	public long m_count = 0;

	// 장비 타입
	public string m_type = string.Empty;

	// 장비 장착 상태
	public string m_equipped = string.Empty;
}
