using System.Runtime.InteropServices;

namespace CompareDocs_PDF
{
	/// <summary>A window's rectangle as user32 gives it (RECT).</summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct rect
	{
		public int Left;
		public int Top;
		public int Right;
		public int Bottom;
	}
}
