using UnityEngine;



/// <summary>
/// An ad provider that adds nothing to the AdCom base.
/// </summary>
public class AdYeahmobiClient : AdCom
{
    // Use this for initialization
    public AdYeahmobiClient() : base()
    {

    }

}
