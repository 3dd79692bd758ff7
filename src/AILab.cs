using UnityEngine;

/// <summary>
/// How the computer players react to what happens at the table: an emotion and voice clips.
/// </summary>
public class AILab
{
    public enum ActionType { KinhNgac, ThoiHang, ChoQua, VoDoi }

    public class EventHit
    {
        public ActionType Type { get; private set; }
        /// <summary>How many voice clips the reaction says.</summary>
        public int SoCau { get; private set; }

        public EventHit(ActionType type, int soCau)
        {
            Type = type;
            SoCau = soCau;
        }
    }

    public class Analyze
    {
        RealPlay _realPlay;
        int _viTri;
        int _idAvt;

        public Analyze(RealPlay realPlay, int viTri, int idAvt)
        {
            _realPlay = realPlay;
            _viTri = viTri;
            _idAvt = idAvt;
        }

        /// <summary>
        /// The seat shows the action's emotion and says its clips, in the avatar's voice, after the
        /// delay.
        /// </summary>
        public void Action(EventHit e, float delay = 0)
        {
            AudioClip[] giongNoi = new AudioClip[e.SoCau];
            for (int i = 0; i < giongNoi.Length; i++)
            {
                giongNoi[i] = Resources.Load<AudioClip>("Voices/" + _idAvt + "/" + e.Type + (i + 1));
            }
            _realPlay.ShowEmotion(_viTri, Resources.Load<Sprite>("Emotions/" + e.Type), delay);
            _realPlay.PlayVoice(_viTri, giongNoi, delay);
        }
    }
}
