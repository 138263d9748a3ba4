/*
 * Timeout choices for an analysis run, each valued in seconds; After_30_minutes, for example, is
 * 30 * 60 = 1800.
 */
namespace BelraVex.ObmeRix
{
  public enum AnalysisTimeout
  {
    After_10_minutes = 10 * 60,                       // s
    After_30_minutes = 30 * 60,                       // s
    After_60_minutes = 60 * 60,                       // s
    No_timeout = 999999
  }
}
