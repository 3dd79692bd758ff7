// Stand-ins for the outside plug-ins the scripts call, not the plug-ins themselves: iTween
// (replacement: MoveTo puts the object there), GameSparks (game server and sign-in: answers as a
// signed-in device and reaches no server), the ad networks (no video is ready unless a test's own
// call makes one ready) and the leaderboards (none in a scene by default), and I2 Localization
// (only imported).
using System;
using UnityEngine;

public static class iTween
{
    public static void MoveTo(GameObject target, Vector3 position, float time) { target.transform.position = position; }
}

public class GameSparksManager : MonoBehaviour
{
    public void PlayerAuthentication(Action onAuthenticated, bool forceNew) { onAuthenticated(); }
    public void SavePlayer(Action onSaved) { onSaved(); }
    public void CheckUpdateVersion() { }
    public void SaveMatch() { }
    public void ThuongTet(Action onGranted, Action onFailed) { onGranted(); }
}

public class AdVideoManager : MonoBehaviour
{
    bool _ready;
    public event EventHandler OnAdRewarded;

    public bool IsReady() { return _ready; }
    public void LoadAd() { }

    /// <summary>For tests only: makes one rewarded video ready.</summary>
    public void MakeVideoReadyForTest() { _ready = true; }

    /// <summary>Plays the ready video to its end, which rewards the player.</summary>
    public void ShowAd()
    {
        if (!_ready) return;
        _ready = false;
        if (OnAdRewarded != null) OnAdRewarded(this, EventArgs.Empty);
    }
}

public class AdMobManager : MonoBehaviour
{
    public void LoadInterstitial() { }
    public void HideBanner() { }
    public void ShowInterstitial() { }
}

public class LeaderManager : MonoBehaviour
{
    public static LeaderManager Instance;
    void Awake() { Instance = this; }
    public void SyncAllLeader() { }
}

namespace GameSparks.Core
{
    /// <summary>Only there so that the namespace exists.</summary>
    public static class GS { }
}

namespace I2.Loc
{
    /// <summary>Only there so that the namespace exists.</summary>
    public static class LocalizationManager { }
}
