/*
 * Plays its own colour by putting a stone on a uniformly random legal square, and passes by
 * returning false, without touching the board, when there is none. It keeps no state between
 * moves, so Init and Learn do nothing and the win rate it reports is a fixed 0.5.
 */
using System;
using System.Collections.Generic;

namespace ReversiMachine
{
    class RandamAgent : Agent
    {
        public byte OwnStone;
        static Random Rand = new Random();

        public RandamAgent(byte stonecolor)
        {
            OwnStone = stonecolor;
        }
        public void Init()
        {
        }
        public bool Act(BoardState s)
        {
            var A = new List<Pos>();
            for (int i = 0; i < BoardState.Width; i++)
            {
                for (int j = 0; j < BoardState.Height; j++)
                {
                    if (s.CanPut(i, j, OwnStone))
                        A.Add(new Pos(i, j));
                }
            }
            if (A.Count == 0)
                return false;
            int choice;
            // Rand is static and shared by every instance, and Random is not thread-safe, so each
            // draw is taken under a lock.
            lock (Rand)
            {
                choice = Rand.Next(A.Count);
            }
            s.Put(A[choice].X, A[choice].Y, OwnStone);
            return true;
        }

        public byte GetStone()
        {
            return OwnStone;
        }

        public int Learn()
        {
            return 0;
        }

        public double GetAscendantRate()
        {
            return 0.5;
        }
    }
}
