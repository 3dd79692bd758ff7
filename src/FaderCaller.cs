/*
 * Runs once at startup: it initialises device prefs, logs the stored values, starts GameSparks
 * sign-in and fades straight to the next scene. Saving, the version check and the match save wait
 * for sign-in to finish, and the leaderboard sync also waits for SavePlayer.
 */
using UnityEngine;
using MellaTor;
using GameSparks.Core;

public class FaderCaller : MonoBehaviour {

	void Awake(){
		SettingUp ();
		InitGameSpark ();
		Singleton<ScreenFaderSingleton>.Instance.FadeAndLoadNextLevel ();
	}

	void InitGameSpark(){
		Singleton<GameSparksManager>.Instance.PlayerAuthentication (()=>{
			Singleton<GameSparksManager>.Instance.SavePlayer(()=>{
				if(LeaderManager.Instance != null){
					LeaderManager.Instance.SyncAllLeader();
				}
			});
			Singleton<GameSparksManager>.Instance.CheckUpdateVersion();
			Singleton<GameSparksManager>.Instance.SaveMatch();
		}, false);
	}

	void SettingUp(){
		DeviceUniqueIdentifier.PrefsInit ();
		Debug.Log ("chip string " + CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString ("playerXu") + " | devide id: " + CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString ("devideId") + " | devide unique: " + SystemInfo.deviceUniqueIdentifier);
	}
}
