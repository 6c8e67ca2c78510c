/*
 * Checks that the two-argument factor is elapsed time over duration, clamped to 0..1, and that the
 * ease-in-out type bends quadratically near both ends.
 */
using Xunit;

public class InterpolationTests
{
	[Fact]
	public void TwoArgumentFormIsLinearAndEaseTypeIsQuadraticAtBothEnds()
	{
		Assert.Equal(0.25f, CInterpolations.InterpolateFactor(1f, 4f), 5);
		// 5 over 4 clamps to 1, and a negative time clamps to 0.
		Assert.Equal(1f, CInterpolations.InterpolateFactor(5f, 4f));
		Assert.Equal(0f, CInterpolations.InterpolateFactor(-1f, 4f));
		// Quadratic start: at a sixth of the time (1/6)^2 / (1/2)^2 / 2 = 1/18.
		Assert.Equal(1f / 18f, CInterpolations.InterpolateFactor(0.5f, 3f, (int)CInterpolations.EASE_TYPE.IN_OUT_SIN), 5);
		// Quadratic end, mirrored.
		Assert.Equal(17f / 18f, CInterpolations.InterpolateFactor(2.5f, 3f, (int)CInterpolations.EASE_TYPE.IN_OUT_SIN), 5);
	}
}
