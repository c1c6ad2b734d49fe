/*
 * Highlights a character range either in the HTML document of a web browser control or in a Word
 * document, first removing the highlight it drew on the previous call. Each path keeps its last
 * position in fields. The HTML path also saves the background colour it paints over, and the Word
 * path clears with colour index 0 through a guarded call to itself. Word text that contains bell
 * characters is split at them, and each piece between them is highlighted on its own.
 */
using System;
using System.Collections.Generic ;// List
using System.Collections;
using mshtml ;
using AxSHDocVw ;
using Word=Microsoft.Office.Interop.Word;

namespace MarkDocuments
{
	/// <summary>
	/// Highlights text ranges in HTML views and Word documents.
	/// </summary>
	public class Marker
	{
		/// <summary>
		/// Last Word range highlighted; WordHighlight_Range clears it on the next call.
		/// </summary>
		int iPrevStartingCharPosToHighlight_org = 0;
		int iPrevNoOfCharsToHighlight_org = 0;
		/// <summary>
		/// Last HTML range highlighted; HighLightText restores it on the next call.
		/// </summary>
		int iPrevStartingCharPosToHighlight_pro = 0;
		int iPrevNoOfCharsToHighlight_pro = 0;
		System.Collections.ArrayList aBellPos = new ArrayList();
        /// <summary>
        /// Set while WordHighlight_Range calls itself to clear the previous range, so that inner
        /// call does not clear again.
        /// </summary>
        bool Prev_Mark_clear = false;
        /// <summary>
        /// Background that the last HTML highlight painted over; null until the first highlight.
        /// </summary>
        object oPrevHighlighColor;
        string sPrevTextToMark;
        /// <summary>
        /// Selection index of the last colouring Word call, compared to choose how the selection is
        /// moved.
        /// </summary>
        int iPrevSeletedIndex = 0;
		/// <summary>
		/// Constructor
		/// </summary>
		public Marker()
		{
			
			iPrevStartingCharPosToHighlight_org = 0;
			iPrevNoOfCharsToHighlight_org = 0;
			iPrevStartingCharPosToHighlight_pro = 0;
			iPrevNoOfCharsToHighlight_pro = 0;
			Prev_Mark_clear = false;
        }
		/// <summary>
		/// Repaints the previous range with its saved background, then saves the background of the
		/// new range and paints it with oHighlighColor. Offsets are counted in characters by
		/// moveStart and moveEnd on a range from the emptied selection, and every step swallows its
		/// errors.
		/// </summary>
		public void HighLightText(AxWebBrowser oWebBrowser,int iStartingCharPosToHighlight, int iNoOfCharsToHighlight, object oHighlighColor, string sProcessText,ref int iTextLength)
		{
			IHTMLDocument2 activeDocument2 =(IHTMLDocument2)oWebBrowser.Document;
			activeDocument2.selection.empty();

		    IHTMLTxtRange range=(IHTMLTxtRange) activeDocument2.selection.createRange();
			
			try
			{
				range.moveStart("character",
					iPrevStartingCharPosToHighlight_pro
					);
				range.moveEnd("character",
					iPrevNoOfCharsToHighlight_pro
					);					
					// The new range is remembered only if both moves above succeed; a failing
					// select or colour restore does not undo it.
					iPrevStartingCharPosToHighlight_pro = iStartingCharPosToHighlight;
					iPrevNoOfCharsToHighlight_pro = iNoOfCharsToHighlight;
				range.select();
				range.execCommand("BackColor",false,oPrevHighlighColor );
			}
			catch
			{}
			

            try
            {
                activeDocument2.selection.empty();
                range = (IHTMLTxtRange)activeDocument2.selection.createRange();

                range.moveStart("character", iStartingCharPosToHighlight);
                range.moveEnd("character", iNoOfCharsToHighlight);

                range.select();
                // The original background is saved before painting, so the next call can put it
                // back. queryCommandValue gives the colour as a number, which execCommand takes
                // back as it is.
                oPrevHighlighColor = range.queryCommandValue("BackColor");

		        range.execCommand("BackColor",false,oHighlighColor);
                activeDocument2.selection.empty();
            }
            catch
            { }
            try
            {

                // Selecting a point 50 characters past the end makes the browser scroll the
                // highlight into view with some text after it. It is skipped when that point would
                // pass iTextLength.
                if (iTextLength > iStartingCharPosToHighlight + iNoOfCharsToHighlight + 50)
                {
                    IHTMLTxtRange range1 = (IHTMLTxtRange)activeDocument2.selection.createRange();

                    range1.moveStart("character", (iStartingCharPosToHighlight + iNoOfCharsToHighlight + 50));
                    range1.select();
                }
            }
            catch
            { }
		}
		

