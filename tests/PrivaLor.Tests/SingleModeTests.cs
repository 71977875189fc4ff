using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace PrivaLor.Tests
{
    /// <summary>Jobs 1 to 16 through Form1 and the device stand-in.</summary>
    public class SingleModeTests
    {
        [Fact]
        public void Start_shows_the_window_in_English_with_the_socket_open()
        {
            // No device process is needed. Session.Start sets languageflag to 0, so the texts read
            // back are English, and the status bar reports the socket listening on port 10000.
            using (Session s = new Session(false).Open())
            {
                Assert.Equal("Search", s.Text("btnSearch"));
                Assert.Equal("Check code:", s.Text("label_Check_Code"));
                Assert.StartsWith("Configure Tool v1.54", s.On(() => s.form.Text));
                Assert.Equal("Single mode", s.On(() => ((TabControl)s.Control("tabControl1")).SelectedTab.Text));
                Assert.Equal(Form1.GetLocalIPString()[0], s.Text("comboBox1"));
                Assert.Equal("Socket created successfully, listening port:10000", s.On(() => ((ToolStripStatusLabel)s.Field("toolStripStatusLabel1")).Text));
            }
        }

        [Fact]
        public void Local_IP_reopens_the_socket_on_the_address_chosen_and_reports_a_busy_port()
        {
            string ip = Form1.GetLocalIPString()[0];
            //Mono shares a port among sockets unless the first one asks to hold it alone
            using (Socket busy = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp) { ExclusiveAddressUse = true })
            using (Session s = new Session(false))
            {
                // Holding port 10000 on the first local address, the one comboBox1 shows at start,
                // makes Form1's socket fail to open.
                busy.Bind(new IPEndPoint(IPAddress.Parse(ip), 10000));
                // Start, not Open: the failure message box opens before form is set, so Open's
                // wait for form could not end until Message closes the box.
                s.Start();
                Assert.Equal("Listening on the port failed, it may be used by another program", Session.Message());
                Session.Until(() => s.form != null);
                Assert.Null(s.Field("connect"));
                // Freeing the port lets the next selection open a socket again.
                busy.Close();

                ComboBox box = (ComboBox)s.Control("comboBox1");
                s.On(() => box.DataSource = new[] { ip, "127.0.0.1" });
                s.On(() => box.SelectedIndex = 1);
                Udp_Connect connect = (Udp_Connect)s.Field("connect");
                Assert.NotNull(connect);
                Assert.Equal("Socket created successfully, listening port:10000", s.On(() => ((ToolStripStatusLabel)s.Field("toolStripStatusLabel1")).Text));

                //opening the drop-down lists the local addresses anew, and the socket moves to the first
                s.On(() => typeof(ComboBox).GetMethod("OnDropDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { EventArgs.Empty }));
                Assert.Equal(Form1.GetLocalIPString(), s.On(() => box.Items.Cast<string>().ToArray()));
                // A different object shows the socket was made anew for the address listed first.
                Assert.NotSame(connect, s.Field("connect"));
            }
        }

        [Fact]
        public void Search_lists_each_answering_device_once_and_a_click_picks_its_IP()
        {
            using (Session s = new Session().Open())
            {
                s.Type("comboBox3", "8888");
                s.Click("btnSearch");
                // Status goes through the UI thread after the posted click has run, while the
                // search still waits for answers.
                Assert.Equal("Searching...", s.Status());
                s.WaitStatus("Search finished");
                // Each device acted on three search requests, yet the list below holds it once, so
                // repeated answers from one address are listed only once.
                Assert.Equal(3, s.Printed("Device-A 127.0.0.2: search").Length);
                Assert.Equal(3, s.Printed("Device-B 127.0.0.3: search").Length);
                ListView list = (ListView)s.Control("listView1");
                // Names are cut at trailing zero bytes and the rows are sorted, as the order the
                // answers arrive in is not checked.
                string[] rows = s.On(() => list.Items.Cast<ListViewItem>().Select(i => i.Text.TrimEnd('\0') + " " + i.SubItems[1].Text).OrderBy(r => r).ToArray());
                Assert.Equal(new[] { "Device-A 127.0.0.2", "Device-B 127.0.0.3" }, rows);
                // The first row's IP is copied to comboBox2 as the destination.
                Assert.Equal(s.On(() => list.Items[0].SubItems[1].Text), s.Text("comboBox2"));

                // Selecting a row makes its IP the destination.
                s.On(() => list.Items.Cast<ListViewItem>().First(i => i.SubItems[1].Text == "127.0.0.3").Selected = true);
                Assert.Equal("127.0.0.3", s.Text("comboBox2"));
            }
        }

        [Fact]
        public void Search_needs_a_check_code_and_lists_no_device_for_a_wrong_one()
        {
            using (Session s = new Session().Open())
            {
                s.Click("btnSearch");
                Assert.Equal("Please enter the check code first!", Session.Message());
                s.Type("comboBox3", "1111");
                s.Click("btnSearch");
                s.WaitStatus("Search finished");
                Assert.Equal(0, s.On(() => ((ListView)s.Control("listView1")).Items.Count));
                // The devices answer and print only for a matching check code, so with 1111 the
                // search ends with nothing listed.
                Assert.Empty(s.Printed(": search"));
            }
        }

        [Fact]
        public void Connect_connects_fetches_the_custom_commands_and_keeps_shaking_hands()
        {
            using (Session s = new Session().Connected())
            {
                Assert.Equal("Disconnect", s.Text("btnConnect"));
                // One connect line shows the connect request reached Device-A alone.
                Assert.Single(s.Printed("Device-A 127.0.0.2: connect"));
                // Device-A's command list arrives as one text and is split into these three items.
                Assert.Equal(new[] { "open_door", "close_door", "status" }, s.On(() => ((ComboBox)s.Control("comboBox4")).Items.Cast<string>().ToArray()));
                // Two handshakes within 6 seconds show the program keeps sending them while
                // connected.
                Session.Until(() => s.Printed("Device-A 127.0.0.2: handshake").Length >= 2, 6);
            }
        }

        [Fact]
        public void Connect_needs_a_destination_and_a_check_code_and_fails_without_an_answer()
        {
            using (Session s = new Session().Open())
            {
                // The checks come in this order: destination, then check code. A wrong check code
                // gets no answer from Device-A, so the connect fails.
                s.Click("btnConnect");
                Assert.Equal("The destination IP cannot be empty! You can search first to get the list of online devices!", Session.Message());
                s.Type("comboBox2", "127.0.0.2");
                s.Click("btnConnect");
                Assert.Equal("The check code cannot be empty!", Session.Message());
                s.Type("comboBox3", "1111");
                s.Click("btnConnect");
                Assert.Equal("Connection failed, please retry!", Session.Message());
                Assert.Equal("Connect", s.Text("btnConnect"));
                Assert.Equal("Connection failed!", s.Status());
            }
        }

        [Fact]
        public void Disconnect_disconnects_and_reports_a_device_that_does_not_answer()
        {
            using (Session s = new Session().Connected())
            {
                s.Click("btnConnect");
                s.WaitStatus("Disconnected!");
                Assert.Single(s.Printed("Device-A 127.0.0.2: disconnect"));
                Assert.Equal("Connect", s.Text("btnConnect"));

                s.Click("btnConnect");
                s.WaitStatus("Custom commands received!");
                // With the device process killed, the next disconnect gets no answer and is
                // reported as failed.
                s.stop_devices();
                s.Click("btnConnect");
                Assert.Equal("Disconnect failed!", Session.Message());
            }
        }

        [Fact]
        public void Three_handshakes_without_an_answer_end_the_connection()
        {
            using (Session s = new Session().Connected())
            {
                // Killing the device process leaves the periodic handshakes unanswered;
                // Message(10) gives the program up to 10 seconds to give up and say so.
                s.stop_devices();
                Assert.Equal("Handshake timed out, disconnected!", Session.Message(10));
                Assert.Equal("Connect", s.Text("btnConnect"));
                // Once the connection is over, jobs that need one are refused with a message.
                s.Click("btnRead_Version");
                Assert.Equal("Please connect first!", Session.Message());
            }
        }

        [Fact]
        public void Read_version_shows_the_device_versions()
        {
            using (Session s = new Session().Connected())
            {
                s.Click("btnRead_Version");
                s.WaitStatus("Device version read successfully!");
                // These are the versions the device process gives Device-A.
                Assert.Equal("SW1.2.0", s.Text("textBox2"));
                Assert.Equal("HW1.0", s.Text("textBox3"));
            }
        }

        [Fact]
        public void Write_hardware_version_writes_what_a_later_read_shows_and_needs_a_text()
        {
            using (Session s = new Session().Connected())
            {
                s.Type("textBox3", "");
                s.Click("btnWright_Version");
                Assert.Equal("The hardware version cannot be empty!", Session.Message());
                s.Type("textBox3", "HW2.7");
                s.Click("btnWright_Version");
                Assert.Equal("Device hardware version configured successfully!", Session.Message());
                // Emptying the box first means the value read back must come from the device,
                // proving the write was kept.
                s.Type("textBox3", "");
                s.Click("btnRead_Version");
                s.WaitStatus("Device version read successfully!");
                Assert.Equal("HW2.7", s.Text("textBox3"));
            }
        }

        [Fact]
        public void Read_MAC_shows_the_device_MAC()
        {
            using (Session s = new Session().Connected())
            {
                s.Click("btnRead_MAC");
                s.WaitStatus("MAC read successfully!");
                // The MAC read back is Device-A's default, shown in colon form.
                Assert.Equal("80:7A:7F:00:8A:E4", s.Text("textBox1"));
            }
        }

        [Fact]
        public void Reboot_ends_the_connection()
        {
            using (Session s = new Session().Connected())
            {
                s.Click("btnReset");
                Assert.Equal("Device rebooted, disconnected!", Session.Message());
                // The device acted on one reboot request, and the program ends its side of the
                // connection.
                Assert.Single(s.Printed("Device-A 127.0.0.2: reboot"));
                Assert.Equal("Connect", s.Text("btnConnect"));
                s.Click("btnRead_MAC");
                Assert.Equal("Please connect first!", Session.Message());
            }
        }

        [Fact]
        public void Write_MAC_writes_a_MAC_typed_with_or_without_colons_and_refuses_bad_ones()
        {
            using (Session s = new Session().Connected())
            {
                // Twelve hex digits without colons are accepted, as well as the colon form.
                s.Type("textBox1", "807a7f008ae8");
                s.Click("btnWright_MAC");
                Assert.Equal("MAC written successfully!", Session.Message());
                s.Type("textBox1", "80:7A:7F:00:8A:EA");
                s.Click("btnWright_MAC");
                Assert.Equal("MAC written successfully!", Session.Message());
                // Both writes reached the device as six bytes shown in colon form, with E8 and
                // then EA as the last byte.
                Assert.Equal(new[] { "Device-A 127.0.0.2: MAC 80:7A:7F:00:8A:E8", "Device-A 127.0.0.2: MAC 80:7A:7F:00:8A:EA" }, s.Printed(": MAC "));
                s.Click("btnRead_MAC");
                s.WaitStatus("MAC read successfully!");
                Assert.Equal("80:7A:7F:00:8A:EA", s.Text("textBox1"));

                // An odd first byte, 0x81 here, gets its own second line in the message.
                s.Type("textBox1", "81:7A:7F:00:8A:E4");
                s.Click("btnWright_MAC");
                Assert.Equal("The MAC address is wrong!\r\nThe first byte of the MAC address must be even!", Session.Message());
                // Five bytes, or a byte that is not hex, are refused with the plain message.
                foreach (string bad in new[] { "80:7A:7F:00:8A", "80:7A:7F:00:8A:ZZ" })
                {
                    s.Type("textBox1", bad);
                    s.Click("btnWright_MAC");
                    Assert.Equal("The MAC address is wrong!", Session.Message());
                }
                s.Type("textBox1", "");
                s.Click("btnWright_MAC");
                Assert.Equal("The MAC address cannot be empty!", Session.Message());
                // Still two MAC lines: none of the refused writes reached the device.
                Assert.Equal(2, s.Printed(": MAC ").Length);
            }
        }

        //the stand-in asks for 7 s and answers after 5 s, past the 3 s the program waits on its own
        [Fact]
        public void Restore_default_settings_succeeds_after_the_longer_wait_the_device_asks_for()
        {
            using (Session s = new Session().Connected())
            {
                // Changing the hardware version first gives the restore something to undo.
                s.Type("textBox3", "HW3.0");
                s.Click("btnWright_Version");
                Assert.Equal("Device hardware version configured successfully!", Session.Message());
                s.Click("btnRecover_default_setting");
                // Message(9) waits long enough for the device's delayed answer.
                Assert.Equal("Default settings restored!", Session.Message(9));
                s.Click("btnRead_Version");
                s.WaitStatus("Device version read successfully!");
                // The read gives Device-A's default HW1.0 back, so the restore took effect.
                Assert.Equal("HW1.0", s.Text("textBox3"));
            }
        }

        [Fact]
        public void Factory_preset_succeeds_after_the_longer_wait_the_device_asks_for()
        {
            using (Session s = new Session().Connected())
            {
                s.Click("btnLeave_factory");
                // Same longer wait as the restore, this time for the preset answer.
                Assert.Equal("Factory preset done!", Session.Message(9));
                Assert.Single(s.Printed("Device-A 127.0.0.2: factory preset"));
            }
        }

        [Fact]
        public void Custom_commands_are_fetched_and_run_and_an_unknown_or_empty_one_is_reported()
        {
            using (Session s = new Session().Connected())
            {
                s.Click("btnGet");
                // Two list lines: one from the automatic fetch during Connected, one from this
                // click.
                Session.Until(() => s.Printed("Device-A 127.0.0.2: custom command list").Length == 2);
                s.WaitStatus("Custom commands received!");
                s.On(() => ((ComboBox)s.Control("comboBox4")).SelectedIndex = 1);
                s.Click("btnExecute");
                Assert.Equal("Custom command \"close_door\" succeeded!", Session.Message());
                // A command not in the device's list gets a failure answer, which the program
                // reports with the command in quotes.
                s.Type("comboBox4", "fly");
                s.Click("btnExecute");
                Assert.Equal("Custom command \"fly\" failed, please retry!", Session.Message());
                s.Type("comboBox4", "");
                s.Click("btnExecute");
                Assert.Equal("The custom command cannot be empty!", Session.Message());
            }
        }

        [Fact]
        public void Help_and_About_show_the_usage_and_the_version()
        {
            using (Session s = new Session(false).Open())
            {
                // Menu items are reached by their field names as they stand.
                s.Menu("使用说明ToolStripMenuItem");
                Assert.StartsWith("Instructions: \n1.Configure the local IP", Session.Message());
                s.Menu("关于软件ToolStripMenuItem");
                Assert.Equal("Configure Tool v1.54 by jdoe 2018/12/20", Session.Message());
            }
        }

        /// <summary>A device on 127.0.0.4 that answers connect, and answers reading the version and writing
        /// the hardware version or the MAC with replies the program must refuse.</summary>
        [Fact]
        public void Replies_that_do_not_fit_give_their_messages()
        {
            using (UdpClient device = new UdpClient(new IPEndPoint(IPAddress.Parse("127.0.0.4"), 10000)))
            using (Session s = new Session(false).Open())
            {
                new Thread(() =>
                {
                    // The loop ends when Receive throws, as it does once the using block closes
                    // the socket.
                    try
                    {
                        while (true)
                        {
                            IPEndPoint from = null;
                            byte[] request = device.Receive(ref from);
                            // Connect is answered with success and the request's own connect byte.
                            // The version reply has no ';' and no hardware part. The hardware
                            // write is confirmed with HW0.0 instead of what was sent, and the MAC
                            // write with 80:00:00:00:00:00. Anything else, such as a handshake, is
                            // echoed with its own command byte and no data.
                            byte[] data = request[4] == 0x00 ? new byte[] { 0x01, request[7] }
                                : request[4] == 0x08 ? new byte[] { 0x09 }.Concat(Encoding.ASCII.GetBytes("SW1.2.0")).ToArray()
                                : request[4] == 0x02 ? new byte[] { 0x03, 0x01 }.Concat(Encoding.ASCII.GetBytes("HW0.0\0")).ToArray()
                                : request[4] == 0x04 ? new byte[] { 0x05, 0x01, 0x80, 0, 0, 0, 0, 0 }
                                : new byte[] { request[4] };
                            // The header copies the request's first four bytes, then the command
                            // byte and a two-byte length of the whole reply: the data minus its
                            // leading command byte plus 7 header bytes, e.g. 8 for the connect
                            // reply {0x01, flag}.
                            byte[] reply = request.Take(4).Concat(new byte[] { data[0], (byte)(data.Length + 6), 0 }).Concat(data.Skip(1)).ToArray();
                            device.Send(reply, reply.Length, from);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }) { IsBackground = true }.Start();
                s.Type("comboBox2", "127.0.0.4");
                s.Type("comboBox3", "8888");
                // Without the automatic fetch, connecting ends at Connected! and never asks this
                // socket for a command list.
                s.On(() => ((CheckBox)s.Control("cbx_Auto_get_Custom_order_when_connected")).Checked = false);
                s.Click("btnConnect");
                s.WaitStatus("Connected!");
                s.Click("btnRead_Version");
                Assert.Equal("The version information could not be parsed!", Session.Message());
                s.Type("textBox3", "HW2.0");
                s.Click("btnWright_Version");
                // The version echoed differs from the one written, so the check fails.
                Assert.Equal("Device hardware version check failed!", Session.Message());
                s.Type("textBox1", "80:7A:7F:00:8A:E4");
                s.Click("btnWright_MAC");
                Assert.Equal("MAC check failed!", Session.Message());
            }
        }
    }
}
