namespace Assets.Script.Audio
{
    public class Background
    {
        public static Background GetBackground()
        {
            return new Background();
        }

        /// <summary>The Resources path of the music for "morning", "afternoon" or "night".</summary>
        public string GetBackgroundAudioUrl(string timeOfDay)
        {
            return "Music/" + timeOfDay;
        }
    }
}
