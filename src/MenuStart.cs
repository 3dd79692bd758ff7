/*
 * On load, resets sound and starts looping background music chosen by the hour of day; each time
 * the menu is enabled it refreshes the localized labels.
 */
using Assets.Script.Audio;
using MellaTor.NgonNgu;
using Manager;
using UnityEngine;
using UnityEngine.UI;

public class MenuStart : MonoBehaviour
{
    private AudioSource AudioBackground;

    public Text TitleBarText, MakeMoneyIconText, LeaderboardIconText, SettingIconText, AchievementText;
    private void Awake()
    {

        Singleton<Audio>.Instance.ResetSound();
        PlayBackgroundMusic();
    }

    private void OnEnable()
    {
        TitleBarText.text = NgonNguFactory.Instance.ClubPoker;
        MakeMoneyIconText.text = NgonNguFactory.Instance.MakeMoney;
        LeaderboardIconText.text = NgonNguFactory.Instance.Leaderboard;
        SettingIconText.text = NgonNguFactory.Instance.Setting;
    }

    private void PlayBackgroundMusic()
    {
        // Uses whichever AudioSource Unity finds first in the scene.
        AudioBackground = FindObjectOfType<AudioSource>();

        string timeOfDayStr;
        var timeOfDay = System.DateTime.Now.Hour;

        timeOfDayStr = "morning";
        // Hours 0 to 11 give morning, 12 to 16 afternoon and 17 to 23 night; at 16:59 the hour is
        // 16, so afternoon.
        if (timeOfDay < 12)
        {
            timeOfDayStr = "morning";
        }
        else if (timeOfDay < 17)
        {
            timeOfDayStr = "afternoon";
        }
        else
        {
            timeOfDayStr = "night";
        }
        var background = Background.GetBackground();
        // The background's string for the time slot is used as a Resources path.
        AudioBackground.clip = Resources.Load<AudioClip>(background.GetBackgroundAudioUrl(timeOfDayStr));
        AudioBackground.loop = true;
        AudioBackground.Play();
    }
}
