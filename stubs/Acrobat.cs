// Stand-in for Adobe Acrobat's automation objects (AcroExch.App, AVDoc, PDDoc, HiliteList), which
// this machine lacks. One application per process holds the open documents. A document's words and
// lines come from the PDF through PdfPig; each word entry is the word and " " inside a line, or the
// word and "\r\n" at a line's end, as Acrobat gives it. OpenInWindowEx shows the text in a read-only
// view; Square annotations (added through GetJSObject) paint the words under their rect cyan.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using UglyToad.PdfPig;
using Stubs;

namespace Acrobat
{
    [ProgId("AcroExch.App")]
    public class CAcroApp
    {
        internal static readonly List<CAcroAVDoc> Docs = new List<CAcroAVDoc>();

        public int GetNumAVDocs() { return Docs.Count; }
        public object GetAVDoc(int index) { return Docs[index]; }
        /// <summary>
        /// Ignores type and value and returns true; Acrobat changes the named preference.
        /// </summary>
        public bool SetPreference(short type, int value) { return true; }

        public bool CloseAllDocs()
        {
            foreach (CAcroAVDoc doc in Docs.ToArray()) doc.Close(0);
            return true;
        }
    }

    [ProgId("AcroExch.AVDoc")]
    public class CAcroAVDoc
    {
        private CAcroPDDoc pdDoc;
        private CAcroPDTextSelect selection;
        internal TextView View;

        public bool OpenInWindowEx(string path, int hWnd, int openFlags, int useOpenParams, int pageNumber,
            short pageMode, short zoomType, int zoom, short top, short left)
        {
            pdDoc = new CAcroPDDoc();
            if (!pdDoc.Open(path)) return false;
            pdDoc.AVDoc = this;
            View = new TextView();
            View.Content = pdDoc.ViewText();
            Control.FromHandle(new IntPtr(hWnd)).Controls.Add(View);
            CAcroApp.Docs.Add(this);
            return true;
        }

        public object GetPDDoc() { return pdDoc; }
        public object GetAVPageView() { return new CAcroAVPageView(this); }
        /// <summary>
        /// The mode is ignored here, while Acrobat switches the view mode.
        /// </summary>
        public bool SetViewMode(int mode) { return true; }
        public bool SetTextSelection(object textSelect) { selection = (CAcroPDTextSelect)textSelect; return true; }
        public bool ClearSelection() { selection = null; return true; }

        public void ShowTextSelect()
        {
            if (selection != null && View != null) View.ScrollTo(pdDoc.ViewOffset(selection.Page, selection.First));
        }

        /// <summary>
        /// noSave is ignored; this stub holds no changes to save.
        /// </summary>
        public bool Close(int noSave)
        {
            CAcroApp.Docs.Remove(this);
            if (View != null) View.Dispose();
            View = null;
            return true;
        }

        /// <summary>Pages first to last, zero-based, go to the printer stand-in.</summary>
        public bool PrintPages(int first, int last, int psLevel, int binaryOk, int shrinkToFit)
        {
            // psLevel, binaryOk and shrinkToFit are ignored; pages go to PrintOut as text rather
            // than to a printer.
            var text = new StringBuilder();
            for (int page = first; page <= last && page < pdDoc.Pages.Count; page++)
                text.Append("--- page " + (page + 1) + " ---\n" + string.Concat(pdDoc.Pages[page].Select(w => w.Entry)) + "\n");
            PrintOut.Print(pdDoc.GetFileName(), "pages " + (first + 1) + "-" + (last + 1), text.ToString());
            return true;
        }
    }

    public class CAcroAVPageView
    {
        private readonly CAcroAVDoc avDoc;
        internal CAcroAVPageView(CAcroAVDoc doc) { avDoc = doc; }

        /// <summary>
        /// The zoom type is ignored, and only scale reaches the view.
        /// </summary>
        public bool ZoomTo(short type, short scale) { avDoc.View.Zoom(scale); return true; }
        public bool GoTo(int page) { avDoc.View.ScrollTo(((CAcroPDDoc)avDoc.GetPDDoc()).ViewOffset(page, 0)); return true; }
        /// <summary>
        /// Does nothing and returns true, while Acrobat scrolls the page view.
        /// </summary>
        public bool ScrollTo(short x, short y) { return true; }
    }

    internal class PdfWord
    {
        public string Entry;
        public double Left, Top, Right, Bottom;
        public int ViewStart;
    }

