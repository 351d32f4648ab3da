/*
 * Drives the window as a person would. Each game uses the UCB1 agent at index 1, clicks go
 * straight to the panel handler at the centre of a square, and the board, the status text and the
 * Machine field are checked after each turn.
 */
using System.Windows.Forms;
using Xunit;

namespace ReversiMachine.Tests
{
    public class Form1Tests
    {
        static void Click(Form1 form, int i, int j)
        {
            // 50 matches the form's cell size, so square (2, 3) is clicked at pixel (125, 175).
            form.boardPanel_MouseClick(null, new MouseEventArgs(MouseButtons.Left, 1, i * 50 + 25, j * 50 + 25, 0));
        }

        static Form1 NewGame()
        {
            var form = new Form1();
            form.Show();
            form.agentComboBox.SelectedIndex = 1;
            form.newGameButton.PerformClick();
            return form;
        }

        [Fact]
        public void PersonAndMachineTakeTurns()
        {
            using (var form = NewGame())
            {
                Assert.Equal(4, BoardStateTests.Count(form.Board, Stone.BLACK));
                Assert.Equal(1, BoardStateTests.Count(form.Board, Stone.WHITE));

                var square = BoardStateTests.Legal(form.Board, Stone.WHITE)[0].Split(',');
                int i = int.Parse(square[0]), j = int.Parse(square[1]);
                Click(form, i, j);
                Assert.NotEqual(Stone.NULL, form.Board.M[i][j]);
                // The machine's first move leaves five stones; the person's move and the machine's
                // reply add one each, making 7.
                Assert.Equal(7, BoardStateTests.Count(form.Board, Stone.BLACK) + BoardStateTests.Count(form.Board, Stone.WHITE));

                var before = form.Board.Clone();
                // The square just played is now occupied, so the second click must be refused and
                // leave the board unchanged.
                Click(form, i, j);
                Assert.True(BoardState.Equal(before, form.Board));
                Assert.Contains("cannot", form.statusLabel.Text);
            }
        }

        [Fact]
        public void GameEndsWhenNeitherCanMove()
        {
            using (var form = NewGame())
            {
                // With the board replaced, white at (0,0) flips the black stone at (1,0), leaving
                // three white stones and no black. Neither side can then move, so the game ends at
                // once with white winning and Machine cleared.
                form.Board = new BoardState();
                form.Board.M[1][0] = Stone.BLACK;
                form.Board.M[2][0] = Stone.WHITE;
                Click(form, 0, 0);
                Assert.Equal(3, BoardStateTests.Count(form.Board, Stone.WHITE));
                Assert.Contains("White (you) wins", form.statusLabel.Text);
                Assert.Null(form.Machine);
            }
        }
    }
}
