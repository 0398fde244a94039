using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

// Windows Forms under Mono runs one form at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: Tests.DialogsAnswered]

namespace Tests
{
    /// <summary>
    /// A board folder for the LibComm stand-in, made in the temp folder for one test.
    /// </summary>
    internal sealed class Board : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "board_" + Guid.NewGuid().ToString("N"));

        public Board()
        {
            Directory.CreateDirectory(Folder);
        }

        public string this[string api]
        {
            get { return Path.Combine(Folder, api + ".bin"); }
        }

        public void Write(string api, byte[] payload)
        {
            File.WriteAllBytes(this[api], payload);
        }

        public byte[] Read(string api)
        {
            using (FileStream file = new FileStream(this[api], FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                byte[] data = new byte[file.Length];
                file.Read(data, 0, data.Length);
                return data;
            }
        }

        /// <summary>
        /// Removes the board's files. The folder stays, because Mono's file dialog opens again
        /// in the folder it was last used in.
        /// </summary>
        public void Dispose()
        {
            foreach (string file in Directory.GetFiles(Folder))
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// The control of that name anywhere inside the form.
        /// </summary>
        public static T Find<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }
    }
}

namespace Tests
{
    /// <summary>
    /// Runs the message loop of the test thread while the forms work, and answers the message
    /// boxes they show, keeping their texts.
    /// </summary>
    internal static class Ui
    {
        public static readonly System.Collections.Generic.List<string> Messages = new System.Collections.Generic.List<string>();

