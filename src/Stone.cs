/*
 * Defines byte codes for what a cell holds, plus lookup tables used with those codes.
 */
namespace ReversiMachine
{
    class Stone
    {
        public const byte NULL = 0;
        public const byte BLACK = 1;
        public const byte WHITE = 2;
        public const byte WALL = 3;

        /// <summary>
        /// Indexed by a cell code: swaps BLACK and WHITE, and leaves NULL and WALL unchanged.
        /// </summary>
        public static byte[] TurnOver = new byte[] { Stone.NULL, Stone.WHITE, Stone.BLACK, Stone.WALL };

        public static ulong[][] Magic = new ulong[][]
        {
            new ulong[8]{13, 17, 19, 23, 29, 31, 37, 41},
            new ulong[8]{43, 47, 53, 59, 61, 67, 71, 73},
            new ulong[8]{79, 83, 89, 101, 103, 107, 109, 113},
        };
    }
}
