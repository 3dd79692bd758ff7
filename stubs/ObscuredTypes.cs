// Replacement for the Anti-Cheat Toolkit's obscured types (CodeStage.AntiCheat.ObscuredTypes):
// plain values with implicit conversions both ways, and ObscuredPrefs stored through PlayerPrefs.
// Hiding values from memory editors is no job of this game, so nothing here is encrypted.
using System.Globalization;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredBool
    {
        readonly bool _value;
        ObscuredBool(bool v) { _value = v; }
        public static implicit operator ObscuredBool(bool v) { return new ObscuredBool(v); }
        public static implicit operator bool(ObscuredBool v) { return v._value; }
        public override string ToString() { return _value.ToString(); }
    }

    public struct ObscuredInt
    {
        readonly int _value;
        ObscuredInt(int v) { _value = v; }
        public static implicit operator ObscuredInt(int v) { return new ObscuredInt(v); }
        public static implicit operator int(ObscuredInt v) { return v._value; }
        public override string ToString() { return _value.ToString(); }
    }

    public struct ObscuredFloat
    {
        readonly float _value;
        ObscuredFloat(float v) { _value = v; }
        public static implicit operator ObscuredFloat(float v) { return new ObscuredFloat(v); }
        public static implicit operator float(ObscuredFloat v) { return v._value; }
        public override string ToString() { return _value.ToString(); }
    }

    public struct ObscuredLong
    {
        readonly long _value;
        ObscuredLong(long v) { _value = v; }
        public static implicit operator ObscuredLong(long v) { return new ObscuredLong(v); }
        public static implicit operator long(ObscuredLong v) { return v._value; }
        public override bool Equals(object o) { return o is ObscuredLong l && l._value == _value; }
        public override int GetHashCode() { return _value.GetHashCode(); }
        public override string ToString() { return _value.ToString(); }
        public string ToString(string format) { return _value.ToString(format); }
        public string ToString(string format, System.IFormatProvider provider) { return _value.ToString(format, provider); }
    }

    public sealed class ObscuredString
    {
        readonly string _value;
        ObscuredString(string v) { _value = v; }
        public static implicit operator ObscuredString(string v) { return v == null ? null : new ObscuredString(v); }
        public static implicit operator string(ObscuredString v) { return v == null ? null : v._value; }
        /// <summary>
        /// Returns the plain value in this stub, unlike the Anti-Cheat Toolkit, whose GetEncrypted
        /// returns the encrypted form.
        /// </summary>
        public string GetEncrypted() { return _value; }
        public override string ToString() { return _value; }
    }

    public struct ObscuredVector3
    {
        readonly Vector3 _value;
        ObscuredVector3(Vector3 v) { _value = v; }
        public float x { get { return _value.x; } }
        public float y { get { return _value.y; } }
        public float z { get { return _value.z; } }
        public static implicit operator ObscuredVector3(Vector3 v) { return new ObscuredVector3(v); }
        public static implicit operator Vector3(ObscuredVector3 v) { return v._value; }
        public override string ToString() { return _value.ToString(); }
    }

    public static class ObscuredPrefs
    {
        /// <summary>
        /// Only stored here and never read, unlike the Anti-Cheat Toolkit, which uses it as the key
        /// for the saved values.
        /// </summary>
        public static string CryptoKey { get; set; }

        public static void Save() { PlayerPrefs.Save(); }

        public static string GetString(string key) { return PlayerPrefs.GetString(key); }
        public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }

        public static int GetInt(string key, int defaultValue = 0) { return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) : defaultValue; }
        public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }

        public static long GetLong(string key)
        {
            long v;
            return long.TryParse(PlayerPrefs.GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0;
        }
        public static void SetLong(string key, long value) { PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture)); }

        public static float GetFloat(string key)
        {
            float v;
            return float.TryParse(PlayerPrefs.GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0;
        }
        public static void SetFloat(string key, float value) { PlayerPrefs.SetString(key, value.ToString("R", CultureInfo.InvariantCulture)); }

        public static bool GetBool(string key, bool defaultValue = false) { return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) == 1 : defaultValue; }
        public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
    }
}
