using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Runs a test body on a UI thread of its own and answers the modal dialogs that it opens.</summary>
    internal static class Ui
    {
        // One UI thread serves every test: Mono's X11 driver keeps its clipboard window on the thread
        // that first used it.
        private static readonly BlockingCollection<Action> Work = new BlockingCollection<Action>();
        private static readonly Thread UiThread = new Thread(() => { foreach (Action action in Work.GetConsumingEnumerable()) action(); });

        static Ui()
        {
            UiThread.IsBackground = true;
            UiThread.SetApartmentState(ApartmentState.STA);
            UiThread.Start();
        }

        /// <summary>
        /// Each modal dialog opened while body runs is recorded (a message box by its message, another
        /// form by its title), then handed to onDialog, or closed when there is none.
        /// </summary>
        public static List<string> Run(Action body, Action<Form> onDialog = null)
        {
            List<string> seen = new List<string>();
            HashSet<Form> handled = new HashSet<Form>();
            Exception error = null;
            ManualResetEvent done = new ManualResetEvent(false);
            Action run = () =>
            {
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                    {
                        if (!form.Modal || !form.Visible || !handled.Add(form)) continue;
                        FieldInfo message = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                        seen.Add(message != null ? (string)message.GetValue(form) : form.Text);
                        try { if (onDialog != null) onDialog(form); else form.Close(); }
                        catch (Exception ex) { error = error ?? ex; form.Close(); }
                    }
                };
                timer.Start();
                try { body(); }
                catch (Exception ex) { error = ex; }
                timer.Dispose();
                done.Set();
            };
            if (Thread.CurrentThread == UiThread) run(); else Work.Add(run);
            done.WaitOne();
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
            return seen;
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        public static object Call(object owner, string name, params object[] args)
        {
            try
            {
                return owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static)
                    .Invoke(owner, args);
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }
    }
}
