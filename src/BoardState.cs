/*
 * Models an 8 by 8 Reversi board as a grid of stone bytes, with move checks, stone flipping, a
 * packed two-word state code and a count that picks the winner. Cells are M[i][j], with i bounded
 * by Width and j by Height. Shift and InvShift map each Direction to a one-step delegate that
 * drives the generic walks. Put refreshes Code after a move, but InitGame does not, so UpdateCode
 * must run before Equal compares freshly set boards.
 */
using System;
using System.Collections.Generic;

namespace ReversiMachine
{
    public enum Direction { U, D, R, L, RU, RD, LU, LD }

    class BoardState
    {
        /// <summary>
        /// Cached list of all eight directions for the three-argument Put; their order does not
        /// matter, since each direction flips only cells on its own ray.
        /// </summary>
        readonly Direction[] Directions = (Direction[])System.Enum.GetValues(typeof(Direction));

        public const int Width  = 8;
        public const int Height = 8;

        /// <summary>
        /// Cells hold default zero bytes until InitGame sets them.
        /// </summary>
        public byte[][] M = null;
        /// <summary>
        /// Valid only after UpdateCode, which the three-argument Put calls.
        /// </summary>
        public StateCode Code;

        /// <summary>
        /// Static field initializers run before this body, so the dictionaries exist here even
        /// though they are declared below. Each InvShift entry undoes the matching Shift step: RU
        /// moves (2,3) to (3,4), and its inverse moves it back.
        /// </summary>
        static BoardState()
        {
            Shift.Add(Direction.U, (ref int i, ref int j) => ++j);
            Shift.Add(Direction.D, (ref int i, ref int j) => --j);
            Shift.Add(Direction.R, (ref int i, ref int j) => ++i);
            Shift.Add(Direction.L, (ref int i, ref int j) => --i);
            Shift.Add(Direction.RU, (ref int i, ref int j) => {++i; ++j;});
            Shift.Add(Direction.RD, (ref int i, ref int j) => {++i; --j;});
            Shift.Add(Direction.LU, (ref int i, ref int j) => {--i; ++j;});
            Shift.Add(Direction.LD, (ref int i, ref int j) => {--i; --j;});
            InvShift.Add(Direction.U, (ref int i, ref int j) => --j);
            InvShift.Add(Direction.D, (ref int i, ref int j) => ++j);
            InvShift.Add(Direction.R, (ref int i, ref int j) => --i);
            InvShift.Add(Direction.L, (ref int i, ref int j) => ++i);
            InvShift.Add(Direction.RU, (ref int i, ref int j) => { --i; --j; });
            InvShift.Add(Direction.RD, (ref int i, ref int j) => { --i; ++j; });
            InvShift.Add(Direction.LU, (ref int i, ref int j) => { ++i; --j; });
            InvShift.Add(Direction.LD, (ref int i, ref int j) => { ++i; ++j; });
        }
        public static Dictionary<Direction, ShiftFunc> Shift = new Dictionary<Direction,ShiftFunc>();
        public delegate void ShiftFunc(ref int i, ref int j);

        public static Dictionary<Direction, ShiftFunc> InvShift = new Dictionary<Direction, ShiftFunc>();
        public BoardState()
        {
            M = new byte[Height][];
            for (int n=0; n<Height; ++n)
            {
                M[n] = new byte[Width];
            }
        }

        public byte this[int i, int j]
        {
            get
            {
                // Off-board reads return Stone.WALL instead of throwing, so the delegate walks
                // stop at the edge without explicit bounds tests.
                if (0<=i && i<Width &&
                    0<=j && j<Height)
                    return M[i][j];
                else
                    return Stone.WALL;
            }
            set
            {
                // Only BLACK or WHITE may be written, and anything else throws; there is no bounds
                // check. InitGame and Put write M directly instead.
                switch (value)
                {
                    case Stone.BLACK:
                    case Stone.WHITE:
                        M[i][j] = value;
                        break;
                    default:
                        throw new Exception("Error");
                }
            }
        }

        /// <summary>
        /// Places the four centre stones: white on (3,3) and (4,4), black on (4,3) and (3,4).
        /// </summary>
        public void InitGame()
        {
            for (int i = 0; i < Width; ++i )
            {
                for (int j = 0; j < Height; ++j)
                {
                    M[i][j] = Stone.NULL;
                }
            }
            M[3][3] = M[4][4] = Stone.WHITE;
            M[4][3] = M[3][4] = Stone.BLACK;
        }

