// Stand-in for Microsoft Word's object model (Microsoft.Office.Interop.Word), which this machine
// lacks. A document is the RTF content of a .rtf or .doc file (a binary Word 97 .doc is beyond the
// stand-in), shown in a read-only view. Content.Text is its text with "\r" paragraph marks, "\a"
// after each table cell and each table row, and char 1 where a linked Excel object stands; Range
// offsets are offsets in that text, except that such an object also counts its hidden field
// characters (begin mark, code, separator), as Word does. HighlightColorIndex paints a range.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Stubs;

namespace Microsoft.Office.Interop.Word
{
    public enum WdColorIndex
    {
        wdNoHighlight = 0, wdAuto = 0, wdBlack = 1, wdBlue = 2, wdTurquoise = 3, wdBrightGreen = 4, wdPink = 5, wdRed = 6,
        wdYellow = 7, wdWhite = 8, wdDarkBlue = 9, wdTeal = 10, wdGreen = 11, wdViolet = 12, wdDarkRed = 13,
        wdDarkYellow = 14, wdGray50 = 15, wdGray25 = 16
    }
    public enum WdUnits { wdCharacter = 1 }
    public enum WdGoToItem { wdGoToLine = 3 }
    public enum WdPasteDataType { wdPasteRTF = 1 }
    public enum WdViewType { wdPrintView = 3, wdWebView = 6 }

    public class _Application
    {
        public Selection Selection = new Selection();
    }

    public class Selection
    {
        internal _Document Document;
        internal int Start, End;

        /// <summary>
        /// The argument is ignored here: the selection moves to just after the next "\r" paragraph
        /// mark, whereas Word's wdGoToLine moves to the next line as laid out on the page.
        /// </summary>
        public void GoToNext(WdGoToItem what)
        {
            int next = Document.Text.IndexOf('\r', Document.TextIndex(Start));
            if (next >= 0) Document.Range(Document.Position(next + 1), Document.Position(next + 1)).Select();
        }

        public void Copy()
        {
            // Only plain text reaches the clipboard here; Word copies the formatted range.
            Clipboard.SetDataObject(Document.Range(Start, End).Text, true);
        }

        public void Paste()
        {
            object data = Clipboard.GetDataObject().GetData(DataFormats.Text);
            Document.Replace(Document.TextIndex(Start), Document.TextIndex(End), data == null ? "" : data.ToString());
        }

        /// <summary>
        /// Every argument is ignored here and the clipboard's plain text is pasted; Word honours
        /// them, for instance pasting RTF for wdPasteRTF or a link when one is asked for.
        /// </summary>
        public void PasteSpecial(ref object iconIndex, ref object link, ref object placement, ref object displayAsIcon,
            ref object dataType, ref object iconFileName, ref object iconLabel)
        {
            Paste();
        }
    }

    public class _Document
    {
        internal string Text = "";
        private WdColorIndex[] highlight = new WdColorIndex[0];
        internal readonly List<Field> FieldList = new List<Field>();
        internal TextView View;
        private int[] displayIndex = new int[1];
        private readonly _Application application = new _Application();
        private readonly Window window;

        internal _Document()
        {
            window = new Window((Document)this);
            application.Selection.Document = this;
        }

        /// <summary>Reads an RTF file (.rtf, or a .doc holding RTF) into the document and its view.</summary>
        internal static Document Open(string path, TextView view)
        {
            string rtf = File.ReadAllText(path, Encoding.GetEncoding(1252));
            if (!rtf.TrimStart().StartsWith("{\\rtf")) throw new NotSupportedException("Only RTF content can be opened: " + path);
            var doc = new Document();
            doc.View = view;
            doc.FullName = path;
            new RtfReader(doc).Read(rtf);
            foreach (Field field in doc.FieldList)
            {
                try
                {
                    if (field.Shape != null && field.Shape.LinkFormat != null) field.Shape.LinkFormat.Update();
                }
                catch (Exception)
                { }
            }
            doc.Replace(0, 0, "");
            return doc;
        }

