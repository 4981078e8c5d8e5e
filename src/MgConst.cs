// Shared constants; DIRECTION names the E.DIRECTION values for comparisons with a unit's direction.
public static class MgConst
{
	public static class DIRECTION
	{
		public const E.DIRECTION LEFT = E.DIRECTION.LEFT;
		public const E.DIRECTION RIGHT = E.DIRECTION.RIGHT;
	}
}
