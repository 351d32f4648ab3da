/*
 * Runs a game of Reversi in a window between a person playing white and a machine agent playing
 * black. A new game rebuilds the board, builds the agent chosen in the combo box and lets the
 * machine open. Each legal click puts a white stone and hands control to MachineMoves, which lets
 * the machine keep playing while the person has no move and ends the game once neither side can
 * move. Painting reads Board.M directly, so Board already exists from construction and can be
 * drawn before any game starts.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ReversiMachine
{
    partial class Form1 : Form
    {
        /// <summary>
        /// Pixel size of one square; a click maps to a square by integer division, so x = 137 gives
        /// column 2.
        /// </summary>
        const int Cell = 50;
        public BoardState Board;
        public PlayLog Log;
        public Agent Machine;

        public Form1()
        {
            InitializeComponent();
            Board = new BoardState();
            Board.InitGame();
            agentComboBox.SelectedIndex = 0;
        }

        private void newGameButton_Click(object sender, EventArgs e)
        {
            Board = new BoardState();
            Board.InitGame();
            Log = new PlayLog();
            // Index 0 is "UCT", the only agent given the play log; any other index builds a
            // UCB1Agent. The machine holds black and so moves first.
            if (agentComboBox.SelectedIndex == 0)
                Machine = new UCTAgent(Log, Stone.BLACK);
            else
                Machine = new UCB1Agent(Stone.BLACK);
            Machine.Init();
            MachineMoves();
        }

        internal void boardPanel_MouseClick(object sender, MouseEventArgs e)
        {
            int i = e.X / Cell;
            int j = e.Y / Cell;
            // Machine is null before the first game and after a game ends, so clicks are ignored
            // then; clicks beyond the last column or row are dropped as well.
            if (Machine == null || i >= BoardState.Width || j >= BoardState.Height)
                return;
            if (!Board.CanPut(i, j, Stone.WHITE))
            {
                statusLabel.Text = "A stone cannot go there.";
                return;
            }
            Board.Put(i, j, Stone.WHITE);
            MachineMoves();
        }

        bool CanMove(byte stone)
        {
            for (int i = 0; i < BoardState.Width; i++)
            {
                for (int j = 0; j < BoardState.Height; j++)
                {
                    if (Board.CanPut(i, j, stone))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Loops because a white pass gives the move back to the machine: it acts, returns if white
        /// can move, stops if black cannot move either, and otherwise notes the pass and plays
        /// again.
        /// </summary>
        void MachineMoves()
        {
            string status = "";
            while (true)
            {
                statusLabel.Text = status + "Thinking...";
                // Forces a repaint now, so "Thinking..." is visible before Act blocks the UI
                // thread.
                Refresh();
                if (Machine.Act(Board))
                    status = string.Format("Machine's win rate {0:0.00}. ", Machine.GetAscendantRate());
                else
                    status = "Machine passes. ";
                logListBox.Items.Clear();
                foreach (var pos in Log.Ls)
                    logListBox.Items.Add(pos.X + ", " + pos.Y);
                boardPanel.Invalidate();
                if (CanMove(Stone.WHITE))
                {
                    statusLabel.Text = status + "Your turn.";
                    return;
                }
                if (!CanMove(Stone.BLACK))
                    break;
                status += "You pass. ";
            }

            byte winner = Board.WhoIsWinner();
            if (winner == Stone.BLACK)
                statusLabel.Text = status + "Black (machine) wins.";
            else if (winner == Stone.WHITE)
                statusLabel.Text = status + "White (you) wins.";
            else
                statusLabel.Text = status + "Draw.";
            // Learn runs once per game, and clearing Machine makes later board clicks do nothing
            // until a new game.
            Machine.Learn();
            Machine = null;
        }

        private void boardPanel_Paint(object sender, PaintEventArgs e)
        {
            for (int i = 0; i < BoardState.Width; i++)
            {
                for (int j = 0; j < BoardState.Height; j++)
                {
                    e.Graphics.DrawRectangle(Pens.Black, i * Cell, j * Cell, Cell, Cell);
                    // M is indexed by column first, the same order as i = X / Cell in the click
                    // handler.
                    if (Board.M[i][j] == Stone.BLACK)
                        e.Graphics.FillEllipse(Brushes.Black, i * Cell + 4, j * Cell + 4, Cell - 8, Cell - 8);
                    else if (Board.M[i][j] == Stone.WHITE)
                        e.Graphics.FillEllipse(Brushes.White, i * Cell + 4, j * Cell + 4, Cell - 8, Cell - 8);
                }
            }
        }
    }
}
