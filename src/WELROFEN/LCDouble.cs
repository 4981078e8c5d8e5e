/*
 * Holds a double in masked form under a random per-value key. The value is written into an
 * LCUnion, its unionUInt and unionUInt2 fields are XORed with the key's and bit-inverted, and the
 * union is read back as the stored double. The implicit conversions mask on the way in and unmask
 * on the way out. Every operator unmasks both sides, computes on plain doubles and builds a new
 * value with a new key, so equal values are usually stored with different bits.
 */
using System;
using UnityEngine;

#pragma warning disable 0660, 0661

namespace WELROFEN {
    public struct LCDouble {
        private LCUnion securityKey;
        private LCUnion securityValue;

        public LCDouble(double normalValue) {
            securityKey = new LCUnion();
            securityValue = new LCUnion();

            // Random.value can return 0, and a zero key float is how a missing key is recognized,
            // so drawing repeats until it is nonzero.
            while (securityKey.unionFloat == 0) {
                securityKey.unionFloat = UnityEngine.Random.value;
                securityKey.unionFloat2 = UnityEngine.Random.value;
            }

            securityValue.unionDouble = Encrypt(normalValue, securityKey);
        }

        private void GeneraSecurityKey() { 
            while (securityKey.unionFloat == 0) {
                securityKey.unionFloat = UnityEngine.Random.value;
                securityKey.unionFloat2 = UnityEngine.Random.value;
            }
        }

        private bool IsGeneraSecurityKey() {
            return securityKey.unionFloat != 0;
        }

        //
        // static methods
        //

        private static double Encrypt(double normalValue, LCUnion securityKey) {
            LCUnion valueUnion = new LCUnion();

            valueUnion.unionDouble = normalValue;
            // Decrypt reverses this. For a word a and key word k, the stored word is ~(a ^ k), and
            // ~(~(a ^ k)) ^ k gives a back. The second word, stored as ~b ^ k2, is undone the same
            // way.
            valueUnion.unionUInt = ~(valueUnion.unionUInt ^ securityKey.unionUInt);
            valueUnion.unionUInt2 = ~(valueUnion.unionUInt2) ^ securityKey.unionUInt2;

            return valueUnion.unionDouble;
        }

        private static double Decrypt(double encryptValue, LCUnion securityKey) {
            LCUnion valueUnion = new LCUnion();

            valueUnion.unionDouble = encryptValue;
            valueUnion.unionUInt = ~(valueUnion.unionUInt) ^ securityKey.unionUInt;
            valueUnion.unionUInt2 = ~(valueUnion.unionUInt2 ^ securityKey.unionUInt2);

            return valueUnion.unionDouble;
        }

        public override string ToString() {
            return ((double)this).ToString();
        }

        public override bool Equals(object obj) {
            // Equals uses double.Equals, which treats NaN as equal to NaN, while == below uses
            // plain double comparison, where NaN never equals itself.
            return obj is LCDouble && ((double)this).Equals((double)(LCDouble)obj);
        }

        public override int GetHashCode() {
            return ((double)this).GetHashCode();
        }

        //
        // operators
        //

        public static implicit operator double (LCDouble lcValue) {
            // A zero key float means the constructor never ran for this value, so it reads as 0
            // instead of being unmasked.
            if (!lcValue.IsGeneraSecurityKey()) {
                lcValue.GeneraSecurityKey();
                return 0f;
            }

            return Decrypt(lcValue.securityValue.unionDouble, lcValue.securityKey);
        }

        public static implicit operator LCDouble(double normalValue) {
            return new LCDouble(normalValue);
        }

        /// <summary>
        /// Arithmetic and comparisons work on the unmasked doubles. For example, 1.7 + 2.9
        /// gives 4.6.
        /// </summary>
        public static LCDouble operator +(LCDouble lcValueA, LCDouble lcValueB) {
            return new LCDouble((double)(lcValueA) + (double)(lcValueB)); 
        }

        public static LCDouble operator -(LCDouble lcValueA, LCDouble lcValueB) {
            return new LCDouble((double)(lcValueA) - (double)(lcValueB));
        }

        public static LCDouble operator *(LCDouble lcValueA, LCDouble lcValueB) {
            return new LCDouble((double)(lcValueA) * (double)(lcValueB));
        }

        public static LCDouble operator /(LCDouble lcValueA, LCDouble lcValueB) {
            return new LCDouble((double)(lcValueA) / (double)(lcValueB));
        }

        public static LCDouble operator ++(LCDouble lcValueA) {
            return new LCDouble((double)(lcValueA) + 1);
        }

        public static LCDouble operator --(LCDouble lcValueA) {
            return new LCDouble((double)(lcValueA) - 1);
        }

        public static bool operator ==(LCDouble lcValueA, LCDouble lcValueB) {
            return (double)(lcValueA) == (double)(lcValueB);
        }

        public static bool operator !=(LCDouble lcValueA, LCDouble lcValueB) {
            return !((double)(lcValueA) == (double)(lcValueB));
        }
    }
}