        /// <summary>
        /// Keeps each cell's low two bits, packed two bits per cell. Cells with j 0..3 fill c0, and
        /// cells with j 4..7 fill c1, 32 cells making 64 bits each. Cell (i,j) with j below 4 sits
        /// at shift (4*i+j)*2, so (1,0) uses bits 8-9 and (7,3) uses bits 62-63.
        /// </summary>
        public void UpdateCode()
        {
            UInt64 c0 = 0;
            UInt64 c1 = 0;
            int shift = 0;
            for (int i = 0; i < Width; ++i)
            {
                for (int j = 0; j < 4; ++j)
                {
                    c0 |= (((UInt64)3) & M[i][j]) << shift;
                    shift += 2;
                }
            }
            shift = 0;
            for (int i = 0; i < Width; ++i)
            {
                for (int j = 4; j < Height; ++j)
                {
                    c1 |= (((UInt64)3) & M[i][j]) << shift;
                    shift += 2;
                }
            }
            Code.Code0 = c0;
            Code.Code1 = c1;
        }

        /// <summary>
        /// Compares only the packed codes and never reads the cells, so both boards need a current
        /// Code.
        /// </summary>
        public static bool Equal(BoardState l, BoardState r)
        {
            return StateCode.Equal(l.Code, r.Code);
        }

        /// <summary>
        /// Copies the cells into a fresh grid, so the copy's M can change without affecting this
        /// board.
        /// </summary>
        public BoardState Clone()
        {
            BoardState clone = new BoardState();
            for (int i = 0; i < Width; ++i)
            {
                for (int j = 0; j < Height; ++j)
                {
                    clone.M[i][j] = M[i][j];
                }
            }
            clone.Code.Code0 = Code.Code0;
            clone.Code.Code1 = Code.Code1;
            return clone;
        }

