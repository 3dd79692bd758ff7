using UnityEngine;

/// <summary>
/// The language popup of the first run: each button saves its language, then the name step opens.
/// </summary>
public class ChonNgonNgu : MonoBehaviour
{
    public GameObject InputName;

    /// <summary>"vietnamese" or "english".</summary>
    public void Chon(string ngonNgu)
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("language", ngonNgu);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
        gameObject.SetActive(false);
        InputName.SetActive(true);
    }
}
