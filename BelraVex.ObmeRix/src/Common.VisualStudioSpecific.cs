/*
 * Validates analyzer error codes, creates the columns and primary key of the analysis log table,
 * reads a row of that table back into an ErrorInfo, and formats an ErrorInfo for the output
 * window. The row reader looks columns up by TableIndexes positions, so it only works on tables
 * whose columns were added by CreateEVBENORDataTable in its fixed order.
 */
namespace BelraVex.ObmeRix
{
    using System;
    using System.Data;

    internal class Common
    {
        /// <summary>
        /// Checks errorCode that start with V or v and have correct format
        /// </summary>
        public static bool IsAnalyzerErrorCode(string errStr)
        {
            // errStr must not be null. A valid code is a letter followed by three or four digits,
            // such as "V501" or "v1234"; "V50" fails here on its length.
            if (errStr.Length != 4 && errStr.Length != 5)
            {
                return false;
            }

            // 'V' or 'v'
            if (errStr[0] != 'V' && errStr[0] != 'v')
            {
                return false;
            }

            // 3 digits
            for (int i = 1; i <= 3; i++)
            {
                // Positions 1 to 3 must be digits, so "V5a1" is rejected.
                if (!char.IsDigit(errStr[i]))
                {
                    return false;
                }
            }

            // last digit
            if (errStr.Length == 5 && !char.IsDigit(errStr[4]))
            {
                return false;
            }

            return true;
        }

        public static ErrorInfo ConvertDataRowtoErrorInfo(System.Data.DataRow row)
        {
            ErrorInfo ei = new ErrorInfo();

            ei.FileName = row.ItemArray[TableIndexes.File] as string;
            // Value-type columns are unboxed with direct casts, so a DBNull or a value of another
            // type throws InvalidCastException. String columns are read through 'as' and become
            // null instead.
            ei.LineNumber = (int)row.ItemArray[TableIndexes.Line];
            ei.ProjectName = row.ItemArray[TableIndexes.Project] as string;
            ei.ErrorCode = row.ItemArray[TableIndexes.ErrorCode] as string;
            ei.CodeCurrent = (uint)row.ItemArray[TableIndexes.CodeCurrent];
            ei.CodeNext = (uint)row.ItemArray[TableIndexes.CodeNext];
            ei.CodePrev = (uint)row.ItemArray[TableIndexes.CodePrev];
            ei.FalseAlarmMark = (bool)row.ItemArray[TableIndexes.FalseAlarm];
            ei.Level = (uint)row.ItemArray[TableIndexes.Level];
            ei.Message = row.ItemArray[TableIndexes.Message] as string;
            ei.TrialMode = (bool)row.ItemArray[TableIndexes.Trial];
            ei.AnalyzerType = (AnalyzerType)row.ItemArray[TableIndexes.Analyzer];
            ei.LineNumberExtension = row.ItemArray[TableIndexes.LineExtension] as string;

            return ei;
        }

        /// <summary>
        /// Creates Analysis log Table .
        /// </summary>
        /// <param name="Table">Datatable</param>
        /// <param name="SolPath">Solution path Datatable</param>
        /// <param name="View">View</param>
        public static void CreateEVBENORDataTable(System.Data.DataTable Table,
                                              System.Data.DataTable SolPath,
                                              System.Data.DataView View)
        {
            // Both tables must start with no columns: columns are appended, and the TableIndexes
            // positions used below only line up when this method adds them from index 0.
            SolPath.TableName = "Solution_Path";
            SolPath.Columns.Add(DataColumnNames.SolutionPath, typeof(string));
            SolPath.Columns.Add(DataColumnNames.SolutionVer, typeof(string));

            Table.TableName = "EVBENOR-Studio_Analysis_Log"; 
            Table.Columns.Add(DataColumnNames.ErrorListFavIcon, typeof(bool));
            Table.Columns.Add(DataColumnNames.ErrorListLevel, typeof(uint));
            Table.Columns.Add(DataColumnNames.ErrorListOrder, typeof(int)); 
            Table.Columns.Add(DataColumnNames.ErrorListErrorCode, typeof(string));
            Table.Columns.Add(DataColumnNames.ErrorListMessage, typeof(string));
            Table.Columns.Add(DataColumnNames.ErrorListProject, typeof(string));
            Table.Columns.Add(DataColumnNames.ErrorListShortFile, typeof(string));
            Table.Columns.Add(DataColumnNames.ErrorListLine, typeof(int));
            Table.Columns.Add(DataColumnNames.ErrorListFalseAlarm, typeof(bool));
            Table.Columns.Add(DataColumnNames.ErrorListFile, typeof(string));
            Table.Columns.Add(DataColumnNames.ErrorListCodePrev, typeof(uint));
            Table.Columns.Add(DataColumnNames.ErrorListCodeCurrent, typeof(uint));
            Table.Columns.Add(DataColumnNames.ErrorListCodeNext, typeof(uint));
            Table.Columns.Add(DataColumnNames.ErrorListTrial, typeof(bool));
            Table.Columns.Add(DataColumnNames.ErrorListAnalyzer, typeof(int));
            Table.Columns.Add(DataColumnNames.ErrorListLineExtension, typeof(string));

            // The key is Line, Message and File, at positions 7, 4 and 9. Two rows for the same
            // message on the same line of the same file are duplicates, and adding the second one
            // throws a ConstraintException.
            DataColumn[] pk = new DataColumn[3];
            pk[0] = Table.Columns[TableIndexes.Line];
            pk[1] = Table.Columns[TableIndexes.Message]; // Message
            pk[2] = Table.Columns[TableIndexes.File];   // File
            Table.PrimaryKey = pk;
            // Stops the view from creating new rows.
            View.AllowNew = false;
        }

        /// <summary>
        /// Warnings levels 1-3 means Warnings
        /// </summary>
        public static bool IsWarning(ErrorInfo ei)
        {
            // Levels 1, 2 and 3 are warnings; 0 and anything above 3 are not.
            return ei.Level >= 1 && ei.Level <= 3;
        }

        public static string GenerateOutputWindowMessage(ErrorInfo errorInfo)
        {
            string message;
            if (IsWarning(errorInfo))
            {
                string format =  
                    "{0}({1}): error {2}: {3}" + System.Environment.NewLine;
                
                message = String.Format(format, errorInfo.FileName,
                   (errorInfo.TrialMode ? Resources.TrialLineNumber : 
                    errorInfo.LineNumber.ToString()),
                   errorInfo.ErrorCode,
                   errorInfo.Message);
            }
            else //не warning a error
            {
                // Other levels return Message unchanged, with no file prefix and no newline.
                message = errorInfo.Message;
            }
            return message;
        }
    }
}
