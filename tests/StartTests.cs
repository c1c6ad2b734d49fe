/*
 * Covers the main window's start and exit. It checks the defaults when no settings file exists,
 * the preferences written and read back on the next start, the view toggles, and the removal of
 * temporary files on exit. Each test runs inside Ui.WithoutSettings, so it begins with no settings
 * file, and the first Ui.Start creates one at CompareDocsMain.OptionFile.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using CompareDocs_PDF;
using Xunit;

namespace CompareDocs.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainWindowOpensWithTitleEmptyReportAndDefaultSettings()
        {
            Ui.WithoutSettings(() =>
            {
                var main = Ui.Start();
                Assert.Equal("No Files Loaded - CompareDocs-PDF v1.10.1", main.Text);
                Assert.Equal(0, main.ImLb.Count);
                Assert.Equal(5, Ui.Get<StatusBar>(main, "sbrMain").Panels.Count);
                // Starting without settings writes the option file and leaves all four
                // compare-with flags on.
                Assert.True(File.Exists(CompareDocsMain.OptionFile));
                Assert.True(main.CompareWithASCII && main.CompareWithHTML && main.CompareWithWord && main.CompareWithPDF);
                Assert.Equal(-1, main.IgnoreNoOfDashes);
                main.Close();
            });
        }

        [Fact]
        public void SettingsAreReadBackAndViewTogglesSwitchWhatTheyName()
        {
            Ui.WithoutSettings(() =>
            {
                var main = Ui.Start();
                main.IgnoreCase = true;
                main.IgnoreNoOfDashes = 3;
                main.SetMarkingColor(2, 6);
                // WritePreferences saves the changed fields, and the next Ui.Start reads them
                // back. The colour set for slot 2 returns as a hex string in aHex[2].
                main.WritePreferences();
                main.Close();

                main = Ui.Start();
                Assert.True(main.IgnoreCase);
                Assert.Equal(3, main.IgnoreNoOfDashes);
                Assert.Equal("#FF0000", main.aHex[2]);

                Ui.Call(main, "mnuToolbar_Click", null, null);
                Assert.False(main.tbrMain.Visible);
                Assert.False(Ui.Get<MenuItem>(main, "mnuToolbar").Checked);
                Ui.Call(main, "tbrMain_ButtonClick", null, new ToolBarButtonClickEventArgs(Ui.Get<ToolBarButton>(main, "tbrbtnSummaryReport")));
                Assert.False(Ui.Get<Panel>(main, "panel2").Visible);
                // The height of panel1 is taken before splitting and serves as the measure for the
                // stacked layout.
                int across = Ui.Get<Panel>(main, "panel1").Height;
                Ui.Call(main, "mnuSplitter_Click", null, null);
                Assert.Equal(DockStyle.Top, main.groupbox_org.Dock);
                // Stacked top and bottom, the processed group gets about half that height, at most
                // 10 pixels below it. Switching back docks the source group on the left and
                // restores the full height.
                Assert.InRange(main.groupbox_mod.Height, across / 2 - 10, across / 2);
                Assert.InRange(Ui.Get<Splitter>(main, "splitter1").Height, 1, 10);
                Ui.Call(main, "mnuSplitter_Click", null, null);
                Assert.Equal(DockStyle.Left, main.groupbox_org.Dock);
                Assert.InRange(Ui.Get<Splitter>(main, "splitter1").Width, 1, 10);
                Assert.Equal(across, main.groupbox_mod.Height);
                // Selecting a menu entry puts its help text in panMessage, and leaving the menu
                // clears it.
                Ui.Call(main, "mnuOpen_Select", null, null);
                Assert.NotEqual("", main.panMessage.Text);
                Ui.Call(main, "mnuMain_MouseLeave", null, null);
                Assert.Equal("", main.panMessage.Text);
                main.Close();
            });
        }

        [Fact]
        public void ExitDeletesTheTempFilesThatTheSettingsList()
        {
            Ui.WithoutSettings(() =>
            {
                var main = Ui.Start();
                string temp = Path.Combine(Path.GetTempPath(), "cdtest-copy.pdf");
                string merge = Path.Combine(Path.GetTempPath(), "Merge.txt");
                string kept = Path.Combine(Path.GetTempPath(), "cdtest-kept.txt");
                foreach (string file in new[] { temp, merge, kept }) File.WriteAllText(file, "x");
                var xml = new XmlDocument();
                xml.Load(CompareDocsMain.OptionFile);
                // A File element added under the second child of the settings root lists a file
                // that must be deleted.
                xml.DocumentElement.ChildNodes[1].AppendChild(xml.CreateElement("File")).InnerText = temp;
                xml.Save(CompareDocsMain.OptionFile);
                // Of the two URLs passed, only the Merge.txt one is deleted, along with the listed
                // file; the other file stays.
                main.DeleteFiles("file:///" + kept, "file:///" + merge);
                Assert.False(File.Exists(temp));
                Assert.False(File.Exists(merge));
                Assert.True(File.Exists(kept));
                File.Delete(kept);

                // A processed PDF opened after a Word file: its copy is recorded, and the exit deletes it.
                string dir = Ui.Folder();
                string rtf = Path.Combine(dir, "processed.rtf");
                File.WriteAllText(rtf, @"{\rtf1\ansi\pard The quick brown fox\par}");
                var before = Directory.GetFiles(Path.GetTempPath(), "*tempPro.pdf");
                Ui.Open(main, OpenTests.SourcePdf(dir), rtf);
                Ui.Open(main, Path.Combine(dir, "source.pdf"), Ui.Pdf(Path.Combine(dir, "processed.pdf"), new[] { "The quick brown fox" }));
                // Except and Single require exactly one new copy. Files present before the open
                // are excluded by the snapshot taken before.
                string copy = Directory.GetFiles(Path.GetTempPath(), "*tempPro.pdf").Except(before).Single();
                main.Close();
                Assert.False(File.Exists(copy));
            });
        }
    }
}
