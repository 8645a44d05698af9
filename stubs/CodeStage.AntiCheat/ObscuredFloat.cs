// Stand-in for Anti-Cheat Toolkit's ObscuredFloat: a float kept in memory masked with a random key.
using System;
using CodeStage.AntiCheat.Detectors;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredFloat : IEquatable<ObscuredFloat>, IComparable<ObscuredFloat>, IComparable<float>, IComparable, IFormattable
    {
        private int currentCryptoKey;
        private int hiddenValue;
        private float fakeValue;

        private ObscuredFloat(float value)
        {
            currentCryptoKey = ObscuredKeys.NextInt();
            hiddenValue = BitConverter.SingleToInt32Bits(value) ^ currentCryptoKey;
            fakeValue = value;
        }

        private float InternalDecrypt()
        {
            int bits = hiddenValue ^ currentCryptoKey;
            // Any bit difference from the plain copy is reported here, whereas Anti-Cheat Toolkit
            // allows a difference up to its detector's floatEpsilon setting.
            if (bits != BitConverter.SingleToInt32Bits(fakeValue))
            {
                ObscuredCheatingDetector.ReportAlteration();
            }
            return BitConverter.Int32BitsToSingle(bits);
        }

        public static implicit operator ObscuredFloat(float value)
        {
            return new ObscuredFloat(value);
        }

        public static implicit operator float(ObscuredFloat value)
        {
            return value.InternalDecrypt();
        }

        public static ObscuredFloat operator ++(ObscuredFloat input)
        {
            return new ObscuredFloat(input.InternalDecrypt() + 1f);
        }

        public static ObscuredFloat operator --(ObscuredFloat input)
        {
            return new ObscuredFloat(input.InternalDecrypt() - 1f);
        }

        public bool Equals(ObscuredFloat other)
        {
            return InternalDecrypt().Equals(other.InternalDecrypt());
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredFloat other && Equals(other);
        }

        public override int GetHashCode()
        {
            return InternalDecrypt().GetHashCode();
        }

        public int CompareTo(ObscuredFloat other)
        {
            return InternalDecrypt().CompareTo(other.InternalDecrypt());
        }

        public int CompareTo(float other)
        {
            return InternalDecrypt().CompareTo(other);
        }

        public int CompareTo(object obj)
        {
            return obj is ObscuredFloat other ? CompareTo(other) : InternalDecrypt().CompareTo(obj);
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
