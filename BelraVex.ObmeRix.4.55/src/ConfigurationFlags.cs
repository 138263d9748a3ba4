/*
 * Option enums for the analyzer kind, the file modification window and the data model; each
 * FileModifIntervals value equals its day count, and Check_All_Files is 0.
 */
namespace BelraVex.ObmeRix
{
  public enum AnalyzerType
  {
    Unknown = 0,
    Garsanor = 1,
    VivaMP = 2,
    General = 4
  }

  public enum FileModifIntervals
  {
    Check_All_Files = 0,
    In_last_day = 1,
    In_last_2_days = 2,
    In_last_3_days = 3,
    In_last_4_days = 4,
    In_last_5_days = 5,
    In_last_6_days = 6,
    In_last_7_days = 7,
    In_last_30_days = 30
  }

  //0 - Windows, 1 - Linux
  public enum DataModelEnum
  {
    Windows = 0,
    Linux = 1
  }
}