        public string FullName = "";
        public _Application Application { get { return application; } }
        public Window ActiveWindow { get { return window; } }
        public Range Content { get { return Range(0, Position(Text.Length)); } }
        public Fields Fields { get { return new Fields(FieldList); } }
        public InlineShapes InlineShapes { get { return new InlineShapes(FieldList.Where(f => f.Shape != null).Select(f => f.Shape).ToList()); } }
        public Characters Characters { get { return new Characters((Document)this); } }

        public Range Range(ref object start, ref object end)
        {
            return Range(Convert.ToInt32(start), Convert.ToInt32(end));
        }

        internal Range Range(int start, int end)
        {
            return new Range(this, start, end);
        }

        /// <summary>
        /// Empty here; in Word, Activate makes this document's window the active one.
        /// </summary>
        public void Activate() { }
        public void Select() { Content.Select(); }
        internal readonly Stack<Action> UndoList = new Stack<Action>();

        public void UndoClear() { UndoList.Clear(); }

        public bool Undo(ref object times)
        {
            // Returns true even when there was nothing to undo; Word's Undo returns whether the
            // actions were undone.
            for (int i = 0; i < Convert.ToInt32(times) && UndoList.Count > 0; i++) UndoList.Pop()();
            return true;
        }

        /// <summary>The Range position of a text index: each object before it adds its hidden characters.</summary>
        internal int Position(int textIndex)
        {
            return textIndex + FieldList.Where(f => f.Shape != null && f.TextIndex < textIndex).Sum(f => f.Hidden);
        }

        /// <summary>The text index of a Range position; a hidden field character maps to its object.</summary>
        internal int TextIndex(int position)
        {
            int index = position;
            foreach (Field f in FieldList.Where(f => f.Shape != null).OrderBy(f => f.TextIndex))
            {
                if (index <= f.TextIndex) break;
                index = Math.Max(f.TextIndex, index - f.Hidden);
            }
            return Math.Max(0, Math.Min(Text.Length, index));
        }

        internal void SetHighlight(int start, int end, WdColorIndex colour)
        {
            for (int i = TextIndex(start); i < TextIndex(end) && i < highlight.Length; i++)
            {
                highlight[i] = colour;
                if (View != null)
                    View.SetBack(displayIndex[i], 1, colour == WdColorIndex.wdNoHighlight ? Color.Empty : ColourOf(colour));
            }
        }

        internal WdColorIndex GetHighlight(int position)
        {
            int i = TextIndex(position);
            return i < highlight.Length ? highlight[i] : WdColorIndex.wdNoHighlight;
        }

        /// <summary>Replaces text [from, to) and rebuilds the view.</summary>
        internal void Replace(int from, int to, string insert)
        {
            Text = Text.Substring(0, from) + insert + Text.Substring(to);
            var kept = new WdColorIndex[Text.Length];
            for (int i = 0; i < Text.Length; i++)
                kept[i] = i < from ? highlight.ElementAtOrDefault(i) : i >= from + insert.Length ? highlight.ElementAtOrDefault(i - insert.Length + to - from) : 0;
            highlight = kept;
            foreach (Field f in FieldList.Where(f => f.TextIndex >= to)) f.TextIndex += insert.Length - (to - from);
            Repaint();
        }

