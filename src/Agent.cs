/*
 * Interface for implementers to supply: a stone byte, Init, Act on a BoardState, and Learn.
 */
namespace ReversiMachine
{
    interface Agent
    {
        byte GetStone();
        void Init();
        bool Act(BoardState s);
        int Learn();
        double GetAscendantRate();
    }
}
