/*
 * Defines option choices as enums: analysis timeouts whose values are seconds, and
 * file-modification windows whose values are day counts.
 */
using System.Windows.Forms;
using EnvDTE80;
using Microsoft.VisualStudio.Shell;

namespace BelraVex.ObmeRix
{
    public enum AnalysisTimeout
    {
        /// <summary>
        /// Each value is minutes times 60, so After_10_minutes is 600.
        /// </summary>
        After_10_minutes = 10 * 60,
        After_30_minutes = 30 * 60,
        After_60_minutes = 60 * 60,
        No_timeout = 999999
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
}
