// The read-only text view that the viewer stand-ins (Acrobat, Internet Explorer, Word) show their
// documents in: one character cell a character, a background colour a character, scrolled to a
// character on request. Not a product of its own; the stand-ins share it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Stubs
{
    public class TextView : Control
    {
        private string text = "";
        private Color[] back = new Color[0];
        private readonly List<int> lineStarts = new List<int> { 0 };
        private readonly VScrollBar scroll = new VScrollBar();
        private float zoom = 1f;

        public TextView()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
            BackColor = Color.White;
            ForeColor = Color.Black;
            Font = new Font(FontFamily.GenericMonospace, 9f);
            Dock = DockStyle.Fill;
            scroll.Dock = DockStyle.Right;
            scroll.Scroll += delegate { Invalidate(); };
            Controls.Add(scroll);
        }

        /// <summary>The shown text; '\n' ends a line, every other character takes one cell.</summary>
        public string Content
        {
            get { return text; }
            set
            {
                text = value ?? "";
                back = new Color[text.Length];
                lineStarts.Clear();
                lineStarts.Add(0);
                for (int i = 0; i < text.Length; i++)
                    if (text[i] == '\n') lineStarts.Add(i + 1);
                scroll.Minimum = 0;
                scroll.Maximum = lineStarts.Count;
                scroll.Value = 0;
                Invalidate();
            }
        }

        public Color GetBack(int index)
        {
            return index >= 0 && index < back.Length ? back[index] : Color.Empty;
        }

        /// <summary>Paints [start, start+length) with colour; Color.Empty clears it.</summary>
        public void SetBack(int start, int length, Color colour)
        {
            for (int i = Math.Max(0, start); i < Math.Min(back.Length, start + length); i++)
                back[i] = colour;
            Invalidate();
        }

        public void ClearBack()
        {
            back = new Color[text.Length];
            Invalidate();
        }

        /// <summary>Scrolls so that the line holding index is in view, a few lines below the top.</summary>
        public void ScrollTo(int index)
        {
            int line = LineOf(index);
            scroll.Value = Math.Max(0, Math.Min(scroll.Maximum, line - 3));
            Invalidate();
        }

        public int FirstVisibleLine
        {
            get { return scroll.Value; }
            set { scroll.Value = Math.Max(0, Math.Min(scroll.Maximum, value)); Invalidate(); }
        }

        public int LineOf(int index)
        {
            int line = lineStarts.BinarySearch(Math.Max(0, index));
            return line >= 0 ? line : ~line - 1;
        }

        /// <summary>Zoom in percent of the normal size.</summary>
        public void Zoom(int percent)
        {
            zoom = Math.Max(10, percent) / 100f;
            Invalidate();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            scroll.Value = Math.Max(0, Math.Min(scroll.Maximum, scroll.Value - Math.Sign(e.Delta) * 3));
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            using (Font font = new Font(Font.FontFamily, Font.Size * zoom))
            using (Brush fore = new SolidBrush(ForeColor))
            {
                SizeF cell = g.MeasureString("MM", font, PointF.Empty, StringFormat.GenericTypographic);
                float width = cell.Width / 2, height = font.GetHeight(g);
                for (int line = scroll.Value; line < lineStarts.Count; line++)
                {
                    float y = 2 + (line - scroll.Value) * height;
                    if (y > Height) break;
                    int end = line + 1 < lineStarts.Count ? lineStarts[line + 1] - 1 : text.Length;
                    for (int i = lineStarts[line]; i < end; i++)
                    {
                        float x = 2 + (i - lineStarts[line]) * width;
                        if (!back[i].IsEmpty)
                            using (Brush b = new SolidBrush(back[i])) g.FillRectangle(b, x, y, width + 0.5f, height);
                        if (text[i] > ' ')
                            g.DrawString(text[i].ToString(), font, fore, x, y, StringFormat.GenericTypographic);
                    }
                }
            }
        }
    }
}
