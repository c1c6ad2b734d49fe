/*
 * Reads a processed document and a source document, turns both into plain text ready for
 * comparison, and then runs the comparison through a modal Stop dialog. Compare picks a reader
 * from the processed file's extension: Word and RTF go through ExtractData, .txt through the
 * browser's DOM, PDF through the PDF helper, and any other extension uses sProcessText. The source
 * is read as PDF or Word. Both texts pass through GNO filters and character-run replacement before
 * VarInit runs and the dialog opens. ExtractData and the PDF branches keep a bell-character copy
 * of each text, which later PDF reads reuse instead of extracting again. ReplaceSymbols,
 * RemoveDuplicate and FindMin substitute symbols from left to right and record their offsets in
 * iSymbolCount.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Data.OleDb;
using System.Text;
using System.Runtime.InteropServices;
using System.Threading;
using AxSHDocVw;
using mshtml;
using DotNetRemoting;
using Word=Microsoft.Office.Interop.Word;

namespace CompareDocs_PDF
{
	public partial class CompareDocsMain : System.Windows.Forms.Form
	{
        #region CompareDoc functions
        /// <summary>
        /// The order matters: the toolbar is disabled and old markings are cleared first, then the
        /// processed text goes into ProText and the source into orgText, both are normalized, and
        /// only then is the Stop dialog shown. The finally block restores the toolbar, search and
        /// client file state whether the run succeeds or throws.
        /// </summary>
        void Compare()
		{
			try
			{
				#region ENGG#16888-Memory allocation error message received
                ActivateToolbar(false);               
                ResetMarking();               
				#endregion

				#region Read
				firstPart.Text = "Read";
				// Only .doc and .rtf take the Word path, which with 'P' also fills
				// prevTextWithBellChar and converts the processed document's embedded Excel
				// objects.
				if (sProcessedLabel.ToLower().EndsWith(".doc") || sProcessedLabel.ToLower().EndsWith(".rtf") )
				{
                    ProText = ExtractData(ref NewBrowseDoc, 'P').ToString();
				}
                else if (sProcessedLabel.ToLower().EndsWith(".txt"))
				{
					mshtml.IHTMLDocument2 oTextDoc = (mshtml.IHTMLDocument2)browProcessed.Document;
					sProcessText = oTextDoc.body.innerText;
					oTextDoc = null;
					System.Text.StringBuilder sb = new System.Text.StringBuilder(sProcessText);
                    // Because this is an else-if, footer removal wins when both ignore flags are
                    // set, and header removal runs only when footer ignoring is off.
                    if (IgnorePageNumberFooter == true)
                    {
                        GNO.ReplacePageNoFooter(ref sb);
                    }
                    else if (IgnorePageNumberHeader == true)
                    {
                        GNO.ReplacePageNoHeader(ref sb);
                    }
                    if (Skip == true)
                    {
                        GNO.Skip(ref sb, TextToSkip);
                    }
					GNO.FilterTxtFileText(ref sb);
					// The length is taken after the text-file filter but before tags are stripped
					// and special symbols are spaced, so it differs from the final ProText length.
					LenOfProcessFile = sb.Length;
                    GNO.FilterTags(ref sb, ref aHTMLTags);
					GNO.AddSpacesInSpacialSymbols(ref sb);
					ProText = sb.ToString();
                    sb = null;
				}
                else if (sProcessedLabel.ToLower().EndsWith(".pdf"))
				{
                    oPDFAppForProcess.ClearAnnotation();
                    // A null ProText marks the first read, which extracts from the PDF. Otherwise
                    // the saved bell-character copy is reused and the PDF is not read again.
                    if (ProText == null)
                    {
                        this.Cursor = Cursors.WaitCursor;
                        oPDFAppForProcess.GetPDFData(ref ProText, panMessage, "Processed");
                        this.Cursor = Cursors.Default;
                    }
                    else
                    {
                        ProText = prevTextWithBellChar;
                    }
                    System.Text.StringBuilder sb = new System.Text.StringBuilder(ProText);
                    sb = sb.Replace('\t', ' ');
                    sb = sb.Replace('\b', ' ');
                    // The copy is taken after tabs and backspaces become spaces but before
                    // FilterWordText and newline removal, with each "\r\a" pair collapsed to a
                    // single "\a".
                    prevTextWithBellChar = sb.ToString();                    
                    prevTextWithBellChar = prevTextWithBellChar.Replace("\r\a", "\a");
                    GNO.FilterWordText(ref sb);
                    sb = sb.Replace('\n', ' ');
                    if (Skip == true)
                    {
                        GNO.Skip(ref sb, TextToSkip);
                    }
                    GNO.AddSpacesInSpacialSymbols(ref sb);
                    ProText = sb.ToString();
				}
				else
				{
					// Any other extension, such as .htm or .html, relies on sProcessText being set
					// beforehand. Here Skip runs before the HTML filter, unlike the .txt path.
					System.Text.StringBuilder sb = new System.Text.StringBuilder(sProcessText);
                    if (Skip == true)
                    {
                        GNO.Skip(ref sb, TextToSkip);
                    }
					GNO.FilterHTMLText(ref sb);
					LenOfProcessFile = sb.Length;
					GNO.AddSpacesInSpacialSymbols(ref sb);
					ProText = sb.ToString();
                    sb = null;
				}
				// Any failure to deactivate the processed document's Excel object is ignored. The
				// 100 ms sleep only runs when deactivation returns normally.
				try
				{
					oEmbedExcelOfProcess.DeactivateExcel();
					System.Threading.Thread.Sleep(100);
				}
				catch{}
				#endregion Read

				#region Read 3rd Text
                // The source PDF path mirrors the processed one, using oPDFApp, orgText and
                // orgTextWithBellChar.
                if (sClientLabel.ToLower().EndsWith(".pdf"))
				{
                    oPDFApp.ClearAnnotation();
                    if (orgText == null)
                    {
                        this.Cursor = Cursors.WaitCursor;
                        oPDFApp.GetPDFData(ref orgText, panMessage, "Source");
                        this.Cursor = Cursors.Default;
                    }
                    else
                    {
                        orgText = orgTextWithBellChar;
                    }
                    System.Text.StringBuilder sb = new System.Text.StringBuilder(orgText);
                    sb = sb.Replace('\t', ' ');
                    sb = sb.Replace('\b', ' ');
                    orgTextWithBellChar = sb.ToString(); 
                    orgTextWithBellChar = orgTextWithBellChar.Replace("\r\a", "\a");
                    GNO.FilterWordText(ref sb);
                    sb = sb.Replace('\n', ' ');
                    // Symbols are substituted in the source only when IgnoreSymbols is on and the
                    // processed file is none of doc, rtf, html, htm or pdf, for example a .txt
                    // file. Otherwise iSymbolCount is cleared so no offsets from an earlier run
                    // remain.
                    if (IgnoreSymbols && (!sProcessedLabel.ToLower().EndsWith(".doc")) && (!sProcessedLabel.ToLower().EndsWith(".rtf")) && (!sProcessedLabel.ToLower().EndsWith(".html")) && (!sProcessedLabel.ToLower().EndsWith(".htm")) && (!sProcessedLabel.ToLower().EndsWith(".pdf")))
                    {
                        ReplaceSymbols(ref sb);
                    }
                    else
                    {
                        iSymbolCount = null;
                    }
                    if (Skip == true)
                    {
                        GNO.Skip(ref sb, TextToSkip);
                    }
                    GNO.AddSpacesInSpacialSymbols(ref sb);
                    orgText = sb.ToString();
				}
				else
				{
					// Any source that is not a PDF is read as a Word document with the 'S' flag.
					orgText = ExtractData(ref NewWddoc, 'S').ToString();
				}
				#endregion

				#region Left List View
				StWd = new Stop();
				StWd.Owner = this;
				#endregion

				#region ENGG#18150-Problem in Excel Formulas in Word.
                // Each replacement is applied to both texts with the same setting so they stay
                // comparable. A negative count skips the underscore, dot-leader and equals steps.
                GNO.ReplaceHypen(ref orgText, IgnoreNoOfDashes);
                GNO.ReplaceHypen(ref ProText, IgnoreNoOfDashes);

                if (IgnoreNoOfUnderScore >= 0)
                {
                    GNO.ReplaceChar(ref orgText, IgnoreNoOfUnderScore, "_");
                    GNO.ReplaceChar(ref ProText, IgnoreNoOfUnderScore, "_"); 
                }
                if (IgnoreNoOfDotLeader >= 0)
                {
                    GNO.ReplaceChar(ref orgText, IgnoreNoOfDotLeader, ".");
                    GNO.ReplaceChar(ref ProText, IgnoreNoOfDotLeader, ".");
                }
                if (IgnoreNoOfEquals >= 0)
                {
                    GNO.ReplaceChar(ref orgText, IgnoreNoOfEquals, "=");
                    GNO.ReplaceChar(ref ProText, IgnoreNoOfEquals, "=");
                }
                
				#endregion

				VarInit();
                try
                {
                    oEmbedExcel.DeactivateExcel();
                }
                catch { }
                
                // ShowDialog blocks until the Stop dialog closes. A StopProcess of 1 counts as
                // stopped and skips the success message; any other value reports success.
                StWd.ShowDialog();
				this.Refresh();

				if (StWd.StopProcess !=1)
				{
					firstPart.Text = "Done";
					MessageBox.Show("Compared Successfully.", "Success", MessageBoxButtons.OK, MessageBoxIcon.None);
				}

				StWd.Close();
				StWd.Dispose();
                StWd = null;
				
				#region Created for EDP to save File
                // For HTML processed files, htMismatchIndex is rebuilt with keys 0 to
                // ImLb.Count-1, each mapped to null, and bStatus is reset.
                if (sProcessedLabel.ToLower().EndsWith(".htm") || sProcessedLabel.ToLower().EndsWith(".html"))
				{
                    bStatus = false;
                    htMismatchIndex = new System.Collections.Hashtable();
                    for (int i = 0; i < this.ImLb.Count; i++)
                    {
                        htMismatchIndex.Add(i, null);
                    }
				}
				#endregion
				// The mail, print and save actions are enabled only when the run reaches this
				// point without throwing.
				mnuMail.Enabled=true;
				tbrbtnMail.Enabled = true;
				mnuPrintSR.Enabled = true;
				tbrbtnPrintSR.Enabled = true;

				mnuSave.Enabled = true;
                this.Cursor = Cursors.Default;
			}
			catch (Exception ex)
			{
                // The cursor is reset because a PDF read may have left the wait cursor showing
                // when the exception was thrown.
                this.Cursor = Cursors.Default;
				MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
                ActivateToolbar(true);
                ActivateSearch(true);
                ActivateClientFile();
                UpdateListBoxPdfpageNo();
			}
		}
		/// <summary>
		/// Sorts aIndex and inserts one space per stored position. Position 0 prepends a space. A
		/// position on a space, bell or tab gets a space inserted before it. Any other position
		/// scans forward to the next such separator and inserts there. Example: in "ab cd" position
		/// 1 holds 'b', so the scan finds ' ' at 2, giving "ab  cd". An index past the end throws,
		/// and the outer catch ends all remaining inserts silently.
		/// </summary>
		void IntegratingImagePosition(ref System.Text.StringBuilder sb)
		{
			try
			{
				aIndex.Sort();

				for (int i = 0; i < aIndex.Count; i++)
				{
					if (Convert.ToInt32(aIndex[i]) == 0)
					{
						sb.Insert(0, " ");
					}
					else if(sb[Convert.ToInt32(aIndex[i])] == ' ' || sb[Convert.ToInt32(aIndex[i])] == '\a' || sb[Convert.ToInt32(aIndex[i])] == '\t')
					{
						sb.Insert(Convert.ToInt32(aIndex[i]), " ");
					}
					else
					{
						for (int j = Convert.ToInt32(aIndex[i]) + 1; j < sb.Length; j++)
						{
							try
							{
								if (sb[j] == ' ' || sb[j] == '\a' || sb[j] == '\t')
								{
									sb.Insert(j, " ");
									break;
								}
							}
							catch{}
						}
					}
				}
			}
			catch{}
		}
        /// <summary>
        /// Returns the document's text with fields unlinked, image spaces inserted and embedded
        /// Excel data merged in. It also stores the bell-character copy in prevTextWithBellChar for
        /// 'P' and in orgTextWithBellChar for any other flag.
        /// </summary>
        System.Text.StringBuilder ExtractData(ref Word.Document WordDocument, char What)
        {
            WordDocument.Activate();
            // The view setting is read again after the text is taken to decide whether to call
            // FieldCodes(false). Because FieldCodes unlinks ordinary fields, the document itself
            // keeps their results as static text.
            if (WordDocument.ActiveWindow.View.ShowFieldCodes == false)
            {
                FieldCodes(true, ref WordDocument);
            }
            System.Text.StringBuilder sb = new System.Text.StringBuilder(WordDocument.Content.Text);
            if (WordDocument.ActiveWindow.View.ShowFieldCodes == false)
            {
                FieldCodes(false, ref WordDocument);
            }

            GNO.FilterWordText(ref sb);
            // Image-position spaces are inserted after filtering, so the positions in aIndex refer
            // to the filtered text.
            IntegratingImagePosition(ref sb);
            try
            {
                if (What == 'P')
                {
                    prevTextWithBellChar = sb.ToString();
                    // The processed EmbedExcel is created lazily, only once. The source path needs
                    // oEmbedExcel to exist already, otherwise the exception is swallowed and the
                    // filtered text is kept.
                    if(oEmbedExcelOfProcess == null)
                    oEmbedExcelOfProcess = new EmbedExcel((Word.Document)browProcessed.Document, ref prevTextWithBellChar, this, ref axWebBrowser2);
                    oEmbedExcelOfProcess.TempOrgText = prevTextWithBellChar; 
                    browProcessed.DoVerb(-4);
                    oEmbedExcelOfProcess.ConvertEmbedExcelToWordTable();
                }
                else
                {
                    orgTextWithBellChar = sb.ToString();
                    oEmbedExcel.TempOrgText = orgTextWithBellChar;     
                    axWebBrowser2.DoVerb(-4);
                    oEmbedExcel.ConvertEmbedExcelToWordTable();
                }
                panMessage.Text = "Reading Excel data...";
                // s starts as the current text, but both branches overwrite it with
                // IntegrateEmbedData output built from the bell-character copy.
                string s = sb.ToString();
                panMessage.Text = "Integrating Excel data...";
                if (What == 'P')
                {
                    s = oEmbedExcelOfProcess.IntegrateEmbedData(prevTextWithBellChar);
                }
                else
                {
                    s = oEmbedExcel.IntegrateEmbedData(orgTextWithBellChar);
                }

                panMessage.Text = "";
                sb = new System.Text.StringBuilder(s);
            }
            catch { }
            // Character 1 and tabs become spaces. Bell characters stay until the return so the
            // stored copy still carries them.
            sb = sb.Replace(Convert.ToChar(1).ToString(), " ");
            sb = sb.Replace('\t', ' ');
            if (Skip == true)
            {
                GNO.Skip(ref sb, TextToSkip);
            }
            // The copy is saved after Skip but before symbol replacement and symbol spacing. The
            // return then turns every character 7 into a space, so the comparison text has none.
            if (What == 'P')
            {
                prevTextWithBellChar = sb.ToString();
            }
            else
            {
                orgTextWithBellChar = sb.ToString();
                if (IgnoreSymbols && (!sProcessedLabel.ToLower().EndsWith(".doc")) && (!sProcessedLabel.ToLower().EndsWith(".rtf")) && (!sProcessedLabel.ToLower().EndsWith(".html")) && (!sProcessedLabel.ToLower().EndsWith(".htm")))
                {
                    ReplaceSymbols(ref sb);
                }
                else
                {
                    iSymbolCount = null;
                }
            }
            GNO.AddSpacesInSpacialSymbols(ref sb);
            return sb.Replace(Convert.ToChar(7).ToString(), " ");
        }
        /// <summary>
        /// PDFSymbol rows hold a search string in column 0 and its replacement in column 1. A first
        /// pass counts occurrences to size temp: for "a&amp;b&amp;" and "&amp;", 4 minus 2 equals 2
        /// removed characters, divided by length 1 gives 2. The loop then repeatedly replaces the
        /// leftmost match, records its position and the running length change, shifts later
        /// positions, and searches for that symbol's next occurrence. For "&amp;" to "and" this
        /// records (1,2) and then (5,4).
        /// </summary>
        void ReplaceSymbols(ref System.Text.StringBuilder sbSymbols)
        {
            if (PDFSymbol.Length > 0)
            {
                string[,] sSymbols = PDFSymbol;
                int FinalLen = 0;
                // Dividing the total element count by two gives the row count, because every row
                // has exactly two columns.
                int UBound0 = sSymbols.Length/2;
                for (int i = 0; i < UBound0; i++)
				{
					int MatchLen = (sbSymbols.Length - sbSymbols.ToString().Replace(sSymbols[i, 0], "").Length);
					FinalLen += (MatchLen / sSymbols[i, 0].Length);
				}
                int[,] temp = new int[FinalLen, 2];
                // This local aIndex hides the field of the same name, which
                // IntegratingImagePosition reads.
                int[] aIndex = new int[UBound0];
				for (int i = 0; i < UBound0; i++)
				{
                    if (sSymbols[i, 0].Length == 1)
                    {
                        aIndex[i] = sbSymbols.ToString().IndexOf(Convert.ToChar(sSymbols[i, 0]));   
                    }
                    else
                    {
                        aIndex[i] = sbSymbols.ToString().IndexOf(sSymbols[i, 0]);
                    }
				} 
				
                RemoveDuplicate(ref aIndex, sSymbols, ref sbSymbols);
                FinalLen = 0;
                int k = 0;
                for (int i = 0; i < UBound0; i++)
                {
                    if (aIndex[i] != -1)
                    {
                        // FindMin looks only at slots from i onward, so slots before i, which are
                        // already -1, are never chosen.
                        int MinIndex = FindMin(aIndex, i);
                        sbSymbols = sbSymbols.Replace(sSymbols[MinIndex, 0], sSymbols[MinIndex, 1], aIndex[MinIndex], sSymbols[MinIndex, 0].Length);
                        temp[k, 0] = aIndex[MinIndex];
                        FinalLen += sSymbols[MinIndex, 1].Length - sSymbols[MinIndex, 0].Length;
                        temp[k, 1] = FinalLen;
                        k++;
                        UpdateArray(ref aIndex, MinIndex, (sSymbols[MinIndex, 1].Length - sSymbols[MinIndex, 0].Length));
                        if (sSymbols[MinIndex, 0].Length == 1)
                        {
                            // The next search starts after the inserted replacement, so a
                            // replacement that contains its own search string is not matched
                            // again.
                            aIndex[MinIndex] = sbSymbols.ToString().IndexOf(Convert.ToChar(sSymbols[MinIndex, 0]), aIndex[MinIndex] + sSymbols[MinIndex, 1].Length);
                        }
                        else
                        {
                            aIndex[MinIndex] = sbSymbols.ToString().IndexOf(sSymbols[MinIndex, 0], aIndex[MinIndex] + sSymbols[MinIndex, 1].Length);
                        }
                        RemoveDuplicate(ref aIndex, sSymbols, ref sbSymbols);
                        // Stepping i back repeats the same slot until its symbol has no further
                        // occurrence and its index becomes -1.
                        i--;
                    }
                    else if (i == UBound0 - 1)
                    {
                        break;
                    }
                }
                iSymbolCount = new int[k, 2];
                for (int i = 0; i < k; i++)
                {
                    iSymbolCount[i, 0] = temp[i, 0];
                    iSymbolCount[i, 1] = temp[i, 1];
                }
            }
            else
            {
                iSymbolCount = null;
            }
        }
        /// <summary>
        /// When two symbols start at the same position, the shorter one is moved past the longer
        /// match. For "&lt;=" and "&lt;" both at 3, "&lt;" searches again from 3+2=5. With equal
        /// lengths the earlier slot is moved and its inner loop stops.
        /// </summary>
        void RemoveDuplicate(ref int[] aIndex, string[,] aSymbol, ref System.Text.StringBuilder sbSymbols)
        {
            for (int i = 0; i < aIndex.Length; i++)
            {
                for (int j = i + 1; j < aIndex.Length; j++)
                {
                    if (aIndex[i] == aIndex[j] && aIndex[i] != -1)
                    {
                        if (aSymbol[i, 0].Length > aSymbol[j, 0].Length)
                        {
                            if (aSymbol[j, 0].Length == 1)
                            {
                                aIndex[j] = sbSymbols.ToString().IndexOf(Convert.ToChar(aSymbol[j, 0]), aIndex[j] + aSymbol[i, 0].Length);
                            }
                            else
                            {
                                aIndex[j] = sbSymbols.ToString().IndexOf(aSymbol[j, 0], aIndex[j] + aSymbol[i, 0].Length);
                                
                            }
                            
                        }
                        else
                        {
                            if (aSymbol[i, 0].Length == 1)
                            {
                                aIndex[i] = sbSymbols.ToString().IndexOf(Convert.ToChar(aSymbol[i, 0]), aIndex[i] + aSymbol[j, 0].Length);
                                break;
                            }
                            else  
                            { 
                                aIndex[i] = sbSymbols.ToString().IndexOf(aSymbol[i, 0], aIndex[i] + aSymbol[j, 0].Length);
                                break;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns the slot with the smallest position from iCounter on, skipping -1 entries. On a
        /// tie it keeps the earlier slot. The caller ensures iIndex[iCounter] is not -1.
        /// </summary>
        int FindMin(int[] iIndex, int iCounter)
        {
            int MinIndex = iCounter;
            for (int i = iCounter + 1; i < iIndex.Length; i++)
            {
                if (iIndex[i] == -1)
                {
                    continue;
                }
                if (iIndex[i] < iIndex[MinIndex])
                {
                    MinIndex = i;
                }
            }
            return MinIndex;
        }
        /// <summary>
        /// Loops from the last field to the first, so unlinking a field does not shift the indices
        /// still to be visited. A field whose ProgID cannot be read gets an empty string and is
        /// treated as ordinary. Any per-field failure is ignored.
        /// </summary>
        void FieldCodes(bool bStatus, ref Word.Document WordDocument)
        {
            try
            {
                for (int j = WordDocument.Fields.Count; j > 0; j--)
                {
                    string progID = "";
                    try
                    {
                        progID = WordDocument.Fields.Item(j).OLEFormat.ProgID.ToString();
                    }
                    catch
                    {
                    }

                    try
                    {
                        
                        // Embedded Excel sheet and chart fields always have their codes hidden,
                        // whatever bStatus is, and are never unlinked.
                        if ((progID == "Excel.Sheet.8") || (progID == "Excel.Chart.8"))
                        {
                            WordDocument.Fields.Item(j).ShowCodes = false;
                        }
                        else
                        {
                            WordDocument.Fields.Item(j).ShowCodes = bStatus;
                            WordDocument.Fields.Item(j).Unlink();
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }
        #endregion

        /// <summary>
        /// Mirrors the browser status in panMessage, and "Done" clears it. For HTML processed
        /// files, once a document has completed, any status containing "Opening page" restarts
        /// timer2 from zero by stopping and then starting it.
        /// </summary>
        private void browProcessed_StatusTextChange(object sender, AxSHDocVw.DWebBrowserEvents2_StatusTextChangeEvent e)
        {
            try
            {
                if (e.text == "Done")
                {
                    panMessage.Text = "";
                }
                else
                {
                    panMessage.Text = e.text;
                }
                if (sProcessedLabel.ToLower().EndsWith(".html") || sProcessedLabel.ToLower().EndsWith(".htm"))
                {
                    if (bDocument == true && e.text.IndexOf("Opening page") >= 0)
                    {
                        if (timer2.Enabled == true)
                        {
                            timer2.Stop();
                        }
                        timer2.Start();
                    }
                }
            }
            catch{}
        }

        /// <summary>
        /// The flag is set on every completed document and is never cleared here, so it only
        /// enables the timer restart in the status handler.
        /// </summary>
        private void browProcessed_DocumentComplete(object sender, AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEvent e)
        {
                bDocument = true;
        }


    }
}
