/*
 * Exercises the BoardState rules: the opening's legal squares, flipping only lines closed by the
 * mover's own stone, the winner by stone count, and Clone giving an equal but independent copy.
 * Count and Legal are helpers shared with the agent and form tests. Legal walks column by column
 * and writes squares as "i,j", which fixes the order its lists are compared in.
 */
using System.Collections.Generic;
using Xunit;

namespace ReversiMachine.Tests
{
    public class BoardStateTests
    {
        internal static int Count(BoardState s, byte stone)
        {
            int n = 0;
            for (int i = 0; i < BoardState.Width; i++)
                for (int j = 0; j < BoardState.Height; j++)
                    if (s.M[i][j] == stone)
                        n++;
            return n;
        }

        internal static List<string> Legal(BoardState s, byte stone)
        {
            var squares = new List<string>();
            for (int i = 0; i < BoardState.Width; i++)
                for (int j = 0; j < BoardState.Height; j++)
                    if (s.CanPut(i, j, stone))
                        squares.Add(i + "," + j);
            return squares;
        }

        [Fact]
        public void OpeningGivesBlackFourSquares()
        {
            var s = new BoardState();
            s.InitGame();
            Assert.Equal(new[] { "2,3", "3,2", "4,5", "5,4" }, Legal(s, Stone.BLACK));
            // (3,3) holds a stone at the opening, and an occupied square is never a legal move.
            Assert.False(s.CanPut(3, 3, Stone.BLACK));
        }

        [Fact]
        public void PutFlipsFlankedLinesOnly()
        {
            // From (2,2): east runs white, white, then black at (5,2), so both flip and (6,2)
            // beyond is untouched; south flips (2,3) against (2,4). West and north-west reach the
            // edge without a black stone, and south-east meets an empty (4,4), so those lines stay
            // white. Black ends with 1 placed + 3 flipped + 3 already there = 7.
            var s = new BoardState();
            s.M[3][2] = s.M[4][2] = Stone.WHITE;
            s.M[5][2] = Stone.BLACK;
            s.M[6][2] = Stone.WHITE;
            s.M[7][2] = Stone.BLACK;
            s.M[2][3] = Stone.WHITE;
            s.M[2][4] = Stone.BLACK;
            s.M[1][2] = s.M[0][2] = Stone.WHITE;
            s.M[1][1] = s.M[0][0] = Stone.WHITE;
            s.M[3][3] = Stone.WHITE;

            s.Put(2, 2, Stone.BLACK);

            Assert.Equal(Stone.BLACK, s.M[2][2]);
            Assert.Equal(Stone.BLACK, s.M[3][2]);
            Assert.Equal(Stone.BLACK, s.M[4][2]);
            Assert.Equal(Stone.WHITE, s.M[6][2]);
            Assert.Equal(Stone.BLACK, s.M[2][3]);
            Assert.Equal(Stone.WHITE, s.M[1][2]);
            Assert.Equal(Stone.WHITE, s.M[1][1]);
            Assert.Equal(Stone.WHITE, s.M[3][3]);
            Assert.Equal(7, Count(s, Stone.BLACK));
        }

        [Fact]
        public void WhoIsWinnerCountsStones()
        {
            var s = new BoardState();
            s.InitGame();
            // The opening is 2 to 2, and an even count gives NULL rather than a colour.
            Assert.Equal(Stone.NULL, s.WhoIsWinner());
            s.Put(2, 3, Stone.BLACK);
            Assert.Equal(Stone.BLACK, s.WhoIsWinner());
            s.Put(2, 2, Stone.WHITE);
            s.Put(2, 4, Stone.WHITE);
            Assert.Equal(Stone.WHITE, s.WhoIsWinner());
        }

        [Fact]
        public void CloneIsEqualUntilItChanges()
        {
            var s = new BoardState();
            s.InitGame();
            s.UpdateCode();
            var c = s.Clone();
            Assert.True(BoardState.Equal(s, c));

            // Putting a stone on the copy must leave the original's squares as they were, so the
            // two boards share no rows.
            c.Put(2, 3, Stone.BLACK);
            Assert.False(BoardState.Equal(s, c));
            Assert.Equal(Stone.WHITE, s.M[3][3]);
            Assert.Equal(Stone.NULL, s.M[2][3]);
        }
    }
}
