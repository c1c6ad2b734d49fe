/*
 * Draws a translucent cyan square annotation over a run of words on one page of an Acrobat PDF. It
 * uses Acrobat COM automation to measure the words' bounding box and the document's JavaScript
 * object to add the annotation. AddAnnot checks whether an annotation's properties can be read on
 * the first page.
 */
using System;
using Microsoft.VisualBasic;

namespace PDFHighLighter.PDFHighLighter
{

    public class PDFHighLighter
    {
        public void HighLight(ref Acrobat.CAcroPDDoc pdDoc, int iStart, int iLenght, int iPageNo)
        {
            Acrobat.CAcroHiliteList oHiliteList = (Acrobat.CAcroHiliteList)Interaction.CreateObject("AcroExch.HiliteList", "");
            // Add WordPos
            checked
            {
                // Checked makes the Int16 casts throw OverflowException when iStart or iLenght
                // exceeds 32767 (for example 40000), instead of silently wrapping to a negative
                // word position.
                oHiliteList.Add((Int16)iStart, (Int16)iLenght);
            }
            // Get JSObject
            dynamic jsObj = pdDoc.GetJSObject();
            // CreatedWord Highlight
            Acrobat.CAcroPDPage oPage = (Acrobat.CAcroPDPage)pdDoc.AcquirePage(iPageNo);
            Acrobat.CAcroPDTextSelect oTextSelect = (Acrobat.CAcroPDTextSelect)oPage.CreateWordHilite(oHiliteList);
            Acrobat.CAcroRect oRect = (Acrobat.CAcroRect)oTextSelect.GetBoundingRect();
            // Copies the selection's bounding box corners into a plain int array so they can be
            // passed to the JavaScript rect property.
            int[] rect = new int[4];
            rect[0] = oRect.Left;
            rect[1] = oRect.Top;
            rect[2] = oRect.right;
            rect[3] = oRect.bottom;

            dynamic annot = jsObj.AddAnnot();
            dynamic props = annot.getProps();
            props.Type = "Square";
            // The type is applied on its own and the props are read again, so the later properties
            // are set on the annotation once it is a Square.
            annot.setProps(props);

            props = annot.getProps();
            props.page = iPageNo;
            props.rect = rect;
            props.opacity = 0.4;
            props.fillcolor = jsObj.Color.cyan;
            props.strokeColor = jsObj.Color.cyan;
            annot.setProps(props);
        }

        public bool AddAnnot(ref Acrobat.CAcroPDDoc pdDoc)
        {
            bool bResult;
            Acrobat.CAcroHiliteList oHiliteList = (Acrobat.CAcroHiliteList)Interaction.CreateObject("AcroExch.HiliteList", "");
            oHiliteList.Add(0, 1);
            dynamic jsObj = pdDoc.GetJSObject();
            Acrobat.CAcroPDPage oPage = (Acrobat.CAcroPDPage)pdDoc.AcquirePage(0);
            Acrobat.CAcroPDTextSelect oTextSelect = (Acrobat.CAcroPDTextSelect)oPage.CreateWordHilite(oHiliteList);
            dynamic annot = jsObj.AddAnnot();
            // Only getProps is guarded, so any failure in the earlier calls propagates to the
            // caller instead of returning false.
            try
            {
                dynamic props = annot.getProps();
                bResult = true;
            }
            catch (Exception)
            {
                bResult = false;
            }
            return bResult;
        }

        public PDFHighLighter()
        {
        }

        static public void Main() { }
    }
}
