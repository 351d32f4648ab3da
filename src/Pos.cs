/*
 * Holds a mutable pair of board coordinates, column X and row Y.
 */
namespace ReversiMachine
{
    class Pos
    {
        public int X;
        public int Y;

        public Pos(int x, int y)
        {
            X = x;
            Y = y;
        }
    }
}