		/// <summary>
		/// Highlights iLenToHighLight characters from start1 in doc with colour index iColorIndex
		/// after clearing the previous range; a start1 of -1 only clears. On the plain-text path,
		/// an iSeletedIndex larger than last time makes the selection step to the next line before
		/// the start is selected.
		/// </summary>
		public void WordHighlight_Range(ref Word.Document doc , int iColorIndex, int iLenToHighLight,object oUnitToHighLight,int start1, ref string sNewTextToMark, int iSeletedIndex)
		{
            Word.WdColorIndex oWdColorIndex = (Word.WdColorIndex)iColorIndex;
			
			if (Prev_Mark_clear == false)
			{
				if (iPrevNoOfCharsToHighlight_org > 0)
				{
					Prev_Mark_clear = true;
					// Colour 0 is wdNoHighlight, so this removes the previous highlight;
					// Prev_Mark_clear keeps the inner call from recursing.
					WordHighlight_Range(ref doc , 0, iPrevNoOfCharsToHighlight_org,Word.WdUnits.wdCharacter,iPrevStartingCharPosToHighlight_org, ref sPrevTextToMark , iSeletedIndex);
					// Clear-only call: the flag stays set, so the next call does not clear the
					// already cleared range again.
					if (start1 == -1)
						return ;
					Prev_Mark_clear = false;
				}
			}
			// The new range becomes the one the next call clears.
			iPrevStartingCharPosToHighlight_org = start1;
			iPrevNoOfCharsToHighlight_org = iLenToHighLight;
			sPrevTextToMark = sNewTextToMark;


            string sTextToMark = sNewTextToMark;
            int iLen2 = sTextToMark.Length;
            // Text with a pair of bell characters is split at each pair, text with a single bell
            // at its first bell, and other text is highlighted in one piece.
            int iIndex2 = sTextToMark.IndexOf("\a\a", 0, iLen2);

            if (iIndex2 > -1)
            {
                
                ArrayList aDoubleCharCountPos = new ArrayList();

                CompareDocs_PDF.General GNO = new CompareDocs_PDF.General();// General class object

                int iDoubleCharCount = (int)GNO.DoubleCharCount(ref sTextToMark, "\a\a");

                int iStart1 = 0;
                int iEndToSearch = sTextToMark.Length;
                int iCharlenToHighLight_org = iLenToHighLight;
                int iCharlenToHighLight = iLenToHighLight;
                aDoubleCharCountPos.Clear();
                int iCount = 0;
                int iStart2 = start1;
                // If a single bell comes before the first pair, its document position is recorded
                // first.
                int iIndex3 = sTextToMark.IndexOf("\a", 0, sTextToMark.Length);

                for (int i = 0; i < iDoubleCharCount; i++)
                {
                    try
                    {
                        if (i == 0)
                            if(iIndex3 != iIndex2)
                            {
                                iStart1 = sTextToMark.IndexOf('\a', iStart1, iEndToSearch - 1);
                                iStart1 = iStart1 + 1;
                                iCount = iStart2 + iStart1;
                                iEndToSearch = iCharlenToHighLight_org - iStart1;
                                aDoubleCharCountPos.Add(iCount - 1);

                            }
                        // Records the document position of the second bell of each pair, start1
                        // plus its index. For start1 100 and a text of "ab", two bells, then "cd"
                        // (length 6), 103 is recorded.
                        iStart1 = sTextToMark.IndexOf("\a\a", iStart1, iEndToSearch);
                        iStart1 = iStart1 + 2;
                        iCount = iStart2 + iStart1;
                        aDoubleCharCountPos.Add(iCount - 1);
                    }
                    catch
                    { }
                    iEndToSearch = iCharlenToHighLight_org - iStart1;
                }
                // Highlights from start1 to the first recorded position, then each stretch between
                // two positions, leaving out the two bells. In the example the first piece is 103
                // - 100 - 1 = 2 characters, as the pair is also the first bell.
                for (int i = 0; i < aDoubleCharCountPos.Count; i++)
                {
                    if (i == 0)
                    {
                        int iFirstLen = Convert.ToInt32(aDoubleCharCountPos[i].ToString())
                            - start1;
                        if (iIndex3 == iIndex2)
                            iFirstLen = iFirstLen - 1;
                        WordHighlight_Range_Table(ref doc, oWdColorIndex,
                            iFirstLen,
                            Word.WdUnits.wdCharacter, start1, ref sTextToMark);
                    }
                    else
                        WordHighlight_Range_Table(ref doc, oWdColorIndex,
                            Convert.ToInt32(aDoubleCharCountPos[i].ToString()) -
                            Convert.ToInt32(aDoubleCharCountPos[i - 1].ToString()) - 2,
                            Word.WdUnits.wdCharacter, Convert.ToInt32(aDoubleCharCountPos[i - 1].ToString()) + 1, ref sTextToMark);
                }

                
                // Length of the piece after the last pair: 100 + 6 - 103 - 1 = 2 characters from
                // 104 in the example.
                iCharlenToHighLight = start1 +
                iCharlenToHighLight_org - Convert.ToInt32(aDoubleCharCountPos[aDoubleCharCountPos.Count - 1].ToString()) - 1;
                WordHighlight_Range_Table(ref doc,
                oWdColorIndex, iCharlenToHighLight,
                Word.WdUnits.wdCharacter, Convert.ToInt32(aDoubleCharCountPos[aDoubleCharCountPos.Count - 1].ToString()) + 1, ref sTextToMark);

                // When not clearing, the last character of the final piece is selected; if that
                // fails, the span between the first two recorded positions is selected.
                if (oWdColorIndex != Word.WdColorIndex.wdAuto)
                {
                    try
                    {
                        object begin1 = Convert.ToInt32(aDoubleCharCountPos[aDoubleCharCountPos.Count - 1].ToString()) + 1;
                        try
                        {
                            begin1 = Convert.ToInt32(aDoubleCharCountPos[aDoubleCharCountPos.Count - 1].ToString()) + 1
                                        + iCharlenToHighLight - 1;
                            object end2 = Convert.ToInt32(aDoubleCharCountPos[aDoubleCharCountPos.Count - 1].ToString()) + 1
                                        + iCharlenToHighLight;
                            doc.Range(ref begin1, ref end2).Select();
                        }
                        catch
                        {
                            object end2 = Convert.ToInt32(aDoubleCharCountPos[aDoubleCharCountPos.Count - 1].ToString()) + 1
                                        + iCharlenToHighLight;
                            doc.Range(ref begin1, ref end2).Select();
                        }
                        

                    }
                    catch
                    {
                        try
                        {
                            object begin3 = aDoubleCharCountPos[0];
                            object end3 = aDoubleCharCountPos[1];
                            doc.Range(ref begin3, ref end3).Select();
                        }
                        catch
                        { }
                    }
                }
            }
            else if (sTextToMark.IndexOf('\a', 0, sTextToMark.Length) > -1)
            {
                int iStart1 = 0;
                int iEndToSearch = sTextToMark.Length;
                // Single-bell case: the text before the bell and the text after it are highlighted
                // separately. With start1 50 and a 6-character text whose bell is at index 3, 3
                // characters from 50 and 2 from 54 are coloured, then the first piece is selected.
                int iIndex = sTextToMark.IndexOf('\a', iStart1, iEndToSearch);
                int iCount = start1 + iIndex;
                WordHighlight_Range_Table(ref doc, oWdColorIndex, iIndex,
                    Word.WdUnits.wdCharacter, start1, ref sTextToMark);
                iEndToSearch = iEndToSearch - iIndex;
                WordHighlight_Range_Table(ref doc,
                oWdColorIndex, iEndToSearch - 1,
                Word.WdUnits.wdCharacter, iCount + 1, ref sTextToMark);

                object begin2 = start1;
                object end2 = start1 + iIndex;
                doc.Range(ref begin2, ref end2).Select();
            }

			else
			{
				object oStartPos1 = start1;
				object oStartPos = iLenToHighLight + start1 ;
				/*PDF has some unformatted text 
				 * so to take care that error will not be 
				 * thrown we put the code in try catch 
				 * block below*/
				try
				{
					doc.Range(ref oStartPos1, ref oStartPos ).FormattedText.HighlightColorIndex = oWdColorIndex;

                    // Only when iSeletedIndex grew: the start character is selected, the selection
                    // moves to the next line, and the start is selected again; otherwise the start
                    // is simply selected.
                    if (iSeletedIndex > iPrevSeletedIndex)
                    {
                        try
                        {
                            oStartPos = start1 + 1;
                            doc.Range(ref oStartPos1, ref oStartPos).Select();

                            ((Word._Application)doc.Application).Selection.GoToNext(Word.WdGoToItem.wdGoToLine);

                            doc.Range(ref oStartPos1, ref oStartPos).Select();

                        }
                        catch
                        {
                        }

                    }
                    else
                    {
                    
                        oStartPos = start1 + 1;
                        doc.Range(ref oStartPos1, ref oStartPos).Select();
                    }
				}
				catch
				{
					
				}


			}
            // Clearing calls (colour 0) leave the flag and the index alone; colouring calls reset
            // both.
            if (iColorIndex != 0)
            {
                Prev_Mark_clear = false;

                iPrevSeletedIndex = iSeletedIndex;
            }
        }

        /// <summary>
        /// Sets the highlight colour of the characters from start1 to start1 + iLenToHighLight;
        /// errors are ignored.
        /// </summary>
        public void WordHighlight_Range_Table(ref Word.Document doc, Word.WdColorIndex ColorIndex,
            int iLenToHighLight, object oUnitToHighLight, int start1, ref string sNewTextToMark)
        {

            object oStartPos1 = start1;
            object oStartPos = iLenToHighLight + start1;

            try
            {
                doc.Range(ref oStartPos1, ref oStartPos).FormattedText.HighlightColorIndex = ColorIndex;

            }
            catch
            { }

           
        }
    }
}
