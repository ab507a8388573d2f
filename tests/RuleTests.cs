/*
 * Unit tests for the Probability and RelativeProbability rules and for how the Grid places, frees
 * and fills cells. ProbabilityTests build objects directly with no scene, while GridTests inherit
 * SceneTest and drive the Grid of the loaded scene. The checks pin down what Test returns, how the
 * probability grows, how a delay holds a roll back, and how a relative pick falls to another
 * entry.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ProbabilityTests
{
	[Fact]
	public void ProbabilityRollsGrowsAfterTheRollWaitsOutItsDelayAndResets()
	{
		// The two-argument form is an id and a probability; 1.5 passes and 0 fails.
		Assert.True(new Probability(1, 1.5f).Test());
		Assert.False(new Probability(1, 0).Test());

		// The third argument is added on each Test: 0.2 becomes 0.3, compared to five decimals.
		Probability growing = new Probability(1, 0.2f, 0.1f);
		growing.Test();
		Assert.Equal(0.3f, growing.GetProbability(), 5);

		// With a delay of 2 the first two Tests fail and the third passes, after which the value
		// reads 1.5.
		Probability delayed = new Probability(1, 1, 0.5f, 2);
		Assert.False(delayed.Test());
		Assert.False(delayed.Test());
		Assert.True(delayed.Test());
		Assert.Equal(1.5f, delayed.GetProbability());
		// Reset restores the starting delay of 2 and probability of 1.
		delayed.Reset();
		Assert.Equal(2, delayed.GetDelay());
		Assert.Equal(1, delayed.GetProbability());
	}

	[Fact]
	public void RelativeProbabilityPicksByWeightAndPassesOnADelayedShare()
	{
		// Test returns the id of the chosen entry; id 1 with weight 0 loses to id 2.
		Assert.Equal(2, new RelativeProbability(new List<Probability>() { new Probability(1, 0), new Probability(2, 1) }).Test());

		// Id 1 holds all the weight but is delayed once, so the first Test falls to id 2 despite
		// its weight of 0, and the second returns id 1.
		RelativeProbability delayed = new RelativeProbability(new List<Probability>() { new Probability(1, 1, 0, 1), new Probability(2, 0) });
		Assert.Equal(2, delayed.Test());
		Assert.Equal(1, delayed.Test());

		// With no entries, or only a delayed one, Test returns 10.
		Assert.Equal(10, new RelativeProbability(new List<Probability>()).Test());
		Assert.Equal(10, new RelativeProbability(new List<Probability>() { new Probability(1, 1, 0, 1) }).Test());
	}

	[Fact]
	public void RelativeProbabilityFindsByIdAndIncrementsAndResetsAll()
	{
		RelativeProbability all = new RelativeProbability(new List<Probability>() { new Probability(1, 1, 1), new Probability(2, 1, 2, 3) });
		Assert.Equal(2, all.GetProbabilityById(2).id);
		// An unknown id, here 7, falls back to the first entry.
		Assert.Equal(1, all.GetProbabilityById(7).id);

		// IncrementAll adds each entry's increment: 1 + 1 gives 2 and 1 + 2 gives 3.
		all.IncrementAll();
		Assert.Equal(2, all.GetProbabilityById(1).GetProbability());
		Assert.Equal(3, all.GetProbabilityById(2).GetProbability());
		all.Test();
		// ResetAll restores the starting probabilities and delays, even after a Test.
		all.ResetAll();
		Assert.Equal(1, all.GetProbabilityById(1).GetProbability());
		Assert.Equal(3, all.GetProbabilityById(2).GetDelay());
	}
}

public class GridTests : SceneTest
{
	[Fact]
	public void SetupPlacesTheThemeUntilItHoldsTheMinimumThenEachOtherColourOnce()
	{
		// Exactly MIN_COLOR_CELLS cells are all theme-coloured; four more add four other colours,
		// one cell each.
		grid.Setup(Grid.MIN_COLOR_CELLS);
		Assert.Equal(Grid.MIN_COLOR_CELLS, grid.GetScore(GameManager.COLOR_DEFAULT_ONLY));
		Assert.Equal(0, grid.GetScore(GameManager.COLOR_EXCL_DEFAULT));

		grid.Reset();
		grid.Setup(Grid.MIN_COLOR_CELLS + 4);
		Assert.Equal(4, Cells(false).Select(c => c.GetComponent<SpriteRenderer>().color).Distinct().Count());
		Assert.Equal(Grid.MIN_COLOR_CELLS + 4, grid.GetScore(GameManager.COLOR_INCL_ALL));
		Assert.Equal(0, grid.GetScore(0));
	}

	[Fact]
	public void DeactivateFreesTheIdForTheNextCell()
	{
		grid.Setup(8);
		// Deactivating cell 3 removes Octagon_3 and frees its id, so AddCells reuses 3 instead of
		// going on to 9.
		grid.Deactivate(3);
		Assert.Equal(7, grid.GetScore(GameManager.COLOR_INCL_ALL));
		Assert.Null(GameObject.Find("Octagon_3"));
		grid.AddCells();
		Assert.NotNull(GameObject.Find("Octagon_3"));
		Assert.Null(GameObject.Find("Octagon_9"));
	}

	[Fact]
	public void AddCellsFailsOnceTheGridIsFull()
	{
		grid.Setup(grid.total_cells);
		Assert.Equal(grid.total_cells, grid.GetScore(GameManager.COLOR_INCL_ALL));
		// Once Setup has filled every cell, AddCells returns false.
		Assert.False(grid.AddCells());
	}
}