        /// <summary>Rebuilds the view's text: a paragraph or row end is a new line, a cell end "|", an object its cells.</summary>
        internal void Repaint()
        {
            if (View == null) return;
            var display = new StringBuilder();
            var colours = new List<KeyValuePair<int, Color>>();
            displayIndex = new int[Text.Length + 1];
            for (int i = 0; i < Text.Length; i++)
            {
                displayIndex[i] = display.Length;
                char c = Text[i];
                Field shape = c == '\x01' ? FieldList.FirstOrDefault(f => f.Shape != null && f.TextIndex == i) : null;
                if (shape != null)
                    shape.Shape.Render(display, colours);
                else if (c == '\r' || c == '\v' || (c == '\a' && i > 0 && Text[i - 1] == '\a'))
                    display.Append('\n');
                else
                    display.Append(c == '\a' ? '|' : c < ' ' ? ' ' : c);
            }
            displayIndex[Text.Length] = display.Length;
            int top = View.FirstVisibleLine;
            View.Content = display.ToString();
            for (int i = 0; i < highlight.Length; i++)
                if (highlight[i] != WdColorIndex.wdNoHighlight)
                    View.SetBack(displayIndex[i], 1, ColourOf(highlight[i]));
            foreach (var cell in colours) View.SetBack(cell.Key, 1, cell.Value);
            View.FirstVisibleLine = top;
        }

        internal void ShowPosition(int position)
        {
            if (View != null) View.ScrollTo(displayIndex[Math.Min(TextIndex(position), displayIndex.Length - 1)]);
        }

        internal static Color ColourOf(WdColorIndex index)
        {
            switch (index)
            {
                // wdBlack is drawn gray here, while Word highlights in black.
                case WdColorIndex.wdBlack: return Color.Gray;
                case WdColorIndex.wdBlue: return Color.RoyalBlue;
                case WdColorIndex.wdTurquoise: return Color.Turquoise;
                case WdColorIndex.wdBrightGreen: return Color.Lime;
                case WdColorIndex.wdPink: return Color.Magenta;
                case WdColorIndex.wdRed: return Color.Red;
                case WdColorIndex.wdYellow: return Color.Yellow;
                case WdColorIndex.wdWhite: return Color.White;
                case WdColorIndex.wdDarkBlue: return Color.SlateBlue;
                case WdColorIndex.wdTeal: return Color.Teal;
                case WdColorIndex.wdGreen: return Color.Green;
                case WdColorIndex.wdViolet: return Color.Violet;
                case WdColorIndex.wdDarkRed: return Color.IndianRed;
                case WdColorIndex.wdDarkYellow: return Color.Olive;
                case WdColorIndex.wdGray50: return Color.DarkGray;
                default: return Color.LightGray;
            }
        }
    }

    public class Document : _Document { }

    public class Window
    {
        private readonly Document document;
        internal Window(Document document) { this.document = document; ActivePane = new Pane(); View = new View(); }
        public Document Document { get { return document; } }
        public View View;
        public Pane ActivePane;
    }

    public class Pane
    {
        public View View = new View();
    }

    public class View
    {
        /// <summary>
        /// Plain fields: setting ShowFieldCodes or Type runs no code here, whereas Word redraws the
        /// window to match.
        /// </summary>
        public bool ShowFieldCodes;
        public WdViewType Type = WdViewType.wdPrintView;
        public Zoom Zoom = new Zoom();
    }

    public class Zoom
    {
        public int Percentage = 100;
    }

    public class Range
    {
        private readonly _Document doc;
        /// <summary>
        /// Start and End are fixed when the Range is made; Word's Range lets both be set.
        /// </summary>
        public readonly int Start, End;
        internal Range(_Document doc, int start, int end) { this.doc = doc; Start = start; End = end; }

        public string Text
        {
            // Text can only be read here; in Word it can also be set, which replaces the range's
            // text.
            get { return doc.Text.Substring(doc.TextIndex(Start), Math.Max(0, doc.TextIndex(End) - doc.TextIndex(Start))); }
        }

        public Range FormattedText { get { return this; } }

        public WdColorIndex HighlightColorIndex
        {
            // Only the highlight at Start is returned; Word reports an undefined value when the
            // range holds more than one highlight colour.
            get { return doc.GetHighlight(Start); }
            set
            {
                if (Start < 0 || End > doc.Position(doc.Text.Length) || Start > End) throw new ArgumentOutOfRangeException("Range");
                doc.SetHighlight(Start, End, value);
            }
        }

