using System.Reflection;

namespace ZensaZa.Tests
{
    /// <summary>
    /// Runs a part of the program's UI on a thread of its own and answers, in order, each modal
    /// window that it opens (message boxes, dialogs, the forms that login opens with ShowDialog).
    /// An answer is a DialogResult (for a message box or a dialog), a string (the folder chosen in
    /// a FolderBrowserDialog) or an Action&lt;Form&gt; that works the window and closes it. A window
    /// that finds no answer left is closed with No, or Cancel, and recorded.
    /// </summary>
    public sealed class Ui
    {
        /// <summary>Prints each window as it is answered (for jobs run by Scenarios).</summary>
        public static bool Echo;
        public readonly List<string> Messages = new List<string>();
        public readonly List<string> Windows = new List<string>();
        public readonly List<string> Unanswered = new List<string>();
        private readonly Queue<object> answers;
        private readonly HashSet<Form> seen = new HashSet<Form>();

        private Ui(object[] answers)
        {
            this.answers = new Queue<object>(answers);
        }

        public static Ui Run(Action action, params object[] answers)
        {
            Ui ui = new Ui(answers);
            Exception failure = null;
            Thread thread = new Thread(() =>
            {
                var timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (s, e) => ui.Answer();
                timer.Start();
                try { action(); }
                catch (Exception ex) { failure = ex; }
                finally { timer.Stop(); timer.Dispose(); ui.DisposeMessageBoxes(); }
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            if (!thread.Join(TimeSpan.FromSeconds(120)))
            {
                throw new TimeoutException("The UI did not finish; windows: " + string.Join(" | ", ui.Windows));
            }
            if (failure != null)
            {
                throw new Exception("The UI failed: " + failure.Message, failure);
            }
            return ui;
        }

        /// <summary>
        /// Mono leaves a message box undisposed. Finalized when the runner unloads the tests, it lays
        /// out its owner, whose font may be finalized already: that fails and the unload times out.
        /// </summary>
        private void DisposeMessageBoxes()
        {
            foreach (Form form in seen.Where(f => !f.IsDisposed && MessageText(f) != null))
            {
                try { form.Dispose(); }
                catch (Exception) { GC.SuppressFinalize(form); }
            }
        }

        private void Answer()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (!form.Modal || !form.Visible || seen.Contains(form))
                {
                    continue;
                }
                seen.Add(form);
                string text = MessageText(form);
                string name = text != null ? "MessageBox: " + text : form.GetType().Name;
                if (text != null)
                {
                    Messages.Add(text);
                }
                Windows.Add(name);
                if (Echo) Console.WriteLine(name);
                object answer = answers.Count > 0 ? answers.Dequeue() : null;
                if (answer is Action<Form> work)
                {
                    // Mono does not fire a timer again while its tick runs: the windows that the
                    // work opens are answered by a timer of their own.
                    using (var nested = new System.Windows.Forms.Timer { Interval = 50 })
                    {
                        nested.Tick += (s, e) => Answer();
                        nested.Start();
                        work(form);
                    }
                    if (!form.IsDisposed && form.Visible) form.Close();
                }
                else if (answer is string folder)
                {
                    FolderBrowserDialog dialog = (FolderBrowserDialog)Get(form, typeof(CommonDialog));
                    typeof(FolderBrowserDialog).GetField("selectedPath", Flags).SetValue(dialog, folder);
                    form.DialogResult = DialogResult.OK;
                }
                else if (answer is DialogResult result)
                {
                    form.DialogResult = result;
                }
                else
                {
                    Unanswered.Add(name);
                    form.DialogResult = text != null && ((MessageBoxButtons)Get(form, typeof(MessageBoxButtons))) == MessageBoxButtons.OK ? DialogResult.OK : DialogResult.No;
                    if (text == null) form.DialogResult = DialogResult.Cancel;
                }
            }
        }

        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        private static string MessageText(Form form)
        {
            FieldInfo field = form.GetType().GetField("msgbox_text", Flags);
            return field == null ? null : (string)field.GetValue(form);
        }

        private static object Get(object owner, Type type)
        {
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Flags | BindingFlags.DeclaredOnly))
                {
                    if (type.IsAssignableFrom(f.FieldType)) return f.GetValue(owner);
                }
            }
            throw new MissingFieldException(owner.GetType().Name, type.Name);
        }

        /// <summary>A private field of the program's form or class, such as a control.</summary>
        public static T Field<T>(object owner, string name)
        {
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Flags | BindingFlags.DeclaredOnly);
                if (f != null) return (T)f.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        /// <summary>Calls a private method, an event handler for example, as the form would.</summary>
        public static object Call(object owner, string method, params object[] args)
        {
            try
            {
                return owner.GetType().GetMethod(method, Flags).Invoke(owner, args);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        /// <summary>Clicks a button of the form, by the name of its field.</summary>
        public static void Click(Form form, string button)
        {
            Field<Button>(form, button).PerformClick();
        }
    }
}
