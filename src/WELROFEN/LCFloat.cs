/*
 * Holds a float in masked form under a random key made when the value is built. Encrypt writes the
 * float into an LCUnion, XORs and bit-inverts its unionUInt and unionUInt2 fields against the
 * key's, and reads the union back as the stored float. Decrypt undoes that when the value is
 * converted back. Operators convert both sides to float, compute, and wrap the result with a newly
 * drawn key.
 */
using System;
using UnityEngine;

#pragma warning disable 0660, 0661

namespace WELROFEN {
    public struct LCFloat {
        private LCUnion securityKey;
        private LCUnion securityValue;

        public LCFloat(float normalValue) {
            securityKey = new LCUnion();
            securityValue = new LCUnion();

            // Drawing repeats while the key float is 0, because 0 marks a value with no key and
            // Random.value can return it.
            while (securityKey.unionFloat == 0) {
                securityKey.unionFloat = UnityEngine.Random.value;
                securityKey.unionFloat2 = UnityEngine.Random.value;
            }

            securityValue.unionFloat = Encrypt(normalValue, securityKey);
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

        private static float Encrypt(float normalValue, LCUnion securityKey) {
            LCUnion valueUnion = new LCUnion();

            valueUnion.unionFloat = normalValue;
            // The two steps cancel in Decrypt: a word stored as ~(a ^ k) is restored by ~(stored)
            // ^ k, and one stored as ~b ^ k2 by ~(stored ^ k2).
            valueUnion.unionUInt = ~(valueUnion.unionUInt ^ securityKey.unionUInt);
            valueUnion.unionUInt2 = ~(valueUnion.unionUInt2) ^ securityKey.unionUInt2;

            return valueUnion.unionFloat;
        }

        private static float Decrypt(float encryptValue, LCUnion securityKey) {
            LCUnion valueUnion = new LCUnion();

            valueUnion.unionFloat = encryptValue;
            valueUnion.unionUInt = ~(valueUnion.unionUInt) ^ securityKey.unionUInt;
            valueUnion.unionUInt2 = ~(valueUnion.unionUInt2 ^ securityKey.unionUInt2);

            return valueUnion.unionFloat;
        }

        public override string ToString() {
            return ((float)this).ToString();
        }

        public override bool Equals(object obj) {
            // float.Equals counts NaN as equal to NaN, whereas the == operator below does not.
            return obj is LCFloat && ((float)this).Equals((float)(LCFloat)obj);
        }

        public override int GetHashCode() {
            return ((float)this).GetHashCode();
        }

        //
        // operators
        //

        public static implicit operator float (LCFloat lcValue) {
            // Without a constructor-made key, the value reads as 0 instead of being unmasked.
            if (!lcValue.IsGeneraSecurityKey()) {
                lcValue.GeneraSecurityKey();
                return 0f;
            }

            return Decrypt(lcValue.securityValue.unionFloat, lcValue.securityKey);
        }

        public static implicit operator LCFloat(float normalValue) {
            return new LCFloat(normalValue);
        }

        /// <summary>
        /// Arithmetic and comparisons work on the unmasked floats, so 2.5 * 2.5 gives 6.25.
        /// </summary>
        public static LCFloat operator +(LCFloat lcValueA, LCFloat lcValueB) {
            return new LCFloat((float)(lcValueA) + (float)(lcValueB)); 
        }

        public static LCFloat operator -(LCFloat lcValueA, LCFloat lcValueB) {
            return new LCFloat((float)(lcValueA) - (float)(lcValueB));
        }

        public static LCFloat operator *(LCFloat lcValueA, LCFloat lcValueB) {
            return new LCFloat((float)(lcValueA) * (float)(lcValueB));
        }

        public static LCFloat operator /(LCFloat lcValueA, LCFloat lcValueB) {
            return new LCFloat((float)(lcValueA) / (float)(lcValueB));
        }

        public static LCFloat operator ++(LCFloat lcValueA) {
            return new LCFloat((float)(lcValueA) + 1);
        }

        public static LCFloat operator --(LCFloat lcValueA) {
            return new LCFloat((float)(lcValueA) - 1);
        }

        public static bool operator ==(LCFloat lcValueA, LCFloat lcValueB) {
            return (float)(lcValueA) == (float)(lcValueB);
        }

        public static bool operator !=(LCFloat lcValueA, LCFloat lcValueB) {
            return !((float)(lcValueA) == (float)(lcValueB));
        }
    }
}
