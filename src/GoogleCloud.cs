using System;

/// <summary>
/// Cloud save over Google Play saved games. This build has no saved-games service, so save and
/// load fail: offline, or else as not signed in.
/// </summary>
public class GoogleCloud : PlatformCloud
{
    public override void load(Action<eResult> callback)
    {
        fail(callback);
    }

    public override void save(Action<eResult> callback)
    {
        fail(callback);
    }

    private void fail(Action<eResult> callback)
    {
        if (null != callback)
        {
            eResult result = isValid();
            callback(result == eResult.SUCCESS ? eResult.NOT_LOGIN : result);
        }
    }
}
