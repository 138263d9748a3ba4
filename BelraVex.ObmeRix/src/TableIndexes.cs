namespace BelraVex.ObmeRix
{
    /// <summary>
    /// Column positions in the analysis log table. They must match the order in which
    /// CreateEVBENORDataTable adds columns.
    /// </summary>
    public class TableIndexes
    {
        public const int FavIcon =  0;
        public const int Level =    1;
        public const int Order =    2;
        public const int ErrorCode =3;
        public const int Message =  4;
        public const int Project =  5;
        public const int ShortFile =6;
        public const int Line =     7;
        public const int FalseAlarm=8;
        public const int File =     9;
        public const int CodePrev = 10;
        public const int CodeCurrent=11;
        public const int CodeNext   =12;
        public const int Trial      =13;
        public const int Analyzer   =14;
        public const int LineExtension = 15;
    }
}
