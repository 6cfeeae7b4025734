using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The board rules of GameEngine, in the Game scene reached from the start.</summary>
public class BoardTests : Play
{
	/// <summary>Lays out a small stage on the running board: index → fruit kind.</summary>
	private void Board(params int[] cellKind)
	{
		engine.ResetBlocks();
		for (int i = 0; i < cellKind.Length; i += 2) engine.CreateBlock(cellKind[i], BlockType.NORMAL, cellKind[i + 1]);
		engine.CheckPossibleBlock();
	}

	// Cell 65 opens only upwards and cell 91 only to the right: a line between them needs four segments.
	private static readonly int[] Cups = { 65, 1, 64, 2, 66, 3, 77, 4, 91, 1, 90, 5, 79, 6, 103, 7 };

	[Fact]
	public void PairJoinedByAPathIsRemovedForOneTurn()
	{
		StartToStage1();
		Board(64, 1, 65, 2, 66, 3, 67, 1, 76, 4, 77, 5, 78, 6, 79, 7);
		Pair(64, 67);
		Assert.Equal(4, engine.noc);   // up, across, down
		Assert.Null(engine.GetBlock(64));
		Assert.Null(engine.GetBlock(67));
		Assert.Equal(9, GameState.remainTurn);
	}

	[Fact]
	public void PairNeedingFourSegmentsIsRefused()
	{
		StartToStage1();
		Board(Cups.Concat(new[] { 121, 8, 122, 8 }).ToArray());
		Touch(65);
		Touch(91);
		Wait(1f);
		Assert.NotNull(engine.GetBlock(65));
		Assert.NotNull(engine.GetBlock(91));
		Assert.Equal(10, GameState.remainTurn);
	}

	[Fact]
	public void DeadBoardIsShuffled()
	{
		StartToStage1();
		Board(Cups);
		Assert.Empty(engine.possibleBlocks);
		Assert.True(Until(() => controller.isPlay && !engine.refreshRun && engine.possibleBlocks.Count > 0));
		int[] ones = engine.ExistBlocksData.Where(b => b.typeValue == 1).Select(b => b.index).ToArray();
		Assert.NotEqual(new[] { 65, 91 }, ones);
	}
}
