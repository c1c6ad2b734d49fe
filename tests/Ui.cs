using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CompareDocs_PDF;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace CompareDocs.Tests
{
    /// <summary>Runs test code on a UI thread of its own and answers the message boxes it shows.</summary>
    public static class Ui
    {
        public static readonly List<string> Messages = new List<string>();

        /// <summary>Runs on every tick of the message-box timer, e.g. to press a button of a dialog.</summary>
        public static Action OnTick;

        public static void Run(Action action)
        {
            Messages.Clear();
            OnTick = null;
            Exception error = null;
            var thread = new Thread(() =>
            {
                var timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += delegate { CloseMessageBoxes(); if (OnTick != null) OnTick(); };
                timer.Start();
                try { action(); }
                catch (Exception e) { error = e; }
                finally { timer.Dispose(); }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null) throw new Exception(error.Message, error);
        }

        private static void CloseMessageBoxes()
        {
            foreach (Form form in new List<Form>(Application.OpenForms.Cast()))
            {
                if (form.GetType().Name != "MessageBoxForm") continue;
                Messages.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
                form.Close();
            }
        }

        private static IEnumerable<Form> Cast(this FormCollection forms)
        {
            foreach (Form f in forms) yield return f;
        }

        public static object Call(object target, string method, params object[] args)
        {
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        public static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(target);
        }

        public static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).SetValue(target, value);
        }

        /// <summary>A PDF of the given pages, each a list of lines, in Helvetica.</summary>
        public static string Pdf(string path, params string[][] pages)
        {
            var builder = new PdfDocumentBuilder();
            var font = builder.AddStandard14Font(Standard14Font.Helvetica);
            foreach (string[] lines in pages)
            {
                var page = builder.AddPage(UglyToad.PdfPig.Content.PageSize.A4);
                for (int i = 0; i < lines.Length; i++)
                    page.AddText(lines[i], 12, new UglyToad.PdfPig.Core.PdfPoint(50, 780 - 20 * i), font);
            }
            File.WriteAllBytes(path, builder.Build());
            return path;
        }

        /// <summary>The main window as the program starts it, shown.</summary>
        public static CompareDocsMain Start()
        {
            var main = new CompareDocsMain();
            main.Show();
            Application.DoEvents();
            return main;
        }

        /// <summary>Runs a UI test with no Option-PDF.xml at first, then puts the user's back.</summary>
        public static void WithoutSettings(Action action)
        {
            string backup = CompareDocsMain.OptionFile + ".bak";
            if (File.Exists(CompareDocsMain.OptionFile)) File.Copy(CompareDocsMain.OptionFile, backup, true);
            File.Delete(CompareDocsMain.OptionFile);
            try { Run(action); }
            finally
            {
                File.Delete(CompareDocsMain.OptionFile);
                if (File.Exists(backup)) File.Move(backup, CompareDocsMain.OptionFile);
            }
        }

        /// <summary>File > Open with a source and processed files, through SelectDocs' own OK.</summary>
        public static void Open(CompareDocsMain main, string source, params string[] processed)
        {
            // SelectDocs copies the blank Word document from Icons beside the running program,
            // which in a test run is the test host.
            string icons = Path.Combine(Application.StartupPath, "Icons");
            if (!File.Exists(Path.Combine(icons, "8e77a49c.DOC")))
            {
                Directory.CreateDirectory(icons);
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Icons", "8e77a49c.DOC"), Path.Combine(icons, "8e77a49c.DOC"), true);
            }
            var dlg = new SelectDocs();
            dlg.Owner = main;
            dlg.Show();
            Get<TextBox>(dlg, "txtFilePath").Text = source;
            foreach (string file in processed) Get<ListBox>(dlg, "lstFileList").Items.Add(file);
            Call(dlg, "cmdOK_Click", null, EventArgs.Empty);
            Application.DoEvents();
        }

        /// <summary>The filter of the last file dialog answered.</summary>
        public static string FileDialogFilter;

        /// <summary>Answers the next file dialog with a file name.</summary>
        public static void AnswerFileDialog(string fileName)
        {
            AnswerFirst(form => form.GetType().Name == "DialogForm", form =>
            {
                object dialog = form.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                var flags = BindingFlags.NonPublic | BindingFlags.Instance;
                FileDialogFilter = ((FileDialog)dialog).Filter;
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", flags).GetValue(dialog)).Text = fileName;
                ((Button)typeof(FileDialog).GetField("openSaveButton", flags).GetValue(dialog)).PerformClick();
            });
        }

        /// <summary>Does something with the next dialog of a title, once it is shown.</summary>
        public static void Answer(string title, Action<Form> answer)
        {
            AnswerFirst(form => form.Text == title && form.Visible, answer);
        }

        /// <summary>Answers the next input box with a text.</summary>
        public static void AnswerInputBox(string title, string text)
        {
            Answer(title, form =>
            {
                foreach (Control c in form.Controls) if (c is TextBox) c.Text = text;
                foreach (Control c in form.Controls) if (c is Button && ((Button)c).DialogResult == DialogResult.OK) ((Button)c).PerformClick();
            });
        }

        /// <summary>Answers the first open form that matches, once.</summary>
        private static void AnswerFirst(Func<Form, bool> match, Action<Form> answer)
        {
            OnTick = () =>
            {
                foreach (Form form in new List<Form>(Application.OpenForms.Cast()))
                {
                    if (!match(form)) continue;
                    OnTick = null;
                    // Later, from the dialog's own loop, so that a message box it shows is answered too.
                    form.BeginInvoke((Action)(() => answer(form)));
                    return;
                }
            };
        }

        /// <summary>Chooses a report item as a click does, and waits for its marks.</summary>
        public static void Choose(CompareDocsMain main, int index)
        {
            main.ImLb.SelectedIndex = index;
            for (int i = 0; i < 10; i++) { Thread.Sleep(20); Application.DoEvents(); }
        }

        /// <summary>The text under each painted run of a viewer, runs apart by "|".</summary>
        public static string Marked(Control host)
        {
            var view = host.Controls.OfType<Stubs.TextView>().Last();
            var sb = new System.Text.StringBuilder();
            bool inRun = false;
            for (int i = 0; i < view.Content.Length; i++)
            {
                bool painted = !view.GetBack(i).IsEmpty;
                if (painted && !inRun && sb.Length > 0) sb.Append('|');
                if (painted) sb.Append(view.Content[i]);
                inRun = painted;
            }
            return sb.ToString();
        }

        /// <summary>A fresh folder for one test's files.</summary>
        public static string Folder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "cdtest-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
