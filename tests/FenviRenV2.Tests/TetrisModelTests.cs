/*
 * Checks the grid of tss_004.Model_ with pieces built as parents of Block-tagged children at
 * whole-number positions. PlaceShape reports whether a row cleared, and the one clear here scores
 * 100. IsValidMapPosition rejects occupied cells and cells outside the grid, and a block at row
 * NORMAL_ROWS makes IsGameOver true.
 */
using tss_004;
using UnityEngine;
using Xunit;

namespace FenviRenV2.Tests
{
    /// <summary>The red/blue Tetris grid (tss_004.Model_): full rows clear and the rows above drop; a block in the top rows ends the game.</summary>
    public class TetrisModelTests : Fresh
    {
        static Transform Piece(params (int x, int y)[] cells)
        {
            var piece = new GameObject("piece").transform;
            foreach (var (x, y) in cells)
            {
                var block = new GameObject("block") { tag = "Block" }.transform;
                block.SetParent(piece);
                // Each cell becomes a child tagged Block at the world position (x, y, 0).
                block.position = new Vector3(x, y, 0);
            }
            return piece;
        }

        [Fact]
        public void AFullRowClearsTheBlocksAboveDropAndATopRowBlockEndsTheGame()
        {
            var model = UnityHost.AddRoot<Model_>();
            // Nine blocks along row 0 (x from 0 to 8) and one on row 1 leave row 0 one short at x
            // = 9, so nothing clears and the score stays 0.
            Assert.False(model.PlaceShape(Piece((0, 0), (1, 0), (2, 0), (3, 0), (4, 0), (5, 0), (6, 0), (7, 0), (8, 0), (0, 1))));
            Assert.Equal(0, model.Score);
            Assert.False(model.IsValidMapPosition(Piece((9, 0), (9, 1), (8, 1))) && model.IsValidMapPosition(Piece((8, 0))));
            // Filling x = 9 completes row 0, which clears for 100. The block at (0, 1) drops to
            // (0, 0), which is why (0, 0) is then taken and (0, 1) is free.
            Assert.True(model.PlaceShape(Piece((9, 0))));
            Assert.Equal(100, model.Score);
            Assert.False(model.IsValidMapPosition(Piece((0, 0))));
            Assert.True(model.IsValidMapPosition(Piece((0, 1), (5, 0))));
            // x = -1 is outside the grid.
            Assert.False(model.IsValidMapPosition(Piece((-1, 3))));
            Assert.False(model.IsGameOver());
            model.PlaceShape(Piece((4, Model_.NORMAL_ROWS)));
            Assert.True(model.IsGameOver());
        }
    }
}
