/*
 * Tests the Batch mode tab of Form1 through Session. Choosing the tab opens a password dialog,
 * which answer fills and confirms through the dialog's private textBox1 and btnOK fields. Each
 * test then checks which tab stays selected, what the dialog hands its callback, or how batch
 * requests reach the device process and how empty fields are refused.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace PrivaLor.Tests
{
    /// <summary>Jobs 17 to 19: the Batch mode tab behind the admin password.</summary>
    public class BatchModeTests
    {
        static void answer(Form dialog, string password)
        {
            Session.Done(dialog, () =>
            {
                ((TextBox)dialog.GetType().GetField("textBox1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).Text = password;
                ((Button)dialog.GetType().GetField("btnOK", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).PerformClick();
            });
        }

        //returns at once, as the password dialog opens
        static void choose_batch_tab(Session s)
        {
            TabControl tabs = (TabControl)s.Control("tabControl1");
            s.On(() => tabs.BeginInvoke((MethodInvoker)(() => tabs.SelectedIndex = 1)));
        }

        /// <summary>
        /// Index 1 is the Batch mode tab, as the first test's last check confirms.
        /// </summary>
        static int tab(Session s)
        {
            return s.On(() => ((TabControl)s.Control("tabControl1")).SelectedIndex);
        }

        [Fact]
        public void The_batch_tab_opens_only_with_the_admin_password()
        {
            using (Session s = new Session(false).Open())
            {
                choose_batch_tab(s);
                // A lower-case password is refused, so the selection falls back to the first tab.
                answer(Session.Dialog("Password_Dialog"), "gvsgvs");
                Session.Until(() => tab(s) == 0);

                choose_batch_tab(s);
                Form dialog = Session.Dialog("Password_Dialog");
                // Closing the dialog without OK is treated the same way.
                Session.Done(dialog, dialog.Close);
                Session.Until(() => tab(s) == 0);

                choose_batch_tab(s);
                answer(Session.Dialog("Password_Dialog"), "GVSGVS");
                // The tab is read only after the dialog has gone, so the selection has settled.
                Session.Until(() => !Session.Dialog_open("Password_Dialog"));
                Assert.Equal(1, tab(s));
                Assert.Equal("Batch mode", s.On(() => ((TabControl)s.Control("tabControl1")).SelectedTab.Text));
            }
        }

        [Fact]
        public void The_password_dialog_delivers_the_password_once_on_OK()
        {
            using (new Session(false))
            {
                List<string> delivered = new List<string>();
                Password_Dialog dialog = Session.Ui(() => new Password_Dialog(delivered.Add));
                // Show is not modal, so the Done call inside answer finds the dialog not modal and
                // returns right after the click.
                Session.Ui(() => { dialog.Show(); return 0; });
                answer(dialog, "GVSGVS");
                // A single entry shows the callback ran exactly once for one OK click.
                Assert.Equal(new[] { "GVSGVS" }, delivered);
            }
        }

        [Fact]
        public void An_activated_batch_request_reaches_every_device_and_empty_fields_are_refused()
        {
            using (Session s = new Session().Open())
            {
                choose_batch_tab(s);
                answer(Session.Dialog("Password_Dialog"), "GVSGVS");
                Session.Until(() => !Session.Dialog_open("Password_Dialog"));

                s.Click("btnActivate_multi_mode");
                Assert.Equal("Please enter the check code first!", Session.Message());
                s.Type("comboBox3", "8888");
                s.Click("btnActivate_multi_mode");
                // The button shows the seconds left from 90, and seeing 89 within 3 seconds shows
                // that the countdown runs.
                Session.Until(() => s.Text("btnActivate_multi_mode") == "Batch mode on 90s");
                Assert.True(s.On(() => s.Control("panel1").Enabled));
                Session.Until(() => s.Text("btnActivate_multi_mode") == "Batch mode on 89s", 3);

                s.Type("textBox5", "HW5.5");
                s.Click("btnConfigure");
                // Two lines, one from each device's address, show that the one request reached
                // both devices.
                Session.Until(() => s.Printed("batch hardware version HW5.5").Length == 2);
                Assert.Single(s.Printed("Device-A 127.0.0.2: batch hardware version"));
                Assert.Single(s.Printed("Device-B 127.0.0.3: batch hardware version"));

                // An emptied hardware version is refused with a message, and so is running an
                // empty custom command.
                s.Type("textBox5", "");
                s.Click("btnConfigure");
                Assert.Equal("The hardware version cannot be empty!", Session.Message());
                s.Click("btnExecute_2");
                Assert.Equal("The custom command cannot be empty!", Session.Message());
            }
        }
    }
}
