/*
 * Holds an int in masked form under a random key drawn per value. Encrypt writes the int into an
 * LCUnion, XORs and bit-inverts its unionUInt and unionUInt2 fields with the key's, and reads the
 * union back as the stored int; Decrypt undoes that. Each operator reads both sides as plain ints,
 * computes, and stores the result as a new LCInt with a new key.
 */
using System;
using UnityEngine;

#pragma warning disable 0660, 0661

namespace WELROFEN {
    public struct LCInt {
        private LCUnion securityKey;
        private LCUnion securityValue;

        public LCInt(int normalValue) {
            securityKey = new LCUnion();
            securityValue = new LCUnion();

            // Random.value can return 0, and a zero key float is treated as no key, so drawing
            // repeats until it is nonzero.
            while (securityKey.unionFloat == 0) {
                securityKey.unionFloat = UnityEngine.Random.value;
                securityKey.unionFloat2 = UnityEngine.Random.value;
            }

            securityValue.unionInt = Encrypt(normalValue, securityKey);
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

        private static int Encrypt(int normalValue, LCUnion securityKey) {
            LCUnion valueUnion = new LCUnion();

            valueUnion.unionInt = normalValue;
            // Decrypt restores each word: ~(~(a ^ k)) ^ k gives a, and ~((~b ^ k2) ^ k2) gives b.
            valueUnion.unionUInt = ~(valueUnion.unionUInt ^ securityKey.unionUInt);
            valueUnion.unionUInt2 = ~(valueUnion.unionUInt2) ^ securityKey.unionUInt2;

            return valueUnion.unionInt;
        }

        private static int Decrypt(int encryptValue, LCUnion securityKey) {
            LCUnion valueUnion = new LCUnion();

            valueUnion.unionInt = encryptValue;
            valueUnion.unionUInt = ~(valueUnion.unionUInt) ^ securityKey.unionUInt;
            valueUnion.unionUInt2 = ~(valueUnion.unionUInt2 ^ securityKey.unionUInt2);

            return valueUnion.unionInt;
        }

        public override string ToString() {
            return ((int)this).ToString();
        }

        public override bool Equals(object obj) {
            // Both Equals and == compare the unmasked ints, so two values match whenever their
            // plain ints match, whatever their keys.
            return obj is LCInt && (int)this == (int)(LCInt)obj;
        }

        public override int GetHashCode() {
            return ((int)this).GetHashCode();
        }

        //
        // operators
        //

        public static implicit operator int (LCInt lcValue) {
            // A value whose key float is still 0 never went through the constructor, so it reads
            // as 0.
            if (!lcValue.IsGeneraSecurityKey()) {
                lcValue.GeneraSecurityKey();
                return 0;
            }

            return Decrypt(lcValue.securityValue.unionInt, lcValue.securityKey);
        }

        public static implicit operator LCInt(int normalValue) {
            return new LCInt(normalValue);
        }

        /// <summary>
        /// Sums follow int arithmetic and wrap on overflow unless built in a checked context.
        /// </summary>
        public static LCInt operator +(LCInt lcValueA, LCInt lcValueB) {
            return new LCInt((int)(lcValueA) + (int)(lcValueB)); 
        }

        public static LCInt operator -(LCInt lcValueA, LCInt lcValueB) {
            return new LCInt((int)(lcValueA) - (int)(lcValueB));
        }

        public static LCInt operator *(LCInt lcValueA, LCInt lcValueB) {
            return new LCInt((int)(lcValueA) * (int)(lcValueB));
        }

        /// <summary>
        /// Integer division truncates toward zero, so 7 / 2 gives 3 and -7 / 2 gives -3; a zero
        /// divisor throws DivideByZeroException.
        /// </summary>
        public static LCInt operator /(LCInt lcValueA, LCInt lcValueB) {
            return new LCInt((int)(lcValueA) / (int)(lcValueB));
        }

        public static LCInt operator ++(LCInt lcValueA) {
            return new LCInt((int)(lcValueA) + 1);
        }

        public static LCInt operator --(LCInt lcValueA) {
            return new LCInt((int)(lcValueA) - 1);
        }

        public static bool operator ==(LCInt lcValueA, LCInt lcValueB) {
            return (int)(lcValueA) == (int)(lcValueB);
        }

        public static bool operator !=(LCInt lcValueA, LCInt lcValueB) {
            return !((int)(lcValueA) == (int)(lcValueB));
        }
    }
}
