/*
 * Checks Module1's GA wrappers on populations and deme GAs built in plain memory: the helpers
 * write counts, score arrays and pointers at fixed offsets, each wrapper is called, and the same
 * offsets are read back. The tests cover whether population statistics are cached, how far size
 * and scaling spread across demes, and which fields selection assign and copy carry.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

// Module1's GA helpers, through its wrappers. Populations and GAs are given their scores and
// demes in the GAlib stand-in's layout (see the top of stubs/galib/galib.c).
public unsafe class GaTests
{
	/// <summary>
	/// Offset 8 holds the score array pointer, the slot GiveScores fills.
	/// </summary>
	static float* Scores(GAPopulation* p) => *(float**)((byte*)p + 8);

	static int Size(GAPopulation* p) => *(int*)p;

	static void* Scheme(GAPopulation* p) => *(void**)((byte*)p + 16);

	static void GiveScores(GAPopulation* p, params float[] scores)
	{
		// Unmanaged memory keeps the block's address fixed while the population points at it.
		var block = (float*)Marshal.AllocHGlobal(scores.Length * sizeof(float));
		for (int i = 0; i < scores.Length; i++)
			block[i] = scores[i];
		*(int*)p = scores.Length;
		*(float**)((byte*)p + 8) = block;
	}

	/// <summary>
	/// Scores 1, 2, 3, 6 give mean 12 / 4 = 3 and squared deviations 4 + 1 + 0 + 9 = 14 over n - 1
	/// = 3; the word at offset 32 must be nonzero once they are computed.
	/// </summary>
	[Fact]
	public void StatisticsOfTheScoresAreComputedOnceThenReadFromTheCache()
	{
		GAPopulation population = default;
		GAPopulation* p = &population;
		GiveScores(p, 1, 2, 3, 6);

		Assert.Equal(3f, Module1.Average(p));
		Assert.Equal(14.0 / 3, Module1.Variance(p), 5);
		Assert.Equal(Math.Sqrt(14.0 / 3), Module1.Deviation(p), 5);
		Assert.Equal(6f, Module1.Maximum(p));
		Assert.Equal(1f, Module1.Minimum(p));
		Assert.NotEqual(0, *(int*)((byte*)p + 32));

		// With offset 32 still set, a changed score must leave the cached results alone.
		Scores(p)[0] = 9;
		Assert.Equal(3f, Module1.Average(p));
		Assert.Equal(1f, Module1.Minimum(p));

		*(int*)((byte*)p + 32) = 0;
		// Clearing offset 32 forces a recount: 9 + 2 + 3 + 6 = 20, / 4 = 5, minimum 2.
		Assert.Equal(5f, Module1.Average(p));
		Assert.Equal(2f, Module1.Minimum(p));
	}

	[Fact]
	public void SizeAndScalingReachTheBasePopulationThenEveryDeme()
	{
		// The deme GA keeps its deme count at offset 0, its deme array at 8 and its main
		// population at 180.
		GAPopulation main = default, first = default, second = default;
		GAPopulation** demes = stackalloc GAPopulation*[2];
		demes[0] = &first;
		demes[1] = &second;
		GADemeGA deme = default;
		GADemeGA* d = &deme;
		*(int*)d = 2;
		*(GAPopulation***)((byte*)d + 8) = demes;
		*(GAPopulation**)((byte*)d + 180) = &main;
		Assert.True(Module1.DemePopulation(d) == &main);

		Assert.Equal(5, Module1.PopulationSize(d, 5u));
		Assert.Equal(new[] { 5, 5, 5 }, new[] { Size(&main), Size(&first), Size(&second) });

		GAScalingScheme linear, sharing;
		Assert.True(Module1.Scaling(d, &linear) == &linear);
		Assert.True(Scheme(&main) == &linear && Scheme(&first) == &linear && Scheme(&second) == &linear);

		// Through the base GA type, scaling must change only the main population, so the demes
		// keep the linear scheme.
		Assert.True(Module1.GeneticAlgorithmScaling((GAGeneticAlgorithm*)d, &sharing) == &sharing);
		Assert.True(Scheme(&main) == &sharing && Scheme(&first) == &linear);
	}

	[Fact]
	public void SchemeClassIdsAndSelectionFields()
	{
		Assert.Equal(new[] { 0, 40, 41, 42, 43, 44, 45, 46, 15, 16, 17, 18, 19, 20 }, new[]
		{
			Module1.ClassId(null), Module1.SelectionSchemeClassId(null), Module1.RankSelectorClassId(null),
			Module1.RouletteWheelSelectorClassId(null), Module1.TournamentSelectorClassId(null),
			Module1.UniformSelectorClassId(null), Module1.SRSSelectorClassId(null), Module1.DSSelectorClassId(null),
			Module1.ScalingSchemeClassId(null), Module1.NoScalingClassId(null), Module1.LinearScalingClassId(null),
			Module1.SigmaTruncationScalingClassId(null), Module1.PowerLawScalingClassId(null), Module1.SharingClassId(null),
		});

		GASelectionScheme scheme = default, copy = default;
		GAPopulation population = default;
		// Assign stores the population's address at offset 4, compared here as a 32-bit int.
		Module1.SelectionSchemeAssign(&scheme, &population);
		Assert.Equal((int)&population, *(int*)((byte*)&scheme + 4));

		*(int*)((byte*)&scheme + 8) = 7;
		Module1.SelectionSchemeCopy(&copy, &scheme);
		Assert.Equal((int)&population, *(int*)((byte*)&copy + 4));
		Assert.Equal(7, *(int*)((byte*)&copy + 8));
	}
}
