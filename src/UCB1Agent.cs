/*
 * Chooses a move by flat Monte Carlo search with UCB1 over the current legal moves, with no tree
 * below them. Act lists the legal moves with GetActionSet and runs 500 random playouts per move in
 * parallel. It then runs 1000 more, one at a time, each given to the move with the highest UCB1
 * score. Finally it plays the move with the best mean win rate on the board it was given. PlayOut
 * finishes a game with two random agents reused across all playouts and reports whether OwnStone
 * won.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ReversiMachine
{
    /// <summary>
    /// Statistics for one move: Cnt is the number of playouts, X is their mean win rate in [0,1],
    /// and UCB1 is the selection score.
    /// </summary>
    struct UCBNode
    {
        public int Cnt;
        public double X;
        public double UCB1;
        public void UpdateUCB1(int N)
        {
            // The exploration term is scaled by 10. For example, X=0.5, N=1001 and Cnt=500 give
            // 0.5+10*sqrt(2*6.909/500) ≈ 2.16. Cnt must be above zero, and the first phase of Act
            // ensures it is.
            UCB1 = X + 10.0 * Math.Sqrt(2.0 * Math.Log(N) / Cnt);
        }
    }
    class UCB1Agent : Agent
    {
        public byte OwnStone;
        public Random Rand;
        Agent P1, P2;
        int ActCount;

        public UCB1Agent(byte stonecolor)
        {
            OwnStone = stonecolor;
            Rand = new Random();

            P1 = new RandamAgent(Stone.BLACK);
            P2 = new RandamAgent(Stone.WHITE);
        }
        public void Init()
        {
            ActCount = 0;
        }
        private object LockForGetActionSet = new object();
        /// <summary>
        /// Columns are scanned in parallel, so cells are found in varying order. Keying by
        /// i*Height+j, which is unique per cell, returns the moves in the same order on every call.
        /// The lock is needed because SortedList is not thread-safe.
        /// </summary>
        IList<Pos> GetActionSet(BoardState s, byte stone)
        {
            SortedList<int, Pos> actionset = new SortedList<int, Pos>();
            Parallel.For(0, BoardState.Width, i =>
            {
                for (int j = 0; j < BoardState.Height; j++)
                {
                    if (s.CanPut(i, j, stone))
                    {
                        lock (LockForGetActionSet)
                        {
                            actionset.Add(i * BoardState.Height + j, new Pos(i, j));
                        }
                    }
                }
            });
            return actionset.Values;
        }

        /// <summary>
        /// Ties go to the lowest index because only a strictly greater score replaces the best. The
        /// array must not be empty.
        /// </summary>
        int ArgMaxUCB1(UCBNode[] ls)
        {
            double best = ls[0].UCB1;
            int argmax = 0;
            for (int i = 1; i < ls.Length; i++)
            {
                if (ls[i].UCB1 > best)
                {
                    best = ls[i].UCB1;
                    argmax = i;
                }
            }
            return argmax;
        }
        int ArgMaxX(UCBNode[] ls)
        {
            double best = ls[0].X;
            int argmax = 0;
            for (int i = 1; i < ls.Length; i++)
            {
                if (ls[i].X > best)
                {
                    best = ls[i].X;
                    argmax = i;
                }
            }
            return argmax;
        }

        

        /// <summary>
        /// Returns false without touching the board when OwnStone has no legal move; otherwise
        /// plays a move on s and returns true.
        /// </summary>
        public bool Act(BoardState s)
        {
            var A = GetActionSet(s, OwnStone);
            if (A.Count == 0)
            {
                return false;
            }
            else
            {
                var Children = new UCBNode[A.Count];
                for (int i = 0; i < A.Count; i++)
                {
                    Children[i].Cnt = 0;
                    Children[i].X = 0.0;
                    Children[i].UCB1 = 0.0;
                }
                int N = 1;
                // k % A.Count spreads the iterations evenly, so every move gets exactly 500
                // playouts and a nonzero Cnt before UCB1 is first computed.
                Parallel.For(0, A.Count * 500, k =>
                {
                    BoardState s1 = s.Clone();
                    int choice = k % (A.Count);
                    s1.Put(A[choice].X, A[choice].Y, OwnStone);
                    bool IsWin = PlayOut(s1);
                    // Counts, means and N are shared by all parallel iterations, so they are
                    // updated together under one lock.
                    lock (this)
                    {
                        Children[choice].Cnt++;
                        int cnt = Children[choice].Cnt;
                        if (IsWin)
                        {
                            // Incremental mean: a win then a loss takes X from 0 to 1 (alpha 1),
                            // then from 1 to 0.5 (alpha 1/2).
                            double alpha = 1.0 / cnt;
                            Children[choice].X += alpha * (1.0 - Children[choice].X);
                        } else
                        {
                            double alpha = 1.0 / cnt;
                            Children[choice].X += alpha * (0.0 - Children[choice].X);
                        }
                        N++;
                    }
                });
                for (int j = 0; j < Children.Length; j++)
                {
                    Children[j].UpdateUCB1(N);
                }
                // In the sequential phase every playout raises N, which changes every move's
                // exploration term, so all scores are refreshed after each playout.
                int loop_count = 1000;

                for (int i = 0; i < loop_count; i++)
                {
                    BoardState cs = s.Clone();
                    int choice = ArgMaxUCB1(Children);
                    Children[choice].Cnt++;
                    int cnt = Children[choice].Cnt;
                    cs.Put(A[choice].X, A[choice].Y, OwnStone);
                    if (PlayOut(cs))
                    {
                        double alpha = 1.0 / cnt;
                        Children[choice].X += alpha * (1.0 - Children[choice].X);
                    }
                    else
                    {
                        double alpha = 1.0 / cnt;
                        Children[choice].X += alpha * (0.0 - Children[choice].X);
                    }
                    N++;
                    for (int j = 0; j < Children.Length; j++)
                    {
                        Children[j].UpdateUCB1(N);
                    }
                }
                // The final choice uses the mean X, not UCB1, so the exploration bonus does not
                // sway the move played.
                int argmax = ArgMaxX(Children);
                s.Put(A[argmax].X, A[argmax].Y, OwnStone);
                ActCount++;
                return true;
            }
        }

        public byte GetStone()
        {
            return OwnStone;
        }

        public int Learn()
        {
            return 0;
        }
        public bool PlayOut(BoardState s)
        {
            // OwnStone's move is already on the board, so the opponent moves first.
            byte currentStone = Stone.TurnOver[OwnStone];
            bool p1 = true, p2 = true;
            // Ends once both agents' latest Act calls returned false, meaning both sides passed in
            // consecutive turns.
            while (p1 || p2)
            {
                switch (currentStone)
                {
                    case Stone.BLACK:
                        p1 = P1.Act(s);
                        currentStone = Stone.WHITE;
                        break;
                    case Stone.WHITE:
                        p2 = P2.Act(s);
                        currentStone = Stone.BLACK;
                        break;
                }
            }
            byte winner = s.WhoIsWinner();
            if (winner == OwnStone)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public double GetAscendantRate()
        {
            return 0.5;
        }
    }
}