        /// <summary>
        /// Mono's file dialog remembers the last folder and files of earlier runs, which the tests
        /// have removed since; it starts afresh.
        /// </summary>
        static Ui()
        {
            File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".mono", "mwf_config"));
        }

        /// <summary>
        /// Raises a mouse event (OnMouseDown, OnMouseMove, OnMouseUp, OnMouseClick) on a control.
        /// </summary>
        public static void Mouse(Control control, string method, int x, int y)
        {
            typeof(Control).GetMethod(method, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        /// <summary>
        /// Presses a key on a control, as its PreviewKeyDown handlers see it.
        /// </summary>
        public static void Press(Control control, Keys key)
        {
            typeof(Control).GetMethod("OnPreviewKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(control, new object[] { new PreviewKeyDownEventArgs(key) });
        }

        /// <summary>
        /// Pumps messages until the condition holds (true) or 10 seconds pass (false).
        /// </summary>
        public static bool Until(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            // A form whose layout keeps changing keeps DoEvents from returning: past the bound,
            // the open forms are closed and the test fails naming them.
            using (new System.Threading.Timer(state =>
            {
                Form[] forms = Application.OpenForms.Cast<Form>().ToArray();
                Unanswered = "The forms " + string.Join(", ", forms.Select(form => form.GetType().Name)) + " did not answer within 15 s.";
                foreach (Form form in forms.Where(form => form.IsHandleCreated))
                {
                    form.BeginInvoke((Action)form.Dispose);
                }
            }, null, 15000, System.Threading.Timeout.Infinite))
            {
                while (DateTime.Now < end)
                {
                    Application.DoEvents();
                    CloseMessageBoxes();
                    if (condition())
                    {
                        return true;
                    }
                    System.Threading.Thread.Sleep(20);
                }
                return false;
            }
        }

        /// <summary>
        /// From now on, every message box is closed as soon as it shows, its text kept in
        /// Messages.
        /// </summary>
        public static void AnswerMessageBoxes()
        {
            Messages.Clear();
            if (s_Timer == null)
            {
                // A box shown on a worker thread is answered from here; the form list may change
                // meanwhile, and the next tick tries again.
                s_Timer = new System.Threading.Timer(state =>
                {
                    try
                    {
                        CloseMessageBoxes();
                    }
                    catch (Exception)
                    {
                    }
                }, null, 50, 50);
            }
        }

        private static System.Threading.Timer s_Timer;

        private static System.Collections.Generic.IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(All(child)));
        }

        private static readonly System.Collections.Generic.Dictionary<Type, Action<Form>> s_Dialogs = new System.Collections.Generic.Dictionary<Type, Action<Form>>();

        /// <summary>
        /// Answers the next dialogs of type T (shown with ShowDialog): the action fills them in,
        /// then OK.
        /// </summary>
        public static void OnDialog<T>(Action<T> fill) where T : Form
        {
            AnswerMessageBoxes();
            lock (s_Dialogs)
            {
                s_Dialogs[typeof(T)] = form => fill((T)form);
            }
        }

        private static readonly System.Collections.Generic.Queue<string> s_Files = new System.Collections.Generic.Queue<string>();

        /// <summary>
        /// The path the next file dialog gets.
        /// </summary>
        public static string PendingFile
        {
            get
            {
                lock (s_Files)
                {
                    return s_Files.Peek();
                }
            }
        }

        /// <summary>
        /// Answers the next open or save file dialog with that path, or cancels it for null.
        /// </summary>
        public static void OnFileDialog(string path)
        {
            AnswerMessageBoxes();
            lock (s_Files)
            {
                s_Files.Enqueue(path);
            }
        }

        private static readonly System.Collections.Generic.Dictionary<Form, DateTime> s_Shown = new System.Collections.Generic.Dictionary<Form, DateTime>();

        /// <summary>
        /// What was closed because it did not answer in time, if anything.
        /// </summary>
        public static string Unanswered;

        private static void CloseMessageBoxes()
        {
            // A dialog that stays open 20 seconds is cancelled, so that its test fails instead
            // of hanging the run.
            lock (s_Shown)
            {
                Form[] shown = Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToArray();
                foreach (Form gone in s_Shown.Keys.Except(shown).ToArray())
                {
                    s_Shown.Remove(gone);
                }
                foreach (Form dialog in shown)
                {
                    if (!s_Shown.ContainsKey(dialog))
                    {
                        s_Shown[dialog] = DateTime.Now;
                    }
                    else if (DateTime.Now - s_Shown[dialog] > TimeSpan.FromSeconds(20))
                    {
                        s_Shown.Remove(dialog);
                        Unanswered = "The dialog \"" + dialog.Text + "\" (" + dialog.GetType().Name + ") was not answered within 20 s.";
                        dialog.BeginInvoke((Action)(() => dialog.DialogResult = DialogResult.Cancel));
                    }
                }
            }
            foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "DialogForm" && f.Visible && f.Modal && f.Tag == null).ToArray())
            {
                lock (s_Files)
                {
                    if (s_Files.Count == 0)
                    {
                        continue;
                    }
                }
                dialog.Tag = "answered";
                dialog.BeginInvoke((Action)(() =>
                {
                    // The dialog's form is used again by the next dialog, so it is answered
                    // only while it runs as a dialog.
                    dialog.Tag = null;
                    if (!dialog.Visible || !dialog.Modal)
                    {
                        return;
                    }
                    // Mono's file dialog draws its pictures' thumbnails on a thread that holds a
                    // lock while it waits for this thread, and Open waits for that lock: the
                    // dialog is answered while the lock is free, else at the next try.
                    object thumbnails = All(dialog).OfType<ListView>().Select(view => view.GetType().GetField("thumbCreator", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(view)).FirstOrDefault(creator => creator != null);
                    object busy = thumbnails?.GetType().GetField("lockobject", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(thumbnails);
                    if (busy != null && !System.Threading.Monitor.TryEnter(busy))
                    {
                        return;
                    }
                    try
                    {
                        string path;
                        lock (s_Files)
                        {
                            path = s_Files.Dequeue();
                        }
                        string[] answers = path == null ? new[] { "Cancel" } : new[] { "Open", "Save" };
                        All(dialog).OfType<ComboBox>().First(box => box.DropDownStyle == ComboBoxStyle.DropDown && box.GetType() == typeof(ComboBox)).Text = path ?? "";
                        All(dialog).OfType<Button>().First(button => answers.Contains(button.Text.Replace("&", ""))).PerformClick();
                    }
                    finally
                    {
                        if (busy != null)
                        {
                            System.Threading.Monitor.Exit(busy);
                        }
                    }
                }));
            }
            foreach (Form dialog in Application.OpenForms.Cast<Form>().ToArray())
            {
                Action<Form> fill;
                lock (s_Dialogs)
                {
                    if (!s_Dialogs.TryGetValue(dialog.GetType(), out fill) || !dialog.IsHandleCreated || !dialog.Visible || !dialog.Modal || dialog.Tag != null)
                    {
                        continue;
                    }
                }
                dialog.Tag = "answered";
                dialog.BeginInvoke((Action)(() =>
                {
                    fill(dialog);
                    dialog.DialogResult = DialogResult.OK;
                }));
            }
            foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray())
            {
                if (box.IsHandleCreated && box.Visible && box.Tag == null)
                {
                    box.Tag = "answered";
                    string text = (string)box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(box);
                    lock (Messages)
                    {
                        Messages.Add(text);
                    }
                    box.BeginInvoke((Action)(() => box.DialogResult = DialogResult.OK));
                }
            }
        }
    }

    /// <summary>
    /// Starts answering the message boxes before each test, and fails a test whose dialog or
    /// form did not answer in time.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    internal sealed class DialogsAnsweredAttribute : Xunit.Sdk.BeforeAfterTestAttribute
    {
        public override void Before(System.Reflection.MethodInfo methodUnderTest)
        {
            Ui.AnswerMessageBoxes();
            Ui.Unanswered = null;
        }

        public override void After(System.Reflection.MethodInfo methodUnderTest)
        {
            if (Ui.Unanswered != null)
            {
                throw new TimeoutException(Ui.Unanswered);
            }
        }
    }
}