        public void Select()
        {
            doc.Application.Selection.Start = Start;
            doc.Application.Selection.End = End;
            doc.ShowPosition(Start);
        }
    }

    public class Characters
    {
        private readonly Document doc;
        internal Characters(Document doc) { this.doc = doc; }
        public Range Item(int index) { return doc.Range(doc.Position(index - 1), doc.Position(index)); }
    }

    public class Fields
    {
        private readonly List<Field> fields;
        internal Fields(List<Field> fields) { this.fields = fields; }
        public int Count { get { return fields.Count; } }
        public Field Item(int index) { return fields[index - 1]; }
    }

    public class Field
    {
        internal _Document Document;
        internal int TextIndex;
        internal InlineShape Shape;
        public FieldCode Code;
        public bool ShowCodes;
        internal string CodeText;

        /// <summary>Hidden field characters in front of the object: begin mark, code and separator, and the end mark.</summary>
        internal int Hidden { get { return CodeText.Length + 3; } }

        public OLEFormat OLEFormat { get { return Shape == null ? null : Shape.OLEFormat; } }

        /// <summary>
        /// This only takes the field off FieldList and leaves Text and the view as they are; Word
        /// replaces the field with its most recent result.
        /// </summary>
        public void Unlink()
        {
            Document.FieldList.Remove(this);
        }

        /// <summary>
        /// Empty here; in Word, DoClick acts as a click on the field, such as following a
        /// hyperlink.
        /// </summary>
        public void DoClick() { }
    }

    public class FieldCode
    {
        public string Text;
    }

    public class InlineShapes
    {
        private readonly List<InlineShape> shapes;
        internal InlineShapes(List<InlineShape> shapes) { this.shapes = shapes; }
        public int Count { get { return shapes.Count; } }
        public InlineShape Item(int index) { return shapes[index - 1]; }
    }

    public class InlineShape
    {
        internal Field OwnField;
        /// <summary>
        /// Width and ScaleWidth are plain values here, so setting them resizes nothing, unlike
        /// Word, which resizes the shape.
        /// </summary>
        public float Width = 400;
        public float ScaleWidth = 100;
        public Microsoft.Office.Core.MsoTriState LockAspectRatio = Microsoft.Office.Core.MsoTriState.msoTrue;
        public OLEFormat OLEFormat;
        public LinkFormat LinkFormat;
        public Field Field { get { return OwnField; } }

        public void Select() { OwnField.Document.Range(OwnField.Document.Position(OwnField.TextIndex), OwnField.Document.Position(OwnField.TextIndex + 1)).Select(); }

        public void Delete()
        {
            _Document doc = OwnField.Document;
            int index = doc.FieldList.IndexOf(OwnField), at = OwnField.TextIndex;
            doc.FieldList.Remove(OwnField);
            doc.Replace(at, at + 1, "");
            doc.UndoList.Push(() =>
            {
                doc.Replace(at, at, "\x01");
                OwnField.TextIndex = at;
                doc.FieldList.Insert(index, OwnField);
                doc.Repaint();
            });
        }

        /// <summary>The object's cells, rows on lines, marked cells in their colour.</summary>
        internal void Render(StringBuilder display, List<KeyValuePair<int, Color>> colours)
        {
            display.Append('\n');
            if (LinkFormat != null) LinkFormat.Render(display, colours);
            display.Append('\n');
        }
    }

    public class OLEFormat
    {
        internal string Type;
        public string ClassType { get { return Type; } }
        public string ProgID { get { return Type; } }

        internal LinkFormat Link;

        /// <summary>A linked object's workbook, read by the Excel stand-in; an embedded object needs an OLE server, which this machine lacks.</summary>
        public object Object
        {
            get
            {
                NoServer();
                object missing = System.Type.Missing;
                // Each read opens the linked workbook again through a new Excel application
                // object, whereas Word hands back the object's own automation object.
                return new Microsoft.Office.Interop.Excel.ApplicationClass().Workbooks.Open(Link.SourceFullName, missing, missing, missing, missing,
                    missing, missing, missing, missing, missing, missing, missing, missing);
            }
        }

