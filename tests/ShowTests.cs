/*
 * Checks what follows a comparison: choosing a report item marks the differing words in both
 * views, and the report can be filtered, searched and saved. Ui.Marked reads marks back with "|"
 * between runs. One test drives MarkDocuments.Marker on a Word document directly and reads the
 * highlight through Highlighted. Another calls the PDF highlighter on a span that crosses three
 * pages.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CompareDocs_PDF;
using Word = Microsoft.Office.Interop.Word;
using Xunit;

namespace CompareDocs.Tests
{
    public class ShowTests
    {
        [Fact]
        public void ChoosingAnItemMarksBothDocumentsAndTheReportFiltersFindsAndSaves()
        {
            string dir = Ui.Folder();
            string pdf = OpenTests.SourcePdf(dir);
            string txt = Path.Combine(dir, "processed.txt");
            File.WriteAllText(txt, CompareTests.Processed);
            string saved = Path.Combine(dir, "report.txt");
            Ui.Run(() =>
            {
                var main = Ui.Start();
                Ui.Open(main, pdf, txt);
                Ui.Call(main, "Compare");
                Ui.Choose(main, 0);
                // Item 0 is the mismatch: dog in the source against cat in the processed file.
                Assert.Equal("dog", Ui.Marked(main.panel4));
                Assert.Equal("cat", Ui.Marked(main.browProcessed));
                Ui.Choose(main, 2);
                // Item 2 is text found only in the processed file, so nothing is marked in the
                // source view.
                Assert.Equal("", Ui.Marked(main.panel4));
                Assert.Equal("new", Ui.Marked(main.browProcessed));

                // The filter button keeps only items missing from the processed file, and the item
                // left keeps its number 2.
                Ui.Call(main, "tbrMain_ButtonClick", null, new ToolBarButtonClickEventArgs(Ui.Get<ToolBarButton>(main, "tbrbtnFilterProcess")));
                Assert.Equal(new[] { "2. Data missing in Processed file (Page 1) - Source: \"few\" Processed: \"\"" }, Enumerable.Range(0, main.ImLb.Count).Select(main.ImLb.GetText));
                Ui.Choose(main, 0);
                // After filtering, indexes follow the visible list, so index 0 now marks few.
                Assert.Equal("few", Ui.Marked(main.panel4));
                Ui.Call(main, "mnuAllMismatch_Click", null, null);
                Assert.Equal(3, main.ImLb.Count);

                Ui.AnswerInputBox("Find in Summary Report", "FEW");
                Ui.Call(main, "mnuFind_Click", null, null);
                // The search ignores case: FEW selects the item holding few, at index 1.
                Assert.Equal(1, main.ImLb.SelectedIndex);
                Ui.AnswerInputBox("Find in Summary Report", "few");
                Ui.Call(main, "mnuFind_Click", null, null);
                // A second search for the same word, made while that item is selected, reports it
                // as not found.
                Assert.Equal("\"few\" not found.", Ui.Messages.Last());

                // The report is saved with the mismatch-only filter on. Its header names both
                // files, and the counts below follow the filter: 0, 0, 1 and a total of 1.
                Ui.Call(main, "mnuDataMismatch_Click", null, null);
                Ui.AnswerFileDialog(saved);
                Ui.Call(main, "mnuSave_Click", null, null);
                string[] lines = File.ReadAllLines(saved);
                Assert.Equal(new[] { "Source File: " + pdf, "Processed File: " + txt }, lines.Skip(1).Take(2));
                Assert.Equal(new[] { "Data missing in Source file: 0", "Data missing in Processed file: 0", "Data mismatch: 1", "Total: 1", "" }, lines.Skip(4).Take(5));
                // Each item is saved as a tab-separated row of number, kind, page, source words
                // and processed words.
                Assert.Equal("1\tData mismatch\t1\tdog\tcat", lines.Last());
                main.Close();
            });
        }

        [Fact]
        public void MarksCellsOfAWordTableAndWordsOfAProcessedPdf()
        {
            string dir = Ui.Folder();
            // The PDF's table lines read blue and Plums where the RTF has red and Pears, so the
            // mismatch crosses a row end of the Word table.
            string pdf = Ui.Pdf(Path.Combine(dir, "source.pdf"), new[] { "Intro line with some words here and there.", "Apples 10 blue", "Plums 20 green",
                "After the table the text goes on for a while longer." });
            string rtf = Path.Combine(dir, "table.rtf");
            File.WriteAllText(rtf, @"{\rtf1\ansi\pard Intro line with some words here and there.\par
\trowd\cellx2000\cellx4000\cellx6000\intbl Apples\cell 10\cell red\cell\row
\trowd\cellx2000\cellx4000\cellx6000\intbl Pears\cell 20\cell green\cell\row
\pard After the table the text goes on for a while longer.\par}");
            string processedPdf = Ui.Pdf(Path.Combine(dir, "processed.pdf"), new[] { "Intro line with some words here and there.", "Apples 10 blue", "Plums 20 green",
                "After the table the text goes on for a long while." });
            Ui.Run(() =>
            {
                var main = Ui.Start();
                Ui.Open(main, pdf, rtf);
                Ui.Call(main, "Compare");
                Ui.Choose(main, 0);
                Assert.Equal("blue|Plums", Ui.Marked(main.panel4));
                // A span over a row end is marked as two pieces, one for each row, and Word
                // highlights Pears in yellow.
                Assert.Equal("red|Pears", Ui.Marked(main.browProcessed));
                Assert.Equal(Word.WdColorIndex.wdYellow, main.NewBrowseDoc.Content.Text.Length > 0 ? ColourAt(main.NewBrowseDoc, "Pears") : 0);

                // With a processed PDF the processed marks move to panel_process; only the last
                // sentence differs.
                Ui.Open(main, pdf, processedPdf);
                Ui.Call(main, "Compare");
                Assert.Equal(1, main.ImLb.Count);
                Ui.Choose(main, 0);
                Assert.Equal("while|longer.", Ui.Marked(main.panel4));
                Assert.Equal("long|while.", Ui.Marked(main.panel_process));
                main.Close();
            });
        }

        /// <summary>
        /// Reads the highlight colour of the one character where text first occurs, using its index
        /// in the content text as a character position.
        /// </summary>
        private static Word.WdColorIndex ColourAt(Word.Document doc, string text)
        {
            object start = doc.Content.Text.IndexOf(text), end = (int)start + 1;
            return doc.Range(ref start, ref end).FormattedText.HighlightColorIndex;
        }
        [Fact]
        public void MarkerPaintsTableTextPieceByPieceAndClearsThePreviousMark()
        {
            string rtf = Path.Combine(Ui.Folder(), "table.rtf");
            File.WriteAllText(rtf, @"{\rtf1\ansi\pard Intro\par\intbl Apples\cell 10\cell red\cell\row\intbl Pears\cell 20\cell green\cell\row\pard End\par}");
            Ui.Run(() =>
            {
                var browser = new AxSHDocVw.AxWebBrowser();
                object url = rtf, none = null;
                browser.Navigate2(ref url, ref none, ref none, ref none, ref none);
                var doc = (Word.Document)browser.Document;
                string text = doc.Content.Text;
                // Word gives paragraph ends as \r, cell ends as \a, and each row end as one more
                // \a, so a row ends in two bell characters.
                Assert.Equal("Intro\rApples\a10\ared\a\aPears\a20\agreen\a\aEnd\r", text);
                var marker = new MarkDocuments.Marker();
                int start = text.IndexOf("red");
                string span = text.Substring(start, text.IndexOf("20") + 2 - start);
                // Marking from red through 20 crosses a row end. The two row-end characters stay
                // unpainted and split the mark into red and Pears\a20.
                marker.WordHighlight_Range(ref doc, 7, span.Length, Word.WdUnits.wdCharacter, start, ref span, 1);
                Assert.Equal("red|Pears\a20", Highlighted(doc));
                string cell = "Apples\a10";
                marker.WordHighlight_Range(ref doc, 4, cell.Length, Word.WdUnits.wdCharacter, text.IndexOf(cell), ref cell, 2);
                // A new call leaves only its own span painted, so the previous mark is gone.
                Assert.Equal("Apples|10", Highlighted(doc));
                // Pieces between two row ends start right after the first; a span may end on a row end or a cell end.
                span = text.Substring(start, text.IndexOf("End") + 3 - start);
                marker.WordHighlight_Range(ref doc, 7, span.Length, Word.WdUnits.wdCharacter, start, ref span, 3);
                Assert.Equal("red|Pears\a20\agreen|End", Highlighted(doc));
                string row = "Pears\a20\agreen\a\a";
                marker.WordHighlight_Range(ref doc, 7, row.Length, Word.WdUnits.wdCharacter, text.IndexOf(row), ref row, 3);
                // A whole row, row end included, comes back as the pieces Pears and 20\agreen,
                // with the row-end characters unpainted.
                Assert.Equal("Pears|20\agreen", Highlighted(doc));
                cell = "Apples\a";
                marker.WordHighlight_Range(ref doc, 7, cell.Length, Word.WdUnits.wdCharacter, text.IndexOf(cell), ref cell, 3);
                Assert.Equal("Apples", Highlighted(doc));
                string plain = "End";
                marker.WordHighlight_Range(ref doc, 4, 3, Word.WdUnits.wdCharacter, text.IndexOf(plain), ref plain, 3);
                Assert.Equal("End", Highlighted(doc));
                // A start of -1 and a length of zero paint nothing and only clear the previous
                // mark.
                marker.WordHighlight_Range(ref doc, 0, 0, Word.WdUnits.wdCharacter, -1, ref plain, 3);
                Assert.Equal("", Highlighted(doc));
            });
        }

        /// <summary>
        /// Walks the content text one character at a time, asks Word for that character's highlight
        /// and keeps the painted characters. A "|" goes in where a painted run starts after earlier
        /// output. For example, painted red, two unpainted \a, then painted Pears give red|Pears.
        /// </summary>
        private static string Highlighted(Word.Document doc)
        {
            string text = doc.Content.Text, result = "";
            bool inRun = false;
            for (int i = 0; i < text.Length; i++)
            {
                object start = i, end = i + 1;
                bool painted = doc.Range(ref start, ref end).FormattedText.HighlightColorIndex != Word.WdColorIndex.wdNoHighlight;
                if (painted && !inRun && result.Length > 0) result += "|";
                if (painted) result += text[i];
                inRun = painted;
            }
            return result;
        }

        [Fact]
        public void PdfMarksRunOverWholeMiddlePagesAndAnEncryptedPdfIsOnlyScrolledTo()
        {
            string dir = Ui.Folder();
            string pdf = Ui.Pdf(Path.Combine(dir, "source.pdf"), new[] { "One alpha", "end of one" }, new[] { "Two beta gamma" }, new[] { "three delta", "last line" });
            string txt = Path.Combine(dir, "processed.txt");
            File.WriteAllText(txt, "One alpha end of one Two beta gamma three delta last line");
            Ui.Run(() =>
            {
                var main = Ui.Start();
                Ui.Open(main, pdf, txt);
                Ui.Call(main, "Compare");
                Assert.Equal(0, main.ImLb.Count);
                // The PDF highlighter reads its own copy of the merged source text, so it gets the
                // main window's copy before the call.
                main.oPDFApp.orgTextWithBellChar = main.orgTextWithBellChar;
                // IndexOf("of one") plus 3 is where one begins, and IndexOf("delta") plus 5 is
                // where delta ends, so the span runs from page one into page three.
                int start = main.orgTextWithBellChar.IndexOf("of one") + 3, end = main.orgTextWithBellChar.IndexOf("delta") + 5;
                string span = main.orgTextWithBellChar.Substring(start, end - start);
                main.oPDFApp.HighLightPDF(start, span.Length, ref span);
                // Page two lies wholly inside the span, so all its words are marked; pages one and
                // three are marked only up to or from the span's ends.
                Assert.Equal("one|Two|beta|gamma|three|delta", Ui.Marked(main.panel4));
                main.oPDFApp.ClearAnnotation();
                Assert.Equal("", Ui.Marked(main.panel4));

                Ui.Open(main, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "encrypted.pdf"), txt);
                Assert.Equal("This File is Encrypted, Mismatches will not be highlighted", Ui.Messages.Last());
                Ui.Call(main, "Compare");
                Ui.Choose(main, 0);
                // With an encrypted source, choosing an item marks only the processed side.
                Assert.Equal("", Ui.Marked(main.panel4));
                Assert.NotEqual("", Ui.Marked(main.browProcessed));
                main.Close();
            });
        }
    }
}
