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
            : base(typeof(EditPoint))
        {
            this.document = document;
            Offset = offset;
        }

        public int Offset { get; set; }

        public int Line
        {
            get { return document.LineOf(Offset); }
        }

        public int LineCharOffset
        {
            get { return Offset - document.LineStart(Line) + 1; }
        }

        public int LineLength
        {
            get
            {
                int start = document.LineStart(Line);
                return document.LineEnd(start) - start;
            }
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

        public void MoveToLineAndOffset(int Line, int Offset)
        {
            int line = Math.Max(1, Math.Min(Line, document.LineCount));
            int start = document.LineStart(line);
            int length = document.LineEnd(start) - start;
            this.Offset = start + Math.Max(0, Math.Min(Offset - 1, length));
        }

        /// <summary>
        /// Text from here to another point, or Count characters forward (backward if negative).
        /// </summary>
        public string GetText(object PointOrCount)
        {
            return document.Range(Offset, OffsetOf(PointOrCount));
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

        public DocumentModel(string path, ProjectItemModel projectItem)
            : base(typeof(Document))
        {
            FullName = System.IO.Path.GetFullPath(path);
            ProjectItemModel = projectItem;
            TextDocument = new TextDocumentModel(this);

            using (StreamReader reader = new StreamReader(FullName, new UTF8Encoding(false), true))
            {
                TextDocument.Load(reader.ReadToEnd());
                encoding = reader.CurrentEncoding;
            }

            Saved = true;
        }

        public ProjectItemModel ProjectItemModel { get; private set; }

        public TextDocumentModel TextDocument { get; private set; }

        public string FullName { get; private set; }

        public string Name
        {
            get { return System.IO.Path.GetFileName(FullName); }
        }

        public bool Saved { get; set; }

        public object ProjectItem
        {
            get { return ProjectItemModel == null ? null : ProjectItemModel.Com; }
        }

        /// <summary>
        /// Object("TextDocument") and Object("") give the TextDocument.
        /// </summary>
        public object Object(string ModelKind)
        {
            return TextDocument.Com;
        }

        /// <summary>
        /// Writes the text to the file, in the encoding it was read with.
        /// </summary>
        public void Save()
        {
            File.WriteAllText(FullName, TextDocument.Content, encoding);
            Saved = true;
        }
    }

    /// <summary>
    /// DTE.MainWindow: the package only activates it.
    /// </summary>
    public class WindowModel : ComObject
    {
        public WindowModel()
            : base(typeof(Window))
        {
        }

        public void Activate()
        {
        }
    }

    /// <summary>
    /// An Output window pane (DTE.ToolWindows.OutputWindow.OutputWindowPanes.Item(name)).
    /// </summary>
    public class OutputWindowPaneModel : ComObject
    {
        public OutputWindowPaneModel(string name, Guid guid)
            : base(typeof(OutputWindowPane))
        {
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

    }

    public class OutputWindowModel : ComObject
    {
        private readonly List<OutputWindowPaneModel> panes = new List<OutputWindowPaneModel>();

        public OutputWindowModel()
            : base(typeof(OutputWindow))
        {
            PaneList = new ComCollection<OutputWindowPaneModel>(() => panes, (p, n) => p.Name == n, typeof(OutputWindowPanes));
        }

        public ComCollection<OutputWindowPaneModel> PaneList { get; private set; }

        public IList<OutputWindowPaneModel> Panes
        {
            get { return panes; }
        }

        public object OutputWindowPanes
        {
            get { return PaneList.Com; }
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

                OutputWindowPaneModel created = new OutputWindowPaneModel(name, guid == System.Guid.Empty ? System.Guid.NewGuid() : guid);
                panes.Add(created);
                return created;
            }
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
                    document.Save();
                }
            }
        }
    }
}
