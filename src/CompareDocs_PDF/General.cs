using System;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;

namespace CompareDocs_PDF
{
	/// <summary>
	/// Text filters and counts shared by the readers. Every filter turns what is not compared into
	/// spaces, one for one, so that an offset into the filtered text still points at the same
	/// character of the text that the viewer shows.
	/// </summary>
	public class General
	{
		/// <summary>
		/// Word and PDF text: control characters become spaces, except the tab, the line feed, the
		/// bell (a table cell end) and char 1 (an embedded object), which later steps still read.
		/// </summary>
		public void FilterWordText(ref StringBuilder sb)
		{
			for (int i = 0; i < sb.Length; i++)
			{
				char c = sb[i];
				if (c < ' ' && c != '\t' && c != '\n' && c != '\a' && c != (char)1)
					sb[i] = c == (char)30 ? '-' : ' ';
			}
		}

		/// <summary>The text of an HTML page: every control character becomes a space.</summary>
		public void FilterHTMLText(ref StringBuilder sb)
		{
			FilterTxtFileText(ref sb);
		}

		/// <summary>The text of a text file: every control character becomes a space.</summary>
		public void FilterTxtFileText(ref StringBuilder sb)
		{
			for (int i = 0; i < sb.Length; i++)
			{
				if (sb[i] < ' ')
					sb[i] = ' ';
			}
		}

		/// <summary>
		/// Each listed tag, opening or closing, with or without attributes, becomes spaces; "b" or
		/// "&lt;b&gt;" both name the tag b.
		/// </summary>
		public void FilterTags(ref StringBuilder sb, ref ArrayList tags)
		{
			if (tags == null)
				return;
			string text = sb.ToString();
			foreach (object tag in tags)
			{
				string name = tag.ToString().Trim().Trim('<', '>', '/');
				if (name.Length == 0)
					continue;
				foreach (Match m in Regex.Matches(text, "</?" + Regex.Escape(name) + @"(\s[^>]*)?/?>", RegexOptions.IgnoreCase))
					Blank(sb, m.Index, m.Length);
			}
		}

		/// <summary>Space-like symbols (no-break, en, em, thin and ideographic spaces) become plain spaces.</summary>
		public void AddSpacesInSpacialSymbols(ref StringBuilder sb)
		{
			for (int i = 0; i < sb.Length; i++)
			{
				char c = sb[i];
				if (c != ' ' && c != '\n' && char.GetUnicodeCategory(c) == System.Globalization.UnicodeCategory.SpaceSeparator)
					sb[i] = ' ';
				else if (c == '\u200b' || c == '\u2028' || c == '\u2029')
					sb[i] = ' ';
			}
		}

		/// <summary>Every occurrence, case ignored, of each ';'-separated text to skip becomes spaces.</summary>
		public void Skip(ref StringBuilder sb, string sTextToSkip)
		{
			if (sTextToSkip == null)
				return;
			string text = sb.ToString();
			foreach (string skip in sTextToSkip.Split(';'))
			{
				if (skip.Trim().Length == 0)
					continue;
				for (int i = text.IndexOf(skip, StringComparison.OrdinalIgnoreCase); i >= 0; i = text.IndexOf(skip, i + skip.Length, StringComparison.OrdinalIgnoreCase))
					Blank(sb, i, skip.Length);
			}
		}

		/// <summary>A page number standing alone on the first line of a page (pages end at a form feed) becomes spaces.</summary>
		public void ReplacePageNoHeader(ref StringBuilder sb)
		{
			ReplacePageNo(sb, true);
		}

		/// <summary>A page number standing alone on the last line of a page becomes spaces.</summary>
		public void ReplacePageNoFooter(ref StringBuilder sb)
		{
			ReplacePageNo(sb, false);
		}

		private static readonly Regex PageNumber = new Regex(@"^\s*(page\s*)?[-\u2013]?\s*\d+\s*[-\u2013]?\s*(of\s*\d+)?\s*$", RegexOptions.IgnoreCase);

		private void ReplacePageNo(StringBuilder sb, bool header)
		{
			string text = sb.ToString();
			int pageStart = 0;
			while (pageStart <= text.Length)
			{
				int pageEnd = text.IndexOf('\f', pageStart);
				if (pageEnd < 0)
					pageEnd = text.Length;
				string[] lines = text.Substring(pageStart, pageEnd - pageStart).Split('\n');
				int offset = 0, found = -1, foundOffset = 0;
				for (int i = 0; i < lines.Length; i++)
				{
					if (lines[i].Trim().Length > 0 && (found < 0 || !header))
					{
						found = i;
						foundOffset = offset;
					}
					offset += lines[i].Length + 1;
				}
				if (found >= 0 && PageNumber.IsMatch(lines[found]))
					Blank(sb, pageStart + foundOffset, lines[found].TrimEnd('\r').Length);
				pageStart = pageEnd + 1;
			}
		}

		/// <summary>Runs of at least iNoOfDashes hyphens become spaces; a negative count turns this off.</summary>
		public void ReplaceHypen(ref string sText, int iNoOfDashes)
		{
			if (iNoOfDashes >= 0)
				ReplaceChar(ref sText, iNoOfDashes, "-");
		}

		/// <summary>Runs of at least iNoOfChars of sChar become spaces.</summary>
		public void ReplaceChar(ref string sText, int iNoOfChars, string sChar)
		{
			if (sText == null || sChar.Length == 0)
				return;
			StringBuilder sb = new StringBuilder(sText);
			string pattern = "(" + Regex.Escape(sChar) + "){" + Math.Max(1, iNoOfChars) + ",}";
			foreach (Match m in Regex.Matches(sText, pattern))
				Blank(sb, m.Index, m.Length);
			sText = sb.ToString();
		}

		/// <summary>The pieces between delimiters that hold more than white space.</summary>
		public int WordCount(string sText, char cDelimiter)
		{
			int count = 0;
			foreach (string word in sText.Split(cDelimiter))
			{
				if (word.Trim().Length > 0)
					count++;
			}
			return count;
		}

		public int CharCount(ref string sText, char c)
		{
			int count = 0;
			foreach (char ch in sText)
			{
				if (ch == c)
					count++;
			}
			return count;
		}

		/// <summary>Occurrences of the two-character text, not overlapping: "\a\a\a" holds one "\a\a".</summary>
		public int DoubleCharCount(ref string sText, string sChars)
		{
			int count = 0;
			for (int i = sText.IndexOf(sChars); i >= 0; i = sText.IndexOf(sChars, i + sChars.Length))
				count++;
			return count;
		}

		private static void Blank(StringBuilder sb, int start, int length)
		{
			for (int i = start; i < start + length && i < sb.Length; i++)
			{
				if (sb[i] != '\n' && sb[i] != '\a' && sb[i] != (char)1)
					sb[i] = ' ';
			}
		}
	}
}
