using System;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using Word = Microsoft.Office.Interop.Word;
using CompareDocs_PDF;

namespace CompareDocs
{
	/// <summary>
	/// Excel work behind EmbedExcel: opening an embedded sheet in place, closing it, and colouring
	/// cell ranges.
	/// </summary>
	public class ExcelApp
	{
		/// <summary>Each cell coloured since the last clearing, as its address and the colour index it had before.</summary>
		private System.Collections.ArrayList aMarkedCells = new System.Collections.ArrayList();

		/// <summary>Activates inline shape iShapeNo of the document and gives its workbook.</summary>
		public Excel.Workbook ActivateEmbeddedExcelObject(int iShapeNo, ref Word.Document d, ref CompareDocsMain ofrmMain)
		{
			d.InlineShapes.Item(iShapeNo).OLEFormat.Activate();
			Excel.Workbook wb = (Excel.Workbook)d.InlineShapes.Item(iShapeNo).OLEFormat.Object;
			HideToolBars(wb.Application);
			return wb;
		}

		/// <summary>Closes an activated workbook and gives the focus back to the main form.</summary>
		public void WorkBookClose(Excel.Workbook wb, ref CompareDocsMain ofrmMain)
		{
			object oMissing = Type.Missing;
			wb.Close(oMissing, oMissing, oMissing);
			ofrmMain.Activate();
		}

		/// <summary>Hides Excel's formula and status bars while a sheet is shown inside the document.</summary>
		public void HideToolBars(Excel.Application oExApp)
		{
			oExApp.DisplayFormulaBar = false;
			oExApp.DisplayStatusBar = false;
		}

		/// <summary>Colours the cells sStartCell to sEndCell, e.g. "B2" to "C4", with an Excel colour index.</summary>
		public void HighlightCellRange(Excel.Workbook wb, ref string sStartCell, ref string sEndCell, ref int iExcelColorIndex)
		{
			Excel.Range oRange = wb.Application.get_Range(sStartCell, sEndCell);
			foreach (Excel.Range oCell in oRange.Cells)
				aMarkedCells.Add(new object[] { oCell.get_Address(false, false, Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing), oCell.Interior.ColorIndex });
			oRange.Interior.ColorIndex = iExcelColorIndex;
		}

		/// <summary>Gives each cell coloured since the last clearing its own colour back, the last coloured first.</summary>
		public void RestoreCellColours(Excel.Workbook wb)
		{
			for (int i = aMarkedCells.Count - 1; i >= 0; i--)
			{
				object[] oCell = (object[])aMarkedCells[i];
				wb.Application.get_Range(oCell[0], oCell[0]).Interior.ColorIndex = oCell[1];
			}
			aMarkedCells.Clear();
		}

		/// <summary>The Excel palette index of a Word highlight colour index; 0 (no highlight) is no colour.</summary>
		public int ConverColorOfWordToExcel(int iWordColorIndex)
		{
			// Word's wdBlack, wdBlue, wdTurquoise, wdBrightGreen, wdPink, wdRed, wdYellow, wdWhite,
			// wdDarkBlue, wdTeal, wdGreen, wdViolet, wdDarkRed, wdDarkYellow, wdGray50, wdGray25.
			int[] aExcel = new int[] { 1, 5, 8, 4, 7, 3, 6, 2, 11, 14, 10, 13, 9, 12, 16, 15 };
			if (iWordColorIndex >= 1 && iWordColorIndex <= aExcel.Length)
				return aExcel[iWordColorIndex - 1];
			return (int)Excel.XlColorIndex.xlColorIndexNone;
		}

		/// <summary>The numbers strictly between iFrom and iTo, each after a comma: 3 and 6 give ",4,5".</summary>
		public string GetBetweenNO(int iFrom, int iTo)
		{
			string sNumbers = "";
			for (int i = iFrom + 1; i < iTo; i++)
				sNumbers += "," + i;
			return sNumbers;
		}
	}
}
