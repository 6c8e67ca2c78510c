using UnityEngine;

public static class CInterpolations
{
	/// <summary>
	/// Named dynamics codes of InterpolateFactor: 3 is quadratic at both ends.
	/// </summary>
	public enum EASE_TYPE
	{
		IN_OUT_SIN = 3
	}

	/// <summary>
	/// Default linear function.
	/// </summary>
	/// <returns>
	/// The interpolate factor.
	/// </returns>
	/// <param name='acttime'>
	/// actual time.
	/// </param>
	/// <param name='totaltime'>
	/// The total time of the transition.
	/// </param>
	public static float InterpolateFactor(float acttime, float totaltime, int dynamics = 0)
	{
		// Both bounds are checked before any division, so a totaltime of zero or less never
		// divides. It gives 1 for acttime of zero or more and 0 for negative acttime.
		if (acttime >= totaltime) {
			return 1.0f;
		}

		if (acttime <= 0.0f) {
			return 0.0f;
		}

		// 0 and any unknown value are linear. 1 is quadratic for the first third, then linear. 2
		// is linear, then quadratic for the last third. 3 is quadratic at both ends.
		switch (dynamics) {
		default:
			case 0:
				return acttime / totaltime;
			case 3:
				return InterpolateFactorDynamic(acttime, totaltime);
			
			case 1:
				float time1half = totaltime / 2.0f;
				float time1third = totaltime / 3.0f;
				
				if (acttime < time1third) {
					return ((acttime * acttime) / (time1half * time1half) / 2.0f);
				}

				// At one third of the time the quadratic reaches (1/9) / (1/4) / 2 = 2/9. The
				// linear part starts from there, so there is no jump.
				float oneThirdInt = ((time1third * time1third) / (time1half * time1half) / 2.0f);
				return oneThirdInt + (1.0f - oneThirdInt) * ((acttime - time1third) / (totaltime - time1third));

			case 2:
				float time2half = totaltime / 2.0f;
				float time2third = totaltime / 3.0f;
				
				if (acttime > (2.0f * time2third)) {
					acttime = totaltime - acttime;
					return (1.0f - (acttime * acttime) / (time2half * time2half) / 2.0f);
				}
				
				// 1 - 2/9 = 7/9. The linear part reaches 7/9 at two thirds of the time, where the
				// quadratic tail takes over.
				float oneThirdActual = 1.0f - (time2third * time2third) / (time2half * time2half) / 2.0f;
				return oneThirdActual * (acttime / (totaltime - time2third));
		}
	}

	/// <summary>
	/// Returns white with alpha going from 1 to 0 on fade out, or from 0 to 1 on fade in. Times at
	/// or past totalTime return the end colour.
	/// </summary>
	public static Color InterpolateAlpha(float actTime, float totalTime, bool fadeOut)
	{
		Color colorBegin = Color.white;
		Color colorEnd = Color.white;
		colorEnd.a = 0.0f;
		
		if (fadeOut)
		{
			if (actTime >= totalTime)
			{
				return colorEnd;
			}
		
			return Color.Lerp(colorBegin, colorEnd, (actTime / totalTime));
		}
		
		if (actTime >= totalTime)
		{
			return colorBegin;
		}
		
		return Color.Lerp(colorEnd, colorBegin, (actTime / totalTime));
	}

	/// <summary>
	/// Hidden function.
	/// </summary>
	/// <param name='acttime'>
	/// actual time.
	/// </param>
	/// <param name='alltime'>
	/// total animation time.
	/// </param>
	private static float InterpolateFactorDynamic(float acttime, float alltime)
	{
		float timehalf = alltime / 2.0f;
		float timethird = alltime / 3.0f;
		
		if (acttime < timethird)
		{
			return ((acttime * acttime) / (timehalf * timehalf) / 2.0f);
		}
		
		if (acttime > (2.0f * timethird))
		{
			acttime = alltime - acttime;
			return (1.0f - (acttime * acttime) / (timehalf * timehalf) / 2.0f);
		}
		
		// The middle third runs linearly from 2/9 to 7/9, joining both quadratic ends.
		float oneThirdInt       = ((timethird * timethird) / (timehalf * timehalf) / 2.0f);
		float oneThirdInt_Total = 1.0f - ((timethird   * timethird) / (timehalf * timehalf) / 2.0f);

		return (oneThirdInt + (oneThirdInt_Total - oneThirdInt) * ((acttime - timethird) / (alltime - 2.0f * timethird)));
	}

	/// <summary>
	/// Interpolates the particle emitter (simulates particles in a dead emitter).
	/// </summary>
	/// <param name='emitter'>
	/// Emitter.
	/// </param>
	/// <param name='step'>
	/// Step.
	/// </param>
	public static void InterpolateParticleEmitter(ParticleEmitter emitter, float step, int iterations)
	{
		if (emitter)
		{
			// The enabled state is switched on only for the simulation and then restored.
			bool wasEnabled = emitter.enabled;
			emitter.enabled = true;
			
			for (int i = 0;i < iterations;i++)
				emitter.Simulate(step);
			
			emitter.enabled = wasEnabled;
		}
	}
}
