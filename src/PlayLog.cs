/*
 * Keeps positions in the public list Ls, in the order Write is called.
 */
using System.Collections.Generic;

namespace ReversiMachine
{
    class PlayLog
    {
        public List<Pos> Ls;

        public PlayLog()
        {
            Ls = new List<Pos>();
        }
        public void Write(Pos pos)
        {
            Ls.Add(pos);
        }
    }
}
