/*
 * Reads a PDF's text page by page through Acrobat's COM automation objects and highlights a given
 * character range of it in the open document. After IntAvDoc picks the document, GetPDFData joins
 * the page text into a caller string, fills aPageDetail with cumulative per-page lengths and
 * records each page's annotation count. HighLightPDF maps a range in orgTextWithBellChar onto
 * pages through aPageDetail, turns character offsets into Acrobat word indexes with CalWords and
 * CountScreenWords, and draws line-sized highlights through Mark, recording each touched page in
 * aAnnot. ClearAnnotation later removes what was added, and bCanAnnotate, set by CheckEncrypted,
 * gates drawing.
 */
using System;
using System.Text;
using System.Collections;
using System.Windows.Forms;
using Acrobat;
using PDFHighLighter;
using Microsoft.VisualBasic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace CompareDocs_PDF
{
    public class PDFApp
	{
		/// <summary>
		/// Cumulative text length at the end of each page, so page i covers offsets from
		/// aPageDetail[i-1] (0 for page 0) up to aPageDetail[i]; for page lengths 120, 0 and 80 it
		/// holds {120, 120, 200}. Filled by GetPDFData and read by HighLightPDF.
		/// </summary>
		public int[] aPageDetail ;
        
		/// <summary>
		/// The Acrobat view of the chosen document; IntAvDoc and CountOpenDoc replace it, and
		/// Focus, SetDefaultView and GoToLastPage drive the display through it.
		/// </summary>
		public Acrobat.CAcroAVDoc oAVDoc;
		/// <summary>
		/// Page-level document behind oAVDoc, used for reading text, counting and removing
		/// annotations and drawing highlights.
		/// </summary>
		private Acrobat.CAcroPDDoc oPDDoc;
		/// <summary>
		/// Maps a page index to the number of annotations the page had when GetPDFData ran;
		/// ClearAnnotation keeps the annotations below that count.
		/// </summary>
		private System.Collections.Hashtable objPageAnnotCount;
		
		private Acrobat.CAcroApp oApp;
		
		/// <summary>
		/// Page indexes that received highlights in the latest HighLightPDF call; a page can appear
		/// more than once.
		/// </summary>
		private ArrayList aAnnot;

		/// <summary>
		/// Text searched for in each open document's file name to pick the one to work on.
		/// </summary>
		private string sGuid;
		
		private int iTotalPages=0;
		private General GNO;
		/// <summary>
		/// True only when CheckEncrypted found the document accepts annotations; while false,
		/// HighLightPDF moves the view but draws nothing.
		/// </summary>
		private bool bCanAnnotate = false;
		
		/// <summary>
		/// Document text that HighLightPDF and CalWords take their character offsets in; assigned
		/// by the caller before highlighting.
		/// </summary>
		public string orgTextWithBellChar;

        /// <summary>
        /// Win32 calls used by Maximize; window handles are passed as int.
        /// </summary>
        [DllImport("user32.Dll")]
        public static extern int GetWindow(int hwnd, int cmd);
        [DllImport("user32.Dll")]
        public static extern int GetClientRect(int hwnd, rect lpRect);
        [DllImport("user32.Dll")]
        public static extern int SetWindowPos(int hwnd, int hWndInsertAfter,
                                int x, int Y, int cx, int cy, int wFlags);

        /// <summary>
        /// Resizes the first child window of panel4 to the panel's full width and height at its
        /// top-left corner, leaving the z-order as it is.
        /// </summary>
        public void Maximize(Panel panel4)
        {
            int hWnd = GetWindow(panel4.Handle.ToInt32(), GW_CHILD);
            
            rect Client;
            Client.Bottom = panel4.Height;
            Client.Left = 1;
            Client.Right = panel4.Width;
            Client.Top = 1;

            // Handle values of 0 or 1 are treated as no child window, and nothing is resized.
            if (hWnd > 1)
            {
                
                SetWindowPos(hWnd, 0, 0, 0, panel4.Width, panel4.Height, SWP_NOZORDER);
            
            
            }
        }
        /// <summary>
        /// Flag values for SetWindowPos and GetWindow; GW_CHILD asks GetWindow for the first child
        /// window.
        /// </summary>
        public short SWP_NOMOVE = 0x2;
        public short SWP_NOZORDER = 0x4;
        public short GW_CHILD = 5;

        /* Constructor
          *	Input: id contained in the PDF file name
          *	Initialized Acrobat Variables
        */
        public PDFApp(string sGuid1)
		{
			
				// The Acrobat application and an AV document are created by ProgID; sGuid is kept
				// so IntAvDoc can later find the matching open file.
				sGuid = sGuid1;
                GNO = new General();

                oApp = (Acrobat.CAcroApp)Interaction.CreateObject("AcroExch.App", "");
                oAVDoc = (Acrobat.CAcroAVDoc)Interaction.CreateObject("AcroExch.AVDoc", "");
		}

		/*
		 * Number of pages in the PDF document
		 * 
		*/
		public int PDF_Page_count
		{
			get
			{
				return iTotalPages;
			}
		}

		/* Method to initialize Adobe AVDoc object
		*/
		public void IntAvDoc()
		{
			// Walks the open documents and stops at the first whose file name contains sGuid; if
			// none matches, the last one examined stays in oAVDoc and oPDDoc, and with none open
			// both keep their earlier values.
			for(int i=0;i < oApp.GetNumAVDocs();i++)
			{
			    oAVDoc = (Acrobat.CAcroAVDoc)oApp.GetAVDoc(i);
			    oPDDoc = (Acrobat.CAcroPDDoc)oAVDoc.GetPDDoc();
				if(oPDDoc.GetFileName().IndexOf(sGuid , 0)>=0)
				{
					break;
				}	
			}
			// Cached here for PDF_Page_count.
			iTotalPages = oPDDoc.GetNumPages();
		}

		/*to close all acrobat objects
		 * */
		public void Dispose()
		{
            try
            {
                // Closes this document; the application's other documents are closed only when the
                // count already reads zero. Every COM error is swallowed, so Dispose does not
                // throw.
                oAVDoc.Close(0);
                int i = oApp.GetNumAVDocs();
                if (i == 0)
                {
                    oApp.CloseAllDocs();
                }
                oAVDoc = null;
                oPDDoc = null;
                objPageAnnotCount = null;
            }
            catch
            { }
		}
		
		public void CheckEncrypted()
		{
			try
			{
				PDFHighLighter.PDFHighLighter.PDFHighLighter oHl = new PDFHighLighter.PDFHighLighter.PDFHighLighter();
				// AddAnnot's result is taken as whether the document can be annotated; if it
				// throws, bCanAnnotate keeps its previous value and no message is shown.
				bCanAnnotate = oHl.AddAnnot(ref oPDDoc);
				

				if(!bCanAnnotate)
				{
					MessageBox.Show("This File is Encrypted, Mismatches will not be highlighted","Info",MessageBoxButtons.OK,MessageBoxIcon.Information);
				}
			}
			catch
			{
				
			}

		}
		
		public void SetDefaultView()
		{
			oAVDoc.SetViewMode(4);
			oAVDoc.SetViewMode(5);
			CAcroAVPageView oAVPageView = (CAcroAVPageView)(oAVDoc.GetAVPageView());
			oAVPageView.ZoomTo(0, 100);
			oApp.SetPreference((short)2,Convert.ToInt32(false));
		}

		public void KillProcess()
		{
			try
			{
				// Only the first process named Acrobat is killed; any failure is ignored.
				Process[] pArray = Process.GetProcessesByName("Acrobat");
				if(pArray.Length>0)
				{
                    pArray[0].Kill();
				}
			}
			catch
			{}
		}

		/// <summary>
		/// Recreates the application, AV document and PD document objects, replacing the current
		/// fields, and returns how many documents Acrobat has open, or 0 if a creation or the count
		/// fails. IntAvDoc has to run again afterwards to reselect a document.
		/// </summary>
		public int CountOpenDoc()
		{
			int i =0;
			try
			{
                oApp = (Acrobat.CAcroApp)Interaction.CreateObject("AcroExch.App", "");
                oAVDoc = (Acrobat.CAcroAVDoc)Interaction.CreateObject("AcroExch.AVDoc", "");
                oPDDoc = (Acrobat.CAcroPDDoc)Interaction.CreateObject("AcroExch.PDDoc", "");
               
				i = oApp.GetNumAVDocs();
				
			}
			catch
			{}
			return i;
		}
		

		/// <summary>
		/// Fills orgText with the unfiltered text of every page and aPageDetail with cumulative
		/// lengths of the filtered text, showing progress in Secpart. It needs IntAvDoc first,
		/// since it reads oPDDoc, and must run before HighLightPDF and ClearAnnotation, which rely
		/// on aPageDetail and the annotation counts.
		/// </summary>
		public void GetPDFData( ref string orgText,StatusBarPanel Secpart,string ReadDocs)
		{
			
			orgText = "";

			// Also records each page's current annotation count for ClearAnnotation.
			int iPageCount = PDF_Pagecount();

			aPageDetail = new int[iPageCount];
			for(int i=0;i<iPageCount;i++)
			{
				try
				{
					StringBuilder TextArray = null;
					try
					{
						TextArray = ReadPDF(i);
						orgText = orgText + TextArray.ToString();
						// The length stored below is taken after this filter, so aPageDetail can
						// differ from the lengths of the text appended to orgText.
						GNO.FilterWordText(ref TextArray);
					}
					catch
					{}
					// A page whose text could not be read adds nothing: it repeats the previous
					// total, or 0 on the first page.
					if(TextArray == null )
					{
						if(i!=0)
						{
							aPageDetail[i] = aPageDetail[i-1];
						}
						else
						{
							aPageDetail[i] = 0;
						}
					}
					else if(i!=0)
					{
						aPageDetail[i] = TextArray.Length + aPageDetail[i-1];
					}
					else
					{
						aPageDetail[i] = TextArray.Length;
					}
                    Secpart.Text = "Scanning " + ReadDocs + " document page no. " + (i+1).ToString();
				}
				catch
				{}
			}
            Secpart.Text = "";
               
		}

		/// <summary>
		/// Returns the page's words joined into one string: spaces inside each word item are
		/// removed and a single space kept only where the item ended with one, so items without a
		/// trailing space run into the next; a space is added at the end to separate pages.
		/// </summary>
		private StringBuilder ReadPDF(int iPageNo)
		{
			
			
				Acrobat.CAcroPDPage oPDPage = (Acrobat.CAcroPDPage) (oPDDoc.AcquirePage(iPageNo));
			
				int iWordLength = 0 ;
				int ct = 0;
				Acrobat.CAcroHiliteList oHiLightList;
				Acrobat.CAcroPDTextSelect oSelectText = null;
				// Asks for a word window 10000 larger each round until the page returns fewer
				// words than asked for, so the whole page is read: a page of 12000 words returns
				// 10000 for the first window and 12000 for the second, which ends the loop. The
				// earlier selection is destroyed before each retry.
				do
				{
					if (oSelectText != null)
						oSelectText.Destroy();
					iWordLength = iWordLength + 10000;
                    oHiLightList = (Acrobat.CAcroHiliteList)Interaction.CreateObject("AcroExch.HiliteList", "");
					oHiLightList.Add((short)0, (short)iWordLength);
					oSelectText = (Acrobat.CAcroPDTextSelect) (oPDPage.CreateWordHilite(oHiLightList));
					ct = oSelectText.GetNumText();
				}while(ct >= iWordLength);
			
				StringBuilder sbTexts = new StringBuilder("");
				for(int i=0; i<ct;i++)
				{
					string sText = oSelectText.GetText(i);
					if(sText.EndsWith(" "))
					{
						sbTexts.Append(sText.Replace(" ","") + " ");
					}
					else
					{
						sbTexts.Append(sText.Replace(" ",""));
					}
					
				}
				sbTexts.Append(" ");
				oSelectText.Destroy();
				return sbTexts;
			
				
			
		}
		/// <summary>
		/// Returns the page count and rebuilds objPageAnnotCount with each page's annotation count,
		/// taken before any highlight is added.
		/// </summary>
		private int PDF_Pagecount()
		{
			objPageAnnotCount = new Hashtable();
			int iPageCnt = oPDDoc.GetNumPages();
			for(int i=0; i<iPageCnt; i++)
			{
				Acrobat.CAcroPDPage oPDPage= (Acrobat.CAcroPDPage) oPDDoc.AcquirePage(i);
				objPageAnnotCount.Add(i,oPDPage.GetNumAnnots());
			}
			return  iPageCnt;
		}

		/// <summary>
		/// Removes, on each page listed in aAnnot, annotations from the last one down to the count
		/// PDF_Pagecount recorded, so annotations that existed before remain. HighLightPDF starts a
		/// new list, so this has to run before the next HighLightPDF call to clear the previous
		/// highlight; a page listed twice is harmless, as the second pass finds nothing above the
		/// count. Any error ends the whole pass silently.
		/// </summary>
		public void ClearAnnotation()
		{
			try
			{
				if(aAnnot!=null)
				{
					for(int i=0;i<aAnnot.Count ;i++)
					{
						Acrobat.CAcroPDPage oPDPage = (Acrobat.CAcroPDPage) oPDDoc.AcquirePage(Convert.ToInt32(aAnnot[i]));
						int iCnt= oPDPage.GetNumAnnots();
						for(int j=iCnt-1;j >= Convert.ToInt32(objPageAnnotCount[(aAnnot[i])]);j--)
						{
							oPDPage.RemoveAnnot(j);
						}
					}
				}
			}
			catch
			{}
		}
		/// <summary>
		/// Moves the view to the last page and scrolls by the y value of that page's size from
		/// GetSize.
		/// </summary>
		public void GoToLastPage()
		{
			try
			{
				Acrobat.CAcroAVPageView oAVPageView = (Acrobat.CAcroAVPageView)oAVDoc.GetAVPageView();
				int iPageCount=oPDDoc.GetNumPages();
				Acrobat.CAcroPDPage oPDPage = (Acrobat.CAcroPDPage)oPDDoc.AcquirePage(iPageCount-1);
				Acrobat.CAcroPoint oPoint=(Acrobat.CAcroPoint)oPDPage.GetSize();
				oAVPageView.GoTo(iPageCount-1);
				oAVPageView.ScrollTo((short)0 , (short)oPoint.y);
			}
			catch
			{}
		}
        /// <summary>
        /// Highlights characters iStart to iStart+iLength of orgTextWithBellChar in the PDF and
        /// moves the view to where they start. Pages are found through aPageDetail;
        /// TextToMark_WithOutBellChar supplies the text whose words are counted, cut at the same
        /// page boundaries, and each part goes to Mark with its starting word index.
        /// </summary>
        public void HighLightPDF(int iStart, int iLength, ref string TextToMark_WithOutBellChar)
        {
            // A new list of touched pages, so ClearAnnotation only sees the pages of this call.
            aAnnot = new ArrayList();
            // Outside the try, so a range that runs past the end of orgTextWithBellChar throws to
            // the caller.
            string sHL = orgTextWithBellChar.Substring(iStart, iLength);
            try
            {
                int iEnd = iStart + iLength;



                // The first page whose cumulative end is above iStart holds the first character.
                // With aPageDetail {100, 250, 400}: iStart 120 and iLength 20 end at 140, within
                // page 1; iStart 90 and iLength 30 end at 120, spanning pages 0 and 1; iStart 90
                // and iLength 200 end at 290, reaching page 2.
                for (int i = 0; i < aPageDetail.Length; i++)
                {
                    if (iStart < aPageDetail[i])
                    {
                        // The whole range lies on page i, so every word of the text to mark is
                        // counted and marked there.
                        if (iEnd <= aPageDetail[i])
                        {
                            if (i == 0)
                            {

                                // Page 0 begins at offset 0, so the word index is counted from the
                                // start of the text.
                                int iOffSet = CalWords(0, iStart, iLength, 0);
                                int iCnt1 = GNO.WordCount(TextToMark_WithOutBellChar, ' ');
                                if (bCanAnnotate)
                                {
                                    Mark(iOffSet, iCnt1, 0, TextToMark_WithOutBellChar);
                                }
                                Focus(iOffSet, 0);
                                return;
                            }
                            else
                            {

                                int iOffSet = CalWords(aPageDetail[i - 1], iStart, iLength, i);
                                int iCnt1 = GNO.WordCount(TextToMark_WithOutBellChar, ' ');
                                if (bCanAnnotate)
                                {
                                    Mark(iOffSet, iCnt1, i, TextToMark_WithOutBellChar);
                                }
                                Focus(iOffSet, i);
                                return;
                            }
                        }
                        else if (iEnd <= aPageDetail[i + 1])
                        {
                            // The range ends on page i+1: the first aPageDetail[i] - iStart
                            // characters of the text to mark (10 in the 90/30 example) go on page
                            // i, and the rest starts at word 0 of the next page.
                            if (i == 0)
                            {
                                try
                                {
                                    int iOffSet = CalWords(0, iStart, aPageDetail[0] - iStart, 0);

                                    int iCnt1 = GNO.WordCount(TextToMark_WithOutBellChar.Substring(0, aPageDetail[0] - iStart), ' ');
                                    if (bCanAnnotate)
                                    {
                                        Mark(iOffSet, iCnt1, 0, TextToMark_WithOutBellChar.Substring(0, aPageDetail[0] - iStart));
                                    }
                                    Focus(iOffSet, 0);
                                }
                                catch
                                { }
                                // Without annotation, only the view move on the first page is
                                // done.
                                if (!bCanAnnotate)
                                    return;
                                int iRestStart = aPageDetail[0] - iStart;
                                int iRestLength = iLength - (aPageDetail[0] - iStart);
                                int iCnt = GNO.WordCount(TextToMark_WithOutBellChar.Substring(iRestStart, iRestLength), ' ');
                                Mark(0, iCnt, 1, TextToMark_WithOutBellChar.Substring(iRestStart, iRestLength));
                                return;

                            }
                            else
                            {
                                try
                                {
                                    int iOffSet = CalWords(aPageDetail[i - 1], iStart, aPageDetail[i] - iStart, i);

                                    int iCnt1 = GNO.WordCount(TextToMark_WithOutBellChar.Substring(0, aPageDetail[i] - iStart), ' ');
                                    if (bCanAnnotate)
                                    {
                                        Mark(iOffSet, iCnt1, i, TextToMark_WithOutBellChar.Substring(0, aPageDetail[i] - iStart));
                                    }
                                    Focus(iOffSet, i);
                                }
                                catch
                                { }
                                if (!bCanAnnotate)
                                    return;
                                int iRestStart = aPageDetail[i] - iStart;
                                int iRestLength = iLength - (aPageDetail[i] - iStart);
                                int iCnt = GNO.WordCount(TextToMark_WithOutBellChar.Substring(iRestStart, iRestLength), ' ');
                                Mark(0, iCnt, i + 1, TextToMark_WithOutBellChar.Substring(iRestStart, iRestLength));
                                return;

                            }
                        }
                        else
                        {
                            // Three or more pages: iLoopPos becomes the first page from i+2 on
                            // whose cumulative end reaches iEnd. Pages between i and iLoopPos are
                            // highlighted whole, and the rest of the text is marked from word 0 of
                            // iLoopPos.
                            int iLoopPos = 0;
                            for (int j = i + 2; j < aPageDetail.Length; j++)
                            {
                                if (iEnd <= aPageDetail[j])
                                {
                                    iLoopPos = j;
                                    break;
                                }
                            }
                            if (i == 0)
                            {
                                int iPagelen = 0;
                                int iOffSet = CalWords(0, iStart, aPageDetail[0] - iStart, 0);
                                iPagelen = aPageDetail[0] - iStart;
                                int iCnt1 = GNO.WordCount(TextToMark_WithOutBellChar.Substring(0, iPagelen), ' ');
                                if (bCanAnnotate)
                                {
                                    Mark(iOffSet, iCnt1, 0, TextToMark_WithOutBellChar.Substring(0, iPagelen));
                                }
                                Focus(iOffSet, i);
                                if (!bCanAnnotate)
                                    return;

                                // iPagelen tracks how many characters of the text to mark are used
                                // up, so the remainder starts after the last whole page; in the
                                // 90/200 example it is 10 after page 0 and 160 after page 1,
                                // leaving 40 for page 2.
                                for (int j = i + 1; j < iLoopPos; j++)
                                {
                                    try
                                    {
                                        HighLightWholePage(0, aPageDetail[j] - aPageDetail[j - 1], j);
                                        iPagelen = iPagelen + (aPageDetail[j] - aPageDetail[j - 1]);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }

                                iCnt1 = GNO.WordCount(TextToMark_WithOutBellChar.Substring(iPagelen, iLength - iPagelen), ' ');
                                Mark(0, iCnt1, iLoopPos, TextToMark_WithOutBellChar.Substring(iPagelen, iLength - iPagelen));


                            }
                            else
                            {
                                int iPagelen = 0;
                                int iOffSet = CalWords(aPageDetail[i - 1], iStart, aPageDetail[i] - iStart, i);
                                iPagelen = aPageDetail[i] - iStart;

                                int iCnt1 = GNO.WordCount(TextToMark_WithOutBellChar.Substring(0, iPagelen), ' ');
                                if (bCanAnnotate)
                                {

                                    Mark(iOffSet, iCnt1, i, TextToMark_WithOutBellChar.Substring(0, iPagelen));
                                }
                                Focus(iOffSet, i);
                                if (!bCanAnnotate)
                                    return;
                                for (int j = i + 1; j < iLoopPos; j++)
                                {
                                    try
                                    {
                                        HighLightWholePage(0, aPageDetail[j] - aPageDetail[j - 1], j);
                                        iPagelen = iPagelen + (aPageDetail[j] - aPageDetail[j - 1]);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                                iCnt1 = GNO.WordCount(TextToMark_WithOutBellChar.Substring(iPagelen, iLength - iPagelen), ' ');
                                Mark(0, iCnt1, iLoopPos, TextToMark_WithOutBellChar.Substring(iPagelen, iLength - iPagelen));

                            }
                        }
                        // Only the first matching page is handled; later pages are not checked.
                        break;
                    }

                }

            }
            catch
            {}
        }

        /// <summary>
        /// Records the page and passes the start and length straight to the highlighter;
        /// HighLightPDF passes the page's share of aPageDetail as the length.
        /// </summary>
        private void HighLightWholePage(int iStart,int iLength,int iPageNo)
        {
           aAnnot.Add(iPageNo);
                PDFHighLighter.PDFHighLighter.PDFHighLighter oHl = new PDFHighLighter.PDFHighLighter.PDFHighLighter();
                oHl.HighLight(ref oPDDoc, iStart, iLength, iPageNo);
        }
        /// <summary>
        /// Highlights from word iStart on the page, one line of sText at a time: each piece split
        /// at '\n' is counted in words, and CountScreenWords draws it and returns the word index
        /// where the next piece starts.
        /// </summary>
        private void Mark(int iStart, int iCount, int iPageNo,string sText)
        {
                aAnnot.Add(iPageNo);
                string[] aLines;
                char[] Del = new char[] { '\n' };
                // Split the string 
                aLines = sText.Split(Del);

                int i = CountScreenWords(iStart, GNO.WordCount(aLines[0], ' '), iPageNo);

                for (int j = 1; (j < (aLines.Length)); j++)
                {
                    i = CountScreenWords(i, GNO.WordCount(aLines[j], ' '), iPageNo);
                }
        }

        /// <summary>
        /// Highlights iCount words from iStart and breaks at items that end with '\n', so each line
        /// gets its own highlight. The selection asks for 100 extra words because each item without
        /// a trailing space or newline joins the next word, which lengthens both the scan and the
        /// count by one.
        /// </summary>
        private void HighLightByLines(int iStart, int iCount, int iPageNo)
        {
            aAnnot.Add(iPageNo);
            PDFHighLighter.PDFHighLighter.PDFHighLighter pdHlight = new PDFHighLighter.PDFHighLighter.PDFHighLighter();
            Acrobat.CAcroHiliteList oHiLightList = (Acrobat.CAcroHiliteList)Interaction.CreateObject("AcroExch.HiliteList", "");
            oHiLightList.Add((short)iStart, (short)(iCount + 100));

            Acrobat.CAcroPDPage oPDPage = (Acrobat.CAcroPDPage)(this.oPDDoc.AcquirePage(iPageNo));
            Acrobat.CAcroPDTextSelect oSelectText = (Acrobat.CAcroPDTextSelect)(oPDPage.CreateWordHilite(oHiLightList));


            int iLength = iCount;
            int iEnd = iStart + iLength;
            int iEnd1 = 0;
            int iStart1 = iStart;
            int iStartInitial = 0;

            int iStartSlash1 = 0;
            for (int j = iStart; (j < iEnd); j++)
            {
                try
                {
                    if (oSelectText.GetText(iStartSlash1) == "")
                        break;
                    // A line ends here: the run gathered so far is highlighted, counting restarts
                    // after it, and its words are taken off iCount.
                    if (oSelectText.GetText(iStartSlash1).EndsWith("\n"))
                    {
                        pdHlight.HighLight(ref oPDDoc, iStart1, (iEnd1 + 1), iPageNo);
                        iStart1 = j + 1 - iStartInitial;
                        iCount = iCount - (iEnd1 + 1);
                        iEnd1 = 0;
                    }
                    else
                    {
                        iEnd1++;
                    }
                    if (!oSelectText.GetText(iStartSlash1).EndsWith(" ") && !oSelectText.GetText(iStartSlash1).EndsWith("\n"))
                    {
                        iEnd = iEnd + 1;
                        iCount = iCount + 1;
                    }
                    iStartSlash1 = iStartSlash1 + 1;
                }
                catch { }
            }
            // Whatever remains after the last line break is highlighted as one run.
            if (iCount > 0)
            {
                pdHlight.HighLight(ref oPDDoc, iStart1, iCount, iPageNo);
            }
        }
        /// <summary>
        /// Selects the one word at iStart on the page and has Acrobat show that selection; when
        /// annotation is possible the selection is then cleared, so only the highlight stays
        /// visible.
        /// </summary>
        private void Focus(int iStart, int iPageNo)
        {
            Acrobat.CAcroPDPage oPDPage = (Acrobat.CAcroPDPage)(oPDDoc.AcquirePage(iPageNo));

            Acrobat.CAcroHiliteList oHiLightList = (Acrobat.CAcroHiliteList)Interaction.CreateObject("AcroExch.HiliteList", "");
            oHiLightList.Add((short)iStart, (short)1);
            Acrobat.CAcroPDTextSelect oSelectText = (Acrobat.CAcroPDTextSelect)(oPDPage.CreateWordHilite(oHiLightList));

            oAVDoc.SetTextSelection(oSelectText);
            oAVDoc.ShowTextSelect();
            if (bCanAnnotate)
            {
                oAVDoc.ClearSelection();
            }
        }
    

        /// <summary>
        /// Turns a character offset into the Acrobat word index where the highlight starts on page
        /// pg: it counts the words in the page's text before iStart, then converts that count with
        /// CountScreenWords.
        /// </summary>
        private int CalWords(int iPageStart,int iStart,int iLength,int pg)
        { 
            int iCharsBefore = iStart - iPageStart;
            string sTemp = orgTextWithBellChar.Substring(iPageStart, iCharsBefore);
            // Newlines count as word breaks, and the empty pieces left by repeated spaces are
            // skipped below.
            string sWords = sTemp.Replace('\n', ' ');
            string[] aWords;
            char[] delimiter = new char[] {' '};
            // Split the string 
            aWords  = sWords.Split (delimiter);
            int iLen =0 ;
            for(int i=0; i<aWords.Length;i++)
            {
                if(aWords[i]!="")
                {
                    iLen = iLen + 1;
                }
            }
     
            // When the text before the range ends inside a word, the range begins at that word, so
            // it is not counted: "the quick bro" gives 3 words, reduced to 2, which makes the
            // third word the start.
            if(!sTemp.EndsWith(" ") && !sTemp.EndsWith("\n") && iLen>0)
            {
                iLen = iLen - 1;
            }
            iLen = CountScreenWords ( iLen, pg);
                        
            return iLen ;
        }
	
		/// <summary>
		/// Highlights iNoOfWords words on the page from word index Start and returns the index just
		/// past the last word drawn. The count grows while the window holds fragments that Acrobat
		/// splits out of one word, and it is cut short at a line break.
		/// </summary>
		private int CountScreenWords(int Start, int iNoOfWords,int iPageNo)
		{
            Acrobat.CAcroPDPage oPDPage = (Acrobat.CAcroPDPage)(oPDDoc.AcquirePage(iPageNo));
                    
			int iNoOfWordsAvail = Start;
            int TrialLength = iNoOfWords;
			while(true)
			{
                        
				// Asks for one word more than the trial so the item after the window is included.
				// The result is the number of extra fragments to add, or a negative value giving
				// where a line break falls.
				int iRetPos = CountJoinedWordsBeforeBreak(iNoOfWordsAvail,TrialLength + 1,ref oPDPage);
				if(iRetPos==0)
				{
					// No fragments, so the window is complete.
					iNoOfWordsAvail = iNoOfWordsAvail + TrialLength;
					break;
				}
				else if(iRetPos<0)
				{
					// A line break was found: the range ends at the current total plus the
					// returned distance.
					iNoOfWordsAvail = iNoOfWordsAvail - iRetPos;
					break;
				}
				else
				{
					iNoOfWordsAvail = iNoOfWordsAvail + TrialLength;
					// Fragments found: the checked words are kept, and that many more are checked
					// next round. For 3 words whose window of 4 items holds one fragment, the
					// total becomes 3 and the next round checks 1 more from there.
					TrialLength = iRetPos;
				}
			
			}
            // Short ranges whose bounding box differs from their first word's are drawn in pieces:
            // each try halves the chunk until it passes SlashNIssue, then draws it and goes on
            // with all that remains. For 8 wrapping words, 4 are tried; if they pass they are
            // drawn, then the last 4 are tried.
            if ((iNoOfWordsAvail - Start) < 20 && SlashNIssue(Start, (iNoOfWordsAvail - Start), oPDPage))
             {
                 PDFHighLighter.PDFHighLighter.PDFHighLighter HL = new PDFHighLighter.PDFHighLighter.PDFHighLighter();
                 int St1 = Start;
                 int Cnt = iNoOfWordsAvail - Start;
                 int Chunk = Cnt / 2;
                 int RetIndex = 0;
                 while (RetIndex != iNoOfWordsAvail)
                 {
                     if (SlashNIssue(St1, Chunk, oPDPage))
                     {
                         Cnt = iNoOfWordsAvail - St1;
                         Chunk = Chunk / 2;
                         continue;
                     }
                     else
                     {
                        
                         HL.HighLight(ref oPDDoc, St1, Chunk, iPageNo);
                         RetIndex = St1 + Chunk;
                         St1 = St1 + Chunk;
                         Chunk = iNoOfWordsAvail - St1;
                         continue;
                     }
                 }
             }
             else
             {
             PDFHighLighter.PDFHighLighter.PDFHighLighter HL = new PDFHighLighter.PDFHighLighter.PDFHighLighter();
             HL.HighLight(ref oPDDoc, Start, iNoOfWordsAvail - Start, iPageNo);
             }
			return iNoOfWordsAvail;
			
		}
		
		/// <summary>
		/// Converts a count of space-separated words from the start of the page into the number of
		/// Acrobat word items that cover them. It adds items for fragments that join the next word
		/// until a window holds none, and draws nothing.
		/// </summary>
		private int CountScreenWords( int iNoOfWords,int iPageNo)
		{
		   	Acrobat.CAcroPDPage oPDPage = (Acrobat.CAcroPDPage)(oPDDoc.AcquirePage(iPageNo));
			int iNoOfWordsAvail = 0;
			int TrialLength = iNoOfWords;
			while(true)
			{
				int iRetPos = CountJoinedWords(iNoOfWordsAvail,TrialLength + 1,ref oPDPage);
				if(iRetPos==0)
				{
					iNoOfWordsAvail = iNoOfWordsAvail + TrialLength;
					break;
				}
				else
				{
					iNoOfWordsAvail = iNoOfWordsAvail + TrialLength;
					TrialLength = iRetPos;
				}
			
			}
			return iNoOfWordsAvail;
		}

		/// <summary>
		/// Checks the words from iStart and returns how many are fragments without a trailing
		/// space, or, if an item ending with "\r\n" comes before the end of the window, minus its
		/// position counted from one. Errors show a message box and return 0, which callers treat
		/// as done.
		/// </summary>
		private int CountJoinedWordsBeforeBreak(int iStart,int iCount,ref Acrobat.CAcroPDPage pdpage)
		{
			try
			{
			    Acrobat.CAcroHiliteList oHiLightList = (Acrobat.CAcroHiliteList)Interaction.CreateObject("AcroExch.HiliteList", "");
				oHiLightList.Add((short)iStart, (short)iCount);
				Acrobat.CAcroPDTextSelect oSelectText = (Acrobat.CAcroPDTextSelect)(pdpage.CreateWordHilite(oHiLightList));
				int iNoOfWord = 0;
				int iNoOfText = oSelectText.GetNumText() - 1;
				int i=0;
				// When Acrobat returns more items than asked for, the surplus i is taken off both
				// the result and the break position.
				if(oSelectText.GetNumText() > iCount)
				{
					i = oSelectText.GetNumText() - iCount;
				}
				// The last item is the lookahead and is not checked.
				for(int j=0; j<iNoOfText;j++)
				{
					
					string sText = oSelectText.GetText(j);
					if(!sText.EndsWith(" "))
					{
						if(sText.EndsWith("\r\n"))
						{
							
							// A line break at the end of the window, after allowing for the
							// surplus i, does not cut the range short.
							if(j==(iNoOfText-1-i))
							{
								
								continue;
								
							}
							
							oSelectText.Destroy();
							return -1*(j+1-i);
						}
						iNoOfWord = iNoOfWord +1;
					}
				}
				oSelectText.Destroy();
				return iNoOfWord-i;
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
				return 0;
			}
		}

		/// <summary>
		/// Same fragment count as CountJoinedWordsBeforeBreak, but items ending with either a space
		/// or "\r\n" count as word ends, and a line break never stops the count.
		/// </summary>
		private int CountJoinedWords(int iStart,int iCount,ref Acrobat.CAcroPDPage pdpage)
		{
			try
			{
                Acrobat.CAcroHiliteList oHiLightList = (Acrobat.CAcroHiliteList)Interaction.CreateObject("AcroExch.HiliteList", "");
				oHiLightList.Add((short)iStart, (short)iCount);
				Acrobat.CAcroPDTextSelect oSelectText = (Acrobat.CAcroPDTextSelect)(pdpage.CreateWordHilite(oHiLightList));
				int iNoOfWord = 0;
				int iNoOfText = oSelectText.GetNumText() - 1;
				int i=0;
				if(oSelectText.GetNumText() > iCount)
				{
					i = oSelectText.GetNumText() - iCount;
				}
				for(int j=0; j<iNoOfText;j++)
				{
					
					string sText = oSelectText.GetText(j);
					if((!sText.EndsWith(" ")) && (!sText.EndsWith("\r\n")))
					{
						iNoOfWord = iNoOfWord +1;
					}
				}
				oSelectText.Destroy();
				return iNoOfWord-i;
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
				return 0;
			}
		}
        /// <summary>
        /// Returns true when the bounding rectangle of the iCount words from iStart differs in top
        /// or bottom from that of the first word alone, as when the words run onto another line.
        /// </summary>
        private bool SlashNIssue(int iStart, int iCount, Acrobat.CAcroPDPage pdpage)
        {
            Acrobat.CAcroHiliteList oHiLightList = (Acrobat.CAcroHiliteList)Interaction.CreateObject("AcroExch.HiliteList", "");
            oHiLightList.Add((short)iStart, (short)iCount);
            Acrobat.CAcroPDTextSelect oSelectText = (Acrobat.CAcroPDTextSelect)(pdpage.CreateWordHilite(oHiLightList));
            Acrobat.CAcroRect oRect = (Acrobat.CAcroRect)(oSelectText.GetBoundingRect());

            int iTop = oRect.Top;
            int iBottom = oRect.bottom;

            Acrobat.CAcroHiliteList oHiLightList1 = (Acrobat.CAcroHiliteList)Interaction.CreateObject("AcroExch.HiliteList", "");
            oHiLightList1.Add((short)iStart, (short)1);

            Acrobat.CAcroPDTextSelect oSelectText1 = (Acrobat.CAcroPDTextSelect)(pdpage.CreateWordHilite(oHiLightList1));
            Acrobat.CAcroRect oRect1 = (Acrobat.CAcroRect)(oSelectText1.GetBoundingRect());
           
            int iFirstTop = oRect1.Top;
            int iFirstBottom = oRect1.bottom ;
            oSelectText.Destroy();
            oSelectText1.Destroy();

            

            if (iTop == iFirstTop && iBottom == iFirstBottom)
                return false;
            else
                return true;
        }

    }
}
