/*
 * Every helper draws from one shared System.Random; RollChance, RandomAround and Spread build on
 * Chance and Range.
 */
using System;

/// <summary>The game's one source of randomness.</summary>
public static class RandomSource {
	private static readonly Random s_Random = new Random();

	public static int Index(int count) { return s_Random.Next(count); }

	public static float Range(float min, float max) {
		float r = min + (float)s_Random.NextDouble() * (max - min);
		// Float rounding can make r equal max. It then becomes the next float below, so the range
		// stays half-open unless max <= min.
		return r < max || max <= min ? r : MathF.BitDecrement(max);
	}

	public static bool Chance(float p) { return s_Random.NextDouble() < p; }

	public static bool RollChance(int percent) { return Chance(percent / 100f); }

	/// <summary>
	/// Max is inclusive: (1, 6) gives 1 to 6.
	/// </summary>
	public static int RollBetween(int min, int max) { return s_Random.Next(min, max + 1); }

	public static float RandomAround(float center, float variance) { return Range(center - variance, center + variance); }

	public static int Spread(int value, float fraction) { return MathUtil.RoundToInt(RandomAround(value, value * fraction)); }

	public static int WeightedIndex(int[] weights) {
		int total = 0;
		foreach (int w in weights) total += Math.Max(0, w);
		// Negative weights count as zero: {2, 0, 3} gives index 0 for rolls 0–1 and index 2 for
		// rolls 2–4. An all-zero total rolls 0, no weight takes it below zero, and the throw
		// follows.
		int roll = s_Random.Next(total);
		for (int i = 0; i < weights.Length; i++) {
			roll -= Math.Max(0, weights[i]);
			if (roll < 0) return i;
		}
		throw new ArgumentException("WeightedIndex needs a positive weight");
	}
}
