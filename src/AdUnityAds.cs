using UnityEngine;

/// <summary>
/// Ad unity.
/// </summary>
public class AdUnityAds : AdCom
{
    public AdUnityAds() : base()
    {

    }
}
