/*
 * Sixteen fixed positions, 0 through 15, that name slots in indexed GUI test data. The first six
 * are named as counts, the next nine as states, and the last holds a selected message file name.
 */
namespace BelraVex.ObmeRix
{
    public class GUITestDataIndexes
    {
        public const int ErrorsNum =    0;
        public const int FailsNum  =    1;
        public const int L1Num =        2;
        public const int L2Num =        3;
        public const int L3Num =        4;
        public const int FANum =        5;
        public const int FailsState  =  6;
        public const int L1State =      7;
        public const int L2State =      8;
        public const int L3State =      9;
        public const int FAState =      10;
        public const int _64State =     11;
        public const int MPState =      12;
        public const int GAState =      13;
        public const int OPState =      14;
        public const int SelectedMessageFilename = 15;
    }
}
