using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Ad unity.
/// </summary>
public class AdUnityAds : AdCom
{
    public AdUnityAds() : base()
    {

    }
}
