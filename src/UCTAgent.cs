/*
 * Chooses a move by Monte Carlo tree search (UCT) within a time and iteration budget. Act builds a
 * tree of UCTNode whose children follow GetActionSet's order and descends it by UCB1 while
 * replaying moves on a cloned board. At the node it reaches, it runs four random playouts in
 * parallel, pulls ancestor win rates toward the result, rescores the whole tree and expands the
 * node after enough visits. X in every node is OwnStone's win rate, so DeepUpdateUCB1 flips its
 * sign on opponent turns. The chosen move is logged, played on the given board, and its estimated
 * win rate kept as AscendantRate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ReversiMachine
{
    /// <summary>
    /// Stn is the colour to move at this node. Children is null for a leaf, and child i stands for
    /// the i-th move GetActionSet returns for that position.
    /// </summary>
    class UCTNode
    {
        const int C = 10;
        public byte Stn;
        public int N;
        public double X;
        public double UCB1;
        public UCTNode Parent;
        public UCTNode[] Children;

        public UCTNode(int children_num, byte rootstone)
        {
            Stn = rootstone;
            N = 0;
            X = 0.0;
            UCB1 = 0.0;
            Parent = null;
            Children = new UCTNode[children_num];
            for (int i = 0; i < children_num; i++)
            {
                Children[i] = new UCTNode(this);
            }
        }
        /// <summary>
        /// Creates a leaf whose side to move is the opponent of the parent's.
        /// </summary>
        public UCTNode(UCTNode parent)
        {
            Stn = Stone.TurnOver[parent.Stn];
            N = 0;
            X = 0.0;
            UCB1 = 0.0;
            Parent = parent;
            Children = null;
        }
        /// <summary>
        /// Rescores bottom-up from this node, and each child's exploration term uses this node's N.
        /// On the opponent's turn -X is used, so the opponent is modelled as picking OwnStone's
        /// worst move. Unvisited children get a huge score so each is tried before any is
        /// revisited.
        /// </summary>
        public void DeepUpdateUCB1(byte OwnStone)
        {
            if (Children == null)
                return;
            foreach (var child in Children)
            {
                child.DeepUpdateUCB1(OwnStone);
                if (child.N != 0)
                {
                    if (this.Stn == OwnStone)
                    {
                        child.UCB1 = child.X + C * Math.Sqrt(2.0 * Math.Log(N) / child.N);
                    }
                    else
                    {
                        child.UCB1 = -child.X + C * Math.Sqrt(2.0 * Math.Log(N) / child.N);
                    }
                }
                else
                {
                    child.UCB1 = 9999999.0;
                }
            }
        }
    }


    class UCTAgent : Agent
    {
        public byte OwnStone;
        public Random Rand;
        public int CPUTime;
        public double AscendantRate;
        public PlayLog Log;
        int ActCount;

        public UCTAgent(PlayLog log, byte stonecolor)
        {
            Log = log;
            OwnStone = stonecolor;
            Rand = new Random();
            CPUTime = 5;
        }
        public void Init()
        {
            ActCount = 0;
            // AscendantRate starts at an even 0.5 before any move is made.
            AscendantRate = 0.5;
        }
        private object LockForGetActionSet = new object();
        /// <summary>
        /// Keying by i*Height+j makes the order independent of thread timing. Tree child indices
        /// rely on this order staying the same for a given board.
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
        int ArgMaxUCB1(UCTNode node, int actionCount)
        {
            int index = 0;
            double best = node.Children[0].UCB1;
            for (int i = 1; i < node.Children.Length; i++)
            {
                if (node.Children[i].UCB1 > best)
                {
                    best = node.Children[i].UCB1;
                    index = i;
                }
            }
            return index;
        }
        /// <summary>
        /// On OwnStone's turn, picks the child with the highest mean; for the other colour a random
        /// index is returned instead.
        /// </summary>
        int ArgMaxX(UCTNode node, int actionCount)
        {
            int index = 0;
            if (node.Stn == OwnStone)
            {
                double best = node.Children[0].X;
                for (int i = 1; i < node.Children.Length; i++)
                {
                    if (node.Children[i].X > best)
                    {
                        best = node.Children[i].X;
                        index = i;
                    }
                }
            }
            else
            {
                index = Rand.Next() % actionCount;
            }
            return index;
        }
        /// <summary>
        /// Returns the largest X among the nodes; the array must not be empty.
        /// </summary>
        double MaxX(UCTNode[] node)
        {
            double max = node[0].X;
            for (int i = 1; i < node.Length; i++)
            {
                if (node[i].X > max)
                {
                    max = node[i].X;
                }
            }
            return max;
        }
        double MinX(UCTNode[] node)
        {
            double min = node[0].X;
            for (int i = 1; i < node.Length; i++)
            {
                if (node[i].X < min)
                {
                    min = node[i].X;
                }
            }
            return min;
        }

        public byte GetStone()
        {
            return OwnStone;
        }

        public int Learn()
        {
            return 0;
        }

        /// <summary>
        /// Plays random moves for both colours, starting with currentStone, until both pass in
        /// consecutive turns, and reports whether OwnStone won. New agents are created on each
        /// call.
        /// </summary>
        public bool PlayOut(BoardState s, byte currentStone)
        {
            bool p1 = true, p2 = true;
            Agent A = new RandamAgent(Stone.BLACK);
            Agent B = new RandamAgent(Stone.WHITE);
            while (p1 || p2)
            {
                switch (currentStone)
                {
                    case Stone.BLACK:
                        p1 = A.Act(s);
                        currentStone = Stone.WHITE;
                        break;
                    case Stone.WHITE:
                        p2 = B.Act(s);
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

        public bool Act(BoardState ActualState)
        {
            var A = GetActionSet(ActualState, OwnStone);
            if (A.Count == 0)
            {
                return false;
            }
            // The root's children match A index for index.
            UCTNode root = new UCTNode(A.Count, OwnStone);
            System.Diagnostics.Stopwatch T = new System.Diagnostics.Stopwatch();
            T.Start();
            int paraleCnt = 4;

            int cnt;
            // Stops after 100000 iterations or CPUTime seconds, which is 5000 ms with the default
            // of 5.
            for (cnt = 0; cnt < 100000 && T.ElapsedMilliseconds < 1000 * CPUTime; cnt++)
            {
                BoardState S = ActualState.Clone();
                var tempA = A;
                // N counts playouts and each iteration runs paraleCnt of them, so every node on
                // the path is credited 4 up front.
                root.N+= paraleCnt;
                UCTNode Cur = root;
                int boardstatesNum = 0;
                int choice = -1;
                // The same path always rebuilds the same board, so recomputing the action set
                // keeps child indices aligned with moves. Descent stops at a leaf or where the
                // side to move has no legal move.
                while (Cur.Children != null && tempA.Count > 0)
                {
                    choice = ArgMaxUCB1(Cur, tempA.Count);
                    // The stone placed is Cur.Stn, the side to move at the node being left.
                    S.Put(tempA[choice].X, tempA[choice].Y, Cur.Stn);
                    Cur = Cur.Children[choice];
                    Cur.N += paraleCnt;
                    tempA = GetActionSet(S, Cur.Stn);
                }
                boardstatesNum = tempA.Count;
                int _n = 1;
                Parallel.For(0, paraleCnt, k =>
                {
                    BoardState S1 = S.Clone();
                    bool p1win = this.PlayOut(S1, Cur.Stn);
                    lock (this)
                    {
                        if (p1win)
                        {
                            // Cur.N already includes this batch, so Cur.N - 4 is the earlier count
                            // and _n runs from 1 to 4. A node at 12 after the bump uses alphas of
                            // 1/9, 1/10, 1/11 and 1/12, which keeps X a running mean.
                            double alpha = 1.0 / (Cur.N - paraleCnt + _n);
                            Cur.X += alpha * (1.0 - Cur.X);
                        }
                        else
                        {
                            double alpha = 1.0 / (Cur.N - paraleCnt + _n);
                            Cur.X += alpha * (0.0 - Cur.X);
                        }
                        _n++;
                    }
                });
                // Each ancestor below the root moves toward its child's X with weight 4/parent.N.
                // The root's X is never changed, and when Cur is a child of the root the loop does
                // nothing.
                for (UCTNode node = Cur; node.Parent != root; node = node.Parent)
                {
                    UCTNode parent = node.Parent;
                    double alpha = 1.0 * paraleCnt / parent.N;
                    parent.X += alpha * (node.X - parent.X);
                }
                // The whole tree is rescored every iteration because N changed along the path.
                root.DeepUpdateUCB1(OwnStone);
                // With N rising by 4 per visit, a leaf grows children on its 8th visit (N=32), one
                // per legal move, each starting from the parent's mean.
                if (Cur.N > 30 && boardstatesNum > 0)
                {
                    Cur.Children = new UCTNode[boardstatesNum];

                    for (int i = 0; i < boardstatesNum; i++)
                    {
                        Cur.Children[i] = new UCTNode(Cur);
                        Cur.Children[i].X = Cur.X;
                    }
                }
            }
            #region debug
            T.Stop();
            #endregion
            // root.Stn is OwnStone, so this picks the child with the best mean win rate.
            int argmax = ArgMaxX(root, A.Count);
            Log.Write(A[argmax]);
            ActualState.Put(A[argmax].X, A[argmax].Y, OwnStone);
            // Keeps the chosen move's estimated win rate for GetAscendantRate.
            AscendantRate = root.Children[argmax].X;
            ActCount++;
            return true;
        }

        public double GetAscendantRate()
        {
            return AscendantRate;
        }
    }
}
