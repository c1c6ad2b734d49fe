// Stand-in for Internet Explorer's browser control (AxSHDocVw.AxWebBrowser, with the SHDocVw and
// mshtml types it hands out), which this machine lacks. It shows the file it navigates to in a
// read-only view: .txt as text, .htm/.html as the page's text, .doc/.rtf through the Word stand-in.
// Navigate2 loads at once. Document is an mshtml.IHTMLDocument2 for text and HTML (text ranges
// move by characters of body.innerText and paint their background), or a Word document.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Stubs;

namespace SHDocVw
{
    /// <summary>
    /// Only local files and about:blank are shown, read-only, with background colour as the only
    /// formatting, unlike Internet Explorer, which renders pages and fetches web addresses.
    /// </summary>
    public enum tagREADYSTATE
    {
        READYSTATE_UNINITIALIZED = 0, READYSTATE_LOADING = 1, READYSTATE_LOADED = 2, READYSTATE_INTERACTIVE = 3, READYSTATE_COMPLETE = 4
    }
    public enum OLECMDID { OLECMDID_PRINT = 6 }
    public enum OLECMDEXECOPT { OLECMDEXECOPT_DODEFAULT = 0, OLECMDEXECOPT_PROMPTUSER = 1, OLECMDEXECOPT_DONTPROMPTUSER = 2 }
}

namespace AxSHDocVw
{
    public delegate void DWebBrowserEvents2_StatusTextChangeEventHandler(object sender, DWebBrowserEvents2_StatusTextChangeEvent e);
    public delegate void DWebBrowserEvents2_DocumentCompleteEventHandler(object sender, DWebBrowserEvents2_DocumentCompleteEvent e);

    public class DWebBrowserEvents2_StatusTextChangeEvent
    {
        public string text;
        public DWebBrowserEvents2_StatusTextChangeEvent(string text) { this.text = text; }
    }

    public class DWebBrowserEvents2_DocumentCompleteEvent
    {
        public object pDisp;
        public object uRL;
        public DWebBrowserEvents2_DocumentCompleteEvent(object pDisp, object uRL) { this.pDisp = pDisp; this.uRL = uRL; }
    }

    public class AxWebBrowser : Control, ISupportInitialize
    {
        private readonly TextView view = new TextView();
        private object document;
        private string url = "";

        public AxWebBrowser()
        {
            Controls.Add(view);
        }

        public event DWebBrowserEvents2_StatusTextChangeEventHandler StatusTextChange;
        public event DWebBrowserEvents2_DocumentCompleteEventHandler DocumentComplete;

        public ContainerControl ContainingControl { get; set; }
        public AxHost.State OcxState { get; set; }
        public SHDocVw.tagREADYSTATE ReadyState { get; private set; }
        public string LocationURL { get { return url; } }
        public object Document { get { return document; } }

        public void BeginInit() { }
        public void EndInit() { }
        public void DoVerb(int verb) { }

        public void Navigate2(ref object URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
        {
            // Flags, target frame, post data and headers are ignored. StatusTextChange and
            // DocumentComplete are raised before Navigate2 returns, where Internet Explorer
            // navigates asynchronously and raises them later.
            string target = URL.ToString();
            ReadyState = SHDocVw.tagREADYSTATE.READYSTATE_LOADING;
            view.ClearBack();
            if (target == "about:blank")
            {
                document = new mshtml.HtmlDocument(view, "");
                url = target;
            }
            else
            {
                string path = target.StartsWith("file:///") ? target.Substring(8).Replace("%20", " ") : target;
                string lower = path.ToLower();
                if (lower.EndsWith(".doc") || lower.EndsWith(".rtf"))
                    document = Microsoft.Office.Interop.Word._Document.Open(path, view);
                else if (lower.EndsWith(".htm") || lower.EndsWith(".html"))
                    document = new mshtml.HtmlDocument(view, mshtml.HtmlDocument.PageText(File.ReadAllText(path, Encoding.Default)));
                else
                    document = new mshtml.HtmlDocument(view, File.ReadAllText(path, Encoding.Default).Replace("\r\n", "\n").Replace('\r', '\n'));
                url = "file:///" + path.Replace(" ", "%20").Replace("\\", "/");
            }
            ReadyState = SHDocVw.tagREADYSTATE.READYSTATE_COMPLETE;
            if (StatusTextChange != null) StatusTextChange(this, new DWebBrowserEvents2_StatusTextChangeEvent("Done"));
            if (DocumentComplete != null) DocumentComplete(this, new DWebBrowserEvents2_DocumentCompleteEvent(document, url));
        }

        /// <summary>Printing goes to the printer stand-in: the document's text.</summary>
        public void ExecWB(SHDocVw.OLECMDID cmdID, SHDocVw.OLECMDEXECOPT cmdexecopt, ref object pvaIn, ref object pvaOut)
        {
            // Only printing is carried out, with no dialog whatever cmdexecopt asks for; other
            // commands do nothing.
            if (cmdID != SHDocVw.OLECMDID.OLECMDID_PRINT) return;
            var word = document as Microsoft.Office.Interop.Word.Document;
            string text = word != null ? word.Content.Text.Replace('\r', '\n') : ((mshtml.IHTMLDocument2)document).body.innerText;
            PrintOut.Print(url, "all pages", text);
        }
    }
}

namespace mshtml
{
    public interface IHTMLDocument2
    {
        IHTMLElement body { get; }
        IHTMLSelectionObject selection { get; }
    }

