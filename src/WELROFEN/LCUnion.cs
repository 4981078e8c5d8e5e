// One 8-byte cell seen as float/uint/int (low word), float/uint (high word) and double, for the masking in LCInt, LCFloat and LCDouble.
using System.Runtime.InteropServices;

namespace WELROFEN {
    [StructLayout(LayoutKind.Explicit)]
    public struct LCUnion {
        [FieldOffset(0)] public float unionFloat;
        [FieldOffset(0)] public uint unionUInt;
        [FieldOffset(0)] public int unionInt;
        [FieldOffset(4)] public float unionFloat2;
        [FieldOffset(4)] public uint unionUInt2;
        [FieldOffset(0)] public double unionDouble;
    }
}
