// Stand-in for Anti-Cheat Toolkit's ObscuredDouble: a double kept in memory masked with a random key.
using System;
using CodeStage.AntiCheat.Detectors;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredDouble : IEquatable<ObscuredDouble>, IComparable<ObscuredDouble>, IComparable, IFormattable
    {
        private long currentCryptoKey;
        private long hiddenValue;
        private double fakeValue;

        private ObscuredDouble(double value)
        {
            currentCryptoKey = ObscuredKeys.NextLong();
            hiddenValue = BitConverter.DoubleToInt64Bits(value) ^ currentCryptoKey;
            fakeValue = value;
        }

        private double InternalDecrypt()
        {
            long bits = hiddenValue ^ currentCryptoKey;
            // Any bit difference from the plain copy is reported here, whereas Anti-Cheat Toolkit
            // allows a difference up to its detector's doubleEpsilon setting.
            if (bits != BitConverter.DoubleToInt64Bits(fakeValue))
            {
                ObscuredCheatingDetector.ReportAlteration();
            }
            return BitConverter.Int64BitsToDouble(bits);
        }

        public static implicit operator ObscuredDouble(double value)
        {
            return new ObscuredDouble(value);
        }

        public static implicit operator double(ObscuredDouble value)
        {
            return value.InternalDecrypt();
        }

        public bool Equals(ObscuredDouble other)
        {
            return InternalDecrypt().Equals(other.InternalDecrypt());
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredDouble other && Equals(other);
        }

        public override int GetHashCode()
        {
            return InternalDecrypt().GetHashCode();
        }

        public int CompareTo(ObscuredDouble other)
        {
            return InternalDecrypt().CompareTo(other.InternalDecrypt());
        }

        public int CompareTo(object obj)
        {
            return obj is ObscuredDouble other ? CompareTo(other) : InternalDecrypt().CompareTo(obj);
        }

        public override string ToString()
        {
            return InternalDecrypt().ToString();
        }

        public string ToString(string format, IFormatProvider provider)
        {
            return InternalDecrypt().ToString(format, provider);
        }
    }
}
