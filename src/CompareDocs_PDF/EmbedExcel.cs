/*
 * Reads the Excel worksheets and charts that sit as inline shapes in a Word document and turns
 * each one into plain text. It splices that text into the document text at character-1 markers,
 * then maps positions in the merged text back onto sheet cells so they can be highlighted.
 * ConvertEmbedExcelToWordTable must run first: it finds the marker positions (GetPosition) and, on
 * its first call, reads every shape through Excel and the clipboard (GetData). That fills the
 * eleven lists in aEmbedExcel, which the later methods look up by shape index. IntegrateEmbedData
 * builds the merged text, GetOrgPos converts a position in it, and MarkEmbedData colours the
 * matching text and cells while recording what it marked so ClearMarking can undo it. The
 * clipboard, the main form's richTextBox1 and axWebBrowser2, and the Word selection are shared
 * state that these steps overwrite in turn.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using Excel = Microsoft.Office.Interop.Excel;
using Word = Microsoft.Office.Interop.Word;
using Office = Microsoft.Office.Core;
using AxSHDocVw;
using System.Data;
using System.Collections;
using System.IO;
using CompareDocs;

namespace CompareDocs_PDF
{
    /// <summary>
    /// Builds on ExcelApp: HighlightCellRange, WorkBookClose, ActivateEmbeddedExcelObject,
    /// ConverColorOfWordToExcel, RestoreCellColours and HideToolBars are called here as members of
    /// that base class.
    /// </summary>
    public class EmbedExcel : ExcelApp
    {
        /// <summary>
        /// Index in TempOrgText of the marker GetPosition found last; it is only a working value
        /// inside that loop.
        /// </summary>
        private int PosOFEmbed;
        /// <summary>
        /// 1-based shape number of the last Excel shape GetData reached; DeactivateExcel works on
        /// that shape and resets it to 0, which it treats as no shape.
        /// </summary>
        private int iLastIndex = 0;
        /// <summary>
        /// Eleven lists, looked up by number: 0 cell text, 1 marker positions in TempOrgText, 2
        /// cell text length, 3 start in the merged text, 4 first visible cell, 5 last visible cell,
        /// 6 hidden rows, 7 tag EW/EC/NE, 8 hidden columns, 9 hidden field length, 10 linked flag
        /// (1 linked file, 0 embedded).
        /// </summary>
        public ArrayList aEmbedExcel = new ArrayList();
        /// <summary>
        /// The Word document whose inline shapes are read, highlighted and later restored.
        /// </summary>
        private Word.Document d;
        /// <summary>
        /// Text scanned for character-1 markers; the positions stored in list 1 index into this
        /// string.
        /// </summary>
        public string TempOrgText;
        /// <summary>
        /// 1-based shape number of the last cell marking, written at the end of MarkEmbedData;
        /// ClearMarking reopens this shape to restore its colours.
        /// </summary>
        private int iPreviousMarkObjectNo = 0;
        private int iPreviousMarkRow = 0;
        private string sPreviousMarkCol = null;
        private string sPreviousColNameEnd = null;
        private int iPreviousNoOfRowEnd = 0;
        /// <summary>
        /// True from the end of MarkEmbedData until ClearMarking finishes without an exception;
        /// ClearMarking does nothing while it is false.
        /// </summary>
        private bool fClearMarking = false;
        /// <summary>
        /// Start and length of the Word text highlighted before the table in the last MarkEmbedData
        /// call, kept so ClearMarking can remove that highlight.
        /// </summary>
        private int iPreviousTextMarkStart = 0;
        private int iPreviousTextMarkEnd = 0;
        /// <summary>
        /// Set by GetOrgPos when a match starts in plain text and ends inside an object: the start
        /// and length of the plain part. MarkEmbedData marks it once and then zeroes both.
        /// </summary>
        private int iTextMarkStarBeforeTable = 0;
        private int iTextMarkEndBeforeTable = 0;
        /// <summary>
        /// Tells ClearMarking that the range in iPreviousTextMarkStart/End must lose its highlight.
        /// </summary>
        private bool fClearSimpleMarking = false;
        /// <summary>
        /// Name of the linked workbook last marked; MarkEmbedData resets it to empty after marking
        /// an embedded object.
        /// </summary>
        public string sPreviousWorksheetName = "";
        /// <summary>
        /// Linked workbook last marked, or null after an embedded one.
        /// </summary>
        private Excel.Workbook oPreviousLinkWB = null;
        private CompareDocsMain ofrmMain = null;
        /// <summary>
        /// Scratch Word document. It starts as the main form's Dummy; GetData then replaces it with
        /// the document loaded in axWebBrowser2, where RTF copied from Excel is pasted.
        /// </summary>
        Word.Document dForEmbedExcel = null;

        /// <summary>
        /// Keeps the document, text and form, and creates the eleven empty lists; every other
        /// method reaches them by index, so their order here fixes what each number means.
        /// </summary>
        public EmbedExcel(Word.Document doc, ref string orgText_tmp, CompareDocsMain of, ref AxSHDocVw.AxWebBrowser HiddenBrowserForEmbedExcel)
        {
            ofrmMain = of;
            d = doc;
            TempOrgText = orgText_tmp;
            aEmbedExcel.Clear();
            aEmbedExcel.Add(new ArrayList());
            aEmbedExcel.Add(new ArrayList());
            aEmbedExcel.Add(new ArrayList());  //Embeded Excel content length
            aEmbedExcel.Add(new ArrayList());  //Start Pos
            aEmbedExcel.Add(new ArrayList());  //start col
            aEmbedExcel.Add(new ArrayList());  //end col
            aEmbedExcel.Add(new ArrayList());  //Hidden rows
            aEmbedExcel.Add(new ArrayList());
            aEmbedExcel.Add(new ArrayList());  //Hidden cols
            aEmbedExcel.Add(new ArrayList());
            aEmbedExcel.Add(new ArrayList());
            dForEmbedExcel = ofrmMain.Dummy;
        }
        /// <summary>
        /// Widens narrow worksheet and chart shapes before GetData copies them. Any such shape
        /// under 520 points wide whose width scale is under 99 percent gets a width scale of 99,
        /// with the aspect ratio unlocked so the height is not scaled with it. A shape whose class
        /// type cannot be read keeps an empty type and is skipped.
        /// </summary>
        public void ResizeEmbeddedTable(Word.Document d)
        {
            int iShapeCount = d.InlineShapes.Count;
            for (int j = 1; j <= iShapeCount; j++)
            {
                if (d.InlineShapes.Item(j).Width < 520)
                {
                    string ShapeType = "";
                    try
                    {
                        ShapeType = d.InlineShapes.Item(j).OLEFormat.ClassType.ToString();
                    }
                    catch { }
                    // These are the same three class types GetData and ReduceSizeEmbeddedTable
                    // accept as Excel content.
                    if (ShapeType == "Excel.Sheet.8" || ShapeType == "Excel.Chart.8" || ShapeType == "Excel.Sheet.5")
                    {
                        int iOrgWidth = (int)d.InlineShapes.Item(j).ScaleWidth;
                        if (iOrgWidth < 99)
                        {
                            d.InlineShapes.Item(j).LockAspectRatio = Office.MsoTriState.msoFalse;
                            d.InlineShapes.Item(j).ScaleWidth = 99;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Runs after GetData: worksheet and chart shapes wider than 525 points are set back to 520
        /// with the aspect ratio unlocked. For example, a 600-point shape becomes 520 wide, while
        /// one of 522 points is left alone.
        /// </summary>
        public void ReduceSizeEmbeddedTable(Word.Document d)
        {
            int iShapeCount = d.InlineShapes.Count;
            for (int j = 1; j <= iShapeCount; j++)
            {
                string ShapeType = "";
                try
                {
                    ShapeType = d.InlineShapes.Item(j).OLEFormat.ClassType.ToString();
                }
                catch { }
                if (ShapeType == "Excel.Sheet.8" || ShapeType == "Excel.Chart.8" || ShapeType == "Excel.Sheet.5")
                {
                    int iOrgWidth = (int)d.InlineShapes.Item(j).Width;
                    if (iOrgWidth > 525)
                    {
                        d.InlineShapes.Item(j).LockAspectRatio = Office.MsoTriState.msoFalse;
                        d.InlineShapes.Item(j).Width = 520;
                    }
                }
            }
        }
        /// <summary>
        /// Recreates axWebBrowser2 on the URL it showed, so that GetData starts from a freshly
        /// loaded document. The URL must be read before Dispose, because the control is replaced
        /// afterwards; navigation errors are shown, and any other error is swallowed.
        /// </summary>
        private void ReloadTmpDoc()
        {
            try
            {
                string sTempPath = ofrmMain.axWebBrowser2.LocationURL.ToString();
                ofrmMain.axWebBrowser2.Dispose();
                ofrmMain.InitAxWebBrowser2();
                object pvaURL = sTempPath;
                object o = null;
                try
                {
                    ofrmMain.axWebBrowser2.Navigate2(ref pvaURL, ref o, ref o, ref o, ref o);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                // Processes window messages until the browser reports READYSTATE_COMPLETE, because
                // GetData reads axWebBrowser2.Document as soon as this method returns.
                while (ofrmMain.axWebBrowser2.ReadyState != SHDocVw.tagREADYSTATE.READYSTATE_COMPLETE)
                {
                    Application.DoEvents();
                }
            }
            catch { }
        }
        /// <summary>
        /// Appends the index of each character-1 marker in TempOrgText to list 1, in text order.
        /// CharCount's result bounds the loop, and each search starts just past the previous hit.
        /// For a six-character text with markers at 2 and 5 and a count of 2, the list gets 2 and
        /// then 5.
        /// </summary>
        private void GetPosition()
        {
            General oGen = new General();
            int iEmbedCount = oGen.CharCount(ref TempOrgText, Convert.ToChar(1));
            int i = 0;
            int iTempOrgTextLength = TempOrgText.Length - 1;
            for (int j = 0; j < iEmbedCount; j++)
            {
                // The third argument of IndexOf is a count, not an end index; after the first hit
                // it is Length - i, which reaches exactly to the end of the text.
                PosOFEmbed = TempOrgText.IndexOf(Convert.ToChar(1).ToString(), i, iTempOrgTextLength);
                ((ArrayList)aEmbedExcel[1]).Add(PosOFEmbed);
                i = PosOFEmbed + 1;
                iTempOrgTextLength = TempOrgText.Length - i;
            }
        }
        /// <summary>
        /// Reads every inline shape in Word's 1-based order. AddObjectType first appends the
        /// shape's tag and field length to lists 7 and 9. An Excel shape is then copied through the
        /// clipboard, its text is read back via richTextBox1, and its text, length and start are
        /// appended to lists 0, 2 and 3. Lists 1 and 9 are read at j - 1, so list 1 must already
        /// hold a marker for each shape reached here.
        /// </summary>
        private void GetData()
        {
            General oGen = new General();
            int iEmbedCount = d.InlineShapes.Count;
            // Empties the clipboard so that an earlier copy cannot be read back as this shape's
            // content.
            Clipboard.SetDataObject("", false);
            // iContentLength is the total cell text already placed ahead by earlier Excel shapes;
            // iBehindNoOfHiddenChar is the total of their list 9 values. Both push later start
            // positions to the right.
            int iContentLength = 0;
            int iBehindNoOfHiddenChar = 0;
            ReloadTmpDoc();
            // The freshly loaded browser document becomes the paste target for RTF copied from
            // Excel.
            dForEmbedExcel = (Word.Document)ofrmMain.axWebBrowser2.Document;
            for (int j = 1; j <= iEmbedCount; j++)
            {
                ofrmMain.panMessage.Text = "Reading Excel Object " + j + " ...";
                int iPos, iFieldCodeLen = 0;
                try
                {
                    string sEmbedType = "";
                    // When ClassType throws, the ProgID serves as the type instead, and the field
                    // code length is read again inside the fallback.
                    try
                    {
                        sEmbedType = d.InlineShapes.Item(j).OLEFormat.ClassType.ToString();
                        iFieldCodeLen = d.InlineShapes.Item(j).Field.Code.Text.Length;
                    }
                    catch
                    {
                        sEmbedType = d.InlineShapes.Item(j).OLEFormat.ProgID.ToString();
                        iFieldCodeLen = d.InlineShapes.Item(j).Field.Code.Text.Length;
                    }
                    // Runs before the type test, so lists 7 and 9 get an entry for this shape
                    // whatever its type turns out to be.
                    AddObjectType(ref sEmbedType, ref iFieldCodeLen);
                    if (sEmbedType == "Excel.Sheet.8" || sEmbedType == "Excel.Chart.8" || sEmbedType == "Excel.Sheet.5")
                    {
                        // Recorded so that DeactivateExcel knows which shape was last reached.
                        iLastIndex = j;
                        Excel.Application oExApp;
                        try
                        {
                            string sEmbedPath = "";
                            try
                            {
                                // A shape without a link throws here and keeps an empty path.
                                sEmbedPath = d.InlineShapes.Item(j).LinkFormat.SourceFullName.ToString();
                            }
                            catch { }
                            bool fLink = false;
                            bool fFileExist = false;
                            if (sEmbedPath != "")
                            {
                                fLink = true;
                            }
                            if (File.Exists(sEmbedPath))
                            {
                                fFileExist = true;
                            }
                            Application.DoEvents();
                            // Treated as embedded when there is no link path or the linked file no
                            // longer exists; the object is then opened in place inside Word
                            // instead of from a file.
                            if (fLink == false || fFileExist == false)
                            {
                                //Info Embed
                                d.Characters.Item(2).Select();
                                try
                                {
                                    // Activate is tried first and Edit second. If both fail, only
                                    // a message is shown, and the code still goes on to read
                                    // OLEFormat.Object.
                                    d.InlineShapes.Item(j).OLEFormat.Activate();
                                }
                                catch
                                {
                                    try
                                    {
                                        d.InlineShapes.Item(j).OLEFormat.Edit();
                                    }
                                    catch
                                    {
                                        MessageBox.Show("Linked source is missing.", "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    }
                                }
                                object oExObj = null;
                                try
                                {
                                    // The same read is tried once more before its error is shown.
                                    // If the object is null, oBook.Application throws, and the
                                    // outer catch leads to empty entries for lists 4, 5, 6, 8 and
                                    // 10.
                                    oExObj = d.InlineShapes.Item(j).OLEFormat.Object;
                                }
                                catch
                                {
                                    try
                                    {
                                        oExObj = d.InlineShapes.Item(j).OLEFormat.Object;
                                    }
                                    catch (Exception ex)
                                    {
                                        MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                }
                                Excel.Workbook oBook = (Excel.Workbook)oExObj;
                                oExApp = oBook.Application;
                                try
                                {
                                    // Panes are unfrozen before GetHiddenRows reads the visible
                                    // range; failure is ignored.
                                    oExApp.ActiveWindow.FreezePanes = false;
                                }
                                catch { }

                                try
                                {
                                    // Appends this shape's entries to lists 4, 5, 6 and 8, with
                                    // empty strings when the address cannot be read.
                                    GetHiddenRows(oExApp);
                                }
                                catch { }
                                try
                                {
                                    HideToolBars(oExApp);
                                }
                                catch { }
                                d.UndoClear();

                                try
                                {
                                    object missObj = Type.Missing;
                                    // Only the window's visible range is copied; the empty loop
                                    // spends time between two identical copies.
                                    oExApp.ActiveWindow.VisibleRange.Copy(missObj);
                                    int iCnt = 0;
                                    for (iCnt = 1; iCnt < 1000000; iCnt++)
                                    {
                                    }
                                    oExApp.ActiveWindow.VisibleRange.Copy(missObj);
                                }
                                catch
                                {
                                    MessageBox.Show("Cannot read the data from Embedded Object.", "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }
                                // When Excel put RTF on the clipboard, it is pasted into
                                // dForEmbedExcel, first plainly and then by paste-special as RTF.
                                // If that fails, DoVerb(-4) is tried with the paste-special, and a
                                // plain paste is the last attempt.
                                IDataObject iData = Clipboard.GetDataObject();
                                bool isRtf = iData.GetDataPresent(DataFormats.Rtf);
                                if (isRtf)
                                {
                                    //                                    moved to input the rtf (tabel) to the word
                                    try
                                    {
                                        object oMissing1 = System.Type.Missing;
                                        object oPasteOption1 = Word.WdPasteDataType.wdPasteRTF;
                                        dForEmbedExcel.Activate();
                                        dForEmbedExcel.Select();
                                        dForEmbedExcel.Application.Selection.Paste();
                                        dForEmbedExcel.Select();
                                        dForEmbedExcel.Application.Selection.PasteSpecial(ref oMissing1, ref oMissing1, ref oMissing1, ref oMissing1, ref oPasteOption1, ref oMissing1, ref oMissing1);
                                    }
                                    catch
                                    {
                                        try
                                        {
                                            ofrmMain.axWebBrowser2.DoVerb( -4);
                                            object oMissing = System.Type.Missing;
                                            dForEmbedExcel.Select();
                                            object oPasteOption = Word.WdPasteDataType.wdPasteRTF;
                                            dForEmbedExcel.Application.Selection.PasteSpecial(ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oPasteOption, ref oMissing, ref oMissing);
                                        }
                                        catch
                                        {
                                            try
                                            {
                                                dForEmbedExcel.Select();
                                                dForEmbedExcel.Application.Selection.Paste();
                                            }
                                            catch { }
                                        }
                                    }
                                    try
                                    {
                                        // Empties the clipboard and copies the whole pasted
                                        // document back, so the text read next comes from Word's
                                        // rendering of the RTF rather than from Excel's copy.
                                        Clipboard.SetDataObject("", false);
                                        dForEmbedExcel.Activate();
                                        dForEmbedExcel.Select();
                                        dForEmbedExcel.Application.Selection.Copy();
                                    }
                                    catch { }
                                }
                                try
                                {
                                    // Whatever plain text is now on the clipboard becomes the
                                    // shape's content in richTextBox1, where the code after both
                                    // branches picks it up; the in-place Excel is then quit.
                                    ofrmMain.richTextBox1.Text = Clipboard.GetDataObject().GetData(DataFormats.Text).ToString();
                                    Clipboard.SetDataObject("", false);
                                    oExApp.Quit();
                                    oExApp = null;
                                }
                                catch { }
                                ((ArrayList)aEmbedExcel[10]).Add(0);
                            }
                            else
                            {
                                // Linked file: a separate Excel instance opens the source workbook
                                // itself, not the copy stored in Word.
                                oExApp = new Excel.ApplicationClass();
                                try
                                {
                                    string sEmbedName = d.InlineShapes.Item(j).Field.Code.Text;
                                    // Positional arguments follow Workbooks.Open's order:
                                    // UpdateLinks 0, ReadOnly false, Format 5, empty passwords,
                                    // Origin xlWindows, Editable true, Notify false, Converter 0,
                                    // AddToMru true.
                                    Excel.Workbook wbLinkedWB = oExApp.Workbooks.Open(sEmbedPath, 0, false, 5, "", "", false, Excel.XlPlatform.xlWindows, "", true, false, 0, true);
                                    try
                                    {
                                        wbLinkedWB.Application.WindowState = Excel.XlWindowState.xlMaximized;
                                        oExApp.Visible = false;
                                    }
                                    catch { }
                                    object missObj = System.Type.Missing;
                                    if (sEmbedName.Split('!').Length > 0)
                                    {
                                        // The range to copy runs from A1 to the last used cell
                                        // that SpecialCells(xlCellTypeLastCell) reports, so it
                                        // covers the whole used range rather than only the visible
                                        // window.
                                        int NoOfRow = wbLinkedWB.Application.Cells.SpecialCells(Excel.XlCellType.xlCellTypeLastCell, System.Type.Missing).Row;
                                        int NoOfCol = wbLinkedWB.Application.Cells.SpecialCells(Excel.XlCellType.xlCellTypeLastCell, System.Type.Missing).Column;
                                        string ColumnName = "";
                                        // Builds a column letter from the last used column. For
                                        // example, column 28 gives NoSubQ 1 ('A') and 28 - 26 = 2
                                        // ('B'), which makes "AB"; column 53 makes "BA".
                                        if (NoOfCol > 26)
                                        {
                                            // The arithmetic yields at most two letters: column
                                            // 702 gives NoSubQ 26 and remainder 26, that is "ZZ".
                                            int NoSubQ = (NoOfCol - 1) / 26;
                                            char ColNameHead = Convert.ToChar(NoSubQ + 64);
                                            NoOfCol = NoOfCol - 26 * NoSubQ;
                                            ColumnName = Convert.ToChar(NoOfCol + 64).ToString();
                                            ColumnName = ColNameHead + ColumnName;
                                        }
                                        else
                                        {
                                            ColumnName = Convert.ToChar(NoOfCol + 64).ToString();
                                        }
                                        object oFirstCell = "A1";
                                        object oLastCell = ColumnName + NoOfRow.ToString();
                                        Excel.Range oUsedRange = wbLinkedWB.Application.get_Range(oFirstCell, oLastCell);
                                        oUsedRange.Select();
                                        wbLinkedWB.Application.ActiveWindow.RangeSelection.Copy(missObj);
                                    }
                                    else
                                    {
                                        wbLinkedWB.Application.ActiveWindow.VisibleRange.Copy(missObj);
                                    }
                                    // The text is taken from the clipboard before GetHiddenRows
                                    // runs on the same application.
                                    ofrmMain.richTextBox1.Text = Clipboard.GetDataObject().GetData(DataFormats.Text).ToString();
                                    try
                                    {
                                        GetHiddenRows(wbLinkedWB.Application);
                                    }
                                    catch { }
                                    ((ArrayList)aEmbedExcel[10]).Add(1);
                                    try
                                    {
                                        // Copying only the active cell replaces the large range
                                        // copy on the clipboard once its text has been read.
                                        wbLinkedWB.Application.ActiveWindow.ActiveCell.Copy(missObj);
                                    }
                                    catch { }
                                }
                                catch (Exception ex)
                                {
                                    // Any failure while opening or reading the linked workbook is
                                    // shown; the loop below then pads lists 4, 5, 6, 8 and 10.
                                    MessageBox.Show(ex.Message);
                                }
                                Clipboard.SetDataObject("", false);
                                // Reached whether or not reading succeeded, so the separate Excel
                                // instance is always asked to quit once it was created.
                                oExApp.Quit();
                            }
                        }
                        catch
                        {
                        }
                        // An object that failed to read still gets its entries in lists 4, 5, 6,
                        // 8 and 10, so that the objects after it keep their index there.
                        foreach (int k in new int[] { 4, 5, 6, 8, 10 })
                        {
                            if (((ArrayList)aEmbedExcel[k]).Count < j)
                                ((ArrayList)aEmbedExcel[k]).Add(k == 10 ? (object)0 : "");
                        }
                        // Either branch left the cell text in richTextBox1; it is emptied so that
                        // the next shape starts blank.
                        string sEmbedText = ofrmMain.richTextBox1.Text;
                        ofrmMain.richTextBox1.Text = "";
                        // The marker position is moved right by the cell text already spliced in
                        // ahead of it.
                        iPos = Convert.ToInt32(((ArrayList)aEmbedExcel[1])[j - 1].ToString()) + iContentLength;
                        StringBuilder sb = new StringBuilder(sEmbedText);
                        // Line feeds become \a, the character MarkEmbedData later counts as a row
                        // break. FilterWordText then works on the result, and the filtered length,
                        // not the raw clipboard length, is stored in list 2.
                        sb.Replace('\n', '\a');
                        oGen.FilterWordText(ref sb);
                        ((ArrayList)aEmbedExcel[2]).Add(sb.Length);
                        // The shape's list 9 value joins the running total, so list 3 holds marker
                        // + earlier cell text + hidden characters of this and earlier Excel
                        // shapes. Example: markers 10 and 50, texts 30 and 40 long, list 9 values
                        // 23 and 20: starts 10 + 0 + 23 = 33 and 50 + 30 + 43 = 123.
                        int iHiddenChar = (int)((ArrayList)aEmbedExcel[9])[j - 1];
                        iBehindNoOfHiddenChar += iHiddenChar;
                        ((ArrayList)aEmbedExcel[3]).Add(iPos + iBehindNoOfHiddenChar);
                        iContentLength += sb.Length;
                        ((ArrayList)aEmbedExcel[0]).Add(sb.ToString());
                        sEmbedText = null;
                        // Clipboard emptied again before the next shape is read.
                        Clipboard.SetDataObject("", false);
                    }
                    else
                    {
                        ((ArrayList)aEmbedExcel[0]).Add("");
                        ((ArrayList)aEmbedExcel[2]).Add(0);
                        ((ArrayList)aEmbedExcel[3]).Add(0);
                        ((ArrayList)aEmbedExcel[4]).Add("");
                        ((ArrayList)aEmbedExcel[5]).Add("");
                        ((ArrayList)aEmbedExcel[6]).Add("");
                        ((ArrayList)aEmbedExcel[7]).Add("NE");
                        ((ArrayList)aEmbedExcel[8]).Add("");
                        ((ArrayList)aEmbedExcel[9]).Add(0);
                        ((ArrayList)aEmbedExcel[10]).Add(0);
                    }
                }
                catch
                {
                    ((ArrayList)aEmbedExcel[0]).Add("");
                    ((ArrayList)aEmbedExcel[2]).Add(0);
                    ((ArrayList)aEmbedExcel[3]).Add(0);
                    ((ArrayList)aEmbedExcel[4]).Add("");
                    ((ArrayList)aEmbedExcel[5]).Add("");
                    ((ArrayList)aEmbedExcel[6]).Add("");
                    ((ArrayList)aEmbedExcel[7]).Add("NE");
                    ((ArrayList)aEmbedExcel[8]).Add("");
                    ((ArrayList)aEmbedExcel[9]).Add(0);
                    ((ArrayList)aEmbedExcel[10]).Add(0);
                }
            }
        }
        /// <summary>
        /// Tags the shape for later lookups: "EW" for worksheets (Excel.Sheet.8 or .5), "EC" for
        /// charts, "NE" for anything else. In every case it stores field code length + 3 in list 9,
        /// the number of spaces IntegrateEmbedData puts before the cell text. A 20-character field
        /// code gives 23.
        /// </summary>
        private void AddObjectType(ref string EmbedType, ref int iFieldCodeLen)
        {
            try
            {
                if (EmbedType == "Excel.Sheet.8" || EmbedType == "Excel.Sheet.5")
                {
                    ((ArrayList)aEmbedExcel[7]).Add("EW");
                    ((ArrayList)aEmbedExcel[9]).Add(iFieldCodeLen + 3);
                }
                else if (EmbedType == "Excel.Chart.8")
                {
                    ((ArrayList)aEmbedExcel[7]).Add("EC");
                    ((ArrayList)aEmbedExcel[9]).Add(iFieldCodeLen + 3);
                }
                else
                {
                    ((ArrayList)aEmbedExcel[7]).Add("NE");
                    ((ArrayList)aEmbedExcel[9]).Add(iFieldCodeLen + 3);
                }
            }
            catch
            {
                ((ArrayList)aEmbedExcel[7]).Add("EW");
                ((ArrayList)aEmbedExcel[7]).Add("EC");
                ((ArrayList)aEmbedExcel[7]).Add("EC");
            }
        }
        /// <summary>
        /// Returns orgText with each Excel shape's cell text spliced in at its marker. Each chunk
        /// runs from i to just before the marker, followed by list 9's count of spaces and the cell
        /// text with tabs turned into spaces, and i then moves onto the marker. NE markers add
        /// nothing and leave i alone, so their text joins the next chunk. Marker iCnt is paired
        /// with entry iCnt of lists 0, 7 and 9.
        /// </summary>
        public string IntegrateEmbedData(string orgText)
        {
            int i = 0, iOrgLength = orgText.Length;
            int iPosition;
            string StitchText = "";
            for (int iCnt = 0; iCnt < ((ArrayList)aEmbedExcel[1]).Count; iCnt++)
            {
                // iPosition + 1 equals marker - i, the length of the chunk before the marker.
                // Example: one marker at 10 in a 30-character text with a list 9 value of 23 gives
                // characters 0–9, 23 spaces, the cell text and one space, then characters 11–29.
                iPosition = Convert.ToInt32(((ArrayList)aEmbedExcel[1])[iCnt].ToString()) - i - 1;
                string HideChar = "";
                int iHide, iSpace;
                try
                {
                    // One space per unit of the object's list 9 value; if that entry cannot be
                    // read, the padding stays empty.
                    for (iHide = (int)((ArrayList)aEmbedExcel[9])[iCnt], iSpace = 1; iSpace <= iHide; iSpace++)
                    {
                        HideChar += " ";
                    }
                }
                catch { }
                // Stays -1 when no shape is tagged EW or EC.
                int iLastExcelObject = 0;
                try
                {
                    // Finds the last shape tagged EW or EC. Only that one gets one extra space
                    // after its cells, so that its cells start where list 3 says.
                    if (((ArrayList)aEmbedExcel[7]).LastIndexOf("EW") > ((ArrayList)aEmbedExcel[7]).LastIndexOf("EC"))
                    {
                        iLastExcelObject = ((ArrayList)aEmbedExcel[7]).LastIndexOf("EW");
                    }
                    else
                    {
                        iLastExcelObject = ((ArrayList)aEmbedExcel[7]).LastIndexOf("EC");
                    }
                }
                catch { }
                if (((ArrayList)aEmbedExcel[7])[iCnt].ToString() == "EC" || ((ArrayList)aEmbedExcel[7])[iCnt].ToString() == "EW")
                {
                    try
                    {
                        if (iCnt == iLastExcelObject)
                        {
                            StitchText = StitchText + orgText.Substring(i, iPosition + 1) + HideChar + ((ArrayList)aEmbedExcel[0])[iCnt].ToString().Replace('\t', ' ') + " ";
                        }
                        else
                        {
                            StitchText = StitchText + orgText.Substring(i, iPosition + 1) + HideChar + ((ArrayList)aEmbedExcel[0])[iCnt].ToString().Replace('\t', ' ');
                        }
                    }
                    catch { }
                    // i now points at the marker character itself, so the next chunk starts there.
                    i = i + iPosition + 1;
                }

            }
            // With nothing spliced, i is still 0 and the whole text is kept. Otherwise the tail
            // starts one past the last spliced marker, which drops that marker character.
            if (i == 0)
            {
                iPosition = iOrgLength - i;
                orgText = StitchText + orgText.Substring(i, iPosition);
            }
            else
            {
                iPosition = iOrgLength - (i + 1);
                orgText = StitchText + orgText.Substring(i + 1, iPosition);
            }
            return orgText;
        }
        /// <summary>
        /// Converts aPos[0], a position in the merged text from IntegrateEmbedData. Inside the text
        /// of object t, aPos[1] becomes t and aPos[0] the offset within that text. Before an
        /// object, aPos[0] loses the cell text lengths of the objects passed. When aPos[1] is -1
        /// and a span starting in plain text ends inside object t, the plain part is saved for
        /// MarkEmbedData and the result points at the start of t.
        /// </summary>
        public void GetOrgPos(ref int[] aPos, ref int iLength, int iColorIndex)//Temp Orginal Positions to Original Positions
        {
            int iPos = aPos[0];
            int iOrgPos = 0;
            int t = 0;
            // Walks list 3 in order and stops at the first object starting at or after the
            // position. With starts 33 and 123 and lengths 30 and 40, a short span at 70 passes
            // object 0 (iOrgPos 30) and gives 40; position 40 lies inside 33–62 and gives offset 7
            // with aPos[1] = 0.
            for (t = 0; t < ((ArrayList)aEmbedExcel[3]).Count; t++)
            {
                if (iPos <= Convert.ToInt32(((ArrayList)aEmbedExcel[3])[t].ToString()))
                {
                    break;
                }
                else
                {
                    int iCountOFText = Convert.ToInt32(((ArrayList)aEmbedExcel[2])[t].ToString());
                    iOrgPos += iCountOFText;
                    if (iPos < Convert.ToInt32(((ArrayList)aEmbedExcel[3])[t].ToString()) + iCountOFText)
                    {
                        iPos = iPos - Convert.ToInt32(((ArrayList)aEmbedExcel[3])[t].ToString());
                        iOrgPos = 0;
                        aPos[1] = t;
                        break;
                    }
                }
            }
            try 
            { 
                // When the walk ran past the last object, t equals the count, this read throws,
                // and the span test is skipped.
                int iPosOfEmbed = Convert.ToInt32(((ArrayList)aEmbedExcel[3])[t].ToString());
                int iCountOFText1 = Convert.ToInt32(((ArrayList)aEmbedExcel[2])[t].ToString());
                int iEndOFEmbed = iPosOfEmbed + iCountOFText1;
                int iSelectionLength = iLength;
                // Example: position 100, length 30, list 9 value 20 for object 1. The end 130 lies
                // inside 123–163, so iLength = 123 - 120 = 3, the plain start 100 - 30 = 70 is
                // saved, and the method returns aPos[0] = 0, aPos[1] = 1 and iLength 30.
                if (aPos[1] == -1 && iPos + iLength < iEndOFEmbed && iPos + iLength > iPosOfEmbed)
                {
                    if (((ArrayList)aEmbedExcel[7])[t].ToString() == "EC")
                    {
                        int iFIELD_LENGTH = (int)((ArrayList)aEmbedExcel[9])[t];
                        iLength = iPosOfEmbed - (iPos + iFIELD_LENGTH);
                    }
                    else
                    {
                        int iFIELD_LENGTH = (int)((ArrayList)aEmbedExcel[9])[t];
                        iLength = iPosOfEmbed - (iPos + iFIELD_LENGTH);
                    }

                    // Sums list 2, the cell text lengths, of every object before t; these lengths
                    // are not part of the Word text.
                    int icountAddedHiddenChars = 0;
                    for (int iPtr = 0; iPtr < t; iPtr++)
                    {
                        icountAddedHiddenChars += (int)((ArrayList)aEmbedExcel[2])[iPtr];
                    }
                    aPos[0] = aPos[0] - icountAddedHiddenChars;


                    iTextMarkStarBeforeTable = aPos[0];
                    iTextMarkEndBeforeTable = iLength;
                    aPos[1] = t;
                    iPos = iOrgPos;
                    iLength = iSelectionLength;

                }
            }
            catch
            {
            }
            // In the span case iPos equals iOrgPos here, so aPos[0] becomes 0. When no object was
            // passed, iOrgPos is 0 and the position is kept.
            iPos = iPos - iOrgPos;
            aPos[0] = iPos;
        }
        /// <summary>
        /// Highlights iLenToHighLight characters of doc from start1 with the given colour;
        /// wdNoHighlight removes the highlight. Failures are ignored.
        /// </summary>
        private void MarkSimpleText(int start1, int iLenToHighLight, Word.Document doc, Word.WdColorIndex ColorIndex)
        {
            object oStartOfText = start1;
            object oEndOfText = iLenToHighLight + start1;
            try
            {
                doc.Range(ref oStartOfText, ref oEndOfText).FormattedText.HighlightColorIndex = ColorIndex;

            }
            catch { }
        }
        /// <summary>
        /// Leaves the in-place Excel session of the shape GetData reached last: it clicks the
        /// shape's field and undoes once in that workbook's Excel. If that fails, the shape is
        /// deleted and the deletion undone once in Word. iLastIndex is reset to 0 in every case.
        /// </summary>
        public void DeactivateExcel()
        {
            try
            {
                try
                {
                    if (iLastIndex > 0)
                    {
                        d.InlineShapes.Item(iLastIndex).Field.DoClick();
                        Excel.Workbook wb = (Excel.Workbook)d.InlineShapes.Item(iLastIndex).OLEFormat.Object;
                        wb.Application.Undo();

                    }
                }
                catch
                {
                    try
                    {
                        d.InlineShapes.Item(iLastIndex).Delete();
                        object oTimes = 1;
                        d.Undo(ref oTimes);
                    }
                    catch
                    {

                    }
                }
            }
            finally
            {
                iLastIndex = 0;
            }
        }
        /// <summary>
        /// Rebuilds list 1 from TempOrgText on every call. The first call, with list 0 still empty,
        /// reads all shapes in web view at 100 percent, widening them before GetData and shrinking
        /// them after, and then returns to print layout. Later calls keep the text already read and
        /// only recompute list 3.
        /// </summary>
        public void ConvertEmbedExcelToWordTable()
        {
            if (((ArrayList)aEmbedExcel[1]).Count > 0)
            {
                ((ArrayList)aEmbedExcel[1]).Clear();
            }
            GetPosition();
            if (((ArrayList)aEmbedExcel[0]).Count == 0)
            {
                d.ActiveWindow.ActivePane.View.Type = Word.WdViewType.wdWebView;
                d.ActiveWindow.ActivePane.View.Zoom.Percentage = 100;
                ResizeEmbeddedTable(d);
                GetData();
                ReduceSizeEmbeddedTable(d);
                d.ActiveWindow.ActivePane.View.Zoom.Percentage = 100;
                d.ActiveWindow.ActivePane.View.Type = Word.WdViewType.wdPrintView;
                return;
            }
            ((ArrayList)aEmbedExcel[3]).Clear();
            int iMarkerCount = ((ArrayList)aEmbedExcel[1]).Count;
            int iLengLength = 0;
            int iHiddenLengLength = 0;
            try
            {
                // If the first list 9 entry cannot be read, the first start is just its marker
                // position.
                if ((int)((ArrayList)aEmbedExcel[9])[0] != 0)
                {
                    iHiddenLengLength = (int)((ArrayList)aEmbedExcel[9])[0];
                }
            }
            catch { }
            ((ArrayList)aEmbedExcel[3]).Add((int)((ArrayList)aEmbedExcel[1])[0] + iHiddenLengLength);
            for (int i = 1; i < iMarkerCount; i++)
            {
                iLengLength = iLengLength + (int)((ArrayList)aEmbedExcel[2])[i - 1];
                if ((int)((ArrayList)aEmbedExcel[9])[i] != 0)
                {
                    iHiddenLengLength = iHiddenLengLength + (int)((ArrayList)aEmbedExcel[9])[i];
                }
                ((ArrayList)aEmbedExcel[3]).Add((int)((ArrayList)aEmbedExcel[1])[i] + iLengLength + iHiddenLengLength);
            }
        }
        /// <summary>
        /// Colours the cells behind characters StartPos to StartPos + NoOfChar of object EmbedNo's
        /// text; EmbedNo is 0-based and the Word shape is EmbedNo + 1. Rows in that text end at \a
        /// and cells are split by tabs, so counting both gives the sheet row and column, offset by
        /// the first visible cell and moved past hidden rows and columns. The marking is recorded
        /// for ClearMarking.
        /// </summary>
        public void MarkEmbedData(ref int StartPos, ref int NoOfChar, int EmbedNo, int iColorIndex)
        {
            // First marks the plain text part saved by GetOrgPos, then shortens NoOfChar by that
            // part and the object's field length: 30 - (3 + 20) = 7.
            if (iTextMarkEndBeforeTable > 0)
            {
                MarkSimpleText(iTextMarkStarBeforeTable, iTextMarkEndBeforeTable,d, (Word.WdColorIndex)iColorIndex);
                NoOfChar = NoOfChar - (iTextMarkEndBeforeTable + (int)((ArrayList)aEmbedExcel[9])[EmbedNo]);
            }
            // Kept for ClearMarking, then cleared so that a later call does not mark the same text
            // again.
            iPreviousTextMarkStart = iTextMarkStarBeforeTable;
            iPreviousTextMarkEnd = iTextMarkEndBeforeTable;
            iTextMarkStarBeforeTable = 0;
            iTextMarkEndBeforeTable = 0;
            fClearSimpleMarking = true;
            string sMarkedText;
            string sObjectText = ((ArrayList)aEmbedExcel[0])[EmbedNo].ToString();
            try
            {
                sMarkedText = sObjectText.Substring(StartPos, NoOfChar);
            }
            catch
            {
                // When the count runs past the end of the text, 10 characters are taken instead,
                // or the rest of the text when less is left.
                sMarkedText = sObjectText.Substring(StartPos, Math.Min(10, sObjectText.Length - StartPos));
            }
            General oGen = new General();
            // Row within the copied block: one plus the number of \a before StartPos.
            string sText = sObjectText.Substring(0, StartPos);
            int iPosToStartRow = oGen.CharCount(ref sText, '\a') + 1;
            try
            {
                // Adds the first visible row from list 4: "$B$3" gives 3, so with two \a before
                // StartPos the row is 3 + 3 - 1 = 5. If list 4 cannot be parsed, the block row is
                // kept.
                int iCnt = ((ArrayList)aEmbedExcel[4])[EmbedNo].ToString().LastIndexOf('$') + 1;
                int iLen = ((ArrayList)aEmbedExcel[4])[EmbedNo].ToString().Length;
                int iTemp = Convert.ToInt32(((ArrayList)aEmbedExcel[4])[EmbedNo].ToString().Substring(iCnt, iLen - iCnt));
                iPosToStartRow = iPosToStartRow + iTemp - 1;
            }
            catch { }
            try
            {
                // Moves the row past the hidden rows recorded in list 6.
                iPosToStartRow = AddCountOfHiddenRows(ref iPosToStartRow, ref EmbedNo);
            }
            catch { }
            // Column within the block: the tabs between the last \a before StartPos and StartPos.
            int iEndLetter = sText.LastIndexOf('\a');
            string szRowText;
            if (iEndLetter > -1)
            {
                szRowText = sText.Substring(iEndLetter, sText.Length - iEndLetter);
            }
            else
            {
                szRowText = sText;
            }
            int iPosToStartCol = oGen.CharCount(ref szRowText, '\t');
            try
            {
                // Adds the first visible column letter from list 4, so "B" in "$B$3" adds 1. A
                // two-letter column makes Convert.ToChar throw, and the offset is then not added.
                int iCnt2 = ((ArrayList)aEmbedExcel[4])[EmbedNo].ToString().LastIndexOf('$');

                string sColumnName = ((ArrayList)aEmbedExcel[4])[EmbedNo].ToString().Substring(1, iCnt2 - 1);
                char cColumnName = Convert.ToChar(sColumnName);
                iPosToStartCol = iPosToStartCol + (cColumnName - 65);
            }
            catch { }
            // The column is held as a character, so 'A' + 2 is 'C'; codes beyond 'Z' are turned
            // into two-letter names further down.
            char iStartCol = 'A';
            iStartCol = (char)(iStartCol + iPosToStartCol);
            int iCountOfTabFollowedByText = 0;
            // Rows covered = \a count in the marked text + 1. For one row the tab count gives the
            // width; otherwise only the tabs after the last \a count, without the final character.
            iCountOfTabFollowedByText = oGen.CharCount(ref sMarkedText, '\a') + 1;
            int iCountOfTab = 0;
            if (iCountOfTabFollowedByText == 1)
            {
                iCountOfTab = oGen.CharCount(ref sMarkedText, '\t');
            }
            else
            {
                iEndLetter = sMarkedText.LastIndexOf('\a');
                string szColText = sMarkedText.Substring(iEndLetter, sMarkedText.Length - iEndLetter - 1);
                iCountOfTab = oGen.CharCount(ref szColText, '\t');
            }
            try
            { 
                // List 8 was built in GetHiddenRows from the character codes of column letters, so
                // the column is compared as its code, for example 67 for 'C'.
                int iAmt= iStartCol;
                iStartCol = (char)AddCountOfHiddenCols(ref iAmt, ref EmbedNo);
            }
            catch { }

            char iEndCol1 = (char)(iStartCol + iCountOfTab);
            int iRowNoEnd = iPosToStartRow + iCountOfTabFollowedByText - 1;

            d.Activate();
            // List 10 decides where the cells are coloured: 1 opens the linked file in a new Excel
            // with screen updating off; otherwise ActivateEmbeddedExcelObject opens the embedded
            // workbook for the 1-based shape number.
            int fLinkedFile = (int)((ArrayList)aEmbedExcel[10])[EmbedNo];
            Excel.Application oExApp = new Excel.ApplicationClass();
            string sEmbedLinkPath = "";
            Excel.Workbook wb;
            Excel.Worksheet oActiveSheet;
            if (fLinkedFile == 1)
            {
                sEmbedLinkPath = d.InlineShapes.Item(EmbedNo + 1).LinkFormat.SourceFullName.ToString();
                oExApp.ScreenUpdating = false;
                wb = oExApp.Workbooks.Open(sEmbedLinkPath, 0, false, 5, "", "", false, Excel.XlPlatform.xlWindows, "", true, false, 0, true);
            }
            else
            {
                wb = ActivateEmbeddedExcelObject(EmbedNo + 1, ref d, ref ofrmMain);
                oActiveSheet = (Excel.Worksheet)wb.ActiveSheet;
            }

            //this part is for cols
            string sStartColName = iStartCol.ToString();
            string sStartCol = iStartCol.ToString() + iPosToStartRow.ToString();
            // Codes beyond 'Z' (90) become "A" plus a letter: 91 gives "AA", 92 gives "AB".
            if (iStartCol > 90)
            {
                sStartCol = "A" + Convert.ToChar(iStartCol - 90 + 64) + iPosToStartRow.ToString();
            }
            string sEndCol = iEndCol1.ToString() + iRowNoEnd;
            if (iEndCol1 > 90)
            {
                sEndCol = "A" + Convert.ToChar(iEndCol1 - 90 + 64) + iRowNoEnd.ToString();
            }
            string sFirstVisibleCol = "";
            string sLastVisibleCol = "";
            try
            {
                // In "$B$3" IndexOf('$') is 0, so one character from index 1 is taken, "B"; list 5
                // gives the last visible column the same way.
                int iFirstColLength = ((ArrayList)aEmbedExcel[4])[EmbedNo].ToString().IndexOf('$') + 1;
                sFirstVisibleCol = ((ArrayList)aEmbedExcel[4])[EmbedNo].ToString().Substring(1, iFirstColLength);
            }
            catch { }
            try
            {
                int iLastColLength = ((ArrayList)aEmbedExcel[5])[EmbedNo].ToString().IndexOf('$') + 1;
                sLastVisibleCol = ((ArrayList)aEmbedExcel[5])[EmbedNo].ToString().Substring(1, iLastColLength);
            }
            catch { }
            // A span over several rows is coloured in up to three ranges: the first row from the
            // start column to the last visible column, the rows between across the visible width,
            // and the last row from the first visible column over its tab count. For rows 5 to 8
            // these are 5, 6–7 and 8.
            if (iRowNoEnd > iPosToStartRow)
            {
                // The Word colour index is turned into an Excel one by ConverColorOfWordToExcel.
                int iTempForMarkColor = ConverColorOfWordToExcel(iColorIndex);
                sStartCol = iStartCol.ToString() + iPosToStartRow.ToString();
                if (sLastVisibleCol != "")
                {
                    sEndCol = sLastVisibleCol + iPosToStartRow;
                }
                HighlightCellRange(wb, ref sStartCol, ref sEndCol, ref iTempForMarkColor);
                try
                {

                    if (iRowNoEnd - iPosToStartRow > 1)
                    {
                        int iTemStartRow = iPosToStartRow + 1;
                        int iTemEndRow = iRowNoEnd - 1;
                        sStartCol = sFirstVisibleCol + iTemStartRow.ToString();
                        // The end column of the middle rows is the single letter at index 1 of
                        // list 5.
                        sEndCol = ((ArrayList)aEmbedExcel[5])[EmbedNo].ToString().Substring(1, 1) + iTemEndRow;
                        HighlightCellRange(wb, ref sStartCol, ref sEndCol, ref iTempForMarkColor);
                    }
                }
                catch { }
                sStartCol = sFirstVisibleCol + iRowNoEnd.ToString();
                iEndCol1 = (char)(sFirstVisibleCol[0] + iCountOfTab);	// the last row's tabs count from its first column
                sEndCol = iEndCol1.ToString() + iRowNoEnd;
                HighlightCellRange(wb, ref sStartCol, ref sEndCol, ref iTempForMarkColor);
            }
            else
            {
                // A single row is coloured as one range; MarkMergeCell then handles a merged area
                // under it.
                int iTempForMarkColor = ConverColorOfWordToExcel(iColorIndex);
                HighlightCellRange(wb, ref sStartCol, ref sEndCol, ref iTempForMarkColor);
                MarkMergeCell(wb, ref iStartCol, ref iPosToStartRow, ref iEndCol1, ref iRowNoEnd, ref iTempForMarkColor);
            }

            // A linked workbook is saved and closed before LinkFormat.Update, so that the Word
            // shape reloads the coloured cells from the file; an embedded one is closed through
            // WorkBookClose.
            if (fLinkedFile == 1)
            {
                oPreviousLinkWB = wb;
                sPreviousWorksheetName = wb.Application.ActiveWorkbook.Name;
                wb.Save();
                object oMissing1 = System.Type.Missing;
                wb.Close(oMissing1, oMissing1, oMissing1);
                oExApp.Quit();
                d.InlineShapes.Item(EmbedNo + 1).LinkFormat.Update();
                try
                {
                    d.Characters.Item(1).Select();
                }
                catch { }
            }
            else
            {
                WorkBookClose(wb, ref ofrmMain);
                sPreviousWorksheetName = "";
                oPreviousLinkWB = null;
            }
            ofrmMain.Activate();
            d.Activate();
            Word.Document oActiveDoc = d.ActiveWindow.Document;
            oActiveDoc.InlineShapes.Item(EmbedNo + 1).Select();
            // Remembers what was marked so that ClearMarking can find the object again.
            iPreviousMarkObjectNo = EmbedNo + 1;
            iPreviousMarkRow = iPosToStartRow;
            sPreviousMarkCol = sStartColName;
            sPreviousColNameEnd = iEndCol1.ToString();
            iPreviousNoOfRowEnd = iRowNoEnd;
            fClearMarking = true;
        }
        /// <summary>
        /// Reads the merge area of the range from ColName+NoOfRow to ColNameEnd+NoOfRowEnd. When
        /// its A1 address holds a colon, both columns move one letter right and that range is
        /// coloured as well; the columns are ref parameters, so the caller's values move too.
        /// Errors are ignored.
        /// </summary>
        private void MarkMergeCell(Excel.Workbook oWorkBook, ref char ColName, ref int NoOfRow, ref char ColNameEnd, ref int NoOfRowEnd, ref int ExcelColorIndex)
        {
            object oMissing = System.Type.Missing;
            try
            {
                string c = ColName.ToString() + NoOfRow.ToString();
                string h = ColNameEnd.ToString() + NoOfRowEnd;
                string sCells = oWorkBook.Application.get_Range(c, h).MergeArea.get_Address(oMissing, oMissing, Excel.XlReferenceStyle.xlA1, oMissing, oMissing);
                if (sCells.Split(':').Length > 1)
                {
                    ColName = (char)(ColName + 1);
                    ColNameEnd = (char)(ColNameEnd + 1);
                    c = ColName.ToString() + NoOfRow.ToString();
                    h = ColNameEnd.ToString() + NoOfRowEnd;
                    HighlightCellRange(oWorkBook, ref c, ref h, ref ExcelColorIndex);
                }
            }
            catch { }
        }
        /// <summary>
        /// Splits list 8 on commas and skips element 0, then adds one for each listed value not
        /// above the running result, stopping at the first larger value. For ",67,68" and 67 the
        /// result goes 67, then 68, then 69. A value that is not a number makes Convert.ToInt32
        /// throw, which the caller catches.
        /// </summary>
        private int AddCountOfHiddenCols(ref int NoOfRow, ref int EmbedNo)
        {
            string[] szHiddenRows = ((ArrayList)aEmbedExcel[8])[EmbedNo].ToString().Split(',');
            int newProcessRow = NoOfRow;
            for (int j = szHiddenRows.Length, i = 1; i < j; i++)
            {
                if (Convert.ToInt32(szHiddenRows[i]) > newProcessRow)
                {
                    break;
                }
                else
                {
                    newProcessRow++;
                }
            }
            return newProcessRow;
        }
        /// <summary>
        /// Same walk over list 6: for ",2,3" and row 2 the result is 4, while row 1 stays 1 because
        /// 2 is already larger.
        /// </summary>
        private int AddCountOfHiddenRows(ref int NoOfRow, ref int EmbedNo)
        {
            string[] szHiddenRows = ((ArrayList)aEmbedExcel[6])[EmbedNo].ToString().Split(',');
            int newProcessRow = NoOfRow;
            for (int j = szHiddenRows.Length, i = 1; i < j; i++)
            {
                if (Convert.ToInt32(szHiddenRows[i]) > newProcessRow)
                {
                    break;
                }
                else
                {
                    newProcessRow++;
                }
            }
            return newProcessRow;
        }
        /// <summary>
        /// Reads the visible cells of the window's visible range as an A1 address whose areas are
        /// separated by commas, such as "$A$1:$C$4,$A$6:$C$9". From the gaps between areas it
        /// builds list 6 (rows) and list 8 (columns) through GetBetweenNO, then stores the first
        /// area's start in list 4 and the last area's end in list 5. On failure the lists get empty
        /// strings.
        /// </summary>
        private void GetHiddenRows(Excel.Application ExApp)
        {
            try
            {
                object oMissingObj = System.Type.Missing;
                string StartRow = ExApp.ActiveWindow.ActiveCell.get_Address(true, true, Excel.XlReferenceStyle.xlA1, false, System.Type.Missing).ToString();
                int RowNo = ExApp.Cells.SpecialCells(Excel.XlCellType.xlCellTypeLastCell, System.Type.Missing).Row;
                int ColNo = ExApp.Cells.SpecialCells(Excel.XlCellType.xlCellTypeLastCell, System.Type.Missing).Column;
                int i = 0;
                // The empty loop only spends time before the visible-cell address is read.
                for (i = 0; i < 100000; i++)
                {
                }
                string s = ExApp.ActiveWindow.VisibleRange.Cells.SpecialCells(Excel.XlCellType.xlCellTypeVisible, oMissingObj).get_Address(System.Type.Missing, System.Type.Missing, Excel.XlReferenceStyle.xlA1, System.Type.Missing, System.Type.Missing).ToString();
                string[] sArrays = s.Split(',');
                int j = sArrays.Length;
                string sHiddenRowsText = "";
                string sHiddenColsText = "";
                int LastStartNo = 0;
                for (int c = 0; c < j; c++)
                {
                    try
                    {
                        // For the area "$A$1:$C$4" the end is "$C$4", and Substring(3) gives the
                        // row 4; this reading assumes a one-letter column. The letter at index 1
                        // is used as a character code and paired with the next area's start
                        // column.
                        string sAreaEnd = sArrays[c].Split(':')[1];
                        try
                        {
                            LastStartNo = Convert.ToInt32(sAreaEnd.Substring(3, sAreaEnd.Length - 3));
                        }
                        catch { }
                        try
                        {
                            int iAreaEndCol = Convert.ToChar(sAreaEnd.Substring(1, 1));
                            int iNextAreaStartCol = Convert.ToChar(sArrays[c + 1].Split(':')[0].Substring(1, 1));
                            sHiddenColsText = sHiddenColsText + GetBetweenNO(iAreaEndCol, iNextAreaStartCol);
                        }
                        catch { }
                        // The next area's start "$A$6" gives row 6, so GetBetweenNO(4, 6) is added
                        // to the row text. For the last area, sArrays[c + 1] is out of range and
                        // the catch ends that pass; an area written without a colon fails at
                        // Split(':')[1] in the same way.
                        string sNextAreaStart = sArrays[c + 1].Split(':')[0];
                        int LastEndNo = Convert.ToInt32(sNextAreaStart.Substring(3, sNextAreaStart.Length - 3));
                        sHiddenRowsText = sHiddenRowsText + GetBetweenNO(LastStartNo, LastEndNo);
                    }
                    catch { }
                }

                #region issue 119: When First Row or Columne is Hidden, System Error Occurs
                ((ArrayList)aEmbedExcel[6]).Add(sHiddenRowsText);
                ((ArrayList)aEmbedExcel[8]).Add(sHiddenColsText);

                ((ArrayList)aEmbedExcel[4]).Add(sArrays[sArrays.GetLowerBound(0)].Split(':')[0]);
                ((ArrayList)aEmbedExcel[5]).Add(sArrays[sArrays.GetUpperBound(0)].Split(':')[1]);
                #endregion
            }
            catch
            {
                ((ArrayList)aEmbedExcel[4]).Add("");
                ((ArrayList)aEmbedExcel[5]).Add("");
                ((ArrayList)aEmbedExcel[6]).Add("");
                ((ArrayList)aEmbedExcel[8]).Add("");
            }
        }
        /// <summary>
        /// Removes the last highlight in the Word text and in the cells of the marked object, whose
        /// own colours come back.
        /// Returns true only when there was a marking to clear and no exception was raised.
        /// </summary>
        public bool ClearMarking()
        {
            try
            {
                if (fClearMarking == true)
                {
                    try
                    {
                        // The Word highlight made before the table is removed before the cells are
                        // restored.
                        if (fClearSimpleMarking == true)
                        {
                            MarkSimpleText(iPreviousTextMarkStart, iPreviousTextMarkEnd, d, Word.WdColorIndex.wdNoHighlight);
                            fClearSimpleMarking = false;
                        }
                    }
                    catch { }
                    d.Activate();
                    Excel.Application oExApp = new Excel.ApplicationClass();
                    Excel.Workbook wb;
                    int fLinkedFile = 0;
                    // List 10 is read with the stored 1-based shape number minus one; if it cannot
                    // be read, the object is treated as embedded.
                    try
                    {
                        fLinkedFile = (int)((ArrayList)aEmbedExcel[10])[iPreviousMarkObjectNo - 1];
                    }
                    catch { }
                    string sEmbedLinkPath = "";
                    if (fLinkedFile == 1)
                    {
                        sEmbedLinkPath = d.InlineShapes.Item(iPreviousMarkObjectNo).LinkFormat.SourceFullName.ToString();
                        // A linked workbook is reopened from its source path, this time with
                        // IgnoreReadOnlyRecommended true.
                        wb = oExApp.Workbooks.Open(sEmbedLinkPath, 0, false, 5, "", "", true, Excel.XlPlatform.xlWindows, "", true, false, 0, true);
                    }
                    else
                    {
                        wb = ActivateEmbeddedExcelObject(iPreviousMarkObjectNo, ref d, ref ofrmMain); 
                    }
                    // RestoreCellColours gives the reopened workbook's cells their own colours
                    // back.
                    RestoreCellColours(wb);
                    // As in MarkEmbedData, a linked file is saved and closed and the Word link
                    // updated; an embedded workbook goes through WorkBookClose.
                    if (fLinkedFile == 1)
                    {
                        wb.Save();
                        object oMissing1 = System.Type.Missing;
                        wb.Close(oMissing1, oMissing1, oMissing1);
                        oExApp.Quit();
                        d.InlineShapes.Item(iPreviousMarkObjectNo).LinkFormat.Update();
                    }
                    else
                    {
                        WorkBookClose(wb, ref ofrmMain);
                    }
                    ofrmMain.Activate();
                    d.Activate();
                    // Only reached when no exception escaped; an exception leaves fClearMarking
                    // true, so a later call tries again.
                    fClearMarking = false;
                    return true;
                }
            }
            catch { }
            return false;
        }
    }
}
