/// <summary>
/// Links a fish index to its active and inactive normalized time values.
/// </summary>
public class TBEventJumpFish
{
	public TBEventJumpFish()
	{
	}

	public long Idx {get; set;}
	public long FishIdx {get; set;}
	public float ActiveNormalizedTime { get; set; }
	public float InactiveNormalizedTime { get; set; }

}
