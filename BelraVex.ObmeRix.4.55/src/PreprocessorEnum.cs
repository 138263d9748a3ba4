/*
 * Lists three preprocessor choices, with implicit values 0, 1 and 2.
 */
namespace BelraVex.ObmeRix
{
    public enum PreprocessorEnum
    {
        VisualCPP,
        Clang,
        VisualCPPAfterClang
    }
}
