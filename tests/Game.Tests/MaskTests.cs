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
}
