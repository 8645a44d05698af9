// Stand-in for Anti-Cheat Toolkit's ObscuredInt: an int kept in memory masked with a random key.
using System;
using CodeStage.AntiCheat.Detectors;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt : IEquatable<ObscuredInt>, IComparable<ObscuredInt>, IComparable<int>, IComparable, IFormattable
    {
        private int currentCryptoKey;
        private int hiddenValue;
        /// <summary>
        /// The plain copy a memory scanner finds; if it no longer matches the hidden value, the
        /// value was edited behind the game's back.
        /// </summary>
        private int fakeValue;

        private ObscuredInt(int value)
        {
            currentCryptoKey = ObscuredKeys.NextInt();
            hiddenValue = value ^ currentCryptoKey;
            // This stub always keeps the plain copy, whereas Anti-Cheat Toolkit in builds keeps it
            // only while ObscuredCheatingDetector is running.
            fakeValue = value;
        }

        private int InternalDecrypt()
        {
            int value = hiddenValue ^ currentCryptoKey;
            if (value != fakeValue)
            {
                ObscuredCheatingDetector.ReportAlteration();
            }
            return value;
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value.InternalDecrypt();
        }

        public static ObscuredInt operator ++(ObscuredInt input)
        {
            return new ObscuredInt(input.InternalDecrypt() + 1);
        }

        public static ObscuredInt operator --(ObscuredInt input)
        {
            return new ObscuredInt(input.InternalDecrypt() - 1);
        }

        public bool Equals(ObscuredInt other)
        {
            return InternalDecrypt() == other.InternalDecrypt();
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredInt other && Equals(other);
        }

        public override int GetHashCode()
        {
            return InternalDecrypt().GetHashCode();
        }

        public int CompareTo(ObscuredInt other)
        {
            return InternalDecrypt().CompareTo(other.InternalDecrypt());
        }

        public int CompareTo(int other)
        {
            return InternalDecrypt().CompareTo(other);
        }

        public int CompareTo(object obj)
        {
            return obj is ObscuredInt other ? CompareTo(other) : InternalDecrypt().CompareTo(obj);
        }

        public override string ToString()
        {
            return InternalDecrypt().ToString();
        }

        public string ToString(string format)
        {
            return InternalDecrypt().ToString(format);
        }

        public string ToString(string format, IFormatProvider provider)
        {
            return InternalDecrypt().ToString(format, provider);
        }
    }
}
