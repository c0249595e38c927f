/*
 * Tests for the rules of a sixteen-cell board model, the four-snapshot undo store, the undo
 * counter and the language table parser. The board tests build a fresh model with NewModel or
 * FullOfOnes and then assert its results. The assertions show the cells form a four-by-four grid
 * in which each cell's neighbours include the diagonals. The undo counter test runs Game.Host
 * first, then works inside a new folder from TestData.
 */
using System.Collections.Generic;
using UnityEngine;
using XFramework;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules the jobs rest on: the board model, the undo store and the language tables.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Calls Init, then writes the given values into cells from index 0 upward, so any cell not
        /// listed keeps the value Init gave it.
        /// </summary>
        private static XGameModel NewModel(params int[] cells)
        {
            XGameModel model = new XGameModel();
            model.Init();
            for (int i = 0; i < cells.Length; i++)
            {
                model.UpdatePoint(i, cells[i]);
            }
            return model;
        }

        /// <summary>
        /// Every cell holds 1 and both previews are 1, so any placed tile equals all of its
        /// neighbours.
        /// </summary>
        private static XGameModel FullOfOnes()
        {
            XGameModel model = NewModel(1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1);
            model.UpdatePrepBlockPoints(1, 1);
            return model;
        }

        [Fact]
        public void MergeIdsAreTheEqualNeighboursOfACornerAnEdgeAndTheCentre()
        {
            XGameModel model = FullOfOnes();
            model.AddPoint(0);
            // Corner 0 has three neighbours, listed in the order 1, 5, 4.
            Assert.Equal(new int[] { 1, 5, 4 }, model.GetMergeIds());
            model.AddPoint(1);
            // Edge cell 1 has five neighbours: 0, 2, 4, 5 and 6.
            Assert.Equal(5, model.GetMergeIds().Count);
            model.UpdatePoint(6, 2);
            model.AddPoint(5);
            // Centre cell 5 has eight neighbours. Setting cell 6 to 2 drops it, which leaves
            // seven, listed from 10 around to 2.
            Assert.Equal(new int[] { 10, 9, 8, 4, 0, 1, 2 }, model.GetMergeIds());
            Assert.False(model.IsMergeOver());
        }

        [Fact]
        public void TheAreaIsEveryNeighbourThenThePlacedCell()
        {
            XGameModel model = NewModel();
            model.UpdatePrepBlockPoints(3, 1);
            model.AddPoint(15);
            // On an empty board the area still lists all three neighbours of corner 15, with the
            // placed cell last.
            Assert.Equal(new int[] { 14, 10, 11, 15 }, model.GetAreaIds());

            model.UpdatePoint(15, 0);
            // Clearing the placed cell makes the area lookup throw.
            Assert.Throws<UnityException>(() => model.GetAreaIds());
        }

        [Fact]
        public void MergingClearsTheEqualNeighboursAndRaisesThePlacedCell()
        {
            // Cells 0 and 1 hold 3 and cell 6 holds 2. Cell 6 is not a neighbour of cell 4.
            XGameModel model = NewModel(3, 3, 0, 0, 0, 0, 2);
            model.UpdatePrepBlockPoints(3, 1);
            model.AddPoint(4);

            // Cells 0 and 1 match the placed 3 and are cleared. The count returned is 2, and cell
            // 4 rises from 3 to 4.
            Assert.Equal(2, model.MergePoints());
            Assert.Equal(new int[] { 0, 0, 4, 2 }, new int[] { model.GetPoint(0), model.GetPoint(1), model.GetPoint(4), model.GetPoint(6) });
            Assert.True(model.IsMergeOver());
            // A second merge finds no equal neighbour and returns 0, yet cell 4 still rises from 4
            // to 5.
            Assert.Equal(0, model.MergePoints());
            Assert.Equal(5, model.GetPoint(4));
        }

        [Fact]
        public void SevenGivesOneOfEachSkillAndEachLaterMultipleOneMore()
        {
            XGameModel model = NewModel(7);
            model.UpdateSkillCounts();
            // A highest tile of 7 gives one of each of the three skills.
            Assert.Equal(new int[] { 1, 1, 1 }, new int[] { model.ShatteredCount, model.TransformCount, model.ReplaceCount });

            model.UpdatePoint(0, 8);
            model.UpdateSkillCounts();
            // A tile of 8 is not a new multiple, so the total stays at 3.
            Assert.Equal(3, model.ShatteredCount + model.TransformCount + model.ReplaceCount);
            model.UpdatePoint(0, 14);
            model.UpdateSkillCounts();
            // A tile of 14 is the next multiple and adds one, for a total of 4.
            Assert.Equal(4, model.ShatteredCount + model.TransformCount + model.ReplaceCount);
        }

        [Fact]
        public void TheSevenMultipleKeepsTheHighestPositiveMultiple()
        {
            XGameModel model = NewModel();
            model.UpdateSevenMultiple(14);
            model.UpdateSevenMultiple(7);
            model.UpdateSevenMultiple(15);
            model.UpdateSevenMultiple(0);
            // 7 is lower than 14, 15 is not a multiple of seven and 0 is not positive, so 14
            // stays.
            Assert.Equal(14, model.SevenMultiple);
            model.UpdateSevenMultiple(21);
            Assert.Equal(21, model.SevenMultiple);
        }

        [Fact]
        public void TheGameIsOverWhenNoCellIsEmptyEvenIfTilesCouldMerge()
        {
            XGameModel model = FullOfOnes();
            // A full board is over even though every tile could merge.
            Assert.True(model.IsGameOver());
            model.UpdatePoint(9, 0);
            Assert.False(model.IsGameOver());
        }

        [Fact]
        public void ASavedItemRestoresTheBoardAndNoItemEmptiesIt()
        {
            XGameModel model = NewModel(0, 0, 0, 0, 12);
            // A null item empties the board, and MaxPoint becomes 2.
            model.UpdateMapItem(null);
            Assert.Equal(0, model.GetPoint(4));
            Assert.Equal(2, model.MaxPoint);

            XMapItem item = new XMapItem();
            item.CheckBoard[3] = 10;
            item.PrepPoints[0] = 4;
            item.PrepPoints[1] = 5;
            item.ShatteredCount = 1;
            item.TransformCount = 2;
            item.ReplaceCount = 3;
            item.SevenMultiple = 14;
            item.Score = 50;
            model.UpdateMapItem(item);

            // The model takes its board, previews, skill counts and score from the item. MaxPoint
            // follows the restored board and becomes 10.
            Assert.Equal(new int[] { 10, 10, 4, 5, 1, 2, 3, 50 }, new int[] { model.GetPoint(3), model.MaxPoint, model.GetPrepPoint(0), model.GetPrepPoint(1), model.ShatteredCount, model.TransformCount, model.ReplaceCount, model.MaxScore });
            // After the restore the model and the item both report 3 for the seven multiple.
            Assert.Equal(3, model.SevenMultiple);
            Assert.Equal(3, item.SevenMultiple);
        }

        /// <summary>
        /// Gathers both preview values over 300 redraws, so the set should hold every value the
        /// draw can give.
        /// </summary>
        private static HashSet<int> Draws(XGameModel model)
        {
            HashSet<int> draws = new HashSet<int>();
            for (int i = 0; i < 300; i++)
            {
                model.ResetPrepBlockPoints();
                draws.Add(model.GetPrepPoint(0));
                draws.Add(model.GetPrepPoint(1));
            }
            return draws;
        }

        [Fact]
        public void PreviewsAreDrawnUpToTheHighestTileInAWindowOfFourteen()
        {
            XGameModel model = NewModel(5);
            HashSet<int> low = Draws(model);
            // With a highest tile of 5 the previews span 1 to 5.
            Assert.Equal(5, low.Count);
            Assert.True(low.Contains(1) && low.Contains(5));

            model.UpdatePoint(0, 20);
            HashSet<int> high = Draws(model);
            // With a highest tile of 20 the window is fourteen values wide, 7 to 20, so 20 - 14 +
            // 1 = 7 is the lowest.
            Assert.Equal(14, high.Count);
            Assert.True(high.Contains(7) && high.Contains(20));

            model.IsPushIntroPanel = true;
            // With IsPushIntroPanel set, the reset lays out a fixed board: 1 at cell 0, 4 at cell
            // 11, and previews of 1 and 1.
            model.ResetBlockPoints();
            Assert.Equal(new int[] { 1, 0, 4, 1, 1 }, new int[] { model.GetPoint(0), model.GetPoint(1), model.GetPoint(11), model.GetPrepPoint(0), model.GetPrepPoint(1) });
            model.GeneratePrepPoint();
            model.GeneratePrepPoint();
            // After two further draws in that mode, both previews read 2.
            Assert.Equal(2, model.GetPrepPoint(0));
            Assert.Equal(2, model.GetPrepPoint(1));
        }

        [Fact]
        public void TheUndoStoreKeepsFourSnapshotsAndClearRestoresThreeReturns()
        {
            XMapStorageData data = new XMapStorageData();
            // Popping an empty store gives null.
            Assert.Null(data.PopItem());
            List<XMapItem> items = new List<XMapItem>();
            for (int i = 0; i < 5; i++)
            {
                items.Add(new XMapItem());
                data.AddItem(items[i]);
            }
            // A fifth snapshot pushes out the oldest, so only items 1 to 4 remain.
            Assert.Equal(items.GetRange(1, 4), data.ItemData);
            Assert.Same(items[4], data.PopItem());
            // Popping returns the newest snapshot, and the one before it becomes LastItem.
            Assert.Same(items[3], data.LastItem);

            data.ReturnCount = 0;
            data.Clear();
            Assert.Equal(0, data.ItemCount);
            // Clear empties the snapshots and resets the return count to 3.
            Assert.Equal(3, data.ReturnCount);
        }

        [Fact]
        public void AnUndoNeedsAReturnLeftAndASnapshot()
        {
            Game.Host.Run(0f);
            TestData.InFolder(TestData.NewFolder(), () =>
            {
                XDataModel data = new XDataModel();
                data.Init();
                Assert.Equal(3, data.ReturnCount);
                // Returns are left, but no snapshot exists yet, so an undo is refused.
                Assert.False(data.CanReturn);
                // Spending a return without a snapshot throws.
                Assert.Throws<UnityException>(() => data.SubReturnCount());

                data.Snapshot();
                Assert.True(data.CanReturn);
                data.SubReturnCount();
                data.SubReturnCount();
                data.SubReturnCount();
                // One snapshot allows all three returns. Once they are spent, undo is refused.
                Assert.False(data.CanReturn);
                // A fourth spend throws, and the count stays at 0.
                Assert.Throws<UnityException>(() => data.SubReturnCount());
                Assert.Equal(0, data.ReturnCount);
            });
        }

        [Fact]
        public void LanguageTablesSkipCommentsSplitOnTheFirstCommaAndRefuseDuplicates()
        {
            // In the source text the value "one\\ntwo" holds a backslash and an n, not a newline.
            // The comment line and the blank line are skipped.
            XIl8N table = new XIl8N("# greet,comment\n\ngreet,Hi, {0}\nlines,one\\ntwo\n");
            // Only the first comma splits a line, so "Hi, {0}" stays whole.
            Assert.Equal("Hi, {0}", table.ValueByKey("greet"));
            // The escaped backslash-n becomes a real newline.
            Assert.Equal("one\ntwo", table.ValueByKey("lines"));
            Assert.Null(table.ValueByKey("# greet"));

            // A repeated key and a line with no comma both throw.
            Assert.Throws<UnityException>(() => new XIl8N("a,1\na,2"));
            Assert.Throws<UnityException>(() => new XIl8N("no comma"));
        }
    }
}
