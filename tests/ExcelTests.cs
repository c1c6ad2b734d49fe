/*
 * Checks how a PDF compares against an RTF whose Excel content comes through LINK or EMBED fields,
 * and how marks land on the sheet's cells. The first two tests write a CSV and wrap it in an RTF
 * field. They build a PDF with changed words, start the main window through Ui, compare, and read
 * back the report lines and the marks. The last two tests build an EmbedExcel directly through
 * Embed and fill its lists, so positions and hidden rows and columns are mapped without a
 * workbook.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using CompareDocs;
using CompareDocs_PDF;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace CompareDocs.Tests
{
    public class ExcelTests
    {
        [Fact]
        public void CellsOfALinkedWorkbookAreComparedAndMarked()
        {
            string dir = Ui.Folder();
            string csv = Path.Combine(dir, "prices.csv");
            File.WriteAllText(csv, "Apples,10,red\nPears,20,green\nPlums,30,blue\nKiwis,50,brown\nLimes,60,yellow\nFigs,40,3800\nEast,210,7300\nNuts,70,9100\nOats,80,8200\n");
            string rtf = Path.Combine(dir, "prices.rtf");
            File.WriteAllText(rtf, @"{\rtf1\ansi\pard Price list for the spring season of this year.\par
{\field{\*\fldinst LINK Excel.Sheet.8 """ + csv + @""" ""Sheet1!R1C1:R9C3"" \\a \\f 4 \\h }{\fldrslt prices}}\par
All prices are in dollars per kilo and may change.\par}");
            // Each PDF line changes chosen words: month for year, Bananas for Apples, 35 for 30,
            // 3850 West for 3800 East, 8250 and Each for 8200 and All, and vary for change. This
            // puts mismatches before, inside, across and after the table.
            string pdf = Ui.Pdf(Path.Combine(dir, "source.pdf"), new[] { "Price list for the spring season of this month.",
                "Bananas 10 red", "Pears 20 green", "Plums 35 blue", "Kiwis 50 brown", "Limes 60 yellow", "Figs 40 3850", "West 210 7300", "Nuts 70 9100", "Oats 80 8250", "Each prices are in dollars per kilo and may vary." });
            // The sheet's own fill on A1, which a mark covers and its clearing gives back.
            Func<Excel.Workbook> open = () => new Excel.ApplicationClass().Workbooks.Open(csv, 0, false, 5, "", "", false, Excel.XlPlatform.xlWindows, "", true, false, 0, true);
            var book = open();
            book.Application.get_Range("A1", "A1").Interior.ColorIndex = 10;
            book.Save();
            Ui.Run(() =>
            {
                var main = Ui.Start();
                Ui.Open(main, pdf, rtf);
                Ui.Call(main, "Compare");
                // A report line reads like "1. Data mismatch (Page 1) - Source: ... Processed:
                // ...". Splitting once at the first " - " keeps only the compared words, so
                // numbering and kind don't matter here.
                Assert.Equal(new[] { "Source: \"month. Bananas\" Processed: \"year. Apples\"", "Source: \"35\" Processed: \"30\"",
                    "Source: \"3850 West\" Processed: \"3800 East\"", "Source: \"8250 Each\" Processed: \"8200 All\"", "Source: \"vary.\" Processed: \"change.\"" }, Enumerable.Range(0, main.ImLb.Count).Select(i => main.ImLb.GetText(i).Split(new[] { " - " }, 2, StringSplitOptions.None)[1]));
                Ui.Choose(main, 0);
                Assert.Equal("year.\n|Apples", Ui.Marked(main.browProcessed));
                Ui.Choose(main, 1);
                // Only 30 differs here, yet the expected mark also lists Apples, the text of A1,
                // which carries its own fill; each later mark expects it too.
                Assert.Equal("Apples|30", Ui.Marked(main.browProcessed));
                // The processed view shows the linked sheet as text, with " | " between the cells
                // of a row.
                Assert.Contains("Plums | 30 | blue", ((Stubs.TextView)main.browProcessed.Controls[0]).Content);
                Ui.Choose(main, 2);
                Assert.Equal("Apples|3800|East", Ui.Marked(main.browProcessed));
                // A span that runs on past the table's end.
                Ui.Choose(main, 3);
                Assert.Equal("Apples|8200", Ui.Marked(main.browProcessed));
                Ui.Choose(main, 4);
                Assert.Equal("Apples|change.", Ui.Marked(main.browProcessed));
                Assert.Equal(10, open().Application.get_Range("A1", "A1").Interior.ColorIndex);
                main.Close();
            });
        }

        [Fact]
        public void AnEmbeddedObjectWithoutItsServerSaysSoAndAWideLinkedSheetAfterItIsMarked()
        {
            string dir = Ui.Folder();
            string csv = Path.Combine(dir, "wide.csv");
            // Row one holds Oats, 12 and 51 empty cells, 53 in all, matching C53 in the link
            // range. Row two holds Rye and 15, which the PDF changes to 16.
            File.WriteAllText(csv, "Oats,12" + new string(',', 51) + "\nRye,15\n");
            string rtf = Path.Combine(dir, "embedded.rtf");
            File.WriteAllText(rtf, @"{\rtf1\ansi\pard Before.\par{\field{\*\fldinst EMBED Excel.Sheet.8 }{\fldrslt x}}\par
{\field{\*\fldinst LINK Excel.Sheet.8 """ + csv + @""" ""Sheet1!R1C1:R2C53"" \\a \\f 4 \\h }{\fldrslt wide}}\par After.\par}");
            string pdf = Ui.Pdf(Path.Combine(dir, "source.pdf"), new[] { "Before.", "Oats 12", "Rye 16", "After." });
            Ui.Run(() =>
            {
                var main = Ui.Start();
                Ui.Open(main, pdf, rtf);
                Ui.Call(main, "Compare");
                Assert.Equal(new[] { "Linked source is missing.", "No OLE server for Excel.Sheet.8 on this machine.", "Compared Successfully." }, Ui.Messages);
                Assert.Equal("1. Data mismatch (Page 1) - Source: \"16\" Processed: \"15\"", main.ImLb.GetText(0));
                Ui.Choose(main, 0);
                Assert.Equal("15", Ui.Marked(main.browProcessed));
                main.Close();
            });
        }

        /// <summary>
        /// Builds an EmbedExcel on the UI thread with empty text and a new main window and browser.
        /// It then appends each non-null entry of lists to the ArrayList at the same index of
        /// aEmbedExcel; a null entry leaves that list empty.
        /// </summary>
        private static EmbedExcel Embed(params object[][] lists)
        {
            EmbedExcel embed = null;
            Ui.Run(() =>
            {
                string text = "";
                var browser = new AxSHDocVw.AxWebBrowser();
                embed = new EmbedExcel(null, ref text, new CompareDocsMain(), ref browser);
            });
            for (int i = 0; i < lists.Length; i++)
                if (lists[i] != null) ((ArrayList)embed.aEmbedExcel[i]).AddRange(lists[i]);
            return embed;
        }

        [Fact]
        public void PositionsMapBetweenTheMergedTextTheDocumentAndTheCells()
        {
            // One worksheet: marker at 10, 4 hidden characters, cells "ab\tc\ad" (7) from 14.
            var embed = Embed(new object[] { "ab\tc\ad" }, new object[] { 10 }, new object[] { 7 }, new object[] { 14 },
                null, null, null, new object[] { "EW" }, null, new object[] { 4 });
            // The marker character gives way to the four hidden-character spaces and then the cell
            // text, whose tab shows as a space, followed by the rest of the document.
            Assert.Equal("0123456789    ab c\ad tail", embed.IntegrateEmbedData("0123456789\x01tail").Substring(0, 25));
            int[] pos = { 5, -1 };
            int length = 3;
            embed.GetOrgPos(ref pos, ref length, 7);
            Assert.Equal(new[] { 5, -1 }, pos);
            pos = new[] { 16, -1 };
            embed.GetOrgPos(ref pos, ref length, 7);
            // 16 falls inside the cells: 16 minus their start 14 gives 2, and the second slot
            // names worksheet 0.
            Assert.Equal(new[] { 2, 0 }, pos);
            pos = new[] { 22, -1 };
            embed.GetOrgPos(ref pos, ref length, 7);
            // 22 lies past the cells and comes back as 15, which is 7 lower, with -1 in the second
            // slot again.
            Assert.Equal(new[] { 15, -1 }, pos);
            pos = new[] { 8, -1 };
            length = 8;
            embed.GetOrgPos(ref pos, ref length, 7);
            // A span from 8 running 8 characters reaches into the cells; it comes back as position
            // 0 of worksheet 0, with the length of 8 kept.
            Assert.Equal(new[] { 0, 0 }, pos);
            Assert.Equal(8, length);
        }

        [Fact]
        public void HiddenRowsAndColumnsShiftTheCellsAndColoursMapFromWord()
        {
            var excel = new ExcelApp();
            // GetBetweenNO lists the numbers strictly between its bounds, each after a comma: 3
            // and 6 give ",4,5", and neighbours give an empty string.
            Assert.Equal(",4,5", excel.GetBetweenNO(3, 6));
            Assert.Equal("", excel.GetBetweenNO(3, 4));
            Assert.Equal(6, excel.ConverColorOfWordToExcel(7));
            Assert.Equal(-4142, excel.ConverColorOfWordToExcel(0));
            var embed = Embed(null, null, null, null, null, null, new object[] { ",2,4" }, null, new object[] { ",3" });
            int row = 3, column = 'C', object0 = 0;
            // Visible row 3, with rows 2 and 4 hidden, counts through real rows 1, 3 and 5, so it
            // becomes 5. Row 1 has nothing hidden before it and stays 1.
            Assert.Equal(5, Ui.Call(embed, "AddCountOfHiddenRows", row, object0));
            row = 1;
            Assert.Equal(1, Ui.Call(embed, "AddCountOfHiddenRows", row, object0));
            // Column 5 becomes 6 because hidden column 3 is skipped; written as letters offset by
            // 3, C goes to D.
            Assert.Equal('D', (int)Ui.Call(embed, "AddCountOfHiddenCols", column - 'A' + 3, object0) - 3 + 'A');
        }
    }
}
