// Stand-in for Microsoft Excel's object model (Microsoft.Office.Interop.Excel), which this machine
// lacks. Workbooks.Open reads the first sheet of a workbook with ExcelDataReader (.xls, .xlsx, and
// .csv through its CSV reader). Cell colours (Interior.ColorIndex) are kept per cell; Save keeps a
// workbook's colours with its path for the life of the process, where a re-read finds them.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ExcelDataReader;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Only the first sheet's used area is held, as text that can't be changed, with fill colour as
    /// the only format; Excel opens every sheet with its values and formats and saves them to the
    /// file.
    /// </summary>
    public enum XlCellType { xlCellTypeLastCell = 11, xlCellTypeVisible = 12 }
    public enum XlColorIndex { xlColorIndexNone = -4142, xlColorIndexAutomatic = -4105 }
    public enum XlPlatform { xlWindows = 2 }
    public enum XlReferenceStyle { xlA1 = 1 }
    public enum XlWindowState { xlMaximized = -4137, xlNormal = -4143 }

    public class Application
    {
        internal Workbook Active;
        /// <summary>
        /// These settings are kept but change nothing here.
        /// </summary>
        public bool ScreenUpdating = true;
        public bool Visible;
        public bool DisplayFormulaBar = true;
        public bool DisplayStatusBar = true;
        public XlWindowState WindowState = XlWindowState.xlNormal;
        public Workbooks Workbooks { get { return new Workbooks(this); } }
        public Workbook ActiveWorkbook { get { return Active; } }
        public Window ActiveWindow { get { return Active.Window; } }
        /// <summary>
        /// Only the used area from A1 is covered, unlike Excel, where Cells spans the whole
        /// worksheet.
        /// </summary>
        public Range Cells { get { return Active.Sheet.All(); } }

        public Range get_Range(object cell1, object cell2)
        {
            return Active.Sheet.Parse(cell1 + ":" + (cell2 == null || cell2 == Type.Missing ? cell1 : cell2));
        }

        /// <summary>Takes back the last colour change.</summary>
        public void Undo()
        {
            // Each call takes back one colour change made through Interior.ColorIndex, from a
            // stack that holds all of them; Excel's Undo takes back only the user's last action in
            // its window.
            if (Active != null && Active.Sheet.Undo.Count > 0)
            {
                var last = Active.Sheet.Undo.Pop();
                foreach (var cell in last) Active.Sheet.SetColour(cell.Key.Item1, cell.Key.Item2, cell.Value);
            }
        }

        public void Quit() { Active = null; }
    }

    public class ApplicationClass : Application { }

    public class Workbooks
    {
        /// <summary>Colours saved to each workbook path: (row, column) to colour index.</summary>
        internal static readonly Dictionary<string, Dictionary<Tuple<int, int>, int>> Saved =
            new Dictionary<string, Dictionary<Tuple<int, int>, int>>();
        private readonly Application app;
        internal Workbooks(Application app) { this.app = app; }

        public Workbook Open(string fileName, object updateLinks, object readOnly, object format, object password,
            object writeResPassword, object ignoreReadOnly, object origin, object delimiter, object editable,
            object notify, object converter, object addToMru)
        {
            // All arguments but the file name are ignored.
            var book = new Workbook(app, fileName, Read(fileName));
            app.Active = book;
            return book;
        }

        /// <summary>The first sheet's cells as text, rows of equal length.</summary>
        internal static string[][] Read(string fileName)
        {
            using (var stream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = fileName.ToLower().EndsWith(".csv") ? ExcelReaderFactory.CreateCsvReader(stream) : ExcelReaderFactory.CreateReader(stream))
            {
                var rows = new List<string[]>();
                while (reader.Read())
                {
                    var row = new string[reader.FieldCount];
                    for (int c = 0; c < row.Length; c++) row[c] = Convert.ToString(reader.GetValue(c)) ?? "";
                    rows.Add(row);
                }
                int width = rows.Count == 0 ? 0 : rows.Max(r => r.Length);
                return rows.Select(r => r.Concat(Enumerable.Repeat("", width - r.Length)).ToArray()).ToArray();
            }
        }

        /// <summary>The cells and their saved colours, as a linked object shows them.</summary>
        public static Tuple<string[][], Color[][]> ReadSheet(string fileName)
        {
            string[][] cells = Read(fileName);
            Dictionary<Tuple<int, int>, int> colours;
            Saved.TryGetValue(Path.GetFullPath(fileName), out colours);
            var back = cells.Select((row, r) => row.Select((cell, c) =>
            {
                int index;
                return colours != null && colours.TryGetValue(Tuple.Create(r + 1, c + 1), out index) ? Interior.ColourOf(index) : Color.Empty;
            }).ToArray()).ToArray();
            return Tuple.Create(cells, back);
        }
    }

    public class Workbook
    {
        private readonly Application app;
        private readonly string path;
        internal readonly Worksheet Sheet;
        internal readonly Window Window;

        internal Workbook(Application app, string path, string[][] cells)
        {
            this.app = app;
            this.path = Path.GetFullPath(path);
            Sheet = new Worksheet(cells);
            Dictionary<Tuple<int, int>, int> saved;
            if (Workbooks.Saved.TryGetValue(this.path, out saved))
                foreach (var cell in saved) Sheet.Colours[cell.Key] = cell.Value;
            Window = new Window(Sheet);
        }

        public Application Application { get { return app; } }
        public string Name { get { return Path.GetFileName(path); } }
        public object ActiveSheet { get { return Sheet; } }

        public void Save()
        {
            Workbooks.Saved[path] = new Dictionary<Tuple<int, int>, int>(Sheet.Colours);
        }

        public void Close(object saveChanges, object fileName, object routeWorkbook)
        {
            // The arguments are ignored and nothing is saved, unlike Excel, where SaveChanges true
            // saves the workbook first.
            if (app.Active == this) app.Active = null;
        }
    }

    public class Worksheet
    {
        internal readonly string[][] Cells;
        internal readonly Dictionary<Tuple<int, int>, int> Colours = new Dictionary<Tuple<int, int>, int>();
        internal readonly Stack<Dictionary<Tuple<int, int>, int>> Undo = new Stack<Dictionary<Tuple<int, int>, int>>();
        internal Range Selected;
        internal Worksheet(string[][] cells) { Cells = cells; Selected = new Range(this, 1, 1, 1, 1); }

        public string Name = "Sheet1";
        public object Names { get { return new object[0]; } }

        internal int Rows { get { return Cells.Length; } }
        internal int Columns { get { return Cells.Length == 0 ? 0 : Cells[0].Length; } }
        internal Range All() { return new Range(this, 1, 1, Math.Max(1, Rows), Math.Max(1, Columns)); }

        internal void SetColour(int row, int column, int index)
        {
            var key = Tuple.Create(row, column);
            if (index < 0) Colours.Remove(key); else Colours[key] = index;
        }

        internal int GetColour(int row, int column)
        {
            int index;
            return Colours.TryGetValue(Tuple.Create(row, column), out index) ? index : (int)XlColorIndex.xlColorIndexNone;
        }

        /// <summary>"B2", "$B$2", "A1:C3" or "$A$1:$C$3".</summary>
        internal Range Parse(string address)
        {
            string[] parts = address.Replace("$", "").Split(':');
            int r1, c1, r2, c2;
            Cell(parts[0], out r1, out c1);
            Cell(parts[parts.Length - 1], out r2, out c2);
            return new Range(this, Math.Min(r1, r2), Math.Min(c1, c2), Math.Max(r1, r2), Math.Max(c1, c2));
        }

        private static void Cell(string name, out int row, out int column)
        {
            string letters = new string(name.TakeWhile(char.IsLetter).ToArray()).ToUpper();
            column = letters.Aggregate(0, (n, ch) => n * 26 + ch - 'A' + 1);
            row = int.Parse(name.Substring(letters.Length));
        }
    }

    public class Window
    {
        private readonly Worksheet sheet;
        internal Window(Worksheet sheet) { this.sheet = sheet; }

        public bool FreezePanes;
        public Range VisibleRange { get { return sheet.All(); } }
        public Range ActiveCell { get { return new Range(sheet, sheet.Selected.Row, sheet.Selected.Column, sheet.Selected.Row, sheet.Selected.Column); } }
        public Range RangeSelection { get { return sheet.Selected; } }
    }

    public class Range : System.Collections.IEnumerable
    {
        private readonly Worksheet sheet;
        private readonly int row1, column1, row2, column2;

        internal Range(Worksheet sheet, int row1, int column1, int row2, int column2)
        {
            this.sheet = sheet;
            this.row1 = row1; this.column1 = column1; this.row2 = row2; this.column2 = column2;
        }

        public int Row { get { return row1; } }
        public int Column { get { return column1; } }
        public Range Cells { get { return this; } }
        /// <summary>
        /// No cell is merged here, so this is always the top-left cell alone.
        /// </summary>
        public Range MergeArea { get { return new Range(sheet, row1, column1, row1, column1); } }
        public Interior Interior { get { return new Interior(sheet, this); } }

        /// <summary>Each cell of the range, as a range of its own.</summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            foreach (var cell in Each()) yield return new Range(sheet, cell.Item1, cell.Item2, cell.Item1, cell.Item2);
        }

        internal IEnumerable<Tuple<int, int>> Each()
        {
            for (int r = row1; r <= row2; r++)
                for (int c = column1; c <= column2; c++)
                    yield return Tuple.Create(r, c);
        }

        /// <summary>The last used cell, or the visible cells (no row or column is hidden here).</summary>
        public Range SpecialCells(XlCellType type, object value)
        {
            if (type == XlCellType.xlCellTypeLastCell)
                return new Range(sheet, Math.Max(1, sheet.Rows), Math.Max(1, sheet.Columns), Math.Max(1, sheet.Rows), Math.Max(1, sheet.Columns));
            return this;
        }

        public object Select()
        {
            sheet.Selected = this;
            return true;
        }

        /// <summary>Puts the cells on the clipboard: tabs between cells, a line a row.</summary>
        public object Copy(object destination)
        {
            // The destination is ignored and only the text goes to the clipboard, where Excel
            // copies into a destination range when one is given.
            var text = new StringBuilder();
            for (int r = row1; r <= row2; r++)
            {
                for (int c = column1; c <= column2; c++)
                {
                    if (c > column1) text.Append('\t');
                    if (r <= sheet.Rows && c <= sheet.Columns) text.Append(sheet.Cells[r - 1][c - 1]);
                }
                text.Append("\r\n");
            }
            Clipboard.SetDataObject(text.ToString(), true);
            return true;
        }

        public string get_Address(object rowAbsolute, object columnAbsolute, XlReferenceStyle referenceStyle, object external, object relativeTo)
        {
            bool rows = !(rowAbsolute is bool) || (bool)rowAbsolute, columns = !(columnAbsolute is bool) || (bool)columnAbsolute;
            Func<int, int, string> name = (r, c) => (columns ? "$" : "") + Letters(c) + (rows ? "$" : "") + r;
            string first = name(row1, column1);
            return row1 == row2 && column1 == column2 ? first : first + ":" + name(row2, column2);
        }

        internal static string Letters(int column)
        {
            string s = "";
            for (; column > 0; column = (column - 1) / 26) s = (char)('A' + (column - 1) % 26) + s;
            return s;
        }
    }

    public class Interior
    {
        private readonly Worksheet sheet;
        private readonly Range range;
        internal Interior(Worksheet sheet, Range range) { this.sheet = sheet; this.range = range; }

        /// <summary>A colour index of the default palette; xlColorIndexNone clears.</summary>
        public object ColorIndex
        {
            // Only the top-left cell is read, where Excel gives null for a range whose cells
            // differ in colour.
            get { return sheet.GetColour(range.Row, range.Column); }
            set
            {
                var before = new Dictionary<Tuple<int, int>, int>();
                foreach (var cell in range.Each()) before[cell] = sheet.GetColour(cell.Item1, cell.Item2);
                sheet.Undo.Push(before);
                foreach (var cell in range.Each()) sheet.SetColour(cell.Item1, cell.Item2, Convert.ToInt32(value));
            }
        }

        private static readonly Color[] Palette =
        {
            Color.Black, Color.White, Color.Red, Color.Lime, Color.Blue, Color.Yellow, Color.Magenta, Color.Cyan,
            Color.Maroon, Color.Green, Color.Navy, Color.Olive, Color.Purple, Color.Teal, Color.Silver, Color.Gray
        };

        internal static Color ColourOf(int index)
        {
            // Indexes above 16 all give light grey, unlike Excel's default palette of 56 colours.
            return index >= 1 && index <= Palette.Length ? Palette[index - 1] : index > 0 ? Color.LightGray : Color.Empty;
        }
    }
}

namespace Microsoft.Office.Core
{
    // Stand-in for Office's shared core types (Microsoft.Office.Core), as far as Word's shapes use them.
    public enum MsoTriState { msoTrue = -1, msoFalse = 0 }
}
