/*
 * Shows a two-second fading welcome: the current language's Welcome text, a space, then the saved
 * player name.
 */
using MellaTor.NgonNgu;

public class GuideGame
{
    public static readonly GuideGame Instance = new GuideGame();

    public void WelcomeBack()
    {
        NotiBoard.FadeText(NgonNguFactory.Instance.Welcome + " " + CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("playerName"));
    }
}
