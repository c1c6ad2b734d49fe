// Stand-in for the DotNetRemoting list box component, which can't be had: a list whose items each
// show an image of an image list before their text.
using System.Drawing;
using System.Windows.Forms;

namespace DotNetRemoting
{
    public class DotNetListBox : ListBox
    {
        public DotNetListBox()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
            ItemHeight = 18;
            HorizontalScrollbar = true;
        }

        public ImageList ImageList { get; set; }

        public int Count { get { return Items.Count; } }

        /// <summary>Adds an item shown with image imageIndex of the image list; returns its index.</summary>
        public int Add(string text, int imageIndex)
        {
            return Items.Add(new Item { Text = text, ImageIndex = imageIndex });
        }

        public void Clear()
        {
            Items.Clear();
        }

        public string GetText(int index)
        {
            return Items[index].ToString();
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index < 0 || e.Index >= Items.Count) return;
            var item = Items[e.Index] as Item;
            int x = e.Bounds.Left + 2;
            if (item != null && ImageList != null && item.ImageIndex >= 0 && item.ImageIndex < ImageList.Images.Count)
            {
                ImageList.Draw(e.Graphics, x, e.Bounds.Top + 1, item.ImageIndex);
                x += ImageList.ImageSize.Width + 4;
            }
            using (Brush brush = new SolidBrush(e.ForeColor))
                e.Graphics.DrawString(Items[e.Index].ToString(), e.Font, brush, x, e.Bounds.Top + 2);
        }

        private class Item
        {
            public string Text;
            public int ImageIndex;
            public override string ToString() { return Text; }
        }
    }
}