        /// <summary>
        /// For a linked object, Activate and Edit do nothing here; Word opens the object in its
        /// server application.
        /// </summary>
        public void Activate() { NoServer(); }
        public void Edit() { NoServer(); }

        private void NoServer()
        {
            if (Link == null) throw new InvalidOperationException("No OLE server for " + Type + " on this machine.");
        }
    }

    public class LinkFormat
    {
        internal _Document Document;
        public string SourceFullName;
        private string[][] cells = new string[0][];
        private Color[][] back = new Color[0][];

        /// <summary>Re-reads the linked workbook, with the cell colours saved to it.</summary>
        public void Update()
        {
            var sheet = Microsoft.Office.Interop.Excel.Workbooks.ReadSheet(SourceFullName);
            cells = sheet.Item1;
            back = sheet.Item2;
            Document.Repaint();
        }

        internal void Render(StringBuilder display, List<KeyValuePair<int, Color>> colours)
        {
            for (int r = 0; r < cells.Length; r++)
            {
                for (int c = 0; c < cells[r].Length; c++)
                {
                    if (c > 0) display.Append(" | ");
                    if (!back[r][c].IsEmpty)
                        for (int k = 0; k < cells[r][c].Length; k++) colours.Add(new KeyValuePair<int, Color>(display.Length + k, back[r][c]));
                    display.Append(cells[r][c]);
                }
                display.Append('\n');
            }
        }
    }

    /// <summary>Reads RTF into the document's text, tables and fields; formatting is dropped.</summary>
    internal class RtfReader
    {
        private static readonly string[] Skipped =
        {
            "fonttbl", "colortbl", "stylesheet", "info", "pict", "header", "footer", "headerl", "headerr", "headerf",
            "footerl", "footerr", "footerf", "listtable", "listoverridetable", "object", "themedata", "datastore"
        };
        private readonly _Document doc;
        private readonly StringBuilder text = new StringBuilder();
        private string rtf;
        private int pos;

        public RtfReader(_Document doc) { this.doc = doc; }

        public void Read(string content)
        {
            rtf = content;
            pos = 0;
            Group(text, false);
            doc.Text = text.ToString();
        }

        /// <summary>Reads one group (after its "{") into output; a skipped group only advances.</summary>
        private void Group(StringBuilder output, bool skip)
        {
            int unicodeSkip = 1;
            bool first = true;
            while (pos < rtf.Length)
            {
                char c = rtf[pos++];
                if (c == '{')
                {
                    if (pos + 1 < rtf.Length && rtf[pos] == '\\' && rtf[pos + 1] == '*') { pos += 2; Field(output, skip); }
                    else Group(output, skip);
                }
                else if (c == '}') return;
                else if (c == '\\')
                {
                    string word = ControlWord(out int? param);
                    if (first && Array.IndexOf(Skipped, word) >= 0) skip = true;
                    if (first && word == "field") { FieldGroup(output, skip); return; }
                    if (word == "uc" && param.HasValue) unicodeSkip = param.Value;
                    if (!skip) Emit(output, word, param, ref unicodeSkip);
                }
                else if (c != '\r' && c != '\n' && !skip) output.Append(c);
                first = false;
            }
        }

        /// <summary>A "{\*\..." group: skipped, unless it is a field instruction, which the field reads.</summary>
        private void Field(StringBuilder output, bool skip)
        {
            Group(new StringBuilder(), true);
        }

