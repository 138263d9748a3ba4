/*
 * Holds a four-part version string and its first two parts.
 */
namespace BelraVex.ObmeRix
{
    static class VersionInfo
    {
        public const string Current = "4.55.6930.1";
        public const string ShortCurrent = "4.55";
    }
}
