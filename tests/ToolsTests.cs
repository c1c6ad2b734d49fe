/*
 * Exercises the Tools features: the Options dialog and its effect on the next open and compare,
 * sending the report by mail, printing files and the summary report, and the zoom box. Ui.Answer
 * runs a handler on the form with the given title once it appears. Check and Click set a named
 * check box and click a named button on that form. Ui.Messages collects the messages shown, in
 * order, for the asserts.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CompareDocs_PDF;
using Xunit;

namespace CompareDocs.Tests
{
    public class ToolsTests
    {
        private static void Check(Form form, string box, bool value) { Ui.Get<CheckBox>(form, box).Checked = value; }
        private static void Click(Form form, string button) { Ui.Get<Button>(form, button).PerformClick(); }

        [Fact]
        public void OptionsAreKeptAndSteerTheNextOpenAndCompare()
        {
            string dir = Ui.Folder();
            string pdf = Ui.Pdf(Path.Combine(dir, "source.pdf"), new[] { "Some Words In Title Case here" });
            string rtf = Path.Combine(dir, "processed.rtf");
            File.WriteAllText(rtf, @"{\rtf1\ansi\pard some words in title case here\par}");
            Ui.WithoutSettings(() =>
            {
                var main = Ui.Start();
                // Cancel discards the ticked box, so IgnoreCase stays off.
                Ui.Answer("Options", form => { Check(form, "chkIgnoreCase", true); Click(form, "cmdCancel"); });
                Ui.Call(main, "mnuOption_Click", null, null);
                Assert.False(main.IgnoreCase);
                Ui.Answer("Options", form =>
                {
                    Check(form, "chkIgnoreCase", true);
                    Check(form, "chkASCII", false);
                    Check(form, "chkHTML", false);
                    Check(form, "chkPDF", false);
                    Ui.Get<TextBox>(form, "txtDashes").Text = "x";
                    // x is refused with a message and the dialog stays open, so the same handler
                    // can put 3 in the field and press OK again.
                    Click(form, "cmdOK");
                    Ui.Get<TextBox>(form, "txtDashes").Text = "3";
                    Click(form, "cmdOK");
                });
                Ui.Call(main, "mnuOption_Click", null, null);
                // Single proves the refusal was the only message shown.
                Assert.Equal("A run to ignore is a whole number of at least 1, or empty.", Ui.Messages.Single());
                main.Close();

                main = Ui.Start();
                Assert.True(main.IgnoreCase);
                Assert.Equal(3, main.IgnoreNoOfDashes);
                var dlg = new SelectDocs { Owner = main };
                dlg.Show();
                Ui.AnswerFileDialog(rtf);
                // With ASCII, HTML and PDF off, the file dialog's filter offers only doc and rtf
                // files.
                Ui.Call(dlg, "cmdOutput_Click", null, EventArgs.Empty);
                Assert.Equal("Doc or Rtf files(*.doc;*.rtf;)|*.doc;*.rtf", Ui.FileDialogFilter);
                Ui.Get<TextBox>(dlg, "txtFilePath").Text = pdf;
                Ui.Call(dlg, "cmdOK_Click", null, EventArgs.Empty);
                Ui.Call(main, "Compare");
                // The two texts differ only in case, so with IgnoreCase kept from the previous
                // start, no mismatch is reported.
                Assert.Equal(0, main.ImLb.Count);
                main.Close();
            });
        }

        [Fact]
        public void SendMailDeliversTheReportThroughTheMailServer()
        {
            string dir = Ui.Folder();
            string pdf = OpenTests.SourcePdf(dir);
            string txt = Path.Combine(dir, "processed.txt");
            File.WriteAllText(txt, CompareTests.Processed);
            string mailbox = Path.Combine(dir, "mailbox.txt");
            // Port 0 lets the system choose a free port, which is read back through Port. The
            // server writes what it receives to mailbox.
            var server = new Stubs.SmtpServer(0, mailbox);
            server.Start();
            int port = server.Port;
            // The loop serves sessions until Serve throws, which ends the background thread once
            // the server is stopped.
            new Thread(() => { try { while (true) server.Serve(); } catch { } }) { IsBackground = true }.Start();
            Ui.WithoutSettings(() =>
            {
                var main = Ui.Start();
                Ui.Open(main, pdf, txt);
                Ui.Call(main, "Compare");
                main.From = "qa@example.com";
                main.Bcc = true;
                // Each send sets the mail server and opens the Send Mail dialog. It types the
                // recipients, presses Send and then Cancel to close the dialog.
                Action<string, string> send = (to, mailServer) =>
                {
                    main.MailServer = mailServer;
                    Ui.Answer("Send Mail", form => { Ui.Get<TextBox>(form, "txtTo").Text = to; Click(form, "cmdSend"); Click(form, "cmdCancel"); });
                    Ui.Call(main, "mnuMail_Click", null, null);
                };
                send(" ", "127.0.0.1:" + port);
                send("lead@example.com", "");
                server.Stop();
                send("lead@example.com", "127.0.0.1:" + port);
                // Each of the three failed sends gives one message: a blank recipient, a missing
                // mail server, and a stopped server whose error follows the prefix. None of them
                // reaches the mailbox.
                Assert.Equal("Please enter the address to send the mail to.", Ui.Messages[1]);
                Assert.Equal("Please set the sender and the mail server in Tools > Options.", Ui.Messages[2]);
                Assert.StartsWith("The mail could not be sent: ", Ui.Messages[3]);
                Assert.False(File.Exists(mailbox));

                // A new server on the same port serves one session, for the one send expected to
                // succeed.
                server = new Stubs.SmtpServer(port, mailbox);
                server.Start();
                new Thread(() => { try { server.Serve(); } catch { } }) { IsBackground = true }.Start();
                main.Signature = "Regards, café";
                // A zone whose offset is not a whole number of hours.
                Environment.SetEnvironmentVariable("TZ", "Asia/Kolkata");
                // ClearCachedData makes TimeZoneInfo.Local read TZ again. The offset is taken
                // while the zone is in force, and both are reset in finally for later tests.
                TimeZoneInfo.ClearCachedData();
                TimeSpan offset;
                try { send("boss@example.com; lead@example.com", "127.0.0.1:" + port); offset = TimeZoneInfo.Local.GetUtcOffset(DateTime.Now); }
                finally { Environment.SetEnvironmentVariable("TZ", null); TimeZoneInfo.ClearCachedData(); }
                Assert.Equal("The mail has been sent.", Ui.Messages.Last());
                string mail = File.ReadAllText(mailbox);
                // Both addresses from the semicolon-separated list get a RCPT entry, and with Bcc
                // on, the sender is added as a third.
                Assert.Contains("RCPT TO <boss@example.com> <lead@example.com> <qa@example.com>", mail);
                Assert.Contains("Regards, café", mail);
                // The non-ASCII signature is sent as UTF-8, and the header declares it.
                Assert.Contains("Content-Type: text/plain; charset=utf-8", mail);
                string date = mail.Split('\n').First(l => l.StartsWith("Date: ")).Trim();
                // The Date header must end in the local offset as a sign and hhmm; a zone five and
                // a half hours ahead gives +0530, which needs the minutes part.
                Assert.EndsWith(" " + offset.ToString((offset < TimeSpan.Zero ? "\\-" : "\\+") + "hhmm"), date);
                Assert.Contains("Subject: Summary Report: [" + pdf + "][" + txt + "]", mail);
                Assert.Contains("2\tData missing in Processed file\t1\tfew\t", mail);
                main.Close();
            });
            server.Stop();
        }

        [Fact]
        public void PrintFileAPageRangeAndPrintTheSummaryReport()
        {
            string dir = Ui.Folder();
            string pdf = OpenTests.SourcePdf(dir);
            string txt = Path.Combine(dir, "processed.txt");
            File.WriteAllText(txt, CompareTests.Processed);
            // The print output file is deleted first, so everything read from it later comes from
            // this run.
            File.Delete(Stubs.PrintOut.FilePath);
            Ui.Run(() =>
            {
                var main = Ui.Start();
                Ui.Open(main, pdf, txt);
                Ui.Call(main, "Compare");
                var print = new frmPrint(main);
                print.Show();
                Ui.Call(print, "Print_Click", null, EventArgs.Empty);
                // Printing with no file chosen only shows a message.
                Assert.Equal("Please select the file to print!", Ui.Messages.Last());
                Check(print, "optPrintClient", true);
                Check(print, "optPrintProcess", true);
                Form pages = null;
                Ui.Answer("Print Source File", form =>
                {
                    pages = form;
                    Ui.Get<RadioButton>(form, "optPages").Checked = true;
                    Ui.Get<TextBox>(form, "txtFrom").Text = "2";
                    Ui.Get<TextBox>(form, "txtTo").Text = "3";
                    Click(form, "cmdOK");
                    Ui.Get<TextBox>(form, "txtTo").Text = "2";
                    // The source PDF has two pages, so 2 to 3 is refused with the range message
                    // and 2 to 2 is then accepted.
                    Click(form, "cmdOK");
                });
                Ui.Call(print, "Print_Click", null, EventArgs.Empty);
                Assert.Equal("Please enter a page range from 1 to 2.", Ui.Messages.Last());
                // Disposed once it has answered: left to the finalizer, it used a released font.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                Assert.True(pages.IsDisposed);
                Ui.Call(main, "mnuPrintSR_Click", null, null);
                string printed = File.ReadAllText(Stubs.PrintOut.FilePath);
                Assert.Contains("=== file:///" + txt + " (all pages)", printed);
                Assert.Contains("(pages 2-2)", printed);
                Assert.Contains("Page two starts with", printed);
                // Only page two of the source is printed, so the first page's sentence is absent,
                // while the processed text file is printed whole.
                Assert.DoesNotContain("The quick brown fox jumps over the lazy dog", printed);
                Assert.Contains("3\tData missing in Source file\t2\t\tnew", printed);
                // A processed PDF's range is checked against its own page count.
                Ui.Open(main, pdf, Ui.Pdf(Path.Combine(dir, "processed.pdf"), new[] { "one" }, new[] { "two" }, new[] { "three" }));
                print = new frmPrint(main);
                print.Show();
                Check(print, "optPrintProcess", true);
                Ui.Answer("Print Process File", form =>
                {
                    Ui.Get<RadioButton>(form, "optPages").Checked = true;
                    Ui.Get<TextBox>(form, "txtFrom").Text = "3";
                    Ui.Get<TextBox>(form, "txtTo").Text = "3";
                    Click(form, "cmdOK");
                    // A refused range would leave the dialog open, so it is closed here to let the
                    // test go on.
                    if (form.Visible) form.Close();
                });
                Ui.Call(print, "Print_Click", null, EventArgs.Empty);
                // 3 to 3 is accepted because the processed PDF has three pages, while the source
                // has two.
                Assert.Contains("(pages 3-3)", File.ReadAllText(Stubs.PrintOut.FilePath));
                main.Close();
            });
        }

        [Fact]
        public void TheZoomBoxTakesOnlyAPercentage()
        {
            string dir = Ui.Folder();
            string txt = Path.Combine(dir, "processed.txt");
            File.WriteAllText(txt, "text");
            Ui.Run(() =>
            {
                var main = Ui.Start();
                Ui.Open(main, OpenTests.SourcePdf(dir), txt);
                main.ZoomPDF("150%");
                var view = main.panel4.Controls.OfType<Stubs.TextView>().Single();
                // 150% becomes a zoom factor of 1.5 on the view.
                Assert.Equal(1.5f, Ui.Get<float>(view, "zoom"));
                var zoom = Ui.Get<ComboBox>(main, "cboZoom");
                zoom.Text = "big";
                // The message takes the focus from the box, whose LostFocus must then find a right zoom.
                string whileShown = null;
                // OnTick runs once while the message box is up and records the box's text at that
                // moment.
                Ui.OnTick = () => { Ui.OnTick = null; whileShown = zoom.Text; };
                Ui.Call(main, "cboZoom_KeyDown", zoom, new KeyEventArgs(Keys.Enter));
                // The box already shows the previous zoom while the message is up, so its
                // LostFocus finds a valid value.
                Assert.Equal("150%", whileShown);
                Assert.Equal("Please enter a zoom from 10% to 500%.", Ui.Messages.Single());
                Assert.Equal("150%", zoom.Text);
                main.Close();
            });
        }
    }
}