    public interface IHTMLElement
    {
        string innerText { get; }
    }

    public interface IHTMLSelectionObject
    {
        void empty();
        object createRange();
    }

    public interface IHTMLTxtRange
    {
        string text { get; }
        int moveStart(string Unit, int Count);
        int moveEnd(string Unit, int Count);
        void select();
        bool execCommand(string cmdID, bool showUI, object value);
        object queryCommandValue(string cmdID);
    }

    /// <summary>A text or HTML page: its text, shown in the view, and the one selection.</summary>
    public class HtmlDocument : IHTMLDocument2, IHTMLElement, IHTMLSelectionObject
    {
        internal readonly TextView View;
        private readonly string text;
        internal int SelectionStart, SelectionEnd;

        internal HtmlDocument(TextView view, string text)
        {
            View = view;
            this.text = text;
            view.Content = text;
        }

        public IHTMLElement body { get { return this; } }
        public IHTMLSelectionObject selection { get { return this; } }
        public string innerText { get { return text; } }

        public void empty() { SelectionEnd = SelectionStart; }

        /// <summary>A range over the selection; an empty selection gives an empty range at the start.</summary>
        public object createRange()
        {
            return SelectionStart == SelectionEnd ? new TxtRange(this, 0, 0) : new TxtRange(this, SelectionStart, SelectionEnd);
        }

        /// <summary>The page's text as a browser shows it: block ends and breaks are new lines, spaces collapse; the bodies of pages one after another are one body.</summary>
        public static string PageText(string html)
        {
            html = Regex.Replace(html, @"<!--.*?-->|<!DOCTYPE[^>]*>|<(script|style|head|title)[^>]*>.*?</\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            html = Regex.Replace(html, @"\s+", " ");
            html = Regex.Replace(html, @"<br[^>]*>|</?(p|div|h[1-6]|li|tr|table|ul|ol|blockquote|pre|hr)\b[^>]*>", "\n", RegexOptions.IgnoreCase);
            html = Regex.Replace(html, @"</t[dh]>", " ", RegexOptions.IgnoreCase);
            html = WebUtility.HtmlDecode(Regex.Replace(html, @"<[^>]*>", ""));
            html = Regex.Replace(html, @" *\n[ \n]*", "\n").Replace('\u00a0', ' ');
            return html.Trim('\n', ' ');
        }
    }

    public class TxtRange : IHTMLTxtRange
    {
        private readonly HtmlDocument doc;
        private int start, end;
        internal TxtRange(HtmlDocument doc, int start, int end) { this.doc = doc; this.start = start; this.end = end; }

        private int Length { get { return doc.innerText.Length; } }
        public string text { get { return doc.innerText.Substring(start, end - start); } }

        public int moveStart(string Unit, int Count)
        {
            int before = start;
            // Unit is ignored and Count always moves by characters, unlike MSHTML, which also
            // moves by word, sentence and other units.
            start = Math.Max(0, Math.Min(Length, start + Count));
            if (end < start) end = start;
            return start - before;
        }

        public int moveEnd(string Unit, int Count)
        {
            int before = end;
            end = Math.Max(0, Math.Min(Length, end + Count));
            if (start > end) start = end;
            return end - before;
        }

        public void select()
        {
            doc.SelectionStart = start;
            doc.SelectionEnd = end;
            doc.View.ScrollTo(start);
        }

        /// <summary>BackColor paints the range with a "#rrggbb" or colour-name value, or a number as queryCommandValue gives; white is no colour.</summary>
        public bool execCommand(string cmdID, bool showUI, object value)
        {
            // Any other command gives false here, where MSHTML carries out many more.
            if (cmdID != "BackColor") return false;
            string colour = Convert.ToString(value);
            Color c = value is int ? Color.FromArgb((int)value & 0xFF, ((int)value >> 8) & 0xFF, ((int)value >> 16) & 0xFF)
                : string.IsNullOrEmpty(colour) ? Color.Empty : colour.StartsWith("#") ? ColorTranslator.FromHtml(colour) : Color.FromName(colour);
            doc.View.SetBack(start, end - start, c.ToArgb() == Color.White.ToArgb() ? Color.Empty : c);
            return true;
        }

        /// <summary>BackColor gives the colour at the range's start as a number, 0xbbggrr.</summary>
        public object queryCommandValue(string cmdID)
        {
            // cmdID is ignored, so every command gives the background colour.
            Color c = doc.View.GetBack(start);
            if (c.IsEmpty) c = Color.White;
            return c.B << 16 | c.G << 8 | c.R;
        }
    }
}
