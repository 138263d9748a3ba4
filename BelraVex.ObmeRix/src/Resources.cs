/*
 * Exposes named strings, bitmaps and icons from the assembly's embedded resources through static
 * read-only properties. Every property goes through the single ResourceManager getter, which
 * builds one manager on first use and keeps it in a static field. Every lookup also passes the
 * shared resourceCulture value, so setting Culture once redirects every later lookup in the
 * process. String properties call GetString and return its result directly; image properties call
 * GetObject and cast the result to Bitmap or, for two keys, to Icon. No property stores what it
 * returns, so each read calls the manager again.
 */
namespace BelraVex.ObmeRix
{
    /// <summary>
    /// The class has only static members that are ever used. The debugger attribute makes step-into
    /// skip these getters by default, so a breakpoint set inside one is needed to stop there.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        /// <summary>
        /// Null until the first read of ResourceManager; after that it holds the one manager that
        /// every property below uses. Nothing here resets it, so the base name and assembly chosen
        /// at creation last for the life of the process.
        /// </summary>
        private static System.Resources.ResourceManager resourceMan;
        /// <summary>
        /// Starts null. Passing a null culture to GetString or GetObject makes the manager use the
        /// calling thread's current UI culture, so until Culture is assigned, two threads with
        /// different UI cultures can get different text for the same property.
        /// </summary>
        private static System.Globalization.CultureInfo resourceCulture;
        /// <summary>
        /// The constructor has an empty body and the class holds no instance state, so an instance
        /// gives access to nothing beyond what the static members already provide.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        /// <summary>
        /// EditorBrowsable Advanced hides this from the default IntelliSense list but leaves it
        /// fully callable; code that needs a key by name rather than through a typed property can
        /// call GetString or GetObject on the returned manager directly.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The reference check and the assignment are not under a lock, so two threads
                // reading this for the first time together may each construct a manager; the field
                // keeps whichever is assigned last, and both were built from the same base name
                // and assembly.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    // The base name must equal the embedded resource's manifest name without its
                    // .resources extension. The constructor does not load anything, so a mismatch
                    // is only reported later, when the first GetString or GetObject call throws
                    // MissingManifestResourceException. Satellite assemblies for other cultures
                    // are probed relative to the assembly that defines this class. The name is a
                    // literal, so renaming the class or its namespace does not by itself change
                    // what is looked up.
                    System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BelraVex.ObmeRix.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Static and shared: assigning it changes the culture for every property on every thread,
        /// not only for the caller. Assigning null again restores lookups that follow each thread's
        /// current UI culture.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                // No check is made on the value; any CultureInfo, including the invariant culture,
                // is stored as given and takes effect on the next property read. The invariant
                // culture makes lookups go straight to the neutral resources in this assembly.
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Reads the key "300". The property name has a leading underscore because a C# identifier
        /// cannot start with a digit, so this is the one property whose name differs from its key.
        /// </summary>
        internal static System.Drawing.Bitmap _300
        {
            get
            {
                // GetObject returns null when no entry named "300" exists anywhere in the culture
                // fallback chain, and the cast on the next line then yields null rather than
                // throwing.
                object obj = ResourceManager.GetObject("300", resourceCulture);
                // An explicit cast: if the stored object is not a Bitmap, this throws
                // InvalidCastException in the getter instead of returning null, so the entry's
                // type in the resource file must stay an image.
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Same GetObject-and-cast path as _300, keyed "ajax_loader". Here the underscore belongs
        /// to the key itself, so key and property name match exactly.
        /// </summary>
        internal static System.Drawing.Bitmap ajax_loader
        {
            get
            {
                object obj = ResourceManager.GetObject("ajax_loader", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// String getters use GetString, which returns null when the key is missing from every
        /// resource set in the fallback chain and throws InvalidOperationException when the stored
        /// value exists but is not a string.
        /// </summary>
        internal static string AnalysisFinished
        {
            get
            {
                // Example: with Culture null and a thread UI culture of de-DE, the manager tries
                // de-DE resources, then de, then the neutral set in this assembly, and returns the
                // first "AnalysisFinished" entry it finds.
                return ResourceManager.GetString("AnalysisFinished", resourceCulture);
            }
        }

        /// <summary>
        /// Looked up separately from AnalysisFinished, so a translation may supply one of the pair
        /// without the other, and the two texts can then come from different cultures in the
        /// fallback chain.
        /// </summary>
        internal static string AnalysisStarted
        {
            get
            {
                return ResourceManager.GetString("AnalysisStarted", resourceCulture);
            }
        }

        /// <summary>
        /// Returns the stored text unchanged; nothing in this getter inserts project or
        /// configuration details, so any such detail has to be added by the caller.
        /// </summary>
        internal static string BuildConfigurationIssue
        {
            get
            {
                return ResourceManager.GetString("BuildConfigurationIssue", resourceCulture);
            }
        }

        /// <summary>
        /// Each string getter passes the same resourceCulture field, so this and every other
        /// message read within one operation share a culture unless Culture is reassigned between
        /// reads.
        /// </summary>
        internal static string CannotGetConfig
        {
            get
            {
                return ResourceManager.GetString("CannotGetConfig", resourceCulture);
            }
        }

        internal static string CannotProcessHeaderFile
        {
            get
            {
                return ResourceManager.GetString("CannotProcessHeaderFile", resourceCulture);
            }
        }

        /// <summary>
        /// Keys are matched case-sensitively, as the manager's IgnoreCase setting is never changed
        /// here, so this entry and its CantMark neighbours must be spelled in the resource file
        /// exactly as in these literals.
        /// </summary>
        internal static string CantMarkFileNotFound
        {
            get
            {
                return ResourceManager.GetString("CantMarkFileNotFound", resourceCulture);
            }
        }

        internal static string CantMarkNotObmeRixMessage
        {
            get
            {
                return ResourceManager.GetString("CantMarkNotObmeRixMessage", resourceCulture);
            }
        }

        internal static string CantMarkTrialMessages
        {
            get
            {
                return ResourceManager.GetString("CantMarkTrialMessages", resourceCulture);
            }
        }

        /// <summary>
        /// A missing entry does not throw here; callers that show this text in a dialog receive
        /// null and must cope with that themselves.
        /// </summary>
        internal static string CheckableFilesNotFound
        {
            get
            {
                return ResourceManager.GetString("CheckableFilesNotFound", resourceCulture);
            }
        }

        internal static string ClickToExpand
        {
            get
            {
                return ResourceManager.GetString("ClickToExpand", resourceCulture);
            }
        }

        /// <summary>
        /// Plain GetString lookup; the getter has no knowledge of clipboard state and only returns
        /// the text stored under "ClipboardFail".
        /// </summary>
        internal static string ClipboardFail
        {
            get
            {
                return ResourceManager.GetString("ClipboardFail", resourceCulture);
            }
        }

        internal static string CLRMessage
        {
            get
            {
                return ResourceManager.GetString("CLRMessage", resourceCulture);
            }
        }

        internal static string CompilationErrorsDetected
        {
            get
            {
                return ResourceManager.GetString("CompilationErrorsDetected", resourceCulture);
            }
        }

        internal static string ConfigurationNotFound
        {
            get
            {
                return ResourceManager.GetString("ConfigurationNotFound", resourceCulture);
            }
        }

        internal static string ConnectivityIssues
        {
            get
            {
                return ResourceManager.GetString("ConnectivityIssues", resourceCulture);
            }
        }

        /// <summary>
        /// Key casing varies between neighbours: "CPPFileIsNotRooted", "CppFileNotFound" and
        /// "CPPNotFound" are three separate entries, and a resource file that writes one of them
        /// with different casing leaves that getter returning null.
        /// </summary>
        internal static string CPPFileIsNotRooted
        {
            get
            {
                return ResourceManager.GetString("CPPFileIsNotRooted", resourceCulture);
            }
        }

        internal static string CppFileNotFound
        {
            get
            {
                return ResourceManager.GetString("CppFileNotFound", resourceCulture);
            }
        }

        internal static string CPPNotFound
        {
            get
            {
                return ResourceManager.GetString("CPPNotFound", resourceCulture);
            }
        }

        internal static string CurrentFileInNotVisualCPP
        {
            get
            {
                return ResourceManager.GetString("CurrentFileInNotVisualCPP", resourceCulture);
            }
        }

        internal static string CurrentFileIsNotInSolution
        {
            get
            {
                return ResourceManager.GetString("CurrentFileIsNotInSolution", resourceCulture);
            }
        }

        /// <summary>
        /// Like every string getter, this one reads the text fresh on each call, so a change to
        /// Culture between two reads returns text for the new culture on the second read.
        /// </summary>
        internal static string CurrentMode
        {
            get
            {
                return ResourceManager.GetString("CurrentMode", resourceCulture);
            }
        }

        /// <summary>
        /// The key keeps the spelling "Adress"; the resource entry must use the same spelling or
        /// this returns null. The value is returned as plain text with no parsing or checking.
        /// </summary>
        internal static string DocumentationAdress
        {
            get
            {
                return ResourceManager.GetString("DocumentationAdress", resourceCulture);
            }
        }

        internal static string DontCheckConfirm
        {
            get
            {
                return ResourceManager.GetString("DontCheckConfirm", resourceCulture);
            }
        }

        internal static string EmptyExternalToolPath
        {
            get
            {
                return ResourceManager.GetString("EmptyExternalToolPath", resourceCulture);
            }
        }

        /// <summary>
        /// Returned as stored. If the text holds composite-format placeholders, callers passing it
        /// to string.Format must supply at least as many arguments as the highest placeholder index
        /// plus one, or the call throws FormatException.
        /// </summary>
        internal static string ErrorMessagePattern
        {
            get
            {
                return ResourceManager.GetString("ErrorMessagePattern", resourceCulture);
            }
        }

        /// <summary>
        /// Plain GetString lookup keyed by the property name, with no formatting or caching in
        /// between.
        /// </summary>
        internal static string ErrorsReset
        {
            get
            {
                return ResourceManager.GetString("ErrorsReset", resourceCulture);
            }
        }

        internal static string ExportError
        {
            get
            {
                return ResourceManager.GetString("ExportError", resourceCulture);
            }
        }

        internal static string ExternalListNotFound
        {
            get
            {
                return ResourceManager.GetString("ExternalListNotFound", resourceCulture);
            }
        }

        internal static string ExternalToolNotFound
        {
            get
            {
                return ResourceManager.GetString("ExternalToolNotFound", resourceCulture);
            }
        }

        /// <summary>
        /// Reads a Bitmap under "favicon_empty". The property keeps no reference to what it
        /// returns, so each read goes back to the manager.
        /// </summary>
        internal static System.Drawing.Bitmap favicon_empty
        {
            get
            {
                object obj = ResourceManager.GetObject("favicon_empty", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// A separate key from favicon_empty; the two are looked up independently and either may be
        /// absent for a culture while the other is present.
        /// </summary>
        internal static System.Drawing.Bitmap favicon_header
        {
            get
            {
                object obj = ResourceManager.GetObject("favicon_header", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string FileIsNotCPP
        {
            get
            {
                return ResourceManager.GetString("FileIsNotCPP", resourceCulture);
            }
        }

        internal static string FileMasksContainsDirs
        {
            get
            {
                return ResourceManager.GetString("FileMasksContainsDirs", resourceCulture);
            }
        }

        /// <summary>
        /// FilterCodes, FilterFiles, FilterMessages and FilterProjects are four independent keys;
        /// each getter returns only its own entry and none depends on another.
        /// </summary>
        internal static string FilterCodes
        {
            get
            {
                return ResourceManager.GetString("FilterCodes", resourceCulture);
            }
        }

        internal static string FilterFiles
        {
            get
            {
                return ResourceManager.GetString("FilterFiles", resourceCulture);
            }
        }

        internal static string FilterMessages
        {
            get
            {
                return ResourceManager.GetString("FilterMessages", resourceCulture);
            }
        }

        internal static string FilterProjects
        {
            get
            {
                return ResourceManager.GetString("FilterProjects", resourceCulture);
            }
        }

        /// <summary>
        /// Another Bitmap cast; the key "FunnelB" is case-sensitive and must match the resource
        /// entry exactly.
        /// </summary>
        internal static System.Drawing.Bitmap FunnelB
        {
            get
            {
                object obj = ResourceManager.GetObject("FunnelB", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string GeneralAnalysis
        {
            get
            {
                return ResourceManager.GetString("GeneralAnalysis", resourceCulture);
            }
        }

        internal static string HideAllConfirm
        {
            get
            {
                return ResourceManager.GetString("HideAllConfirm", resourceCulture);
            }
        }

        internal static string HideAllTypeErrors
        {
            get
            {
                return ResourceManager.GetString("HideAllTypeErrors", resourceCulture);
            }
        }

        /// <summary>
        /// Despite the Icon_ prefix, this and every other Icon_ property here is cast to Bitmap;
        /// only Package and Package_red return System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Bitmap Icon_64
        {
            get
            {
                object obj = ResourceManager.GetObject("Icon_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Icon_Copy
        {
            get
            {
                object obj = ResourceManager.GetObject("Icon_Copy", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Icon_Error and Icon_Error_small are distinct keys, so replacing one image in the
        /// resource file leaves the other unchanged.
        /// </summary>
        internal static System.Drawing.Bitmap Icon_Error
        {
            get
            {
                object obj = ResourceManager.GetObject("Icon_Error", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Icon_Error_small
        {
            get
            {
                object obj = ResourceManager.GetObject("Icon_Error_small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Looked up through the shared manager and culture like every image here; a
        /// culture-specific satellite can override this image for that culture alone.
        /// </summary>
        internal static System.Drawing.Bitmap Icon_FACheck
        {
            get
            {
                object obj = ResourceManager.GetObject("Icon_FACheck", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Icon_FAlarm
        {
            get
            {
                object obj = ResourceManager.GetObject("Icon_FAlarm", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Icon_FAlarm_add
        {
            get
            {
                object obj = ResourceManager.GetObject("Icon_FAlarm_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Icon_GA
        {
            get
            {
                object obj = ResourceManager.GetObject("Icon_GA", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Icon_L1, Icon_L2 and Icon_L3 are three fixed keys; nothing here selects among them by
        /// number, so code choosing one must name the property itself.
        /// </summary>
        internal static System.Drawing.Bitmap Icon_L1
        {
            get
            {
                object obj = ResourceManager.GetObject("Icon_L1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Icon_L2
        {
            get
            {
                object obj = ResourceManager.GetObject("Icon_L2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Icon_L3
        {
            get
            {
                object obj = ResourceManager.GetObject("Icon_L3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Icon_MP
        {
            get
            {
                object obj = ResourceManager.GetObject("Icon_MP", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Icon_NextMsg and Icon_PrevMsg are separate entries read the same way; neither getter
        /// refers to the other.
        /// </summary>
        internal static System.Drawing.Bitmap Icon_NextMsg
        {
            get
            {
                object obj = ResourceManager.GetObject("Icon_NextMsg", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Icon_PrevMsg
        {
            get
            {
                object obj = ResourceManager.GetObject("Icon_PrevMsg", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// The numeric suffix is part of the key; the three Icon_Warning_small properties read
        /// three entries, and no unsuffixed Icon_Warning_small key is read here.
        /// </summary>
        internal static System.Drawing.Bitmap Icon_Warning_small_1
        {
            get
            {
                object obj = ResourceManager.GetObject("Icon_Warning_small_1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Icon_Warning_small_2
        {
            get
            {
                object obj = ResourceManager.GetObject("Icon_Warning_small_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Icon_Warning_small_3
        {
            get
            {
                object obj = ResourceManager.GetObject("Icon_Warning_small_3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string IDNotFound
        {
            get
            {
                return ResourceManager.GetString("IDNotFound", resourceCulture);
            }
        }

        /// <summary>
        /// ImportError and ExportError are independent string entries; this getter only returns
        /// text and performs no import itself.
        /// </summary>
        internal static string ImportError
        {
            get
            {
                return ResourceManager.GetString("ImportError", resourceCulture);
            }
        }

        internal static string IncludeDirNotFound
        {
            get
            {
                return ResourceManager.GetString("IncludeDirNotFound", resourceCulture);
            }
        }

        internal static string IncorrectCharacterInDirectory
        {
            get
            {
                return ResourceManager.GetString("IncorrectCharacterInDirectory", resourceCulture);
            }
        }

        internal static string IncorrectDirectory
        {
            get
            {
                return ResourceManager.GetString("IncorrectDirectory", resourceCulture);
            }
        }

        internal static string IncorrectLicense
        {
            get
            {
                return ResourceManager.GetString("IncorrectLicense", resourceCulture);
            }
        }

        internal static string IncorrectOnlineHelpMessage
        {
            get
            {
                return ResourceManager.GetString("IncorrectOnlineHelpMessage", resourceCulture);
            }
        }

        /// <summary>
        /// A long key name is still matched exactly, character for character and with case, against
        /// the resource entry.
        /// </summary>
        internal static string IncorrectParametersForCheckSolution
        {
            get
            {
                return ResourceManager.GetString("IncorrectParametersForCheckSolution", resourceCulture);
            }
        }

        internal static string IncorrectPathChars
        {
            get
            {
                return ResourceManager.GetString("IncorrectPathChars", resourceCulture);
            }
        }

        internal static string IncorrectSolution
        {
            get
            {
                return ResourceManager.GetString("IncorrectSolution", resourceCulture);
            }
        }

        internal static string IncrementalFileNotFound
        {
            get
            {
                return ResourceManager.GetString("IncrementalFileNotFound", resourceCulture);
            }
        }

        internal static string IncrementalStarting
        {
            get
            {
                return ResourceManager.GetString("IncrementalStarting", resourceCulture);
            }
        }

        internal static string IncrementalUnavailable
        {
            get
            {
                return ResourceManager.GetString("IncrementalUnavailable", resourceCulture);
            }
        }

        /// <summary>
        /// Returns only the stored message; the getter checks nothing about installed compilers or
        /// the current platform.
        /// </summary>
        internal static string InstallX64Compiler
        {
            get
            {
                return ResourceManager.GetString("InstallX64Compiler", resourceCulture);
            }
        }

        internal static string IntelPlatformToolsetDetected
        {
            get
            {
                return ResourceManager.GetString("IntelPlatformToolsetDetected", resourceCulture);
            }
        }

        internal static string IntelProjectsPresent
        {
            get
            {
                return ResourceManager.GetString("IntelProjectsPresent", resourceCulture);
            }
        }

        internal static string InternalError
        {
            get
            {
                return ResourceManager.GetString("InternalError", resourceCulture);
            }
        }

        internal static string InvalidConfigurationException
        {
            get
            {
                return ResourceManager.GetString("InvalidConfigurationException", resourceCulture);
            }
        }

        internal static string LabelSolStruct
        {
            get
            {
                return ResourceManager.GetString("LabelSolStruct", resourceCulture);
            }
        }

        /// <summary>
        /// Same null-culture rule as the rest: until Culture is set, the text follows the calling
        /// thread's UI culture.
        /// </summary>
        internal static string LicenseExpired
        {
            get
            {
                return ResourceManager.GetString("LicenseExpired", resourceCulture);
            }
        }

        internal static string LicenseInfoNotFound
        {
            get
            {
                return ResourceManager.GetString("LicenseInfoNotFound", resourceCulture);
            }
        }

        internal static string LineIsNotCpp
        {
            get
            {
                return ResourceManager.GetString("LineIsNotCpp", resourceCulture);
            }
        }

        internal static string LogLoadError
        {
            get
            {
                return ResourceManager.GetString("LogLoadError", resourceCulture);
            }
        }

        internal static string LogOverwriteText
        {
            get
            {
                return ResourceManager.GetString("LogOverwriteText", resourceCulture);
            }
        }

        internal static string LogSaveError
        {
            get
            {
                return ResourceManager.GetString("LogSaveError", resourceCulture);
            }
        }

        internal static string MarkWithoutReview
        {
            get
            {
                return ResourceManager.GetString("MarkWithoutReview", resourceCulture);
            }
        }

        internal static string MaxThread
        {
            get
            {
                return ResourceManager.GetString("MaxThread", resourceCulture);
            }
        }

        /// <summary>
        /// Counterpart of the _one entry below. Both getters simply return their own key's text, so
        /// choosing between them by count is up to callers.
        /// </summary>
        internal static string NewMessagesInEVBENORWindow
        {
            get
            {
                return ResourceManager.GetString("NewMessagesInEVBENORWindow", resourceCulture);
            }
        }

        /// <summary>
        /// A separate key from NewMessagesInEVBENORWindow, so both entries must exist in each
        /// translated resource file or lookups fall back independently.
        /// </summary>
        internal static string NewMessagesInEVBENORWindow_one
        {
            get
            {
                return ResourceManager.GetString("NewMessagesInEVBENORWindow_one", resourceCulture);
            }
        }

        internal static string NoConnectionFound
        {
            get
            {
                return ResourceManager.GetString("NoConnectionFound", resourceCulture);
            }
        }

        /// <summary>
        /// Plain GetString lookup; no mail client is queried here, the getter only returns the text
        /// stored under this key.
        /// </summary>
        internal static string NoDefaultMailClient
        {
            get
            {
                return ResourceManager.GetString("NoDefaultMailClient", resourceCulture);
            }
        }

        internal static string NominalCaption
        {
            get
            {
                return ResourceManager.GetString("NominalCaption", resourceCulture);
            }
        }

        internal static string NoNeedForUpdate
        {
            get
            {
                return ResourceManager.GetString("NoNeedForUpdate", resourceCulture);
            }
        }

        /// <summary>
        /// Bitmap cast of the "Ok_icon" entry; as with the other images, a missing key yields null
        /// and a non-image value throws.
        /// </summary>
        internal static System.Drawing.Bitmap Ok_icon
        {
            get
            {
                object obj = ResourceManager.GetObject("Ok_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// The lowercase key "options" is read exactly as written, with no case folding.
        /// </summary>
        internal static System.Drawing.Bitmap options
        {
            get
            {
                object obj = ResourceManager.GetObject("options", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Cast to System.Drawing.Icon rather than Bitmap, so the stored entry must be an icon; a
        /// bitmap stored under this key would make the cast throw InvalidCastException.
        /// </summary>
        internal static System.Drawing.Icon Package
        {
            get
            {
                object obj = ResourceManager.GetObject("Package", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        /// <summary>
        /// Same Icon cast as Package but keyed "Package_red"; the two entries are independent and
        /// either may be missing while the other is present.
        /// </summary>
        internal static System.Drawing.Icon Package_red
        {
            get
            {
                object obj = ResourceManager.GetObject("Package_red", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static string Pause
        {
            get
            {
                return ResourceManager.GetString("Pause", resourceCulture);
            }
        }

        /// <summary>
        /// Each platform name is its own key; these getters neither compare nor normalize platform
        /// strings, so callers receive the localized text exactly as stored.
        /// </summary>
        internal static string PlatformARMV4
        {
            get
            {
                return ResourceManager.GetString("PlatformARMV4", resourceCulture);
            }
        }

        internal static string PlatformItanium
        {
            get
            {
                return ResourceManager.GetString("PlatformItanium", resourceCulture);
            }
        }

        internal static string PlatformNotSupported
        {
            get
            {
                return ResourceManager.GetString("PlatformNotSupported", resourceCulture);
            }
        }

        internal static string PlatformWin32
        {
            get
            {
                return ResourceManager.GetString("PlatformWin32", resourceCulture);
            }
        }

        internal static string PlatformX64
        {
            get
            {
                return ResourceManager.GetString("PlatformX64", resourceCulture);
            }
        }

        /// <summary>
        /// Returns text only; nothing here starts or inspects any engine, and a missing entry gives
        /// null instead of an exception.
        /// </summary>
        internal static string ProcessingEngineStartFailure
        {
            get
            {
                return ResourceManager.GetString("ProcessingEngineStartFailure", resourceCulture);
            }
        }

        internal static string ProjectItemChanged
        {
            get
            {
                return ResourceManager.GetString("ProjectItemChanged", resourceCulture);
            }
        }

        internal static string ProjectNotSelected
        {
            get
            {
                return ResourceManager.GetString("ProjectNotSelected", resourceCulture);
            }
        }

        internal static string ProjectToolSetNotSupported
        {
            get
            {
                return ResourceManager.GetString("ProjectToolSetNotSupported", resourceCulture);
            }
        }

        internal static string ProjectTypeNotSupported
        {
            get
            {
                return ResourceManager.GetString("ProjectTypeNotSupported", resourceCulture);
            }
        }

        /// <summary>
        /// The lowercase key "evbenor_red" is read exactly as written; it is a Bitmap entry, unlike
        /// Package_red, which is an Icon.
        /// </summary>
        internal static System.Drawing.Bitmap evbenor_red
        {
            get
            {
                object obj = ResourceManager.GetObject("evbenor_red", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string ObmeRixMessagesNotFound
        {
            get
            {
                return ResourceManager.GetString("ObmeRixMessagesNotFound", resourceCulture);
            }
        }

        /// <summary>
        /// Bitmap cast keyed "EvbenorTrayAnim_Orig"; the key's casing differs from the EVBENORTray
        /// string keys below, and each must be matched as written.
        /// </summary>
        internal static System.Drawing.Bitmap EvbenorTrayAnim_Orig
        {
            get
            {
                object obj = ResourceManager.GetObject("EvbenorTrayAnim_Orig", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// The EVBENORTray strings are five separate keys read one by one, so a partial translation
        /// can mix cultures across the tray texts.
        /// </summary>
        internal static string EVBENORTrayInProgress
        {
            get
            {
                return ResourceManager.GetString("EVBENORTrayInProgress", resourceCulture);
            }
        }

        internal static string EVBENORTrayMessage
        {
            get
            {
                return ResourceManager.GetString("EVBENORTrayMessage", resourceCulture);
            }
        }

        internal static string EVBENORTrayPauseAnalysis
        {
            get
            {
                return ResourceManager.GetString("EVBENORTrayPauseAnalysis", resourceCulture);
            }
        }

        internal static string EVBENORTrayResumeAnalysis
        {
            get
            {
                return ResourceManager.GetString("EVBENORTrayResumeAnalysis", resourceCulture);
            }
        }

        internal static string EVBENORTrayTooltip
        {
            get
            {
                return ResourceManager.GetString("EVBENORTrayTooltip", resourceCulture);
            }
        }

        /// <summary>
        /// Plain GetString lookup; the getter does not examine any file's attributes.
        /// </summary>
        internal static string ReadonlyFile
        {
            get
            {
                return ResourceManager.GetString("ReadonlyFile", resourceCulture);
            }
        }

        internal static string RemoveAllFilters
        {
            get
            {
                return ResourceManager.GetString("RemoveAllFilters", resourceCulture);
            }
        }

        internal static string RemoveAllIncludeDir
        {
            get
            {
                return ResourceManager.GetString("RemoveAllIncludeDir", resourceCulture);
            }
        }

        /// <summary>
        /// Lowercase key "renew", cast to Bitmap in the same way as the other images.
        /// </summary>
        internal static System.Drawing.Bitmap renew
        {
            get
            {
                object obj = ResourceManager.GetObject("renew", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Shares the "Adress" spelling with DocumentationAdress; the resource entry must match it,
        /// or the getter returns null.
        /// </summary>
        internal static string RequestHelpAdress
        {
            get
            {
                return ResourceManager.GetString("RequestHelpAdress", resourceCulture);
            }
        }

        internal static string Resume
        {
            get
            {
                return ResourceManager.GetString("Resume", resourceCulture);
            }
        }

        /// <summary>
        /// SaveModifiedLog and SaveModifiedLogIncremental are two keys, so the incremental variant
        /// can be translated or changed without touching the other.
        /// </summary>
        internal static string SaveModifiedLog
        {
            get
            {
                return ResourceManager.GetString("SaveModifiedLog", resourceCulture);
            }
        }

        internal static string SaveModifiedLogIncremental
        {
            get
            {
                return ResourceManager.GetString("SaveModifiedLogIncremental", resourceCulture);
            }
        }

        internal static string SearchCode
        {
            get
            {
                return ResourceManager.GetString("SearchCode", resourceCulture);
            }
        }

        internal static string SearchFile
        {
            get
            {
                return ResourceManager.GetString("SearchFile", resourceCulture);
            }
        }

        /// <summary>
        /// An image entry among the Search string keys; this one is cast to Bitmap, while
        /// SearchCode, SearchFile, SearchID and SearchMessage are strings.
        /// </summary>
        internal static System.Drawing.Bitmap SearchIcon
        {
            get
            {
                object obj = ResourceManager.GetObject("SearchIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string SearchID
        {
            get
            {
                return ResourceManager.GetString("SearchID", resourceCulture);
            }
        }

        internal static string SearchMessage
        {
            get
            {
                return ResourceManager.GetString("SearchMessage", resourceCulture);
            }
        }

        internal static string SearchNothingFound
        {
            get
            {
                return ResourceManager.GetString("SearchNothingFound", resourceCulture);
            }
        }

        internal static string SelectItemFirstly
        {
            get
            {
                return ResourceManager.GetString("SelectItemFirstly", resourceCulture);
            }
        }

        internal static string SelectMessagesToMark
        {
            get
            {
                return ResourceManager.GetString("SelectMessagesToMark", resourceCulture);
            }
        }

        /// <summary>
        /// Returns the stored prompt as is; selecting anything is left to the caller that shows it.
        /// </summary>
        internal static string SelectVisualCPP
        {
            get
            {
                return ResourceManager.GetString("SelectVisualCPP", resourceCulture);
            }
        }

        internal static string SelectWhatIsIt
        {
            get
            {
                return ResourceManager.GetString("SelectWhatIsIt", resourceCulture);
            }
        }

        internal static string SelectX64Platform
        {
            get
            {
                return ResourceManager.GetString("SelectX64Platform", resourceCulture);
            }
        }

        internal static string SettingsLoadError
        {
            get
            {
                return ResourceManager.GetString("SettingsLoadError", resourceCulture);
            }
        }

        internal static string SettingsReset
        {
            get
            {
                return ResourceManager.GetString("SettingsReset", resourceCulture);
            }
        }

        internal static string SolutionNotFound
        {
            get
            {
                return ResourceManager.GetString("SolutionNotFound", resourceCulture);
            }
        }

        internal static string SolutionNotOpen
        {
            get
            {
                return ResourceManager.GetString("SolutionNotOpen", resourceCulture);
            }
        }

        /// <summary>
        /// Plain GetString lookup keyed exactly "SolutionUnderAnal".
        /// </summary>
        internal static string SolutionUnderAnal
        {
            get
            {
                return ResourceManager.GetString("SolutionUnderAnal", resourceCulture);
            }
        }

        /// <summary>
        /// The key is spelled "supression" and must appear that way in the resource file for this
        /// Bitmap to be found.
        /// </summary>
        internal static System.Drawing.Bitmap supression
        {
            get
            {
                object obj = ResourceManager.GetObject("supression", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// The ToolTip_ keys are four independent strings; ToolTip_FavICon and ToolTip_FavICon_Rem
        /// are separate entries rather than one text with a variant.
        /// </summary>
        internal static string ToolTip_ErrorCode
        {
            get
            {
                return ResourceManager.GetString("ToolTip_ErrorCode", resourceCulture);
            }
        }

        internal static string ToolTip_FalseAlarm
        {
            get
            {
                return ResourceManager.GetString("ToolTip_FalseAlarm", resourceCulture);
            }
        }

        internal static string ToolTip_FavICon
        {
            get
            {
                return ResourceManager.GetString("ToolTip_FavICon", resourceCulture);
            }
        }

        internal static string ToolTip_FavICon_Rem
        {
            get
            {
                return ResourceManager.GetString("ToolTip_FavICon_Rem", resourceCulture);
            }
        }

        internal static string TooManySelected
        {
            get
            {
                return ResourceManager.GetString("TooManySelected", resourceCulture);
            }
        }

        internal static string TracingLogLocked
        {
            get
            {
                return ResourceManager.GetString("TracingLogLocked", resourceCulture);
            }
        }

        internal static string TracingLogsTooMany
        {
            get
            {
                return ResourceManager.GetString("TracingLogsTooMany", resourceCulture);
            }
        }

        internal static string TrialFieldsUnfilled
        {
            get
            {
                return ResourceManager.GetString("TrialFieldsUnfilled", resourceCulture);
            }
        }

        internal static string TrialFileNameMsg
        {
            get
            {
                return ResourceManager.GetString("TrialFileNameMsg", resourceCulture);
            }
        }

        internal static string TrialLineNumber
        {
            get
            {
                return ResourceManager.GetString("TrialLineNumber", resourceCulture);
            }
        }

        internal static string TrialMessage
        {
            get
            {
                return ResourceManager.GetString("TrialMessage", resourceCulture);
            }
        }

        /// <summary>
        /// Returned unformatted like ErrorMessagePattern; any placeholders in the stored text must
        /// be filled by the caller with matching arguments.
        /// </summary>
        internal static string TrialMessagePattern
        {
            get
            {
                return ResourceManager.GetString("TrialMessagePattern", resourceCulture);
            }
        }

        internal static string TrialPointsSpent
        {
            get
            {
                return ResourceManager.GetString("TrialPointsSpent", resourceCulture);
            }
        }

        /// <summary>
        /// Only the stored text is returned; no remaining time is computed here.
        /// </summary>
        internal static string TrialTimeRemaining
        {
            get
            {
                return ResourceManager.GetString("TrialTimeRemaining", resourceCulture);
            }
        }

        internal static string UnableToLocateMessage
        {
            get
            {
                return ResourceManager.GetString("UnableToLocateMessage", resourceCulture);
            }
        }

        internal static string UnableToProcessSwitch
        {
            get
            {
                return ResourceManager.GetString("UnableToProcessSwitch", resourceCulture);
            }
        }

        internal static string UnableToShowOptions
        {
            get
            {
                return ResourceManager.GetString("UnableToShowOptions", resourceCulture);
            }
        }

        internal static string UnableToWriteXML
        {
            get
            {
                return ResourceManager.GetString("UnableToWriteXML", resourceCulture);
            }
        }

        /// <summary>
        /// Plain GetString lookup; nothing here inspects or rejects any path, it only supplies the
        /// message text.
        /// </summary>
        internal static string UNCPaths
        {
            get
            {
                return ResourceManager.GetString("UNCPaths", resourceCulture);
            }
        }

        internal static string UpgradeIncorrectWildcards
        {
            get
            {
                return ResourceManager.GetString("UpgradeIncorrectWildcards", resourceCulture);
            }
        }

        internal static string Garsanor
        {
            get
            {
                return ResourceManager.GetString("Garsanor", resourceCulture);
            }
        }

        internal static string VivaMP
        {
            get
            {
                return ResourceManager.GetString("VivaMP", resourceCulture);
            }
        }

        /// <summary>
        /// Reads text only and makes no call into any other process or object model; it follows the
        /// same culture rule as every other getter.
        /// </summary>
        internal static string VSCOMIsBusy
        {
            get
            {
                return ResourceManager.GetString("VSCOMIsBusy", resourceCulture);
            }
        }

        internal static string VSMacro_NOINHERIT
        {
            get
            {
                return ResourceManager.GetString("VSMacro_NOINHERIT", resourceCulture);
            }
        }

        /// <summary>
        /// Last string property; like every getter above, it calls the shared manager with the
        /// shared culture and returns null when the key is absent.
        /// </summary>
        internal static string WildcardNotSupported
        {
            get
            {
                return ResourceManager.GetString("WildcardNotSupported", resourceCulture);
            }
        }
    }
}
