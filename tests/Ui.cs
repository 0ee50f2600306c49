using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace POSLinkTest.Tests
{
    /// <summary>Runs a test's windows on a thread of their own and answers the dialogs they open.</summary>
    internal static class Ui
    {
        public static void Run(Action test)
        {
            Exception failure = null;
            Thread thread = new Thread(() =>
            {
                try
                {
                    test();
                }
                catch (Exception e)
                {
                    failure = e;
                }
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(TimeSpan.FromSeconds(60)), "the test's window thread did not finish");
            if (failure != null)
            {
                ExceptionDispatchInfo.Capture(failure).Throw();
            }
        }

        /// <summary>Shows the control in a window of its own.</summary>
        public static Form Show(Control control)
        {
            Form host = new Form();
            host.ClientSize = new System.Drawing.Size(1000, 700);
            control.Dock = DockStyle.Fill;
            host.Controls.Add(control);
            host.Show();
            Application.DoEvents();
            return host;
        }

        /// <summary>Hands the first shown form of the given type to answer, from a timer on this thread.</summary>
        public static void WhenShown(string typeName, Action<Form> answer)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += (sender, e) =>
            {
                for (int i = 0; i < Application.OpenForms.Count; i++)
                {
                    Form form = Application.OpenForms[i];
                    if (form.GetType().Name == typeName && form.Visible)
                    {
                        timer.Dispose();
                        answer(form);
                        return;
                    }
                }
            };
            timer.Start();
        }

        /// <summary>Caption and text of the message box that the click shows, closed by the test.</summary>
        public static string MessageBoxOf(Button button)
        {
            string shown = null;
            WhenShown("MessageBoxForm", box =>
            {
                shown = box.Text + ": " + Field<string>(box, "msgbox_text");
                box.Close();
            });
            button.PerformClick();
            return shown;
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)
                .GetValue(owner);
        }
    }
}
