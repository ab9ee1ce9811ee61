//VirtualServerPostFishingEnd
public class VirtualServerPostFishingEnd : VirtualServerPost
{
    public override string post(string sendPacket)
    {
        // Reads the stored user game record without any user index; sendPacket is never decoded,
        // and the cleared flag is written back.
        VirtualUserGameDB virtualUserGameDB = VirtualUserGameDB.get();
        virtualUserGameDB.isLastFishing = 0;
        VirtualDB.update(virtualUserGameDB);

        SC_FishingEnd sc = new SC_FishingEnd();
        return toJson(sc);
    }
}
