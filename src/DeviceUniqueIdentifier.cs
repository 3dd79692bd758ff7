/*
 * Loads a device id from encrypted prefs, storing the system device id on the first call, then
 * makes that id's encrypted form the prefs crypto key; Id and PrefsInit both rerun this, so each
 * call resets the key.
 */
using UnityEngine;

public class DeviceUniqueIdentifier
{

    public static string Id
    {
        get
        {
            return SinhId();
        }
    }

    public static void PrefsInit()
    {
        SinhId();
    }

    static string SinhId()
    {
        // The fixed key must come first on every call because "unique" was saved under it, while
        // the last step leaves the device key in place.
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.CryptoKey = "YOUR_CRYPTO_KEY";
        CodeStage.AntiCheat.ObscuredTypes.ObscuredString id =
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("unique");
        if (id == string.Empty)
        {
            id = SystemInfo.deviceUniqueIdentifier;
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("unique", SystemInfo.deviceUniqueIdentifier);
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
        }

        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.CryptoKey = id.GetEncrypted();
        Debug.Log(": with grind id initialized");
        return id;
    }
}
