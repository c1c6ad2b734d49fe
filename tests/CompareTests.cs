/*
 * Tests of the document comparison. One test opens a PDF and a text file in the main form and
 * compares twice, expecting the same three mismatches, summary and success message each time.
 * Another stops a long compare from its Stop form. Mismatches runs CompareWords on two strings and
 * flattens the dtMisMatch rows to "Image:Source/Processed" strings, where Image 11 is a mismatch,
 * 12 is text missing in the processed file and 13 is text missing in the source. The last tests
 * call the General filters, which turn unwanted characters into spaces of the same length so
 * offsets into the text stay valid.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CompareDocs_PDF;
using Xunit;

namespace CompareDocs.Tests
{
    public class CompareTests
    {
        /// <summary>
        /// Differs from the source PDF in the three places the first test expects: "cat" stands for
        /// "dog", "few" is absent from page one and "new" is added on page two.
        /// </summary>
        public const string Processed = "The quick brown fox jumps over the lazy cat and runs away.\nSecond line of page one has a more words in it.\n"
            + "Page two starts with this line of plain new text that goes on.\nAnd it ends here with the final words of the document.\n";

        public static DataTable Report(CompareDocsMain main)
        {
            return Ui.Get<DataTable>(main, "dtMisMatch");
        }

        [Fact]
        public void ComparesAPdfWithATextFileListingEachKindOfMismatchWithItsPage()
        {
            string dir = Ui.Folder();
            string pdf = OpenTests.SourcePdf(dir);
            string txt = Path.Combine(dir, "processed.txt");
            File.WriteAllText(txt, Processed);
            Ui.Run(() =>
            {
                var main = Ui.Start();
                Ui.Open(main, pdf, txt);
                // Comparing twice checks that a second Compare on the same form starts afresh,
                // giving exactly the same three rows and summary rather than six.
                for (int run = 0; run < 2; run++)
                {
                    Ui.Call(main, "Compare");
                    Assert.Equal(new[] { "1. Data mismatch (Page 1) - Source: \"dog\" Processed: \"cat\"",
                        "2. Data missing in Processed file (Page 1) - Source: \"few\" Processed: \"\"",
                        "3. Data missing in Source file (Page 2) - Source: \"\" Processed: \"new\"" },
                        Enumerable.Range(0, main.ImLb.Count).Select(main.ImLb.GetText));
                    Assert.Equal("     Summary Report: 3 mismatches", main.lblSummaryReport.Text);
                }
                // One success message is expected per run of the loop.
                Assert.Equal(new[] { "Compared Successfully.", "Compared Successfully." }, Ui.Messages);
                Assert.True(main.mnuMail.Enabled && Ui.Get<MenuItem>(main, "mnuSave").Enabled && Ui.Get<MenuItem>(main, "mnuFind").Enabled);
                main.Close();
            });
        }

        /// <summary>Compares two texts as Compare's word comparison does, the stop dialog pressed or not.</summary>
        private static string[] Mismatches(string source, string processed, bool ignoreCase = false, bool stop = false)
        {
            string[] result = null;
            Ui.Run(() =>
            {
                var main = new CompareDocsMain();
                main.IgnoreCase = ignoreCase;
                main.sProcessedLabel = "x.txt";
                main.orgText = source;
                main.ProText = processed;
                main.VarInit();
                // StopProcess is set before CompareWords starts, so with stop true the comparison
                // meets a stop request before its first word.
                var stopDialog = new Stop { StopProcess = stop ? 1 : 0 };
                main.CompareWords(stopDialog);
                result = Report(main).Rows.Cast<DataRow>().Select(r => r["Image"] + ":" + r["Source"] + "/" + r["Processed"]).ToArray();
                main.Dispose();
            });
            return result;
        }

        [Fact]
        public void TheComparisonResynchronisesWithinTheWindowAndHandlesTheEnds()
        {
            string words = "one two three four five six seven eight nine ten eleven twelve";
            Assert.Empty(Mismatches(words, words));
            // Two replaced words come back as a single mismatch row holding both, not as one row
            // per word.
            Assert.Equal(new[] { "11:three four/3 4" }, Mismatches(words, words.Replace("three four", "3 4")));
            // Extra words at the end of the processed text give one row with an empty source side
            // and Image 13.
            Assert.Equal(new[] { "13:/thirteen fourteen" }, Mismatches(words, words + " thirteen fourteen"));
            Assert.Equal(new[] { "12:eleven twelve/" }, Mismatches(words, words.Replace(" eleven twelve", "")));
            // Nothing agrees within the window: word against word, until the window reaches the common words.
            string s = string.Join(" ", Enumerable.Range(1, 12).Select(i => "s" + i)), p = s.Replace("s", "p");
            // s is "s1 s2 ... s12", so s.Substring(6) drops "s1 s2 " and starts at "s3": the first
            // two pairs are reported word by word and the other ten together.
            Assert.Equal(new[] { "11:s1/p1", "11:s2/p2", "11:" + s.Substring(6) + "/" + p.Substring(6) }, Mismatches(s + " " + words, p + " " + words));
            // Special symbols are words of their own.
            Assert.Equal(new[] { "12:$/" }, Mismatches("costs $100 " + words, "costs 100 " + words));
        }

        [Fact]
        public void IgnoreCaseAndStopAreHeeded()
        {
            string words = "One two three four five six seven";
            Assert.Equal(new[] { "11:One/one" }, Mismatches(words, words.ToLower()));
            Assert.Empty(Mismatches(words, words.ToLower(), ignoreCase: true));
            // Three unmatched words would give rows if the stop request were not heeded.
            Assert.Empty(Mismatches("a b c", "m n o", stop: true));
        }

        [Fact]
        public void StopDuringACompareEndsItWithoutTheSuccessMessage()
        {
            string dir = Ui.Folder();
            // Forty lines of twelve distinct words make 480 source words, none of which appear
            // among the 6000 processed words, so the compare runs long enough to be stopped.
            string pdf = Ui.Pdf(Path.Combine(dir, "source.pdf"), Enumerable.Range(0, 40).Select(i => string.Join(" ", Enumerable.Range(0, 12).Select(w => "s" + i + "w" + w))).ToArray());
            string txt = Path.Combine(dir, "processed.txt");
            File.WriteAllText(txt, string.Join(" ", Enumerable.Range(0, 6000).Select(w => "p" + w)));
            Ui.Run(() =>
            {
                var main = Ui.Start();
                Ui.Open(main, pdf, txt);
                // The handler presses the stop button of any open Stop form, found by its type, so
                // the test needs no reference to the dialog.
                Ui.OnTick = () =>
                {
                    foreach (Form form in Application.OpenForms)
                        if (form is Stop) Ui.Call(form, "cmdStop_Click", null, EventArgs.Empty);
                };
                Ui.Call(main, "Compare");
                Assert.Empty(Ui.Messages);
                // Between 1 and 479 rows: some were listed before the stop, and there are fewer
                // than the 480 source words.
                Assert.InRange(main.ImLb.Count, 1, 479);
                main.Close();
            });
        }

        [Fact]
        public void IgnoredSymbolsAreEachReplacedOnceLeftToRight()
        {
            Ui.Run(() =>
            {
                var main = new CompareDocsMain();
                main.PDFSymbol = new[,] { { "--", " - " }, { "-", " - " } };
                // Once both symbols have no match left, the dash of the first replacement is not replaced again.
                object[] args = { new StringBuilder("a--b c-d") };
                Ui.Call(main, "ReplaceSymbols", args);
                Assert.Equal("a - b c - d", args[0].ToString());
                main.Dispose();
            });
        }

        [Fact]
        public void FiltersTurnWhatIsNotComparedIntoSpacesKeepingEveryOffset()
        {
            var general = new General();
            var sb = new StringBuilder("a\tb\nc\ad\u0001e\rf\vg\u001eh");
            general.FilterWordText(ref sb);
            Assert.Equal("a\tb\nc\ad\u0001e f g-h", sb.ToString());
            sb = new StringBuilder("a\tb\nc\rd");
            general.FilterTxtFileText(ref sb);
            // For a text file, tab, "\n" and "\r" all become spaces.
            Assert.Equal("a b c d", sb.ToString());
            sb = new StringBuilder("x <b>bold</B> <i class=\"k\">it</i> <br/>y");
            var tags = new System.Collections.ArrayList { "b", "<br>" };
            general.FilterTags(ref sb, ref tags);
            // Listed tags are blanked whatever their case or closing form: "<b>" and "</B>" become
            // 3 and 4 spaces, and "<br/>" matches the "<br>" entry, while the unlisted "<i>" tags
            // stay.
            Assert.Equal("x    bold     <i class=\"k\">it</i>      y", sb.ToString());
            sb = new StringBuilder("Draft text. DRAFT more");
            general.Skip(ref sb, "draft;zzz");
            // Words to skip are separated by ";" and matched without regard to case: "Draft" and
            // "DRAFT" each become five spaces, and "zzz", which is absent, changes nothing.
            Assert.Equal("      text.       more", sb.ToString());
            sb = new StringBuilder("a\u00a0b\u2003c");
            general.AddSpacesInSpacialSymbols(ref sb);
            // The no-break space and the em space each become one plain space.
            Assert.Equal("a b c", sb.ToString());
        }

        [Fact]
        public void PageNumbersAndRunsOfDashesBecomeSpacesAsTheSettingsSay()
        {
            var general = new General();
            var sb = new StringBuilder("Page 1\nText one\n- 1 -\f2\nText two\nPage 2 of 2");
            general.ReplacePageNoHeader(ref sb);
            // The header pass blanks the page number that opens each page: "Page 1" at the start
            // and the "2" after the form feed, leaving the footers alone.
            Assert.Equal("      \nText one\n- 1 -\f \nText two\nPage 2 of 2", sb.ToString());
            sb = new StringBuilder("Page 1\nText one\n- 1 -\f2\nText two\nPage 2 of 2");
            general.ReplacePageNoFooter(ref sb);
            // The footer pass blanks the last line of each page: "- 1 -" before the form feed and
            // "Page 2 of 2" at the end.
            Assert.Equal("Page 1\nText one\n     \f2\nText two\n           ", sb.ToString());
            string text = "a-b --- c ==== d __ e";
            general.ReplaceHypen(ref text, -1);
            // A limit of -1 leaves every dash run in place.
            Assert.Equal("a-b --- c ==== d __ e", text);
            general.ReplaceHypen(ref text, 2);
            general.ReplaceChar(ref text, 3, "=");
            general.ReplaceChar(ref text, 3, "_");
            // With 2, "---" becomes three spaces while the lone "-" of "a-b" stays; with 3, "===="
            // is blanked but "__" stays.
            Assert.Equal("a-b     c      d __ e", text);
            // Repeated separators and a line break give no empty words, so " a  \r\n b " counts 2.
            Assert.Equal(2, general.WordCount(" a  \r\n b ", ' '));
            string cells = "a\a\a\ab\a\a";
            // Pairs are counted without overlap: "\a\a\a" holds one pair and the final "\a\a"
            // another, making 2, while single "\a" characters number 5.
            Assert.Equal(2, general.DoubleCharCount(ref cells, "\a\a"));
            Assert.Equal(5, general.CharCount(ref cells, '\a'));
        }
    }
}