        /// <summary>{\field{\*\fldinst CODE}{\fldrslt RESULT}}: a LINK or EMBED of Excel is an object, else its result.</summary>
        private void FieldGroup(StringBuilder output, bool skip)
        {
            string code = "";
            var result = new StringBuilder();
            while (pos < rtf.Length)
            {
                char c = rtf[pos++];
                if (c == '}') break;
                if (c != '{') continue;
                if (rtf.Substring(pos).StartsWith("\\*\\fldinst"))
                {
                    pos += 10;
                    var inst = new StringBuilder();
                    Group(inst, false);
                    code = inst.ToString();
                }
                else if (rtf.Substring(pos).StartsWith("\\fldrslt"))
                {
                    pos += 8;
                    Group(result, false);
                }
                else Group(new StringBuilder(), true);
            }
            if (skip) return;
            string[] words = code.Trim().Split(' ');
            var field = new Field { Document = doc, CodeText = code };
            if (words.Length > 1 && (words[0] == "LINK" || words[0] == "EMBED") && words[1].StartsWith("Excel."))
            {
                field.TextIndex = output.Length;
                var shape = new InlineShape { OwnField = field, OLEFormat = new OLEFormat { Type = words[1] } };
                if (words[0] == "LINK")
                {
                    int q1 = code.IndexOf('"'), q2 = q1 < 0 ? -1 : code.IndexOf('"', q1 + 1);
                    if (q2 > q1) shape.LinkFormat = new LinkFormat { Document = doc, SourceFullName = code.Substring(q1 + 1, q2 - q1 - 1).Replace("\\\\", "\\") };
                }
                shape.OLEFormat.Link = shape.LinkFormat;
                field.Shape = shape;
                output.Append('\x01');
            }
            else
            {
                field.TextIndex = output.Length;
                output.Append(result);
            }
            field.Code = new FieldCode { Text = code };
            doc.FieldList.Add(field);
        }

        private string ControlWord(out int? param)
        {
            param = null;
            if (pos >= rtf.Length) return "";
            char c = rtf[pos];
            if (!char.IsLetter(c))
            {
                pos++;
                if (c == '\'' && pos + 2 <= rtf.Length)
                {
                    param = Convert.ToInt32(rtf.Substring(pos, 2), 16);
                    pos += 2;
                    return "'";
                }
                return c.ToString();
            }
            int start = pos;
            while (pos < rtf.Length && char.IsLetter(rtf[pos])) pos++;
            string word = rtf.Substring(start, pos - start);
            int numStart = pos;
            if (pos < rtf.Length && (rtf[pos] == '-' || char.IsDigit(rtf[pos]))) pos++;
            while (pos < rtf.Length && char.IsDigit(rtf[pos])) pos++;
            if (pos > numStart) param = int.Parse(rtf.Substring(numStart, pos - numStart));
            if (pos < rtf.Length && rtf[pos] == ' ') pos++;
            return word;
        }

        private void Emit(StringBuilder output, string word, int? param, ref int unicodeSkip)
        {
            switch (word)
            {
                case "par": case "sect": case "page": case "line": output.Append('\r'); break;
                case "tab": output.Append('\t'); break;
                case "cell": case "row": output.Append('\a'); break;
                case "'": output.Append(Encoding.GetEncoding(1252).GetString(new[] { (byte)param.Value })); break;
                case "u":
                    output.Append((char)(param.Value < 0 ? param.Value + 65536 : param.Value));
                    for (int i = 0; i < unicodeSkip && pos < rtf.Length; i++)
                        if (rtf[pos] == '\\') { ControlWord(out _); } else pos++;
                    break;
                case "~": output.Append('\u00a0'); break;
                case "_": output.Append('-'); break;
                case "emdash": output.Append('\u2014'); break;
                case "endash": output.Append('\u2013'); break;
                case "bullet": output.Append('\u2022'); break;
                case "lquote": output.Append('\u2018'); break;
                case "rquote": output.Append('\u2019'); break;
                case "ldblquote": output.Append('\u201c'); break;
                case "rdblquote": output.Append('\u201d'); break;
                case "\\": case "{": case "}": output.Append(word); break;
            }
        }
    }
}
