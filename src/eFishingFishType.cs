/// <summary>
/// The name is the TB_MAP_FISH_RARE.group_level of material picks.
/// </summary>
public enum eFishingFishType
{
    material,
}
