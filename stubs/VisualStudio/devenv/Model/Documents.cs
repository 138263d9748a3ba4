// Part of the Visual Studio stand-in (stubs/VisualStudio/devenv): stands in for Visual Studio's
// open documents and text (EnvDTE Document, TextDocument, TextSelection, EditPoint, TextPoint)
// and the Output window panes. A document holds its file's text in memory; edits change that
// text and Save writes it back to the file.
namespace VisualStudioStandIn.Model
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using EnvDTE;

    /// <summary>
    /// The text of a document or an Output pane. Lines end in '\n' inside; GetText gives the
    /// document's own line end ("\r\n" for a file that uses it), and a line end counts as one
    /// character, as in Visual Studio.
    /// </summary>
    public class TextDocumentModel : ComObject
    {
        private readonly object sync = new object();
        private string text = string.Empty;

        public TextDocumentModel(DocumentModel document)
            : base(typeof(TextDocument))
        {
            Document = document;
            NewLine = Environment.NewLine;
            SelectionModel = new TextSelectionModel(this);
        }

        public DocumentModel Document { get; private set; }

        /// <summary>
        /// The line end GetText and Save use.
        /// </summary>
        public string NewLine { get; set; }

        /// <summary>
        /// Raised after the text changed, from the thread that changed it.
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// The whole text, lines ending in '\n'. Setting it (the host's editor does) marks the
        /// document changed and keeps the caret where it was when it can.
        /// </summary>
        public string Text
        {
            get
            {
                lock (sync)
                {
                    return text;
                }
            }

            set
            {
                lock (sync)
                {
                    text = Normalize(value);
                }

                if (Document != null)
                {
                    Document.Saved = false;
                }

                SelectionModel.Clamp();
                OnChanged();
            }
        }

        public TextSelectionModel SelectionModel { get; private set; }

        public object Selection
        {
            get { return SelectionModel.Com; }
        }

        public object StartPoint
        {
            get { return new EditPointModel(this, 0).Com; }
        }

        public object EndPoint
        {
            get { return new EditPointModel(this, Length).Com; }
        }

        public object Parent
        {
            get { return Document == null ? null : Document.Com; }
        }

        public object DTE
        {
            get { return Document == null ? null : Document.Dte.Com; }
        }

        public string Language
        {
            get { return "C/C++"; }
        }

        public string Type
        {
            get { return "TextDocument"; }
        }

        public object CreateEditPoint(object TextPoint)
        {
            EditPointModel point = BackingOf<EditPointModel>(TextPoint);
            return new EditPointModel(this, point == null ? 0 : point.Offset).Com;
        }

        public int Length
        {
            get { return Text.Length; }
        }

        /// <summary>
        /// Number of lines (a text ending in a line end has an empty last line).
        /// </summary>
        public int LineCount
        {
            get
            {
                string t = Text;
                int count = 1;

                foreach (char c in t)
                {
                    if (c == '\n')
                    {
                        count++;
                    }
                }

                return count;
            }
        }

        /// <summary>
        /// 1-based line of an offset.
        /// </summary>
        public int LineOf(int offset)
        {
            string t = Text;
            int line = 1;

            for (int i = 0; i < offset && i < t.Length; i++)
            {
                if (t[i] == '\n')
                {
                    line++;
                }
            }

            return line;
        }

        /// <summary>
        /// Offset of the first character of a 1-based line; a line past the end gives the start
        /// of the last line.
        /// </summary>
        public int LineStart(int line)
        {
            string t = Text;
            int offset = 0;

            for (int l = 1; l < line; l++)
            {
                int end = t.IndexOf('\n', offset);

                if (end < 0)
                {
                    break;
                }

                offset = end + 1;
            }

            return offset;
        }

        public int LineEnd(int offset)
        {
            string t = Text;
            int end = t.IndexOf('\n', Math.Min(offset, t.Length));
            return end < 0 ? t.Length : end;
        }

        /// <summary>
        /// Text between two offsets in either order, with the document's line ends.
        /// </summary>
        public string Range(int a, int b)
        {
            string t = Text;
            int start = Math.Max(0, Math.Min(Math.Min(a, b), t.Length));
            int end = Math.Max(0, Math.Min(Math.Max(a, b), t.Length));
            return t.Substring(start, end - start).Replace("\n", NewLine);
        }

        /// <summary>
        /// Replaces the text between two offsets (either order) and marks the document changed.
        /// Returns the offset just after the new text.
        /// </summary>
        public int Replace(int a, int b, string newText)
        {
            int after;

            lock (sync)
            {
                int start = Math.Max(0, Math.Min(Math.Min(a, b), text.Length));
                int end = Math.Max(0, Math.Min(Math.Max(a, b), text.Length));
                string insert = Normalize(newText);
                text = text.Substring(0, start) + insert + text.Substring(end);
                after = start + insert.Length;
            }

            if (Document != null)
            {
                Document.Saved = false;
            }

            SelectionModel.Clamp();
            OnChanged();
            return after;
        }

        /// <summary>
        /// Loads text and takes its line end ("\r\n" if the text has one, else "\n").
        /// </summary>
        public void Load(string content)
        {
            NewLine = content.Contains("\r\n") ? "\r\n" : "\n";
            Text = content;
        }

        /// <summary>
        /// The text with the document's line ends, as it is saved.
        /// </summary>
        public string Content
        {
            get { return Text.Replace("\n", NewLine); }
        }

        private static string Normalize(string value)
        {
            return (value ?? string.Empty).Replace("\r\n", "\n").Replace('\r', '\n');
        }

        private void OnChanged()
        {
            EventHandler handler = Changed;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// EditPoint and TextPoint: an offset in a text. Lines and columns are 1-based.
    /// </summary>
    public class EditPointModel : ComObject
    {
        private readonly TextDocumentModel document;

        public EditPointModel(TextDocumentModel document, int offset)
            : base(typeof(EditPoint), typeof(EnvDTE80.EditPoint2), typeof(TextPoint))
        {
            this.document = document;
            Offset = offset;
        }

        public int Offset { get; set; }

        public object Parent
        {
            get { return document.Com; }
        }

        public object DTE
        {
            get { return document.DTE; }
        }

        public int Line
        {
            get { return document.LineOf(Offset); }
        }

        public int LineCharOffset
        {
            get { return Offset - document.LineStart(Line) + 1; }
        }

        public int DisplayColumn
        {
            get { return LineCharOffset; }
        }

        public int AbsoluteCharOffset
        {
            get { return Offset + 1; }
        }

        public int LineLength
        {
            get
            {
                int start = document.LineStart(Line);
                return document.LineEnd(start) - start;
            }
        }

        public bool AtStartOfDocument
        {
            get { return Offset == 0; }
        }

        public bool AtEndOfDocument
        {
            get { return Offset >= document.Length; }
        }

        public bool AtStartOfLine
        {
            get { return Offset == document.LineStart(Line); }
        }

        public bool AtEndOfLine
        {
            get { return Offset == document.LineEnd(Offset); }
        }

        public object CreateEditPoint()
        {
            return new EditPointModel(document, Offset).Com;
        }

        public void CharRight(int Count)
        {
            Offset = Math.Max(0, Math.Min(document.Length, Offset + Count));
        }

        public void CharLeft(int Count)
        {
            CharRight(-Count);
        }

        /// <summary>
        /// Moves down Count lines keeping the column where the line is long enough.
        /// </summary>
        public void LineDown(int Count)
        {
            MoveToLineAndOffset(Line + Count, LineCharOffset);
        }

        public void LineUp(int Count)
        {
            MoveToLineAndOffset(Line - Count, LineCharOffset);
        }

        public void StartOfLine()
        {
            Offset = document.LineStart(Line);
        }

        public void EndOfLine()
        {
            Offset = document.LineEnd(Offset);
        }

        public void StartOfDocument()
        {
            Offset = 0;
        }

        public void EndOfDocument()
        {
            Offset = document.Length;
        }

        public void MoveToLineAndOffset(int Line, int Offset)
        {
            int line = Math.Max(1, Math.Min(Line, document.LineCount));
            int start = document.LineStart(line);
            int length = document.LineEnd(start) - start;
            this.Offset = start + Math.Max(0, Math.Min(Offset - 1, length));
        }

        public void MoveToAbsoluteOffset(int Offset)
        {
            this.Offset = Math.Max(0, Math.Min(Offset - 1, document.Length));
        }

        public void MoveToPoint(object Point, bool Extend)
        {
            Offset = OffsetOf(Point);
        }

        /// <summary>
        /// Text from here to another point, or Count characters forward (backward if negative).
        /// </summary>
        public string GetText(object PointOrCount)
        {
            return document.Range(Offset, OffsetOf(PointOrCount));
        }

        public string GetLines(int Start, int ExclusiveEnd)
        {
            return document.Range(document.LineStart(Start), ExclusiveEnd > document.LineCount ? document.Length : document.LineStart(ExclusiveEnd));
        }

        public void Insert(string Text)
        {
            Offset = document.Replace(Offset, Offset, Text);
        }

        public void Delete(object PointOrCount)
        {
            int other = OffsetOf(PointOrCount);
            document.Replace(Offset, other, string.Empty);
            Offset = Math.Min(Offset, other);
        }

        public void ReplaceText(object PointOrCount, string Text, int Flags)
        {
            int other = OffsetOf(PointOrCount);
            int start = Math.Min(Offset, other);
            document.Replace(Offset, other, Text);
            Offset = start;
        }

        public bool EqualTo(object Point)
        {
            return OffsetOf(Point) == Offset;
        }

        public bool LessThan(object Point)
        {
            return Offset < OffsetOf(Point);
        }

        public bool GreaterThan(object Point)
        {
            return Offset > OffsetOf(Point);
        }

        private int OffsetOf(object pointOrCount)
        {
            EditPointModel point = BackingOf<EditPointModel>(pointOrCount);

            if (point != null)
            {
                return point.Offset;
            }

            return Math.Max(0, Math.Min(document.Length, Offset + Convert.ToInt32(pointOrCount)));
        }
    }

    /// <summary>
    /// The caret and selection of a document; the host's editor moves them.
    /// </summary>
    public class TextSelectionModel : ComObject
    {
        private readonly TextDocumentModel document;

        public TextSelectionModel(TextDocumentModel document)
            : base(typeof(TextSelection))
        {
            this.document = document;
        }

        /// <summary>
        /// Offsets of the caret (active end) and the other end of the selection.
        /// </summary>
        public int ActiveOffset { get; private set; }

        public int AnchorOffset { get; private set; }

        /// <summary>
        /// Raised when the package moves the caret or the selection.
        /// </summary>
        public event EventHandler Changed;

        public object Parent
        {
            get { return document.Com; }
        }

        public object DTE
        {
            get { return document.DTE; }
        }

        public int CurrentLine
        {
            get { return document.LineOf(ActiveOffset); }
        }

        public int CurrentColumn
        {
            get { return ActiveOffset - document.LineStart(CurrentLine) + 1; }
        }

        public string Text
        {
            get { return document.Range(AnchorOffset, ActiveOffset); }
        }

        public bool IsEmpty
        {
            get { return AnchorOffset == ActiveOffset; }
        }

        public object ActivePoint
        {
            get { return new EditPointModel(document, ActiveOffset).Com; }
        }

        public object AnchorPoint
        {
            get { return new EditPointModel(document, AnchorOffset).Com; }
        }

        public object TopPoint
        {
            get { return new EditPointModel(document, Math.Min(ActiveOffset, AnchorOffset)).Com; }
        }

        public object BottomPoint
        {
            get { return new EditPointModel(document, Math.Max(ActiveOffset, AnchorOffset)).Com; }
        }

        /// <summary>
        /// Sets the selection (anchor, caret) as offsets; the host calls this as the user moves.
        /// </summary>
        public void Select(int anchor, int active)
        {
            int length = document.Length;
            AnchorOffset = Math.Max(0, Math.Min(anchor, length));
            ActiveOffset = Math.Max(0, Math.Min(active, length));
            EventHandler handler = Changed;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Caret to the start of a line; with Select the line's text is selected (without its
        /// line end, so Selection.Text is the line).
        /// </summary>
        public void GotoLine(int Line, bool Select)
        {
            int start = document.LineStart(Math.Max(1, Line));
            this.Select(start, Select ? document.LineEnd(start) : start);
        }

        public void MoveToLineAndOffset(int Line, int Offset, bool Extend)
        {
            EditPointModel point = new EditPointModel(document, 0);
            point.MoveToLineAndOffset(Line, Offset);
            Select(Extend ? AnchorOffset : point.Offset, point.Offset);
        }

        public void MoveToPoint(object Point, bool Extend)
        {
            EditPointModel point = BackingOf<EditPointModel>(Point);
            Select(Extend ? AnchorOffset : point.Offset, point.Offset);
        }

        /// <summary>
        /// Selects the caret's line with its line end.
        /// </summary>
        public void SelectLine()
        {
            int start = document.LineStart(CurrentLine);
            Select(start, Math.Min(document.Length, document.LineEnd(start) + 1));
        }

        public void StartOfLine(object Where, bool Extend)
        {
            int start = document.LineStart(CurrentLine);
            Select(Extend ? AnchorOffset : start, start);
        }

        public void EndOfLine(bool Extend)
        {
            int end = document.LineEnd(ActiveOffset);
            Select(Extend ? AnchorOffset : end, end);
        }

        internal void Clamp()
        {
            int length = document.Length;
            AnchorOffset = Math.Min(AnchorOffset, length);
            ActiveOffset = Math.Min(ActiveOffset, length);
        }
    }

    /// <summary>
    /// An open document: a file's text in memory. Saved is false after an edit until Save.
    /// </summary>
    public class DocumentModel : ComObject
    {
        private Encoding encoding;

        public DocumentModel(DteModel dte, string path, ProjectItemModel projectItem)
            : base(typeof(Document))
        {
            Dte = dte;
            FullName = System.IO.Path.GetFullPath(path);
            ProjectItemModel = projectItem;
            TextDocument = new TextDocumentModel(this);
            WindowModel = new WindowModel(dte, this);
            Reload();
        }

        public DteModel Dte { get; private set; }

        public ProjectItemModel ProjectItemModel { get; private set; }

        public TextDocumentModel TextDocument { get; private set; }

        public WindowModel WindowModel { get; private set; }

        public string FullName { get; private set; }

        public string Name
        {
            get { return System.IO.Path.GetFileName(FullName); }
        }

        public string Path
        {
            get { return MsBuild.WithTrailingSeparator(System.IO.Path.GetDirectoryName(FullName)); }
        }

        public bool Saved { get; set; }

        public bool ReadOnly
        {
            get { return File.Exists(FullName) && (File.GetAttributes(FullName) & FileAttributes.ReadOnly) != 0; }
        }

        public string Kind
        {
            get { return "{8E7B96A8-E33D-11D0-A6D5-00C04FB67F6A}"; }
        }

        public string Type
        {
            get { return "Text"; }
        }

        public string Language
        {
            get { return "C/C++"; }
        }

        public object ProjectItem
        {
            get { return ProjectItemModel == null ? null : ProjectItemModel.Com; }
        }

        public object DTE
        {
            get { return Dte.Com; }
        }

        public object Collection
        {
            get { return Dte.DocumentsModel.Com; }
        }

        public object Selection
        {
            get { return TextDocument.Selection; }
        }

        public object ActiveWindow
        {
            get { return WindowModel.Com; }
        }

        /// <summary>
        /// Object("TextDocument") and Object("") give the TextDocument.
        /// </summary>
        public object Object(string ModelKind)
        {
            return TextDocument.Com;
        }

        /// <summary>
        /// Writes the text to the file (or to FileName), in the encoding it was read with.
        /// </summary>
        public vsSaveStatus Save(string FileName)
        {
            string target = string.IsNullOrEmpty(FileName) ? FullName : System.IO.Path.GetFullPath(FileName);
            File.WriteAllText(target, TextDocument.Content, encoding);
            Saved = true;
            return vsSaveStatus.vsSaveSucceeded;
        }

        public void Activate()
        {
            Dte.ActiveDocumentModel = this;
        }

        public void Close(vsSaveChanges Save)
        {
            if (Save == vsSaveChanges.vsSaveChangesYes && !Saved)
            {
                this.Save(string.Empty);
            }

            Dte.CloseDocument(this);
        }

        /// <summary>
        /// Reads the file again, dropping unsaved edits.
        /// </summary>
        public void Reload()
        {
            using (StreamReader reader = new StreamReader(FullName, new UTF8Encoding(false), true))
            {
                TextDocument.Load(reader.ReadToEnd());
                encoding = reader.CurrentEncoding;
            }

            Saved = true;
        }
    }

    /// <summary>
    /// A window: the main window or a document's. Activate tells the host.
    /// </summary>
    public class WindowModel : ComObject
    {
        private readonly DteModel dte;

        public WindowModel(DteModel dte, DocumentModel document)
            : base(typeof(Window))
        {
            this.dte = dte;
            DocumentModel = document;
        }

        public DocumentModel DocumentModel { get; private set; }

        public string Caption
        {
            get { return DocumentModel == null ? dte.MainWindowCaption : DocumentModel.Name; }
        }

        public bool Visible
        {
            get { return true; }
        }

        public object Document
        {
            get { return DocumentModel == null ? null : DocumentModel.Com; }
        }

        public object DTE
        {
            get { return dte.Com; }
        }

        public void Activate()
        {
            if (DocumentModel != null)
            {
                DocumentModel.Activate();
            }
            else
            {
                dte.OnMainWindowActivated();
            }
        }
    }

    /// <summary>
    /// An Output window pane (DTE.ToolWindows.OutputWindow.OutputWindowPanes.Item(name)).
    /// </summary>
    public class OutputWindowPaneModel : ComObject
    {
        private readonly DteModel dte;

        public OutputWindowPaneModel(DteModel dte, string name, Guid guid)
            : base(typeof(OutputWindowPane))
        {
            this.dte = dte;
            Name = name;
            Guid = "{" + guid.ToString().ToUpperInvariant() + "}";
            TextDocumentModel = new TextDocumentModel(null);
        }

        public string Name { get; private set; }

        public string Guid { get; private set; }

        public TextDocumentModel TextDocumentModel { get; private set; }

        public object TextDocument
        {
            get { return TextDocumentModel.Com; }
        }

        public object DTE
        {
            get { return dte.Com; }
        }

        public object Collection
        {
            get { return dte.OutputWindowModel.PaneList.Com; }
        }

        /// <summary>
        /// Raised when the package asks to show this pane.
        /// </summary>
        public event EventHandler Activated;

        public void OutputString(string Text)
        {
            TextDocumentModel.Replace(TextDocumentModel.Length, TextDocumentModel.Length, Text);
        }

        public void Clear()
        {
            TextDocumentModel.Text = string.Empty;
        }

        public void Activate()
        {
            EventHandler handler = Activated;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public void ForceItemsToTaskList()
        {
        }
    }

    public class OutputWindowModel : ComObject
    {
        private readonly DteModel dte;
        private readonly List<OutputWindowPaneModel> panes = new List<OutputWindowPaneModel>();

        public OutputWindowModel(DteModel dte)
            : base(typeof(OutputWindow))
        {
            this.dte = dte;
            PaneList = new OutputWindowPanesModel(this);
        }

        public OutputWindowPanesModel PaneList { get; private set; }

        public IList<OutputWindowPaneModel> Panes
        {
            get { return panes; }
        }

        public object OutputWindowPanes
        {
            get { return PaneList.Com; }
        }

        public object ActivePane
        {
            get { return ActivePaneModel == null ? null : ActivePaneModel.Com; }
        }

        public OutputWindowPaneModel ActivePaneModel { get; set; }

        public object DTE
        {
            get { return dte.Com; }
        }

        /// <summary>
        /// The pane with that GUID (as IVsOutputWindow.GetPane asks), or null.
        /// </summary>
        public OutputWindowPaneModel FindPane(Guid guid)
        {
            string wanted = "{" + guid.ToString().ToUpperInvariant() + "}";

            lock (panes)
            {
                return panes.FirstOrDefault(p => p.Guid == wanted);
            }
        }

        /// <summary>
        /// The pane of that name, made if missing (with guid, or a new GUID).
        /// </summary>
        public OutputWindowPaneModel Pane(string name, Guid guid)
        {
            lock (panes)
            {
                foreach (OutputWindowPaneModel pane in panes)
                {
                    if (pane.Name == name)
                    {
                        return pane;
                    }
                }

                OutputWindowPaneModel created = new OutputWindowPaneModel(dte, name, guid == System.Guid.Empty ? System.Guid.NewGuid() : guid);
                panes.Add(created);
                return created;
            }
        }
    }

    public class OutputWindowPanesModel : ComCollection<OutputWindowPaneModel>
    {
        private readonly OutputWindowModel window;

        public OutputWindowPanesModel(OutputWindowModel window)
            : base(() => window.Panes, (p, n) => p.Name == n, typeof(OutputWindowPanes))
        {
            this.window = window;
        }

        public object Add(string Name)
        {
            return window.Pane(Name, Guid.Empty).Com;
        }
    }

    public class DocumentsModel : ComCollection<DocumentModel>
    {
        public DocumentsModel(Func<IList<DocumentModel>> documents)
            : base(documents, (d, n) => string.Equals(d.Name, n, StringComparison.OrdinalIgnoreCase) || string.Equals(d.FullName, n, StringComparison.OrdinalIgnoreCase), typeof(Documents))
        {
        }

        public void SaveAll()
        {
            foreach (DocumentModel document in new List<DocumentModel>(List))
            {
                if (!document.Saved)
                {
                    document.Save(string.Empty);
                }
            }
        }
    }
}
