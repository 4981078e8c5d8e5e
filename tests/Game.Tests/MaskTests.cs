/*
 * The tests check that LCInt, LCFloat and LCDouble convert from and back to their plain types, and
 * that their operators match plain arithmetic. This covers fractions, results beyond int range,
 * and equality between values that share a whole part.
 */
using WELROFEN;
using Xunit;

public class MaskTests
{
	[Fact]
	public void MaskedValuesRoundTripThroughTheirArithmetic()
	{
		LCInt i = 123456;
		i = i + 4;
		LCFloat f = 2.5f;
		LCDouble d = -7.25;
		Assert.Equal(123460, (int)i);
		Assert.Equal(2.5f, (float)f);
		Assert.Equal(-7.25, (double)d);
	}

	[Fact]
	public void MaskedFloatsAndDoublesKeepFractionsAndLargeValuesInArithmetic()
	{
		Assert.Equal(4.6, (double)((LCDouble)1.7 + (LCDouble)2.9), 9);
		Assert.Equal(6.25, (double)((LCDouble)2.5 * (LCDouble)2.5));
		// 6e9 and 1e10 are beyond int range, so the sum and product must keep the full value.
		Assert.Equal(6e9, (double)((LCDouble)3e9 + (LCDouble)3e9));
		Assert.Equal(1e10, (double)((LCDouble)1e5 * (LCDouble)1e5));
		Assert.Equal(6.25f, (float)((LCFloat)2.5f * (LCFloat)2.5f));
		Assert.Equal(0.5f, (float)((LCFloat)1f / (LCFloat)2f));
		Assert.Equal(3.5f, (float)((LCFloat)2.5f + (LCFloat)1f));
	}

	[Fact]
	public void MaskedFloatsAndDoublesWithTheSameWholePartCompareUnequal()
	{
		// 1.2 and 1.7 share the whole part 1 but must compare unequal.
		Assert.True((LCDouble)1.2 != (LCDouble)1.7);
		Assert.False((LCDouble)1.2 == (LCDouble)1.7);
		Assert.True((LCDouble)1.5 == (LCDouble)1.5);
		Assert.True((LCFloat)1.2f != (LCFloat)1.7f);
		Assert.False((LCFloat)1.2f == (LCFloat)1.7f);
		Assert.True((LCFloat)1.5f == (LCFloat)1.5f);
	}
}
