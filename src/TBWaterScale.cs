/// <summary>
/// Record of StartMul, StartTides, a MinBitTime to MaxBitTime range and a StandardTime string.
/// </summary>
public class TBWaterScale
{
    public TBWaterScale() { }

    public long Idx { get; set; }
    public long StartMul { get; set; }
    public long StartTides { get; set; }
    public long MinBitTime { get; set; }
    public long MaxBitTime { get; set; }
    public string StandardTime { get; set; }


}
