/*
 * Checks each agent against the same contract: on the opening board it must add exactly one black
 * stone on a square that was legal, and on a board where black has no move it must return false
 * and leave the board unchanged. Further tests cover the UCT play log and win rate, the growth of
 * the UCB1 exploration bonus with parent visits, and which colour moves first in a playout.
 */
using Xunit;

namespace ReversiMachine.Tests
{
    public class AgentTests
    {
        static BoardState Opening()
        {
            var s = new BoardState();
            s.InitGame();
            return s;
        }

        /// <summary>
        /// With one black and one white stone in opposite corners and nothing between them, no
        /// empty square flanks a white stone, so black has no legal move.
        /// </summary>
        static BoardState NoBlackMove()
        {
            var s = new BoardState();
            s.M[0][0] = Stone.BLACK;
            s.M[7][7] = Stone.WHITE;
            s.UpdateCode();
            return s;
        }

        static void AssertNoMove(Agent a)
        {
            var s = NoBlackMove();
            var before = s.Clone();
            Assert.False(a.Act(s));
            // The code is refreshed after Act, as it was when the board was built, so Equal
            // compares the board as Act left it.
            s.UpdateCode();
            Assert.True(BoardState.Equal(before, s));
        }

        static Pos AssertPlaysOneLegalSquare(Agent a)
        {
            var s = Opening();
            var before = s.Clone();
            Assert.True(a.Act(s));
            // The opening has two of each colour, and any first black move flips exactly one white
            // stone: 2 + 1 placed + 1 flipped = 4 black, 2 - 1 = 1 white.
            Assert.Equal(4, BoardStateTests.Count(s, Stone.BLACK));
            Assert.Equal(1, BoardStateTests.Count(s, Stone.WHITE));
            for (int i = 0; i < BoardState.Width; i++)
                for (int j = 0; j < BoardState.Height; j++)
                    if (before.M[i][j] == Stone.NULL && s.M[i][j] == Stone.BLACK)
                    {
                        Assert.True(before.CanPut(i, j, Stone.BLACK));
                        return new Pos(i, j);
                    }
            // Not reached once the counts above pass, because a new black stone must then exist.
            return null;
        }

        [Fact]
        public void RandamAgentPutsOneStoneOrPasses()
        {
            AssertPlaysOneLegalSquare(new RandamAgent(Stone.BLACK));
            AssertNoMove(new RandamAgent(Stone.BLACK));
        }

        [Fact]
        public void UCB1AgentPlaysOrPasses()
        {
            AssertPlaysOneLegalSquare(new UCB1Agent(Stone.BLACK));
            AssertNoMove(new UCB1Agent(Stone.BLACK));
        }

        [Fact]
        public void UCTAgentPlaysLogsAndRates()
        {
            var log = new PlayLog();
            var a = new UCTAgent(log, Stone.BLACK);
            a.CPUTime = 1;
            a.Init();
            var pos = AssertPlaysOneLegalSquare(a);
            // Act must log exactly the move it played, a single entry at the same square.
            Assert.Single(log.Ls);
            Assert.Equal(pos.X, log.Ls[0].X);
            Assert.Equal(pos.Y, log.Ls[0].Y);
            Assert.InRange(a.GetAscendantRate(), 0.0, 1.0);
            AssertNoMove(a);
        }

        [Fact]
        public void ExplorationBonusGrowsWithParentVisits()
        {
            // Both nodes have the same visit count, so only the parent count passed to UpdateUCB1
            // differs between them.
            var few = new UCBNode { Cnt = 1 };
            var many = new UCBNode { Cnt = 1 };
            few.UpdateUCB1(10);
            many.UpdateUCB1(1000);
            Assert.True(many.UCB1 > few.UCB1);

            var root = new UCTNode(1, Stone.BLACK);
            // The child's count stays at 1, so only root.N changes between the two DeepUpdateUCB1
            // calls.
            root.Children[0].N = 1;
            root.N = 10;
            root.DeepUpdateUCB1(Stone.BLACK);
            double bonus = root.Children[0].UCB1;
            root.N = 1000;
            root.DeepUpdateUCB1(Stone.BLACK);
            Assert.True(root.Children[0].UCB1 > bonus);
        }

        [Fact]
        public void WhiteAgentsPlayOutWithTheRightColourToMove()
        {
            // The side to move takes the whole row.
            var s = new BoardState();
            s.M[1][0] = Stone.BLACK;
            s.M[2][0] = Stone.WHITE;
            s.UpdateCode();
            // White to move can only play (0,0) and ends with three white stones; black to move
            // can only play (3,0) and ends with three black; after either, neither side can move.
            // The asserts expect the white UCB1 playout to end lost, and the UCT playout to be won
            // only when white is passed as the first mover.
            Assert.False(new UCB1Agent(Stone.WHITE).PlayOut(s.Clone()));
            var uct = new UCTAgent(new PlayLog(), Stone.WHITE);
            Assert.False(uct.PlayOut(s.Clone(), Stone.BLACK));
            Assert.True(uct.PlayOut(s.Clone(), Stone.WHITE));
        }
    }
}
