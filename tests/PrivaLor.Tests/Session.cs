using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PrivaLor;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PrivaLor.Tests
{
    /// <summary>
    /// One test's run of the program: the device stand-in from stubs/ in its own process, and Form1
    /// built as Program.Main builds it, on a UI thread shared by all tests. The test acts on the
    /// window's controls and closes every message box the program shows.
    /// </summary>
    public class Session : IDisposable
    {
        static Control ui;
        public Form1 form;
        Process devices;
        Exception failure;
        public List<string> printed = new List<string>();

        //not a static constructor: the UI thread reads ui, which would wait for that constructor
        static void start_ui()
        {
            //the stand-in's broadcast address, as the README points the program's setting at it
            SettingsBase settings = (SettingsBase)typeof(Form1).Assembly.GetType("Config.Properties.Settings").GetProperty("Default").GetValue(null);
            settings["broadcast_ip"] = "127.0.0.9";
            Assert.Equal("127.0.0.9", settings["broadcast_ip"]);
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread thread = new Thread(() =>
            {
                ui = new Control();
                IntPtr handle = ui.Handle;
                ready.Set();
                Application.Run();
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(ready.WaitOne(10000), "the UI thread did not start");
        }

        public Session(bool with_devices = true)
        {
            if (ui == null)
            {
                start_ui();
            }
            if (with_devices)
            {
                start_devices();
            }
        }

        public void start_devices()
        {
            string exe = Path.Combine(Path.GetDirectoryName(typeof(Session).Assembly.Location), "Devices.exe");
            devices = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            devices.OutputDataReceived += (s, e) => { if (e.Data != null) lock (printed) printed.Add(e.Data); };
            devices.BeginOutputReadLine();
            Until(() => Printed("devices listening").Length > 0);
        }

        public void stop_devices()
        {
            devices.Kill();
            Assert.True(devices.WaitForExit(10000), "the devices did not stop");
        }

        public string[] Printed(string part)
        {
            lock (printed)
            {
                return printed.Where(l => l.Contains(part)).ToArray();
            }
        }

        /// <summary>Builds Form1 as Program.Main does and shows it; returns at once.</summary>
        public void Start()
        {
            ui.BeginInvoke((Action)(() =>
            {
                try
                {
                    ResxEdit.Lang.Init();
                    ResxEdit.Lang.languageflag = 0;
                    Form1 built = new Form1();
                    built.Show();
                    form = built;
                }
                catch (Exception e)
                {
                    failure = e;
                }
            }));
        }

        public Session Open()
        {
            Start();
            Until(() => form != null || failure != null);
            Assert.Null(failure);
            return this;
        }

        public static void Until(Func<bool> done, int seconds = 10)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(watch.Elapsed.TotalSeconds < seconds, "timed out");
                Thread.Sleep(20);
            }
        }

        public T On<T>(Func<T> f)
        {
            return Ui(f);
        }

        /// <summary>Runs f on the UI thread through the control that lives as long as that thread,
        /// and fails when the thread does not run it in time.</summary>
        public static T Ui<T>(Func<T> f)
        {
            IAsyncResult result = ui.BeginInvoke(f);
            Assert.True(result.AsyncWaitHandle.WaitOne(10000), "the UI thread did not answer");
            return (T)ui.EndInvoke(result);
        }

        public object Field(string name)
        {
            return typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        public Control Control(string name)
        {
            return (Control)Field(name);
        }

        public string Text(string control)
        {
            return On(() => Control(control).Text);
        }

        public void Type(string control, string text)
        {
            On(() => Control(control).Text = text);
        }

        /// <summary>Clicks a button as a user would; returns at once, as a message box may open.</summary>
        public void Click(string button)
        {
            ui.BeginInvoke((Action)(() => ((Button)Control(button)).PerformClick()));
        }

        public void Menu(string item)
        {
            ui.BeginInvoke((Action)(() => ((ToolStripMenuItem)Field(item)).PerformClick()));
        }

        public string Status()
        {
            return On(() => ((ToolStripStatusLabel)Field("toolStripStatusLabel2")).Text);
        }

        public void WaitStatus(string text, int seconds = 10)
        {
            Until(() => Status() == text, seconds);
        }

        static Form Open_form(string type_name)
        {
            return Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == type_name && f.Visible));
        }

        /// <summary>Acts on an open dialog, then waits until its modal loop has ended and the code
        /// that showed it has gone on; calls made before that would run inside the loop.</summary>
        public static void Done(Form dialog, Action act)
        {
            Ui(() => { act(); return 0; });
            Until(() => Ui(() => !dialog.Modal));
        }

        /// <summary>Waits for the next message box, closes it and returns its text.</summary>
        public static string Message(int seconds = 10)
        {
            Form box = null;
            Until(() => (box = Open_form("MessageBoxForm")) != null, seconds);
            string text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
            Done(box, box.Close);
            return text;
        }

        public static bool Dialog_open(string type_name)
        {
            return Open_form(type_name) != null;
        }

        public static Form Dialog(string type_name)
        {
            Form dialog = null;
            Until(() => (dialog = Open_form(type_name)) != null);
            return dialog;
        }

        /// <summary>Searches with the stand-in's check code and connects to the first device.</summary>
        public Session Connected()
        {
            Open();
            Type("comboBox3", "8888");
            Click("btnSearch");
            WaitStatus("Search finished");
            Click("btnConnect");
            WaitStatus("Custom commands received!");
            return this;
        }

        public void Dispose()
        {
            try
            {
                //a message box or dialog that a failing test left open would hold the next tests
                Form left;
                while ((left = Ui(() => Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal))) != null)
                {
                    Done(left, left.Close);
                }
                if (form != null)
                {
                    On(() =>
                    {
                        ((System.Timers.Timer)Field("timer")).Stop();
                        ((System.Timers.Timer)Field("timer2")).Stop();
                        Udp_Connect connect = (Udp_Connect)Field("connect");
                        if (connect != null)
                        {
                            connect.close();
                        }
                        form.Dispose();
                        return 0;
                    });
                }
            }
            finally
            {
                if (devices != null && !devices.HasExited)
                {
                    stop_devices();
                }
            }
        }
    }
}
