using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Galdara.ENCAnalyzeTool;

namespace Galdara.Tests
{
    /// <summary>
    /// Drives the program's window as a user would: clicks its controls, answers its file dialog
    /// and reads and closes the message boxes it shows. Needs a display (xvfb-run).
    /// </summary>
    static class Ui
    {
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>Creates and shows the window as Main does, so that its Load handler runs.</summary>
        public static frmTool Open()
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            frmTool form = new frmTool();
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static T Get<T>(object owner, string field)
        {
            return (T)owner.GetType().GetField(field, Private).GetValue(owner);
        }

        /// <summary>The program's settings (Properties.Settings.Default).</summary>
        public static System.Configuration.ApplicationSettingsBase Settings
        {
            get
            {
                Type type = typeof(frmTool).Assembly.GetType("Galdara.ENCAnalyzeTool.Properties.Settings");
                return (System.Configuration.ApplicationSettingsBase)type.GetProperty("Default").GetValue(null);
            }
        }

        /// <summary>
        /// Runs act on this thread; meanwhile each message box is read and closed, a file dialog
        /// gets the given file names and Open, a folder dialog the first of them and OK. Returns
        /// the texts of the message boxes.
        /// </summary>
        public static List<string> Answer(Action act, params string[] files)
        {
            List<string> messages = new List<string>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += delegate
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (dialog.GetType().Name == "MessageBoxForm")
                    {
                        messages.Add((string)dialog.GetType().GetField("msgbox_text", Private).GetValue(dialog));
                        dialog.Close();
                    }
                    else if (dialog.GetType().Name == "DialogForm" && dialog.Controls.OfType<TreeView>().Any())
                    {
                        object owner = dialog.GetType().GetField("owner", Private).GetValue(dialog);
                        owner.GetType().GetField("selectedPath", Private).SetValue(owner, files[0]);
                        dialog.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
                    }
                    else if (dialog.GetType().Name == "DialogForm" && dialog.Controls.OfType<ComboBox>().Count() > 1)
                    {
                        dialog.Controls.OfType<ComboBox>().ElementAt(1).Text = string.Join(" ", files.Select(f => "\"" + f + "\""));
                        dialog.Controls.OfType<Button>().First(b => b.Text == "Open").PerformClick();
                    }
                }
            };
            timer.Start();
            try
            {
                act();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            return messages;
        }

        public static void Click(Form form, string button)
        {
            ((Button)form.Controls.Find(button, true)[0]).PerformClick();
        }

        /// <summary>Clicks Run and waits, pumping the window's events, until the run has ended.</summary>
        public static List<string> Run(frmTool form)
        {
            return Answer(delegate
            {
                Click(form, "btnRun");
                Button run = (Button)form.Controls.Find("btnRun", true)[0];
                DateTime end = DateTime.Now.AddMinutes(5);
                while (!run.Enabled && DateTime.Now < end)
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
                for (int i = 0; i < 20; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
            });
        }

        /// <summary>Adds cells through the toolbar's Add button and its file dialog.</summary>
        public static List<string> Add(frmTool form, params string[] cells)
        {
            ToolStrip bar = (ToolStrip)form.Controls.Find("toolStrip1", true)[0];
            return Answer(() => bar.Items["tbtnAdd"].PerformClick(), cells);
        }
    }
}
