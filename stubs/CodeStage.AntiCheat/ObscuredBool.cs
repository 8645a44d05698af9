// Stand-in for Anti-Cheat Toolkit's ObscuredBool: a bool kept in memory masked with a random key.
using System;
using CodeStage.AntiCheat.Detectors;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredBool : IEquatable<ObscuredBool>
    {
        private int currentCryptoKey;
        private int hiddenValue;
        private bool fakeValue;

        private ObscuredBool(bool value)
        {
            currentCryptoKey = ObscuredKeys.NextInt();
            hiddenValue = (value ? 1 : 0) ^ currentCryptoKey;
            // This stub always keeps the plain copy, whereas Anti-Cheat Toolkit in builds keeps it
            // only while ObscuredCheatingDetector is running.
            fakeValue = value;
        }

        private bool InternalDecrypt()
        {
            bool value = (hiddenValue ^ currentCryptoKey) != 0;
            if (value != fakeValue)
            {
                ObscuredCheatingDetector.ReportAlteration();
            }
            return value;
        }

        public static implicit operator ObscuredBool(bool value)
        {
            return new ObscuredBool(value);
        }

        public static implicit operator bool(ObscuredBool value)
        {
            return value.InternalDecrypt();
        }

        public bool Equals(ObscuredBool other)
        {
            return InternalDecrypt() == other.InternalDecrypt();
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredBool other && Equals(other);
        }

        public override int GetHashCode()
        {
            return InternalDecrypt().GetHashCode();
        }

        public override string ToString()
        {
            return InternalDecrypt().ToString();
        }
    }
}
