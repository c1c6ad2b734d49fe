// Stand-in for the printer, which this machine lacks: what would be printed (document, pages,
// text) is added to a print-out text file in the temp folder.
using System;
using System.IO;

namespace Stubs
{
    public static class PrintOut
    {
        public static string FilePath
        {
            get { return Path.Combine(Path.GetTempPath(), "CompareDocs-printout.txt"); }
        }

        public static void Print(string document, string pages, string text)
        {
            File.AppendAllText(FilePath, "=== " + document + " (" + pages + ") " + DateTime.Now + " ===\n" + text + "\n");
        }
    }
}