        /// <summary>
        /// The first step must land on the value from Stone.TurnOver; later steps skip any run of
        /// that value, and the walk succeeds only if it ends on stone. The start cell itself is not
        /// examined.
        /// </summary>
        public bool CanPut(int i, int j, byte stone, ShiftFunc shift)
        {
            byte reverse = Stone.TurnOver[stone];
            shift(ref i, ref j);
            if (this[i, j] != reverse)
                return false;
            byte o;
            do
            {
                shift(ref i, ref j);
                o = this[i, j];
            } while (o == reverse);
            if (o == stone)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Walks with explicit bounds tests rather than WALL. It returns false on leaving the
        /// board, on a first neighbour that is not reverse, or on an empty end cell; one or more
        /// reverse cells followed by any other non-empty cell gives true. The seven variants below
        /// differ only in their steps.
        /// </summary>
        public bool CanPutU(int i, int j, byte stone, byte reverse)
        {
            ++j;
            if (Height <= j)
                return false;
            if (M[i][j] != reverse)
                return false;
            byte o;
            do
            {
                ++j;
                if (Height <= j)
                    return false;
                o = M[i][j];
            } while (o == reverse);
            if (o == Stone.NULL)
                return false;
            else
                return true;
        }
        public bool CanPutD(int i, int j, byte stone, byte reverse)
        {
            --j;
            if (j < 0)
                return false;
            if (M[i][j] != reverse)
                return false;
            byte o;
            do
            {
                --j;
                if (j < 0)
                    return false;
                o = M[i][j];
            } while (o == reverse);
            if (o == Stone.NULL)
                return false;
            else
                return true;
        }
        /// <summary>
        /// On the opening board, with reverse holding white, a start at (2,3) passes white (3,3)
        /// and ends on black (4,3), so this returns true.
        /// </summary>
        public bool CanPutR(int i, int j, byte stone, byte reverse)
        {
            ++i;
            if (Width <= i)
                return false;
            if (M[i][j] != reverse)
                return false;
            byte o;
            do
            {
                ++i;
                if (Width <= i)
                    return false;
                o = M[i][j];
            } while (o == reverse);
            if (o == Stone.NULL)
                return false;
            else
                return true;
        }
        public bool CanPutL(int i, int j, byte stone, byte reverse)
        {
            --i;
            if (i < 0)
                return false;
            if (M[i][j] != reverse)
                return false;
            byte o;
            do
            {
                --i;
                if (i < 0)
                    return false;
                o = M[i][j];
            } while (o == reverse);
            if (o == Stone.NULL)
                return false;
            else
                return true;
        }
        public bool CanPutRU(int i, int j, byte stone, byte reverse)
        {
            ++i;
            ++j;
            if (Width <= i || Height <= j)
                return false;
            if (M[i][j] != reverse)
                return false;
            byte o;
            do
            {
                ++i;
                ++j;
                if (Width <= i || Height <= j)
                    return false;
                o = M[i][j];
            } while (o == reverse);
            if (o == Stone.NULL)
                return false;
            else
                return true;
        }
        public bool CanPutRD(int i, int j, byte stone, byte reverse)
        { 
            ++i;
            --j;
            if (Width <= i || j < 0)
                return false;
            if (M[i][j] != reverse)
                return false;
            byte o;
            do
            {
                ++i;
                --j;
                if (Width <= i || j < 0)
                    return false;
                o = M[i][j];
            } while (o == reverse);
            if (o == Stone.NULL)
                return false;
            else
                return true;
        }
        public bool CanPutLU(int i, int j, byte stone, byte reverse)
        {
            --i;
            ++j;
            if (i < 0 || Height <= j)
                return false;
            if (M[i][j] != reverse)
                return false;
            byte o;
            do
            {
                --i;
                ++j;
                if (i < 0 || Height <= j)
                    return false;
                o = M[i][j];
            } while (o == reverse);
            if (o == Stone.NULL)
                return false;
            else
                return true;
        }
        public bool CanPutLD(int i, int j, byte stone, byte reverse)
        {
            --i;
            --j;
            if (i < 0 || j < 0)
                return false;
            if (M[i][j] != reverse)
                return false;
            byte o;
            do
            {
                --i;
                --j;
                if (i < 0 || j < 0)
                    return false;
                o = M[i][j];
            } while (o == reverse);
            if (o == Stone.NULL)
                return false;
            else
                return true;
        }
        /// <summary>
        /// The start cell must hold Stone.NULL, and the first successful direction ends the search.
        /// Coordinates are not bounds-checked here, so an off-board i or j throws.
        /// </summary>
        public bool CanPut(int i, int j, byte stone)
        {
            if (M[i][j] != Stone.NULL)
                return false;
            byte reverse = Stone.TurnOver[stone];
            if (CanPutR(i, j, stone, reverse))
                return true;
            if (CanPutL(i, j, stone, reverse))
                return true;
            if (CanPutU(i, j, stone, reverse))
                return true;
            if (CanPutD(i, j, stone, reverse))
                return true;
            if (CanPutRU(i, j, stone, reverse))
                return true;
            if (CanPutRD(i, j, stone, reverse))
                return true;
            if (CanPutLU(i, j, stone, reverse))
                return true;
            if (CanPutLD(i, j, stone, reverse))
                return true;
            return false;
        }
        /// <summary>
        /// Walks forward over the reverse run; if the run ends on stone, it steps back with the
        /// inverse delegate, overwriting cells until it reaches a stone cell. That stop relies on
        /// the origin already holding stone. Example: black at (2,3) heading R on the opening board
        /// stops at (4,3), flips (3,3) and halts at (2,3).
        /// </summary>
        public void Put(int i, int j, byte stone, Direction dir)
        {
            byte reverse = Stone.TurnOver[stone];
            ShiftFunc shift = Shift[dir];
            ShiftFunc invShift = InvShift[dir];

            shift(ref i, ref j);
            if (this[i, j] != reverse)
                return;

            do
            {
                shift(ref i, ref j);
            } while (this[i, j] == reverse);
            if (this[i, j] != stone)
                return;

            invShift(ref i, ref j);
            while (M[i][j] != stone)
            {
                M[i][j] = stone;
                invShift(ref i, ref j);
            }
        }
        /// <summary>
        /// Legality is not checked, so callers test CanPut first. The origin must be written before
        /// the rays, as the per-direction Put's backward walk requires. The method returns false on
        /// every path.
        /// </summary>
        public bool Put(int i, int j, byte stone)
        {
            M[i][j] = stone;
            foreach (var dir in Directions)
                Put(i, j, stone, dir);
            UpdateCode();
            return false;
        }

        /// <summary>
        /// Guards the shared totals that the parallel column tallies add into.
        /// </summary>
        private object LockForWhoIsWinner = new object();
        /// <summary>
        /// Each column is counted locally and merged once under the lock. The method returns the
        /// colour with more stones, or Stone.NULL on a tie such as 32 to 32.
        /// </summary>
        public byte WhoIsWinner()
        {
            int black = 0;
            int white = 0;
            System.Threading.Tasks.Parallel.For(0, BoardState.Width, i =>
                {
                    int tmp_black = 0;
                    int tmp_white = 0;
                    for (int j = 0; j < BoardState.Height; ++j)
                    {
                        switch (M[i][j])
                        {
                            case Stone.BLACK:
                                ++tmp_black;
                                break;
                            case Stone.WHITE:
                                ++tmp_white;
                                break;
                            default:
                                break;
                        }
                    }
                    lock (LockForWhoIsWinner)
                    {
                        black += tmp_black;
                        white += tmp_white;
                    }
                });
            if (black > white)
                return Stone.BLACK;
            if (white > black)
                return Stone.WHITE;
            return Stone.NULL;
        }
    }
}
