using System.Linq;
using sjjx_012;
using UnityEngine;
using Xunit;

namespace FenviRenV2.Tests
{
    /// <summary>The match-3 special sweets (sjjx_012): a line sweet clears its row or column, a colour sweet every sweet of its colour,
    /// and a special sweet caught in a clear runs its own.</summary>
    public class Match3Tests : Fresh
    {
        /// <summary>Rows from y = 0, "/"-separated; R and B are plain red and blue sweets, r a row sweet, c a column sweet, k a sweet clearing blue;
        /// '.' a cleared cell.</summary>
        static GameManager Board(string rows)
        {
            var manager = new GameObject("board").AddComponent<GameManager>();
            var lines = rows.Split('/');
            manager.sweets = new GameSweet[lines[0].Length, lines.Length];
            for (int y = 0; y < lines.Length; y++)
                for (int x = 0; x < lines[y].Length; x++)
                {
                    var go = new GameObject($"sweet{x}{y}");
                    var sweet = go.AddComponent<GameSweet>();
                    sweet.X = x;
                    sweet.Y = y;
                    sweet.gameManager = manager;
                    sweet.ColoredComponent = go.AddComponent<ColorSweet>();
                    sweet.ColoredComponent.Color = lines[y][x] == 'B' ? ColorSweet.ColorType.Blue : ColorSweet.ColorType.Red;
                    var c = lines[y][x];
                    sweet.ClearedComponent = c == 'r' || c == 'c' ? go.AddComponent<ClearLineSweet>() : c == 'k' ? go.AddComponent<ClearColorSweet>() : go.AddComponent<ClearedSweet>();
                    sweet.ClearedComponent.sweet = sweet;
                    if (sweet.ClearedComponent is ClearLineSweet line) line.isRow = c == 'r';
                    if (sweet.ClearedComponent is ClearColorSweet colour) colour.ClearColor = ColorSweet.ColorType.Blue;
                    manager.sweets[x, y] = sweet;
                }
            return manager;
        }

        static string Left(GameManager manager) => string.Join("/", Enumerable.Range(0, manager.sweets.GetLength(1)).Select(y =>
            new string(Enumerable.Range(0, manager.sweets.GetLength(0)).Select(x => manager.sweets[x, y] == null ? '.' : 'o').ToArray())));

        [Theory]
        [InlineData("RBR/BrB/RRB", "ooo/.../ooo")]
        [InlineData("RBR/BcB/RRB", "o.o/o.o/o.o")]
        [InlineData("RBR/BkB/RRB", "o.o/.../oo.")]
        [InlineData("RBR/crB/RRB", ".oo/.../.oo")]
        public void ClearingTheMiddleSweetClearsItsRowColumnOrColour(string board, string left)
        {
            var manager = Board(board);
            var middle = manager.sweets[1, 1];
            middle.ClearedComponent.Clear();
            Assert.Equal(left, Left(manager));
            UnityHost.Step();
            Assert.True(middle == null);
            Assert.Equal(left.Count(c => c == 'o'), Object.FindObjectsOfType<GameSweet>().Length);
        }
    }
}
