/*
 * GUIDs for the package, its command set, its option pages and two tool window frames, kept as
 * string constants, with the command set also held as a parsed Guid.
 */
using System;

namespace BelraVex.ObmeRix
{
  static class GuidList
  {
    // main guids
    public const string guidObmeRixPkgString = "0fae5799-cec7-406e-bf47-b505e6fd695d";
    public const string guidObmeRixCmdSetString =  "ced89686-dba6-4df5-abdd-4d333c69040a";
    /// <summary>
    /// Parsed from the string constant when the class initializes; the string form stays usable in
    /// attribute arguments, which cannot take a Guid value.
    /// </summary>
    public static readonly Guid guidObmeRixCmdSet = new Guid(guidObmeRixCmdSetString);

    // option pages guids
    public const string guidPageRegistrationString = "8135E83A-75F7-48cc-A6CF-4DCE02FAA9E6";
    public const string guidPageExcludeFromAnalysisString = "F14ADC2F-692C-4d47-81B1-4942F1861484";
    public const string guidPageDontCheckFiles = "B462E735-D66F-4ab0-9BE6-68F066A7A3E7";
    public const string guidPageMessageSuppressionString = "3EF67034-F4B4-4cd5-AC1E-20AE4DF4523D";
    public const string guidPageViva64String = "BAF3A8B3-E862-41ef-BCA0-B7D33930A513";
    public const string guidPageCommonString = "00EC0C87-B36C-479b-8479-7D570CCAE645";
    public const string guidPageDetectableErrorsString = "A314244C-5B4A-41c4-B306-12BC15EAD568";
    public const string guidPageCustomersSpecificString = "A0CD9204-4816-48A4-AA42-C49F6E27A4F9";

    // Tool Windows Guids
    public const string guidOutputWindowFrame = "{34e76e81-ee4a-11d0-ae2e-00a0c90fffc3}";
    public const string guidSearchWindowFrame = "{CF2DDC32-8CAD-11D2-9302-005345000000}";
  };
}