    [ProgId("AcroExch.PDDoc")]
    public class CAcroPDDoc
    {
        private string fileName;
        internal List<List<PdfWord>> Pages = new List<List<PdfWord>>();
        internal List<Annotation> Annotations = new List<Annotation>();
        internal bool Encrypted;
        internal CAcroAVDoc AVDoc;

        public bool Open(string path)
        {
            try
            {
                using (PdfDocument document = PdfDocument.Open(path))
                {
                    Encrypted = document.IsEncrypted;
                    foreach (var page in document.GetPages())
                    {
                        var words = new List<PdfWord>();
                        UglyToad.PdfPig.Content.Word previous = null;
                        foreach (var word in page.GetWords())
                        {
                            if (previous != null)
                                words[words.Count - 1].Entry += SameLine(previous, word) ? " " : "\r\n";
                            var box = word.BoundingBox;
                            words.Add(new PdfWord { Entry = word.Text, Left = box.Left, Top = box.Top, Right = box.Right, Bottom = box.Bottom });
                            previous = word;
                        }
                        if (words.Count > 0) words[words.Count - 1].Entry += "\r\n";
                        EvenLines(words);
                        Pages.Add(words);
                    }
                }
                fileName = path;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Words of one line share its top and bottom, as one line's highlight does.</summary>
        private static void EvenLines(List<PdfWord> words)
        {
            for (int start = 0, end; start < words.Count; start = end + 1)
            {
                end = start;
                while (!words[end].Entry.EndsWith("\r\n")) end++;
                var line = words.GetRange(start, end - start + 1);
                double top = line.Max(w => w.Top), bottom = line.Min(w => w.Bottom);
                line.ForEach(w => { w.Top = top; w.Bottom = bottom; });
            }
        }

        private static bool SameLine(UglyToad.PdfPig.Content.Word a, UglyToad.PdfPig.Content.Word b)
        {
            return Math.Abs(a.BoundingBox.Bottom - b.BoundingBox.Bottom) < a.BoundingBox.Height / 2 && b.BoundingBox.Left >= a.BoundingBox.Left;
        }

        public string GetFileName() { return fileName; }
        public int GetNumPages() { return Pages.Count; }
        public object AcquirePage(int page) { return new CAcroPDPage(this, page); }
        public object GetJSObject() { return new JSObject(this); }
        /// <summary>
        /// Returns true without releasing anything. Acrobat closes the document here.
        /// </summary>
        public bool Close() { return true; }

        /// <summary>Where each page ends in the view's text, after its blank line.</summary>
        private readonly List<int> pageEnds = new List<int>();

        /// <summary>The view's text: each page's word entries, pages apart by a blank line; notes where each word stands in it.</summary>
        internal string ViewText()
        {
            var sb = new StringBuilder();
            pageEnds.Clear();
            foreach (var page in Pages)
            {
                foreach (PdfWord word in page)
                {
                    word.ViewStart = sb.Length;
                    sb.Append(word.Entry.Replace("\r\n", "\n"));
                }
                sb.Append('\n');
                pageEnds.Add(sb.Length);
            }
            return sb.ToString();
        }

        /// <summary>Where word (or the end of the page, past its last word) of page stands in the view's text.</summary>
        internal int ViewOffset(int page, int word)
        {
            if (page >= Pages.Count) return pageEnds.Count == 0 ? 0 : pageEnds[pageEnds.Count - 1];
            return word < Pages[page].Count ? Pages[page][word].ViewStart : pageEnds[page] - 1;
        }

        internal List<Annotation> Squares(int page)
        {
            return Annotations.Where(a => a.Props.Type == "Square" && a.Props.page == page).ToList();
        }

        /// <summary>Repaints the view: cyan under every word whose centre lies in a Square's rect.</summary>
        internal void Repaint()
        {
            if (AVDoc == null || AVDoc.View == null) return;
            AVDoc.View.ClearBack();
            for (int page = 0; page < Pages.Count; page++)
                foreach (Annotation annot in Squares(page))
                {
                    int[] rect = annot.Props.rect as int[];
                    if (rect == null) continue;
                    for (int w = 0; w < Pages[page].Count; w++)
                    {
                        PdfWord word = Pages[page][w];
                        double x = (word.Left + word.Right) / 2, y = (word.Top + word.Bottom) / 2;
                        if (x >= rect[0] && x <= rect[2] && y <= rect[1] && y >= rect[3])
                            AVDoc.View.SetBack(word.ViewStart, word.Entry.TrimEnd().Length, Color.Cyan);
                    }
                }
        }
    }

    public class CAcroPDPage
    {
        private readonly CAcroPDDoc doc;
        private readonly int page;
        internal CAcroPDPage(CAcroPDDoc doc, int page) { this.doc = doc; this.page = page; }

        public int GetNumAnnots() { return doc.Squares(page).Count; }

        public bool RemoveAnnot(int index)
        {
            doc.Annotations.Remove(doc.Squares(page)[index]);
            doc.Repaint();
            return true;
        }

        /// <summary>The words [start, start+count) of the page that the list names.</summary>
        public object CreateWordHilite(object hiliteList)
        {
            var list = (CAcroHiliteList)hiliteList;
            var words = doc.Pages[page];
            int first = Math.Min(list.Start, words.Count);
            var select = new CAcroPDTextSelect(page, first, words.Skip(first).Take(Math.Max(0, list.Count)).ToList());
            select.Anchor = words.Count == 0 ? null : words[Math.Min(first, words.Count - 1)];
            return select;
        }

        public object GetSize()
        {
            var words = doc.Pages[page];
            return new CAcroPoint { x = words.Count == 0 ? (short)0 : (short)words.Max(w => w.Right), y = words.Count == 0 ? (short)0 : (short)words.Max(w => w.Top) };
        }
    }

    [ProgId("AcroExch.HiliteList")]
    public class CAcroHiliteList
    {
        internal int Start, Count;
        public bool Add(short start, short count) { Start = start; Count = count; return true; }
    }

    public class CAcroPDTextSelect
    {
        internal readonly int Page, First;
        internal PdfWord Anchor;
        private readonly List<PdfWord> words;
        internal CAcroPDTextSelect(int page, int first, List<PdfWord> words) { Page = page; First = first; this.words = words; }

        public int GetNumText() { return words.Count; }
        public string GetText(int index) { return index >= 0 && index < words.Count ? words[index].Entry : ""; }
        public int GetPage() { return Page; }
        /// <summary>
        /// Empty here, while Acrobat frees the selection.
        /// </summary>
        public void Destroy() { }

        /// <summary>The words' bounds; an empty selection is a zero-width rect where its first word would start.</summary>
        public object GetBoundingRect()
        {
            if (words.Count == 0)
                return Anchor == null ? new CAcroRect() : new CAcroRect { Left = (short)Anchor.Left, right = (short)Anchor.Left, Top = (short)Math.Ceiling(Anchor.Top), bottom = (short)Math.Floor(Anchor.Bottom) };
            return new CAcroRect
            {
                Left = (short)Math.Floor(words.Min(w => w.Left)), right = (short)Math.Ceiling(words.Max(w => w.Right)),
                Top = (short)Math.Ceiling(words.Max(w => w.Top)), bottom = (short)Math.Floor(words.Min(w => w.Bottom))
            };
        }
    }

    public class CAcroRect
    {
        public short Left, Top, right, bottom;
    }

    public class CAcroPoint
    {
        public short x, y;
    }

    /// <summary>The document's JavaScript object, as far as annotations go.</summary>
    public class JSObject
    {
        private readonly CAcroPDDoc doc;
        internal JSObject(CAcroPDDoc doc) { this.doc = doc; }

        public JSColor Color { get { return new JSColor(); } }

        public Annotation AddAnnot()
        {
            var annot = new Annotation(doc);
            doc.Annotations.Add(annot);
            return annot;
        }
    }

    public class JSColor
    {
        public object[] cyan { get { return new object[] { "RGB", 0, 1, 1 }; } }
    }

    public class Annotation
    {
        private readonly CAcroPDDoc doc;
        internal AnnotProps Props = new AnnotProps();
        internal Annotation(CAcroPDDoc doc) { this.doc = doc; }

        /// <summary>An encrypted document takes no annotations.</summary>
        public AnnotProps getProps()
        {
            if (doc.Encrypted) throw new UnauthorizedAccessException("The document is encrypted.");
            return new AnnotProps { Type = Props.Type, page = Props.page, rect = Props.rect, opacity = Props.opacity, fillcolor = Props.fillcolor, strokeColor = Props.strokeColor };
        }

        public void setProps(AnnotProps props)
        {
            Props = props;
            doc.Repaint();
        }
    }

    public class AnnotProps
    {
        public string Type;
        public int page;
        public object rect;
        public double opacity;
        public object fillcolor;
        public object strokeColor;
    }
}
