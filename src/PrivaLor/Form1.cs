/*
 * Drives a UDP configuration tool for devices on the local network: button handlers build binary
 * request frames, hand them to Udp_Connect.creat_udp_pack, and Udp_Recv_Deal decodes the replies.
 * Every frame starts with a 7-byte header (a 4-byte little-endian session id, one command byte,
 * then a 2-byte little-endian total length), followed by a command-specific payload. Each send is
 * registered under a name, often with a Udp_Pack_* failure callback, and the matching reply case
 * calls remove_pack with that same name before updating the UI. The socket, session id (cid),
 * connection flag and target IP are form state shared by the UI thread, the receive path and two
 * System.Timers timers. A connect must succeed before any single-device command; after that a
 * two-second handshake timer keeps the session alive, while batch mode broadcasts frames carrying
 * an 8-byte batch code behind a password-gated tab and a 90-second countdown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using System.Timers;

namespace PrivaLor
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// One search result. name is decoded from the reply payload and ip is the sender's
        /// address; Dev_list_search treats two entries with equal name and ip as the same device.
        /// </summary>
        public class DEV_INFO
        {
            public string name;
            public string ip;
        }


        /// <summary>
        /// Command byte carried at offset 4 of every frame. Up to 0x0F each request has an even
        /// code and its reply the next odd code. From 0x11 on the pairs shift, TEST_HAND is used in
        /// both directions, and TEST_CUSTOM_REPLY and TEST_SET_COMMON_TIMEOUT are only handled as
        /// incoming frames. The 0x80 batch codes are only sent and have no case in Udp_Recv_Deal.
        /// </summary>
        private enum COMMON
        {
            TEST_CONNECT = 0x00,         //连接
            TEST_CONNECT_R = 0x01,

            TEST_HW_VERSION = 0x02,      //配置硬件版本
            TEST_HW_VERSION_R = 0x03,

            TEST_MAC_CONFIG = 0x04,      //MAC配置
            TEST_MAC_CONFIG_R = 0x05,

            TEST_MAC_READ = 0x06,        //MAC读取
            TEST_MAC_READ_R = 0x07,

            TEST_PCB_VERSION = 0x08,     //读取板卡版本
            TEST_PCB_VERSION_R = 0x09,


            TEST_PCB_RESET = 0x0A,       //重置ui，出厂版本
            TEST_PCB_RESET_R = 0x0B,


            TEST_PCB_REBOOT = 0x0C,      //设备重启
            TEST_PCB_REBOOT_R = 0x0D,

            TEST_CONTROL = 0x0E,         //控制
            TEST_CONTROL_R = 0x0F,


            /// <summary>
            /// Sent by timer_Elapsed and also matched in Udp_Recv_Deal, where any arriving frame
            /// with this code clears hand_timeout_count.
            /// </summary>
            TEST_HAND = 0x10,            //连接维护（握手）

            TEST_PRE_CONFIG = 0x11,      //配置出厂预配置信息
            TEST_PRE_CONFIG_R = 0x12,


            TEST_DEV_SEARCH = 0x13,      //搜索同网段下的设备信息

            TEST_DEV_SEARCH_R = 0x14,

            TEST_CUSTOM_INFO = 0x15,     //自定义指令获取  
            TEST_CUSTOM_INFO_R = 0x16,

            TEST_CUSTOM_COMMON = 0x17,  //自定义指令

            TEST_CUSTOM_REPLY = 0x18,  //自定义指令回复


            /// <summary>
            /// Arrives from the device with a command code in byte 7 and a seconds count in byte 8.
            /// Only TEST_PRE_CONFIG and TEST_PCB_RESET are acted on.
            /// </summary>
            TEST_SET_COMMON_TIMEOUT = 0x19,   //设置指定指令的超时时间


            /// <summary>
            /// Every batch frame copies the current 8-byte batch_code right after the header, at
            /// offsets 7 to 14, and is broadcast rather than sent to dest_ip.
            /// </summary>
            TEST_BATCH_CODE = 0x80,   //批量模式下发验证码
            TEST_BATCH_SET_NUM = 0x81,
            TEST_BATCH_RESET = 0x82,
            TEST_BATCH_PRESET = 0x83,
            TEST_BATCH_REBOOT = 0x84,
            TEST_BATCH_HW = 0x85,     //批量模式下焼写硬件版本
            TEST_BATCH_CUSTOM_CMD = 0x86    //批量模式下发自定义指令
        }

        /// <summary>
        /// Values match the encoding id that a TEST_CUSTOM_INFO_R reply carries in byte 7.
        /// custom_common_encode holds that id, and creat_custom_pack, creat_batch_hw_pack and
        /// creat_batch_custom_cmd_pack switch on it; any other value falls back to
        /// Encoding.Default.
        /// </summary>
        private enum ENCODE_TYPE
        {
            ASCII = 0,
            GBK,
            Unicode,
            UTF8
        }
        /*
        * 程序中所包含的用户已输入数据的帧均包含一个7字节长的通用数据头
        * 该帧头的长度称之为 COMMON_HEAD_LENGTH
        */
        public const int port = 10000;

        /// <summary>
        /// Layout of the prefix: bytes 0-3 hold the session id least significant byte first, byte 4
        /// the command, and bytes 5-6 the total frame length including these 7 bytes, low byte
        /// first.
        /// </summary>
        public const int COMMON_HEAD_LENGTH = 7;

        /// <summary>
        /// Refilled by creat_batch_code_pack on each activation and copied unchanged into every
        /// later batch frame, so batch commands after a new activation carry the new code.
        /// </summary>
        private byte[] batch_code = new byte[8];

        /// <summary>
        /// Compared by OK_Button_Delegate with the text entered in Password_Dialog to decide
        /// whether the batch tab stays open.
        /// </summary>
        private const string batch_password = "GVSGVS";



        /// <summary>
        /// get_random replaces it with each value it returns, so the ids follow the same fixed
        /// sequence from 0 every time the program starts.
        /// </summary>
        public int seed = 0;//随机数种子

        /// <summary>
        /// Created on demand by the search or connect button, or recreated when the local IP
        /// changes. It is null until then and stays null if binding fails; every send and every
        /// pending-entry removal goes through it.
        /// </summary>
        private Udp_Connect connect;   //连接类

        /// <summary>
        /// Kept in the same order as the rows of listView1, because
        /// listView1_SelectedIndexChanged_1 uses a row index directly into this list. It is only
        /// cleared or added to on the UI thread.
        /// </summary>
        public List<DEV_INFO> Dev_List; //所搜索到的设备列表
        
        /// <summary>
        /// Set true only by a successful TEST_CONNECT_R. It is cleared by disconnect replies,
        /// reboot replies, a handshake timeout and connect or disconnect failure. Single-device
        /// buttons refuse to send while it is false.
        /// </summary>
        private bool connect_flag;    //是否已连接标志
        /// <summary>
        /// True while the 90-second batch countdown runs. A second activation then only restarts
        /// the count instead of starting timer2 again.
        /// </summary>
        private bool batch_flag = false;//是否已激活批量模式标志
        /// <summary>
        /// Once a correct password sets it, it stays true for the rest of the session, so the batch
        /// tab no longer asks.
        /// </summary>
        private bool password_check_flag = false;

        /// <summary>
        /// Session id chosen for each connect attempt and written into every single-device frame.
        /// Replies carrying another id are logged but still processed.
        /// </summary>
        private int cid = 0;

        /// <summary>
        /// Last local address a socket was created for. comboBox1_TextChanged compares against it,
        /// so re-raising the event with the same selection does not rebind.
        /// </summary>
        private string local_ip;
        /// <summary>
        /// Device address taken from comboBox2 when Connect is pressed. It is used by every later
        /// single-device send, by the handshake and by the reply handlers' remove_pack calls.
        /// </summary>
        private string dest_ip;

        /// <summary>
        /// Check code typed in comboBox3. It is ASCII-encoded into search, connect, disconnect and
        /// batch-activation frames; creat_connect_ask reads this field directly.
        /// </summary>
        private string synch_code;

        /// <summary>
        /// Handshake ticks since the last TEST_HAND frame arrived. timer_Elapsed disconnects when
        /// it reaches 3, and reset and preset set it back to 0.
        /// </summary>
        private int hand_timeout_count;
        /// <summary>
        /// Handshake timer, given a 2000 ms interval by start_hand. System.Timers.Timer raises
        /// Elapsed on a thread-pool thread, which is why its handler updates controls through
        /// Invoke.
        /// </summary>
        private System.Timers.Timer timer;
        /// <summary>
        /// Batch countdown timer, ticking every 1000 ms while batch mode is active.
        /// </summary>
        private System.Timers.Timer timer2;

        /// <summary>
        /// Encoding id from the last TEST_CUSTOM_INFO_R reply. It starts at 0 (ASCII) and stays
        /// there until the device reports one.
        /// </summary>
        private int custom_common_encode = 0;
        /// <summary>
        /// Text of comboBox4, remembered before connecting or fetching so that the refreshed
        /// command list can reselect it.
        /// </summary>
        private string custom_cmd;
        /// <summary>
        /// Uppercase, colon-separated MAC last written, compared with the MAC that
        /// TEST_MAC_CONFIG_R echoes back.
        /// </summary>
        private string mymac;
        /// <summary>
        /// Hardware version last written, compared with the version echoed in TEST_HW_VERSION_R
        /// after NUL characters are stripped.
        /// </summary>
        private string my_hw_version;

        /// <summary>
        /// Seconds left in batch mode. It is set to 90 on each activation and lowered once per tick
        /// by timer_Elapsed2.
        /// </summary>
        private int batch_count_down;

        /// <summary>
        /// Localised messages fetched once in SetResourceCulture and reused by callbacks and reply
        /// handlers that may run many times.
        /// </summary>
        private string str_search_finish;
        private string str_Please_connect_first;
        private string str_Please_input_check_code_first;
        private string str_Connet;
        private string str_Disconnect_fail;
        private string str_Read_MAC_fail_please_retry;
        private string str_Wright_MAC_fail_please_retry;
        private string str_Read_device_version_fail_please_retry;
        /// <summary>
        /// SetResourceCulture must follow InitializeComponent because it overwrites the texts of
        /// controls that method creates. Binding comboBox1 to the local IPv4 list fills the
        /// local-IP choice. Both timers are wired here but left stopped until a connect reply or a
        /// batch activation starts them.
        /// </summary>
        public Form1()
        {
            InitializeComponent();

            SetResourceCulture();

            connect = null;

            connect_flag = false;

            comboBox1.DataSource = GetLocalIPString(); 

            Dev_List = new List<DEV_INFO>();
            timer = new System.Timers.Timer();
            timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
            timer.Stop();
            timer2 = new System.Timers.Timer();
            timer2.Elapsed += new ElapsedEventHandler(timer_Elapsed2);
            timer2.Stop();
        }
        /// <summary>
        /// Replaces each caption with the lookup result for its Chinese key, appends a colon to
        /// field labels, and caches the message strings used later.
        /// </summary>
        private void SetResourceCulture()
        {
            this.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("配置工具") + " v1.54 by jdoe 2018/12/20";

            btnSearch.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("搜索");
            btnConnect.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("连接");
            btnRead_Version.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("读取");
            btnRead_MAC.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("读取");
            btnWright_MAC.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("写入");
            btnWright_Version.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("写入");
            btnGet.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("获取");
            btnExecute.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("执行");
            btnReset.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("重启");
            btnRecover_default_setting.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("恢复默认设置");
            btnLeave_factory.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("出厂预配置");

            btnConfigure.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("配置");
            btnExecute_2.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("执行");
            btnAutoRoom.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("自动设置房号");
            btnRecover_default_setting_2.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("恢复默认设置");
            btnReset_2.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("重启");
            btnPreparative_configuration.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("预配置");

            label_Local_IP.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("本机IP") + ":";
            label_Destination_IP.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("目的IP") + ":";
            label_Check_Code.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("验证码") + ":";

            tabPage1_Single_mode.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("单机模式");
            tabPage2_Multi_mode.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("批量模式");

            label_Software_version.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("软件版本");
            label_Hardware_version.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("硬件版本") + ":";
            label_Hardware_version_2.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("硬件版本") + ":";
            label_Format.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("格式") + ": 80:7A:7F:00:8A:E4";
            GroupBox_Custom_order.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("自定义指令");
            label_Custom_order_2.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("自定义指令") + ":";
            cbx_Auto_get_Custom_order_when_connected.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("连接自动获取自定义指令");
            btnActivate_multi_mode.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("激活批量模式");

            帮助ToolStripMenuItem.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("帮助");
            更新说明ToolStripMenuItem.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("更新说明");
            使用说明ToolStripMenuItem.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("使用说明");
            关于ToolStripMenuItem1.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("关于");
            关于软件ToolStripMenuItem.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("关于软件");

            listView1.Columns[0].Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("设备名");
            listView1.Columns[1].Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("IP地址");

            str_search_finish = ResxEdit.Lang.ReadResxBystrCommentOfCN("搜索完成");
            str_Please_connect_first = ResxEdit.Lang.ReadResxBystrCommentOfCN("请先连接！");
            str_Please_input_check_code_first = ResxEdit.Lang.ReadResxBystrCommentOfCN("请先输入验证码！");
            str_Connet = ResxEdit.Lang.ReadResxBystrCommentOfCN("连接");
            str_Disconnect_fail = ResxEdit.Lang.ReadResxBystrCommentOfCN("断开连接失败！");
            str_Read_MAC_fail_please_retry = ResxEdit.Lang.ReadResxBystrCommentOfCN("读取MAC失败,请重试！");
            str_Wright_MAC_fail_please_retry = ResxEdit.Lang.ReadResxBystrCommentOfCN("写入MAC失败,请重试！");
            str_Read_device_version_fail_please_retry = ResxEdit.Lang.ReadResxBystrCommentOfCN("读取设备版本失败,请重试！");
        }
        /// <summary>
        /// 获取随机数,为cid生成随机数
        /// </summary>
        /// <returns></returns>
        public int get_random()
        { 
            // A new Random seeded with the previous result yields the next value. Starting from
            // seed 0 the first call returns some value v, the next call seeds with v, and so on,
            // so the sequence repeats on every run.
            Random rd = new Random(seed);
            int randnum = rd.Next();
            seed = randnum;
            return randnum;
        }
        /// <summary>
        /// 获取len长的随机数流
        /// </summary>
        /// <param name="buff"></param>
        /// <param name="len"></param>
        public void get_random_num(byte[] buff,int len)
        {
            // Seeds with the current seed without advancing it. The byte cast keeps only the low 8
            // bits of each Next() value, and buff must hold at least len bytes.
            Random rd = new Random(seed);
            for(int i=0;i<len;i++)
            {
                buff[i] = (byte)rd.Next();
            }
        }
        /// <summary>
        /// 创建搜索请求包
        /// </summary>
        /// <param name="synchcode"></param>
        /// <returns></returns>
        public byte[] creat_search_ask(string synchcode)
        {
            // Search frame: the header plus the ASCII check code, with no terminator. With a
            // six-character code data_len is 13, so pack[5] is 13 and pack[6] is 0. The id drawn
            // here is logged but not stored in cid.
            int randnum;
            randnum = get_random();
            Console.WriteLine("search cid = " + randnum);

            byte[] synch_code_buff = Encoding.ASCII.GetBytes(synchcode);
            int data_len = synch_code_buff.Length + COMMON_HEAD_LENGTH;
            byte[] pack = new byte[data_len ];

            // The id is written least significant byte first: 0x12345678 becomes 0x78, 0x56, 0x34,
            // 0x12 in bytes 0 to 3, and Udp_Recv_Deal reassembles it in the same order.
            pack[0] = (byte)((randnum >> 0) & 0xFF);
            pack[1] = (byte)((randnum >> 8) & 0xFF);
            pack[2] = (byte)((randnum >> 16) & 0xFF);
            pack[3] = (byte)((randnum >> 24) & 0xFF);

            pack[4] = (byte)COMMON.TEST_DEV_SEARCH;
            pack[5] = (byte)((data_len >> 0) & 0xFF);
            pack[6] = (byte)((data_len >> 8) & 0xFF);
            Array.Copy(synch_code_buff, 0, pack, COMMON_HEAD_LENGTH, synch_code_buff.Length);

            return pack;
        }
        //flag  1=connect 0=disconnect
        public byte[] creat_connect_ask(byte flag,int cid)
        {
            // Uses the synch_code field rather than a parameter, so button1_Click sets it before
            // connecting. The payload is a one-byte flag at offset 7 (1 to connect, 0 to
            // disconnect) followed by the code. A four-character code gives data_len 8 + 4 = 12.
            byte[] synchcode_buff = Encoding.ASCII.GetBytes(synch_code);
            int data_len = 8 + synchcode_buff.Length;
            byte[] pack = new byte[data_len];
            pack[0] = (byte)((cid >> 0) & 0xFF);
            pack[1] = (byte)((cid >> 8) & 0xFF);
            pack[2] = (byte)((cid >> 16) & 0xFF);
            pack[3] = (byte)((cid >> 24) & 0xFF);


            pack[4] = (byte)COMMON.TEST_CONNECT;
            pack[5] = (byte)((data_len >> 0) & 0xFF);
            pack[6] = (byte)((data_len >> 8) & 0xFF);
            pack[7] = flag;
            Array.Copy(synchcode_buff, 0, pack, 8, synchcode_buff.Length);
            return pack;
        }
        /// <summary>
        /// 创建握手包
        /// </summary>
        /// <param name="cid"></param>
        /// <returns></returns>
        public byte[] creat_hand_pack(int cid)
        {
            // Header-only 7-byte frame. The read MAC, read version, reboot, reset, preset and
            // custom-info requests use the same shape and differ only in the command byte.
            int data_len = COMMON_HEAD_LENGTH;
            byte[] pack = new byte[data_len];
            pack[0] = (byte)((cid >> 0) & 0xFF);
            pack[1] = (byte)((cid >> 8) & 0xFF);
            pack[2] = (byte)((cid >> 16) & 0xFF);
            pack[3] = (byte)((cid >> 24) & 0xFF);


            pack[4] = (byte)COMMON.TEST_HAND;
            pack[5] = (byte)((data_len >> 0) & 0xFF);
            pack[6] = (byte)((data_len >> 8) & 0xFF);
            return pack;
        }
        /// <summary>
        /// Header-only request; the six MAC bytes come back at offsets 7 to 12 of TEST_MAC_READ_R.
        /// </summary>
        public byte[] creat_read_mac_pack(int cid)
        {
            int data_len = COMMON_HEAD_LENGTH;
            byte[] pack = new byte[data_len];
            pack[0] = (byte)((cid >> 0) & 0xFF);
            pack[1] = (byte)((cid >> 8) & 0xFF);
            pack[2] = (byte)((cid >> 16) & 0xFF);
            pack[3] = (byte)((cid >> 24) & 0xFF);

            pack[4] = (byte)COMMON.TEST_MAC_READ;
            pack[5] = (byte)((data_len >> 0) & 0xFF);
            pack[6] = (byte)((data_len >> 8) & 0xFF);
            return pack;
        }
        public byte[] creat_write_mac_pack(int cid,byte[] mac)
        {
            // The frame is 13 bytes: the header, then the six raw MAC bytes at offsets 7 to 12.
            // mac must hold at least six bytes or Array.Copy throws.
            int data_len = COMMON_HEAD_LENGTH+6;
            byte[] pack = new byte[data_len];
            pack[0] = (byte)((cid >> 0) & 0xFF);
            pack[1] = (byte)((cid >> 8) & 0xFF);
            pack[2] = (byte)((cid >> 16) & 0xFF);
            pack[3] = (byte)((cid >> 24) & 0xFF);

            pack[4] = (byte)COMMON.TEST_MAC_CONFIG;
            pack[5] = (byte)((data_len >> 0) & 0xFF);
            pack[6] = (byte)((data_len >> 8) & 0xFF);
            Array.Copy(mac,0,pack,COMMON_HEAD_LENGTH,6);
            return pack;
        }
        /// <summary>
        /// Header-only request; the reply carries text that Udp_Recv_Deal splits on ';' into
        /// software and hardware versions.
        /// </summary>
        public byte[] creat_read_version_pack(int cid)
        {
            int data_len = COMMON_HEAD_LENGTH;
            byte[] pack = new byte[data_len];
            pack[0] = (byte)((cid >> 0) & 0xFF);
            pack[1] = (byte)((cid >> 8) & 0xFF);
            pack[2] = (byte)((cid >> 16) & 0xFF);
            pack[3] = (byte)((cid >> 24) & 0xFF);
            pack[4] = (byte)COMMON.TEST_PCB_VERSION;
            pack[5] = (byte)((data_len >> 0) & 0xFF);
            pack[6] = (byte)((data_len >> 8) & 0xFF);
            return pack;
        }
        public byte[] creat_write_hwversion_pack(int cid,string hw_version)
        {
            // ASCII encoding turns characters outside that range into '?'. The string is followed
            // by one 0x00 byte: "V2" gives data_len 7 + 2 + 1 = 10, with the zero at index 9.
            byte[] hw_version_pack = Encoding.ASCII.GetBytes(hw_version);
            int data_len = COMMON_HEAD_LENGTH + hw_version_pack.Length + 1;
            byte[] pack = new byte[data_len];
            pack[0] = (byte)((cid >> 0) & 0xFF);
            pack[1] = (byte)((cid >> 8) & 0xFF);
            pack[2] = (byte)((cid >> 16) & 0xFF);
            pack[3] = (byte)((cid >> 24) & 0xFF);

            pack[4] = (byte)COMMON.TEST_HW_VERSION;
            pack[5] = (byte)((data_len >> 0) & 0xFF);
            pack[6] = (byte)((data_len >> 8) & 0xFF);
            Array.Copy(hw_version_pack, 0, pack, COMMON_HEAD_LENGTH, hw_version_pack.Length);
            pack[data_len - 1] = 0x00;
            return pack;
        }
        /// <summary>
        /// Header-only request. The reply ends the session whatever its status byte says.
        /// </summary>
        public byte[] creat_reboot_pack(int cid)
        {
            int data_len = COMMON_HEAD_LENGTH;
            byte[] pack = new byte[data_len];
            pack[0] = (byte)((cid >> 0) & 0xFF);
            pack[1] = (byte)((cid >> 8) & 0xFF);
            pack[2] = (byte)((cid >> 16) & 0xFF);
            pack[3] = (byte)((cid >> 24) & 0xFF);

            pack[4] = (byte)COMMON.TEST_PCB_REBOOT;
            pack[5] = (byte)((data_len >> 0) & 0xFF);
            pack[6] = (byte)((data_len >> 8) & 0xFF);
            return pack;
        }
        /// <summary>
        /// Header-only request sent with a count of 2; its reply wait can be changed by a
        /// TEST_SET_COMMON_TIMEOUT frame naming TEST_PCB_RESET.
        /// </summary>
        public byte[] creat_reset_pack(int cid)
        {
            int data_len = COMMON_HEAD_LENGTH;
            byte[] pack = new byte[data_len];
            pack[0] = (byte)((cid >> 0) & 0xFF);
            pack[1] = (byte)((cid >> 8) & 0xFF);
            pack[2] = (byte)((cid >> 16) & 0xFF);
            pack[3] = (byte)((cid >> 24) & 0xFF);

            pack[4] = (byte)COMMON.TEST_PCB_RESET;
            pack[5] = (byte)((data_len >> 0) & 0xFF);
            pack[6] = (byte)((data_len >> 8) & 0xFF);
            return pack;
        }
        /// <summary>
        /// Header-only request sent with a count of 2; its reply wait can be changed by a
        /// TEST_SET_COMMON_TIMEOUT frame naming TEST_PRE_CONFIG.
        /// </summary>
        public byte[] creat_preset_pack(int cid)
        {
            int data_len = COMMON_HEAD_LENGTH;
            byte[] pack = new byte[data_len];
            pack[0] = (byte)((cid >> 0) & 0xFF);
            pack[1] = (byte)((cid >> 8) & 0xFF);
            pack[2] = (byte)((cid >> 16) & 0xFF);
            pack[3] = (byte)((cid >> 24) & 0xFF);

            pack[4] = (byte)COMMON.TEST_PRE_CONFIG;
            pack[5] = (byte)((data_len >> 0) & 0xFF);
            pack[6] = (byte)((data_len >> 8) & 0xFF);
            return pack;
        }
        /// <summary>
        /// Asks the device for its custom command list. The reply also sets custom_common_encode,
        /// which shapes later custom and batch frames.
        /// </summary>
        public byte[] creat_custom_info_pack(int cid)
        {
            int data_len = COMMON_HEAD_LENGTH;
            byte[] pack = new byte[data_len];
            pack[0] = (byte)((cid >> 0) & 0xFF);
            pack[1] = (byte)((cid >> 8) & 0xFF);
            pack[2] = (byte)((cid >> 16) & 0xFF);
            pack[3] = (byte)((cid >> 24) & 0xFF);

            pack[4] = (byte)COMMON.TEST_CUSTOM_INFO;
            pack[5] = (byte)((data_len >> 0) & 0xFF);
            pack[6] = (byte)((data_len >> 8) & 0xFF);
            return pack;
        }
        /// <summary>
        /// Encodes the command with the encoding the device last reported. Until a custom-info
        /// reply arrives custom_common_encode is 0 and ASCII is used. The GBK branch converts
        /// Encoding.Default bytes to GBK. For "ab", UTF-8 gives 7 + 2 + 1 = 10 bytes and Unicode
        /// (UTF-16) gives 7 + 4 + 1 = 12.
        /// </summary>
        public byte[] creat_custom_pack(int cid,string common)
        {
            byte[] common_buff;
            byte[] tmpbytes;
            //中文字符串 以ascii格式传输，会变成???，导致客户端chuankou解析判断时发生错误

            switch (custom_common_encode)
            {
                case (int)ENCODE_TYPE.ASCII:
                    common_buff = Encoding.ASCII.GetBytes(common);
                    break;
                case (int)ENCODE_TYPE.GBK:
                    tmpbytes = Encoding.Default.GetBytes(common);
                    common_buff = Encoding.Convert(Encoding.Default, Encoding.GetEncoding("GBK"), tmpbytes);
                    break;
                case (int)ENCODE_TYPE.Unicode:
                    common_buff = Encoding.Unicode.GetBytes(common);
                    break;
                case (int)ENCODE_TYPE.UTF8:
                    common_buff = Encoding.UTF8.GetBytes(common);
                    break;
                default:
                    common_buff = Encoding.Default.GetBytes(common);
                    break;
            }

            // The length counts the header, the encoded bytes and the 0x00 terminator. Only its
            // low 16 bits fit into bytes 5 and 6.
            int data_len = COMMON_HEAD_LENGTH + common_buff.Length + 1;
            byte[] pack = new byte[data_len];
            pack[0] = (byte)((cid >> 0) & 0xFF);
            pack[1] = (byte)((cid >> 8) & 0xFF);
            pack[2] = (byte)((cid >> 16) & 0xFF);
            pack[3] = (byte)((cid >> 24) & 0xFF);

            pack[4] = (byte)COMMON.TEST_CUSTOM_COMMON;
            pack[5] = (byte)((data_len >> 0) & 0xFF);
            pack[6] = (byte)((data_len >> 8) & 0xFF);
            Array.Copy(common_buff, 0, pack, COMMON_HEAD_LENGTH, common_buff.Length);
            pack[data_len - 1] = 0x00;
            return pack;
        }
        /// <summary>
        /// Starts a batch session: it draws a fresh id, refills batch_code from the just-advanced
        /// seed, and writes the header, the 8 code bytes at offsets 7 to 14, then the ASCII check
        /// code from offset 15 with no terminator. A four-character check code gives 7 + 8 + 4 = 19
        /// bytes.
        /// </summary>
        public byte[] creat_batch_code_pack(string synchcode)
        {
            int randnum;
            randnum = get_random();
            get_random_num(batch_code, 8);
            byte[] synch_code_buff = Encoding.ASCII.GetBytes(synchcode);
            int data_len = synch_code_buff.Length + COMMON_HEAD_LENGTH + 8;
            byte[] pack = new byte[data_len];

            pack[0] = (byte)((randnum >> 0) & 0xFF);
            pack[1] = (byte)((randnum >> 8) & 0xFF);
            pack[2] = (byte)((randnum >> 16) & 0xFF);
            pack[3] = (byte)((randnum >> 24) & 0xFF);

            pack[4] = (byte)COMMON.TEST_BATCH_CODE;
            pack[5] = (byte)((data_len >> 0) & 0xFF);
            pack[6] = (byte)((data_len >> 8) & 0xFF);
            Array.Copy(batch_code, 0, pack, COMMON_HEAD_LENGTH, 8);
            Array.Copy(synch_code_buff, 0, pack, 15, synch_code_buff.Length);
            return pack;
        }
        /// <summary>
        /// Fixed 15-byte frame: the header plus the current batch_code and nothing else. The batch
        /// reset, preset and reboot frames below share this layout and change only the command
        /// byte.
        /// </summary>
        public byte[] creat_batch_set_num_pack()
        {
            int randnum;
            randnum = get_random();
            int data_len = COMMON_HEAD_LENGTH  + 8;
            byte[] pack = new byte[data_len];

            pack[0] = (byte)((randnum >> 0) & 0xFF);
            pack[1] = (byte)((randnum >> 8) & 0xFF);
            pack[2] = (byte)((randnum >> 16) & 0xFF);
            pack[3] = (byte)((randnum >> 24) & 0xFF);

            pack[4] = (byte)COMMON.TEST_BATCH_SET_NUM;
            pack[5] = (byte)((data_len >> 0) & 0xFF);
            pack[6] = (byte)((data_len >> 8) & 0xFF);
            Array.Copy(batch_code, 0, pack, COMMON_HEAD_LENGTH, 8);
            return pack;
        }
        public byte[] creat_batch_reset_pack()
        {
            int randnum;
            randnum = get_random();
            int data_len = COMMON_HEAD_LENGTH + 8;
            byte[] pack = new byte[data_len];

            pack[0] = (byte)((randnum >> 0) & 0xFF);
            pack[1] = (byte)((randnum >> 8) & 0xFF);
            pack[2] = (byte)((randnum >> 16) & 0xFF);
            pack[3] = (byte)((randnum >> 24) & 0xFF);

            pack[4] = (byte)COMMON.TEST_BATCH_RESET;
            pack[5] = (byte)((data_len >> 0) & 0xFF);
            pack[6] = (byte)((data_len >> 8) & 0xFF);
            Array.Copy(batch_code, 0, pack, COMMON_HEAD_LENGTH, 8);
            return pack;
        }
        public byte[] creat_batch_preset_pack()
        {
            int randnum;
            randnum = get_random();
            int data_len = COMMON_HEAD_LENGTH + 8;
            byte[] pack = new byte[data_len];

            pack[0] = (byte)((randnum >> 0) & 0xFF);
            pack[1] = (byte)((randnum >> 8) & 0xFF);
            pack[2] = (byte)((randnum >> 16) & 0xFF);
            pack[3] = (byte)((randnum >> 24) & 0xFF);

            pack[4] = (byte)COMMON.TEST_BATCH_PRESET;
            pack[5] = (byte)((data_len >> 0) & 0xFF);
            pack[6] = (byte)((data_len >> 8) & 0xFF);
            Array.Copy(batch_code, 0, pack, COMMON_HEAD_LENGTH, 8);
            return pack;
        }
        public byte[] creat_batch_reboot_pack()
        {
            int randnum;
            randnum = get_random();
            int data_len = COMMON_HEAD_LENGTH + 8;
            byte[] pack = new byte[data_len];

            pack[0] = (byte)((randnum >> 0) & 0xFF);
            pack[1] = (byte)((randnum >> 8) & 0xFF);
            pack[2] = (byte)((randnum >> 16) & 0xFF);
            pack[3] = (byte)((randnum >> 24) & 0xFF);

            pack[4] = (byte)COMMON.TEST_BATCH_REBOOT;
            pack[5] = (byte)((data_len >> 0) & 0xFF);
            pack[6] = (byte)((data_len >> 8) & 0xFF);
            Array.Copy(batch_code, 0, pack, COMMON_HEAD_LENGTH, 8);
            return pack;
        }
        /// <summary>
        /// Chooses the encoding the same way as creat_custom_pack. It then writes the header,
        /// batch_code, the payload from offset 15 and a trailing 0x00. In ASCII, "V2" makes 7 + 2 +
        /// 8 + 1 = 18 bytes, with the zero at index 17.
        /// </summary>
        public byte[] creat_batch_hw_pack(string hw_str)
        {
            int randnum;
            randnum = get_random();
            byte[] hw_buff;
            byte[] tmpbytes;
            //中文字符串 以ascii格式传输，会变成???，导致客户端chuankou解析判断时发生错误

            switch (custom_common_encode)
            {
                case (int)ENCODE_TYPE.ASCII:
                    hw_buff = Encoding.ASCII.GetBytes(hw_str);
                    break;
                case (int)ENCODE_TYPE.GBK:
                    tmpbytes = Encoding.Default.GetBytes(hw_str);
                    hw_buff = Encoding.Convert(Encoding.Default, Encoding.GetEncoding("GBK"), tmpbytes);
                    break;
                case (int)ENCODE_TYPE.Unicode:
                    hw_buff = Encoding.Unicode.GetBytes(hw_str);
                    break;
                case (int)ENCODE_TYPE.UTF8:
                    hw_buff = Encoding.UTF8.GetBytes(hw_str);
                    break;
                default:
                    hw_buff = Encoding.Default.GetBytes(hw_str);
                    break;
            }
            int data_len = COMMON_HEAD_LENGTH + hw_buff.Length + 8 + 1;

            byte[] pack = new byte[data_len];

            pack[0] = (byte)((randnum >> 0) & 0xFF);
            pack[1] = (byte)((randnum >> 8) & 0xFF);
            pack[2] = (byte)((randnum >> 16) & 0xFF);
            pack[3] = (byte)((randnum >> 24) & 0xFF);

            pack[4] = (byte)COMMON.TEST_BATCH_HW;
            pack[5] = (byte)((data_len >> 0) & 0xFF);
            pack[6] = (byte)((data_len >> 8) & 0xFF);

            Array.Copy(batch_code, 0, pack, COMMON_HEAD_LENGTH, 8);
            Array.Copy(hw_buff, 0, pack, 15, hw_buff.Length);
            pack[data_len - 1] = 0x00;
            return pack;
        }


        /// <summary>
        /// Same layout as creat_batch_hw_pack with TEST_BATCH_CUSTOM_CMD as the command. It also
        /// uses custom_common_encode, which only single-device custom-info replies set.
        /// </summary>
        public byte[] creat_batch_custom_cmd_pack(string cmd_str)
        {
            int randnum;
            randnum = get_random();
            byte[] cmd_buff;
            byte[] tmpbytes;
            //中文字符串 以ascii格式传输，会变成???，导致客户端chuankou解析判断时发生错误

            switch (custom_common_encode)
            {
                case (int)ENCODE_TYPE.ASCII:
                    cmd_buff = Encoding.ASCII.GetBytes(cmd_str);
                    break;
                case (int)ENCODE_TYPE.GBK:
                    tmpbytes = Encoding.Default.GetBytes(cmd_str);
                    cmd_buff = Encoding.Convert(Encoding.Default, Encoding.GetEncoding("GBK"), tmpbytes);
                    break;
                case (int)ENCODE_TYPE.Unicode:
                    cmd_buff = Encoding.Unicode.GetBytes(cmd_str);
                    break;
                case (int)ENCODE_TYPE.UTF8:
                    cmd_buff = Encoding.UTF8.GetBytes(cmd_str);
                    break;
                default:
                    cmd_buff = Encoding.Default.GetBytes(cmd_str);
                    break;
            }
            int data_len = COMMON_HEAD_LENGTH + cmd_buff.Length + 8 + 1;

            byte[] pack = new byte[data_len];

            pack[0] = (byte)((randnum >> 0) & 0xFF);
            pack[1] = (byte)((randnum >> 8) & 0xFF);
            pack[2] = (byte)((randnum >> 16) & 0xFF);
            pack[3] = (byte)((randnum >> 24) & 0xFF);

            pack[4] = (byte)COMMON.TEST_BATCH_CUSTOM_CMD;
            pack[5] = (byte)((data_len >> 0) & 0xFF);
            pack[6] = (byte)((data_len >> 8) & 0xFF);

            Array.Copy(batch_code, 0, pack, COMMON_HEAD_LENGTH, 8);
            Array.Copy(cmd_buff, 0, pack, 15, cmd_buff.Length);
            pack[data_len - 1] = 0x00;
            return pack;
        }
        /// <summary>
        /// Passed to creat_udp_pack as the search callback. It acts only when sendcount equals 4,
        /// the value search_dev passes as the fifth argument, and then re-enables searching. The
        /// local IP box stays locked while a session is connected.
        /// </summary>
        private void Udp_Pack_Search(int sendcount)
        {
            if (sendcount == 4)
            {
                // btnConnect.Invoke marshals to the same UI thread as this.Invoke, because the
                // button belongs to this form.
                btnConnect.Invoke((EventHandler)(delegate
                {
                    btnSearch.Enabled = true;
                    if(connect_flag==false)
                    {
                        comboBox1.Enabled = true;
                    }
                    toolStripStatusLabel2.Text = str_search_finish;
                }));
            }
        }

        /// <summary>
        /// At sendcount 4 the connect is treated as failed: connect_flag is cleared, all inputs are
        /// re-enabled, and the caption that button1_Click switched to the disconnect text goes back
        /// to the connect text.
        /// </summary>
        private void Udp_Pack_Connect(int sendcount)
        {
            if (sendcount == 4)
            {
                this.Invoke((EventHandler)(delegate
                {
                    btnConnect.Enabled = true;

                    comboBox1.Enabled = true;
                    comboBox2.Enabled = true;
                    comboBox3.Enabled = true;

                    connect_flag = false;
                    MessageBox.Show(ResxEdit.Lang.ReadResxBystrCommentOfCN("连接失败，请重试！"));
                    btnConnect.Text = str_Connet;
                    toolStripStatusLabel2.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("连接失败！");
                }));
            }
        }
        /// <summary>
        /// At sendcount 4 connect_flag is cleared even though no reply confirmed the disconnect.
        /// The button caption was already reset by button1_Click before sending.
        /// </summary>
        private void Udp_Pack_DisConnect(int sendcount)
        {
            if (sendcount == 4)
            {
                connect_flag = false;
                this.Invoke((EventHandler)(delegate
                {                  
                    comboBox1.Enabled = true;
                    comboBox2.Enabled = true;
                    comboBox3.Enabled = true;
                    MessageBox.Show(str_Disconnect_fail);

                    toolStripStatusLabel2.Text = str_Disconnect_fail;
                   

                }));
            }
        }
        /// <summary>
        /// The failure callbacks for read MAC, write MAC, read version, write version and reboot
        /// follow one pattern: at sendcount 4 they re-enable the button that was disabled when
        /// sending and show the failure both in a dialog and in the status bar.
        /// </summary>
        private void Udp_Pack_read_mac(int sendcount)
        {
            if(sendcount==4)
            {
                this.Invoke((EventHandler)(delegate
                {
                    btnRead_MAC.Enabled = true;

                    MessageBox.Show(str_Read_MAC_fail_please_retry);
                    toolStripStatusLabel2.Text = str_Read_MAC_fail_please_retry;
                }));
            }
        }
        private void Udp_Pack_write_mac(int sendcount)
        {
            if (sendcount == 4)
            {
                this.Invoke((EventHandler)(delegate
                {
                    btnWright_MAC.Enabled = true;

                    MessageBox.Show(str_Wright_MAC_fail_please_retry);
                    toolStripStatusLabel2.Text = str_Wright_MAC_fail_please_retry;
                }));
            }
        }
        private void Udp_Pack_read_version(int sendcount)
        {
            if (sendcount == 4)
            {
                this.Invoke((EventHandler)(delegate
                {
                    btnRead_Version.Enabled = true;
                    MessageBox.Show(str_Read_device_version_fail_please_retry);
                    toolStripStatusLabel2.Text = str_Read_device_version_fail_please_retry;
                }));
            }
        }
        private void Udp_Pack_write_hwversion(int sendcount)
        {
            if (sendcount == 4)
            {
                this.Invoke((EventHandler)(delegate
                {
                    btnWright_Version.Enabled = true;
                    string buff = ResxEdit.Lang.ReadResxBystrCommentOfCN("配置硬件版本失败,请重试！");
                    MessageBox.Show(buff);
                    toolStripStatusLabel2.Text = buff;
                }));
            }
        }
        private void Udp_Pack_reboot(int sendcount)
        {
            if (sendcount == 4)
            {
                this.Invoke((EventHandler)(delegate
                {
                    btnReset.Enabled = true;
                    string buff = ResxEdit.Lang.ReadResxBystrCommentOfCN("重启设备失败,请重试！");
                    MessageBox.Show(buff);
                    toolStripStatusLabel2.Text = buff;
                }));
            }
        }
        /// <summary>
        /// Checks for 2 rather than 4 because reset passes 2 as the fifth argument to
        /// creat_udp_pack; the two numbers must change together.
        /// </summary>
        private void Udp_Pack_reset(int sendcount)
        {
            if (sendcount == 2)
            {
                this.Invoke((EventHandler)(delegate
                {
                    btnRecover_default_setting.Enabled = true;
                    string buff = ResxEdit.Lang.ReadResxBystrCommentOfCN("恢复默认设置失败,请重试！");
                    MessageBox.Show(buff);
                    toolStripStatusLabel2.Text = buff;
                }));
            }
        }
        /// <summary>
        /// Checks for 2 to match the count that preset passes to creat_udp_pack.
        /// </summary>
        private void Udp_Pack_preset(int sendcount)
        {
            if (sendcount == 2)
            {
                this.Invoke((EventHandler)(delegate
                {
                    btnLeave_factory.Enabled = true;
                    string buff = ResxEdit.Lang.ReadResxBystrCommentOfCN("出厂预配置失败,请重试！");
                    MessageBox.Show(buff);
                    toolStripStatusLabel2.Text = buff;
                }));
            }
        }
        /// <summary>
        /// Only the status bar reports a failed fetch; comboBox4 keeps the null DataSource that
        /// get_custom_cmd set.
        /// </summary>
        private void Udp_Pack_Custom_Info(int sendcount)
        {
            if (sendcount == 4)
            {
                this.Invoke((EventHandler)(delegate
                {
                    toolStripStatusLabel2.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("请求自定义指令失败,请重试！");
                }));
            }
        }
        /// <summary>
        /// Restores comboBox4 and btnExecute, which do_custom_cmd disabled, and names the attempted
        /// command in the message.
        /// </summary>
        private void Udp_Pack_Custom(int sendcount)
        {
            if (sendcount == 4)
            {
                this.Invoke((EventHandler)(delegate
                {
                    comboBox4.Enabled = true;
                    btnExecute.Enabled = true;
                    string buff = string.Format(ResxEdit.Lang.ReadResxBystrCommentOfCN("执行自定义指令\\\\{0}\\\\失败,请重试！"), comboBox4.Text);
                    MessageBox.Show(buff);
                    toolStripStatusLabel2.Text = buff;
                }));
            }
        }
        /// <summary>
        /// The counter is cleared before starting so ticks from a previous session do not count.
        /// With a 2000 ms interval, three silent ticks take about six seconds.
        /// </summary>
        private void start_hand()
        {
            hand_timeout_count = 0;
            timer.Interval = 2000;
            timer.Start();
        }
        /// <summary>
        /// Stopping leaves hand_timeout_count as it is; start_hand clears it the next time.
        /// </summary>
        private void stop_hand()
        {
            timer.Stop();
        }
        /// <summary>
        /// Clears the list and the view before broadcasting, so results from an earlier search
        /// disappear even if no device answers. Replies are dispatched by command byte; the id
        /// drawn here is not kept.
        /// </summary>
        public void search_dev(string synchcode)
        {
            Dev_List.Clear();
            listView1.Items.Clear();

            byte[] pack = creat_search_ask(synchcode);

            // Sent to the broadcast address from application settings, on the same port that the
            // local socket listens on.
            connect.creat_udp_pack(Config.Properties.Settings.Default.broadcast_ip, port,pack,pack.Length,4,1,500,Udp_Pack_Search,"search");

            btnSearch.Enabled = false;
            comboBox1.Enabled = false;
            toolStripStatusLabel2.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("正在搜索...");
        }
        /// <summary>
        /// A fresh cid for each attempt means frames from an earlier session no longer match it.
        /// The inputs stay locked until a reply or Udp_Pack_Connect releases them.
        /// </summary>
        public void connect_dev(string ip,int port)
        {
            cid = get_random();
            Console.WriteLine("connect cid = " + cid);
            byte[] pack = creat_connect_ask(1,cid);
            connect.creat_udp_pack(ip, port,pack,pack.Length,4,1,500,Udp_Pack_Connect,"connect");

            comboBox1.Enabled = false;
            comboBox2.Enabled = false;
            comboBox3.Enabled = false;
            toolStripStatusLabel2.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("正在连接...");

        }
        /// <summary>
        /// Sends flag 0 with the current cid and stops the handshake at once, before any reply
        /// arrives, so no more TEST_HAND frames go out while it waits.
        /// </summary>
        public void disconnect_dev(string ip, int port)
        {
            byte[] pack = creat_connect_ask(0,cid);
            connect.creat_udp_pack(ip, port, pack, pack.Length, 4, 1, 500, Udp_Pack_DisConnect, "disconnect");

            this.Invoke((EventHandler)(delegate
            {
                toolStripStatusLabel2.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("正在断开连接...");
            }));
            stop_hand();
        }
        /// <summary>
        /// These request helpers run on the UI thread when a button calls them, where Invoke runs
        /// the delegate inline. get_custom_cmd is also called from Udp_Recv_Deal after a connect
        /// reply.
        /// </summary>
        public void read_mac(string ip, int port)
        {
            byte[] pack = creat_read_mac_pack(cid);
            connect.creat_udp_pack(ip, port, pack, pack.Length, 4, 1, 1000, Udp_Pack_read_mac, "read_mac");
            this.Invoke((EventHandler)(delegate    //网络处理与GUI部分解耦
            {
                btnRead_MAC.Enabled = false;
                toolStripStatusLabel2.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("正在读取MAC...");
            }));
        }
        /// <summary>
        /// mac holds the six bytes parsed by button7_Click_1; the expected text is already in mymac
        /// for the echo check.
        /// </summary>
        public void write_mac(string ip, int port,byte[] mac)
        {
            byte[] pack = creat_write_mac_pack(cid,mac);
            connect.creat_udp_pack(ip, port, pack, pack.Length, 4, 1, 3000, Udp_Pack_write_mac, "write_mac");
            this.Invoke((EventHandler)(delegate
            {
                btnWright_MAC.Enabled = false;
                toolStripStatusLabel2.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("正在写入MAC...");
            }));
        }
        public void read_version(string ip,int port)
        {
            byte[] pack = creat_read_version_pack(cid);
            connect.creat_udp_pack(ip, port, pack, pack.Length, 4, 1, 1000, Udp_Pack_read_version, "read_version");
            this.Invoke((EventHandler)(delegate    //网络处理与GUI部分解耦
            {
                btnRead_Version.Enabled = false;
                toolStripStatusLabel2.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("正在读取设备版本...");
            }));
        }
        /// <summary>
        /// my_hw_version must already hold the same text; button4_Click_1 sets it just before
        /// calling this.
        /// </summary>
        public void write_hwversion(string ip, int port,string hw_version)
        {
            byte[] pack = creat_write_hwversion_pack(cid,hw_version);
            connect.creat_udp_pack(ip, port, pack, pack.Length, 4, 1, 3000, Udp_Pack_write_hwversion, "write_hwversion");
            this.Invoke((EventHandler)(delegate
            {
                btnWright_Version.Enabled = false;
                toolStripStatusLabel2.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("正在配置设备硬件版本...");
            }));
        }
        public void reboot(string ip, int port)
        {
            byte[] pack = creat_reboot_pack(cid);
            connect.creat_udp_pack(ip, port, pack, pack.Length, 4, 1, 1000, Udp_Pack_reboot, "reboot");
            this.Invoke((EventHandler)(delegate
            {
                btnReset.Enabled = false;
                toolStripStatusLabel2.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("正在重启设备...");
                
            }));
        }
        /// <summary>
        /// Clearing hand_timeout_count restarts the three-tick handshake window from zero after the
        /// reset is sent.
        /// </summary>
        public void reset(string ip, int port)
        {
            byte[] pack = creat_reset_pack(cid);
            connect.creat_udp_pack(ip, port, pack, pack.Length, 2, 1, 3000, Udp_Pack_reset, "reset");
            this.Invoke((EventHandler)(delegate
            {
                btnRecover_default_setting.Enabled = false;
                toolStripStatusLabel2.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("正在恢复默认设置...");
            }));
            hand_timeout_count = 0;
        }
        /// <summary>
        /// As with reset, the handshake count starts again from zero after sending.
        /// </summary>
        public void preset(string ip, int port)
        {
            byte[] pack = creat_preset_pack(cid);
            connect.creat_udp_pack(ip, port, pack, pack.Length, 2, 1, 3000, Udp_Pack_preset, "preset");
            this.Invoke((EventHandler)(delegate
            {
                btnLeave_factory.Enabled = false;
                toolStripStatusLabel2.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("正在进行出厂预配置...");
            }));
            hand_timeout_count = 0;
        }
        /// <summary>
        /// Clearing comboBox4.DataSource drops the old list, so the box stays empty if the fetch
        /// fails; the reply handler binds the new list.
        /// </summary>
        public void get_custom_cmd(string ip, int port)
        {
            byte[] pack = creat_custom_info_pack(cid);
            connect.creat_udp_pack(ip, port, pack, pack.Length, 4, 1, 500, Udp_Pack_Custom_Info, "get_coustom_cmd");
            this.Invoke((EventHandler)(delegate
            {
                comboBox4.DataSource=null;

                toolStripStatusLabel2.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("正在获取自定义指令...");
            }));
        }
        /// <summary>
        /// Reads comboBox4.Text on the calling thread, so it is meant for the UI thread, as
        /// button5_Click calls it.
        /// </summary>
        public void do_custom_cmd(string ip, int port)
        {
            byte[] pack = creat_custom_pack(cid, comboBox4.Text);
            connect.creat_udp_pack(ip, port, pack, pack.Length, 4, 1, 500, Udp_Pack_Custom, "coustom_cmd");
            this.Invoke((EventHandler)(delegate
            {
                comboBox4.Enabled = false;
                btnExecute.Enabled = false;
                toolStripStatusLabel2.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("正在执行自定义指令...");
            }));
        }
        /// <summary>
        /// Linear scan that returns the first index whose name and ip both equal dev's, or -1. It
        /// is used to skip duplicate search replies.
        /// </summary>
        private int Dev_list_search(DEV_INFO dev)
        {
            for(int index=0;index<Dev_List.Count;index++)
            {
                if(Dev_List[index].name==dev.name && Dev_List[index].ip == dev.ip)
                {
                    return index;
                }
            }
            return -1;
        }
        /// <summary>
        /// Adds a row with the name and the ip as a subitem. It is called from inside a UI
        /// delegate, where Invoke runs synchronously.
        /// </summary>
        private void listView_add_item(DEV_INFO dev)
        {
            listView1.Invoke((EventHandler)(delegate   
            {
                ListViewItem item = new ListViewItem(dev.name);
                item.SubItems.Add(dev.ip);
                listView1.Items.Add(item);
            }));
        }
        /// <summary>
        /// Set as Udp_Connect's receive delegate, it can be called off the UI thread, so every
        /// control update goes through Invoke. Header fields are decoded first; then the command
        /// byte picks a case, which removes the pending send under its name and reports success or
        /// failure from the status byte.
        /// </summary>
        public void Udp_Recv_Deal(string destip,byte[] buff, int len)   //UDP监听的数据交由这个函数处理
        {
            #region get data from udp
            // Drops frames shorter than the 7-byte header or claiming more bytes than the buffer
            // holds, so the header reads below stay in range.
            if (buff == null || len < COMMON_HEAD_LENGTH || len > buff.Length)
            {
                Console.WriteLine("invalid packet length " + len + "\n");
                return;
            }
            // Total length from byte 5 (low) and byte 6 (high): 0x0D, 0x00 gives 13. Only the
            // version cases use it, and always capped by len.
            int data_len = buff[6]; data_len <<= 8; data_len |= buff[5];
            // Rebuilds the id from byte 3 down to byte 0, the reverse of how the creat_* methods
            // split it: 0x78 0x56 0x34 0x12 gives 0x12345678.
            int d_cid = buff[3]; d_cid <<= 8; d_cid |= buff[2]; d_cid <<= 8; d_cid |= buff[1]; d_cid <<= 8; d_cid |= buff[0];
            Console.WriteLine("data_len ="+data_len+"\n");
            // A mismatched id is only logged; the frame is still dispatched by the switch below.
            if (d_cid!=cid)
            {
                Console.WriteLine("会话标识错误 " + cid + " " + d_cid + "\n");
                this.Invoke((EventHandler)(delegate          //网络处理与GUI部分解耦
                {
                }));
            }
            #endregion
            #region common process
            switch (buff[4])//匹配命令字
            {
                case (int)COMMON.TEST_DEV_SEARCH_R:    //搜索返回
                    {
                        // Everything after the header is the device name, decoded with the system
                        // default code page; the sender's address, not a payload field, becomes
                        // dev.ip.
                        byte[] name_buff = new byte[len - COMMON_HEAD_LENGTH];
                        Array.Copy(buff, COMMON_HEAD_LENGTH, name_buff, 0, len - COMMON_HEAD_LENGTH);
                        DEV_INFO dev = new DEV_INFO();
                        dev.name = Encoding.Default.GetString(name_buff);
                        Console.WriteLine(destip);
                        Console.WriteLine("name:"+dev.name);
                        dev.ip = destip;
                        this.Invoke((EventHandler)(delegate          //设备列表只在GUI线程中修改
                        {
                            if (Dev_list_search(dev) == -1)       //如果列表里面没有同名同IP的设备，插入
                            {
                                Dev_List.Add(dev);
                                listView_add_item(dev);
                                if (Dev_List.Count == 1 && connect_flag==false)   //如果UDP设备列表数量为1并且还未连接
                                {
                                    comboBox2.Text = destip;                 //更新设备IP
                                }
                            }
                        }));
                        break;
                    }
                case (int)COMMON.TEST_CONNECT_R:
                    {
                        // The flag at offset 7 is required, so header-only frames are ignored. 0
                        // means a disconnect was answered; any other value means a successful
                        // connect.
                        if (len < COMMON_HEAD_LENGTH + 1)
                        {
                            break;
                        }
                        if (buff[7] == 0)//断开回复
                        {
                            
                            connect.remove_pack(dest_ip,"disconnect");
                            this.Invoke((EventHandler)(delegate
                            {
                                toolStripStatusLabel2.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("已断开连接！");
                                comboBox1.Enabled = true;
                                comboBox2.Enabled = true;
                                comboBox3.Enabled = true;
                            }));
                            connect_flag = false;
                        }
                        else
                        {
                            // On success the pending connect send is dropped, the session is
                            // marked connected and handshaking starts; connect_flag is set on this
                            // thread before any UI update.
                            connect.remove_pack(dest_ip, "connect");
                            connect_flag = true;
                            start_hand();
                            this.Invoke((EventHandler)(delegate
                            {
                                toolStripStatusLabel2.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("连接成功！");
                            }));
                            // When the checkbox is ticked, the command list is requested right
                            // away, using dest_ip and the shared port.
                            if(cbx_Auto_get_Custom_order_when_connected.Checked)
                            {
                                get_custom_cmd(dest_ip, port);
                            }
                        }
                    }
                    break;
                case (int)COMMON.TEST_HAND:
                    {
                        // Any handshake frame resets the timeout count, whatever its cid.
                        hand_timeout_count = 0;
                    }
                    break;
                case (int)COMMON.TEST_MAC_READ_R:
                    {
                        // Needs the six MAC bytes after the header, at offsets 7 to 12.
                        if (len < COMMON_HEAD_LENGTH + 6)
                        {
                            break;
                        }
                        connect.remove_pack(dest_ip, "read_mac");
                        string temp_mac = "";
                        // Each byte becomes two hex digits, with a colon after every byte except
                        // the one at index 12, the last; bytes 0x02, 0x11, 0x0A give
                        // "02:11:0A:..." and the whole string is uppercased for display.
                        for (int mac_index = 0 + COMMON_HEAD_LENGTH; mac_index < 6 + COMMON_HEAD_LENGTH; mac_index++)
                        {
                            temp_mac += (Convert.ToString(buff[mac_index], 16)).PadLeft(2, '0');//两位数16进制，位数不够左补0
                            if (mac_index != 12)
                            {
                                temp_mac += ":";
                            }
                        }
                        this.Invoke((EventHandler)(delegate          //网络处理与GUI部分解耦
                        {
                            textBox1.Text = temp_mac.ToUpper();
                            btnRead_MAC.Enabled = true;
                            toolStripStatusLabel2.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("MAC读取成功！");
                        }));
                    }
                    break;
                case (int)COMMON.TEST_MAC_CONFIG_R:
                    {
                        // Needs the status byte at offset 7, where 1 means success.
                        if (len < COMMON_HEAD_LENGTH + 1)
                        {
                            break;
                        }
                        connect.remove_pack(dest_ip, "write_mac");
                        this.Invoke((EventHandler)(delegate
                        {
                            btnWright_MAC.Enabled = true;
                            // A successful reply with at least 7 bytes after the header (len 14 or
                            // more) also echoes the written MAC at offsets 8 to 13. Shorter
                            // successful replies are accepted without an echo check.
                            if (buff[7] == 0x01)
                            {
                                if ((len - COMMON_HEAD_LENGTH) >= 7)
                                {
                                    string temp_mac = "";
                                    // Formats the echo the same way as a MAC read, with no colon
                                    // after index 13, then compares it without regard to case with
                                    // mymac set by button7_Click_1.
                                    for (int mac_index = 8; mac_index < 6+8; mac_index++)
                                    {
                                        temp_mac += (Convert.ToString(buff[mac_index], 16)).PadLeft(2, '0');//两位数16进制，位数不够左补0
                                        if (mac_index != 6+8-1)
                                        {
                                            temp_mac += ":";
                                        }
                                    }
                                    Console.WriteLine("write mac reply:"+temp_mac);
                                    if (mymac.ToUpper().Equals(temp_mac.ToUpper()))
                                    {
                                        Console.WriteLine("MAC校验通过！");
                                        string buff1 = ResxEdit.Lang.ReadResxBystrCommentOfCN("MAC焼写成功！");
                                        MessageBox.Show(buff1);
                                        toolStripStatusLabel2.Text = buff1;
                                    }
                                    else
                                    {
                                        string buff2 = ResxEdit.Lang.ReadResxBystrCommentOfCN("MAC校验失败！");
                                        MessageBox.Show(buff2);
                                        toolStripStatusLabel2.Text = buff2;
                                    }
                                }
                                else//旧协议无状态位
                                {
                                    string buff1 = ResxEdit.Lang.ReadResxBystrCommentOfCN("MAC焼写成功！");
                                    MessageBox.Show(buff1);
                                    toolStripStatusLabel2.Text = buff1;

                                }
                            }
                            else
                            {
                                string buff2 = ResxEdit.Lang.ReadResxBystrCommentOfCN("MAC焼写失败，请重试！");
                                MessageBox.Show(buff2);
                                toolStripStatusLabel2.Text = buff2;
                            }
                        }));
                    }
                    break;
                case (int)COMMON.TEST_PCB_VERSION_R:
                    {
                        // There is no minimum-length check here: a header-only reply decodes to an
                        // empty string, which fails the two-part test below.
                        connect.remove_pack(dest_ip, "read_version");
                        string temp_version_info = null;
                        string[] split_buff;
                        try
                        {
                            // The count is the smaller of the declared length and the bytes
                            // actually received after the header, so the read never goes past len;
                            // with len 20 and data_len 20 it reads 13 bytes.
                            temp_version_info = Encoding.ASCII.GetString(buff, COMMON_HEAD_LENGTH, Math.Min(data_len, len - COMMON_HEAD_LENGTH));
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ResxEdit.Lang.ReadResxBystrCommentOfCN("版本信息解析错误！"));
                            break;
                        }
                        // The expected form is software;hardware. Fewer than two parts is reported
                        // as a parse error, and extra parts are ignored.
                        split_buff = temp_version_info.Split(';');
                        if (split_buff.Length < 2)
                        {
                            MessageBox.Show(ResxEdit.Lang.ReadResxBystrCommentOfCN("版本信息解析错误！"));
                            break;
                        }
                        this.Invoke((EventHandler)(delegate
                        {
                            textBox2.Text = split_buff[0];
                            textBox3.Text = split_buff[1];
                            btnRead_Version.Enabled = true;
                            toolStripStatusLabel2.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("设备版本读取成功！");
                        }));
                    }
                    break;
                case (int)COMMON.TEST_HW_VERSION_R:
                    // Needs the status byte at offset 7. When more than one byte follows the
                    // header, the rest is the echoed version.
                    if (len < COMMON_HEAD_LENGTH + 1)
                    {
                        break;
                    }
                    connect.remove_pack(dest_ip, "write_hwversion");
                    this.Invoke((EventHandler)(delegate
                    {
                        btnWright_Version.Enabled = true;
                        if (buff[7] == 0x01)
                        {
                            if ((len - COMMON_HEAD_LENGTH) > 1)   //此时返回的还有硬件版本
                            {
                                Console.WriteLine("hw_version校验中...");
                                string hw_buff = null;
                                // Reads from offset 8, capped by data_len - 1 and by the bytes
                                // received, then strips every NUL before comparing, so extra
                                // trailing zeros do not spoil the match. Writing "V2": a reply of
                                // header, status, "V2" and a zero has len 11, count min(10, 3) =
                                // 3, and reads "V2" plus a NUL, which becomes "V2" after stripping
                                // and matches.
                                try
                                {
                                    hw_buff = Encoding.ASCII.GetString(buff, 8, Math.Min(data_len - 1, len - 8));    //减1是为了去掉末尾的0x00                              
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(ResxEdit.Lang.ReadResxBystrCommentOfCN("返回的硬件版本信息解析错误！"));
                                    // This return leaves only the UI delegate, not Udp_Recv_Deal.
                                    return;
                                }
                                Console.WriteLine("hw_version:" + hw_buff);
                                if(my_hw_version.Equals(hw_buff.Replace("\0","")))
                                {
                                    Console.WriteLine("hw_version校验通过！");
                                    string buff1 = ResxEdit.Lang.ReadResxBystrCommentOfCN("设备硬件版本配置成功！");
                                    MessageBox.Show(buff1);
                                    toolStripStatusLabel2.Text = buff1;
                                }
                                else
                                {
                                    string buff1 = ResxEdit.Lang.ReadResxBystrCommentOfCN("设备硬件版本校验错误！");
                                    MessageBox.Show(buff1);
                                    toolStripStatusLabel2.Text = buff1;
                                }

                            }
                            else
                            {
                                string buff1 = ResxEdit.Lang.ReadResxBystrCommentOfCN("设备硬件版本配置成功！");
                                MessageBox.Show(buff1);
                                toolStripStatusLabel2.Text = buff1;
                            }
                        }
                        else
                        {
                            string buff2 = ResxEdit.Lang.ReadResxBystrCommentOfCN("设备硬件版本配置失败，请重试！");
                            MessageBox.Show(buff2);
                            toolStripStatusLabel2.Text = buff2;
                        }
                    }));
                    break;
                // A reboot reply ends the session whatever its status: the handshake stops,
                // connect_flag is cleared, and the inputs and the Connect caption are restored
                // before the status byte picks the message.
                case (int)COMMON.TEST_PCB_REBOOT_R:
                    if (len < COMMON_HEAD_LENGTH + 1)
                    {
                        break;
                    }
                    connect.remove_pack(dest_ip, "reboot");
                    stop_hand();
                    connect_flag = false;
                    this.Invoke((EventHandler)(delegate
                    {
                        btnReset.Enabled = true;
                        comboBox1.Enabled = true;
                        comboBox2.Enabled = true;
                        comboBox3.Enabled = true;
                        btnConnect.Text = str_Connet;
                        if (buff[7] == 0x01)    //shell返回
                        {
                            string msg = ResxEdit.Lang.ReadResxBystrCommentOfCN("重启设备成功，已断开连接！");
                            MessageBox.Show(msg);
                            toolStripStatusLabel2.Text = msg;
                        }
                        else
                        {
                            string msg = ResxEdit.Lang.ReadResxBystrCommentOfCN("重启设备失败！");
                            MessageBox.Show(msg);
                            toolStripStatusLabel2.Text = msg;
                        }
                    }));
                    break;
                // Only re-enables the button and reports byte 7; the session and the handshake
                // stay as they were.
                case (int)COMMON.TEST_PCB_RESET_R:
                    if (len < COMMON_HEAD_LENGTH + 1)
                    {
                        break;
                    }
                    connect.remove_pack(dest_ip, "reset");
                    this.Invoke((EventHandler)(delegate
                    {
                        btnRecover_default_setting.Enabled = true;
                        if (buff[7] == 0x01)
                        {
                            string msg = ResxEdit.Lang.ReadResxBystrCommentOfCN("恢复默认设置成功！");
                            MessageBox.Show(msg);
                            toolStripStatusLabel2.Text = msg;
                        }
                        else
                        {
                            string msg = ResxEdit.Lang.ReadResxBystrCommentOfCN("恢复默认设置失败！");
                            MessageBox.Show(msg);
                            toolStripStatusLabel2.Text = msg;
                        }
                    }));
                    break;
                // Like the reset reply, it leaves the session running and only reports the status
                // byte.
                case (int)COMMON.TEST_PRE_CONFIG_R:
                    if (len < COMMON_HEAD_LENGTH + 1)
                    {
                        break;
                    }
                    connect.remove_pack(dest_ip, "preset");
                    this.Invoke((EventHandler)(delegate
                    {
                        btnLeave_factory.Enabled = true;
                        if (buff[7] == 0x01)
                        {
                            string msg = ResxEdit.Lang.ReadResxBystrCommentOfCN("出厂预配置成功！");
                            MessageBox.Show(msg);
                            toolStripStatusLabel2.Text = msg;
                        }
                        else
                        {
                            string msg = ResxEdit.Lang.ReadResxBystrCommentOfCN("出厂预配置失败！");
                            MessageBox.Show(msg);
                            toolStripStatusLabel2.Text = msg;
                        }
                    }));
                    break;
                case (int)COMMON.TEST_CUSTOM_INFO_R:
                    {
                        if (len < COMMON_HEAD_LENGTH + 1)
                        {
                            break;
                        }
                        connect.remove_pack(dest_ip, "get_coustom_cmd");
                        // Byte 7 is the encoding id for the rest of the payload; it is kept to
                        // encode later custom and batch frames.
                        custom_common_encode = buff[COMMON_HEAD_LENGTH];
                        string custom_info_str = "";
                        byte[] tmpbytes;
                        // Decodes bytes 8 to len - 1 with the chosen encoding. GBK bytes are first
                        // converted to the default code page and then decoded with it.
                        switch (custom_common_encode)
                        {
                            case (int)ENCODE_TYPE.ASCII:
                                custom_info_str = Encoding.ASCII.GetString(buff, (COMMON_HEAD_LENGTH + 1), (len - COMMON_HEAD_LENGTH - 1));
                                break;
                            case (int)ENCODE_TYPE.GBK:
                                tmpbytes = Encoding.Convert(Encoding.GetEncoding("GBK"), Encoding.Default, buff, (COMMON_HEAD_LENGTH + 1), (len - COMMON_HEAD_LENGTH - 1));
                                custom_info_str = Encoding.Default.GetString(tmpbytes);
                                break;
                            case (int)ENCODE_TYPE.Unicode:
                                custom_info_str = Encoding.Unicode.GetString(buff, (COMMON_HEAD_LENGTH + 1), (len - COMMON_HEAD_LENGTH - 1));
                                break;
                            case (int)ENCODE_TYPE.UTF8:
                                custom_info_str = Encoding.UTF8.GetString(buff, (COMMON_HEAD_LENGTH + 1), (len - COMMON_HEAD_LENGTH - 1));
                                break;
                            default:
                                custom_info_str = Encoding.Default.GetString(buff, (COMMON_HEAD_LENGTH + 1), (len - COMMON_HEAD_LENGTH - 1));
                                break;
                        }
                        Console.WriteLine("Custom_str:" + custom_info_str); 
                        // Commands are separated by ';': "a;b;c" gives three entries, and "a;b;"
                        // gives a third, empty one.
                        string[] split_buff = custom_info_str.Split(';');
                        this.Invoke((EventHandler)(delegate
                        {
                            // Binding the array replaces the list; the loop then restores
                            // custom_cmd as the text when an entry equals it once NULs are removed
                            // from both.
                            comboBox4.DataSource = split_buff;
                            for (int i = 0; i < split_buff.Length; i++)
                            {
                                if (split_buff[i].Replace("\0", "") == custom_cmd.Replace("\0", ""))
                                {
                                    comboBox4.Text = custom_cmd;
                                }
                            }
                            toolStripStatusLabel2.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("获取自定义指令成功！");
                        }));
                    }
                    break;
                case (int)COMMON.TEST_CUSTOM_REPLY:
                    if (len < COMMON_HEAD_LENGTH + 1)
                    {
                        break;
                    }
                    // The name matches the "coustom_cmd" spelling used in do_custom_cmd, and
                    // "get_coustom_cmd" likewise matches get_custom_cmd; each pair must change
                    // together.
                    connect.remove_pack(dest_ip, "coustom_cmd");
                    this.Invoke((EventHandler)(delegate
                    {
                        comboBox4.Enabled = true;
                        btnExecute.Enabled = true;
                        // Status 1 means success. comboBox4.Text is read when the reply arrives,
                        // so the message names whatever is in the box at that moment.
                        if (buff[7] == 0x01)
                        {
                            string msg = string.Format(ResxEdit.Lang.ReadResxBystrCommentOfCN("执行自定义指令\\\\{0}\\\\成功！"), comboBox4.Text);
                            MessageBox.Show(msg);
                            toolStripStatusLabel2.Text = msg;
                        }
                        else
                        {
                            string msg = string.Format(ResxEdit.Lang.ReadResxBystrCommentOfCN("执行自定义指令\\\\{0}\\\\失败,请重试！"), comboBox4.Text);
                            MessageBox.Show(msg);
                            toolStripStatusLabel2.Text = msg;
                        }

                    }));
                    break;
                case (int)COMMON.TEST_SET_COMMON_TIMEOUT:   //设置发指令后等到返回的时间
                    // Needs byte 7 (the command) and byte 8 (the seconds).
                    if (len < COMMON_HEAD_LENGTH + 2)
                    {
                        break;
                    }
                    // Seconds become milliseconds: buff[8] = 30 gives 30000 for the pending
                    // "preset" or "reset" entry of dest_ip. Any other command in byte 7 is
                    // ignored.
                    switch(buff[7])
                    {
                        case (int)COMMON.TEST_PRE_CONFIG:
                            Console.WriteLine("设置预配置超时时间:" + (buff[8] * 1000));
                            connect.set_pack_timemap(dest_ip, "preset", buff[8]*1000);
                            break;
                        case (int)COMMON.TEST_PCB_RESET:
                            Console.WriteLine("设置恢复默认设置超时时间:" + (buff[8] * 1000));
                            connect.set_pack_timemap(dest_ip, "reset", buff[8] * 1000);
                            break;
                    }
                    break;
                default:
                    // Any other command byte is only logged.
                    Console.WriteLine("unknow common" + buff[4] + "\n");
                    break;
            }
            #endregion
        }
        /// <summary>
        /// Splits str into chunks of len characters joined by chr, keeps any shorter tail, then
        /// trims chr from both ends. With len 2 and ':', "0211AABBCCDD" becomes "02:11:AA:BB:CC:DD"
        /// and "ABCDE" becomes "AB:CD:E". A string no longer than len comes back unchanged.
        /// </summary>
        private string str_insert(string str,int len,char chr)
        {
            string result = "";
            if(str.Length<=len)
            {
                return str;
            }
            for (int i = 0;i < str.Length / len; i++)
            {
                result += str.Substring(i * len, len) + chr;
            }
            if (str.Length % len != 0)
            {
                result += str.Substring((str.Length / len) * len);
            }
            result = result.Trim(chr);
            return result;

        }
        /// <summary>
        /// Works in two passes. The first copies IPv4 addresses into a slot array indexed like
        /// host.AddressList and leaves the other slots null; the second packs the non-null slots in
        /// order. With four entries where only the second and fourth are IPv4, the result holds
        /// those two.
        /// </summary>
        public static string[] GetLocalIPString()//获取本机字符串表达式IP地址
        {
            IPHostEntry host = Dns.GetHostEntry(Dns.GetHostName());
            string[] strIP = new string[host.AddressList.Length];
            int count = 0;
            for (int i = 0; i < host.AddressList.Length; i++)
            {
                if (host.AddressList[i].AddressFamily == AddressFamily.InterNetwork)
                {
                    strIP[i] = host.AddressList[i].ToString();
                    count++;
                }
            }
            string[] ret = new string[count];
            count = 0;
            for (int i = 0; i < host.AddressList.Length; i++)
            {
                if(strIP[i]!= null)
                {
                    ret[count] = strIP[i];
                    count++;
                }
            }
            return ret;
        }
        /*获取实时的本地IP地址*/
        private void comboBox1_DropDown(object sender, EventArgs e)
        {
            // Refreshing on each drop-down picks up addresses added since start; if the selected
            // text still equals local_ip, comboBox1_TextChanged keeps the existing socket.
            comboBox1.DataSource = GetLocalIPString();

        }
        /*创建连接*/
        private void button1_Click(object sender, EventArgs e)
        {

            // Creates and starts the socket on the chosen local IP if none exists yet; a bind
            // failure ends the click before anything is sent.
            if(connect==null)
            {
                
                try
                {
                    connect = new Udp_Connect(comboBox1.Text, port);
                }
                catch(Exception ex)
                {
                    MessageBox.Show(ResxEdit.Lang.ReadResxBystrCommentOfCN("端口监听失败，可能被其他程序占用"));
                    return;
                }
                connect.udp_recv_delegate = new Udp_Connect.Udp_Recv_Delegate(Udp_Recv_Deal);
                connect.start_recv();
                toolStripStatusLabel1.Text = "Socket " + ResxEdit.Lang.ReadResxBystrCommentOfCN("创建成功，监听端口") + ":" + port;
            }
            if (comboBox2.Text.Equals(""))
            {
                MessageBox.Show(ResxEdit.Lang.ReadResxBystrCommentOfCN("目标ip不能为空！你可以先进行搜索，获取在线的设备列表！"));
            }
            else
            {
                dest_ip = comboBox2.Text;
                // The same button toggles: while connected it sends a disconnect, otherwise it
                // starts a connect.
                if(connect_flag==true)
                {
                    btnConnect.Text = str_Connet;
                    disconnect_dev(dest_ip, port);
                }
                else
                {
                    synch_code =comboBox3.Text;
                    if (synch_code.Equals(""))
                    {
                        MessageBox.Show(ResxEdit.Lang.ReadResxBystrCommentOfCN("验证码不能为空！"));
                    }
                    else
                    {
                        // The caption switches to the disconnect text before any reply;
                        // Udp_Pack_Connect puts it back if the connect fails.
                        btnConnect.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("断开");
                        // custom_cmd is captured now so the list fetched right after connecting
                        // can reselect it.
                        custom_cmd = comboBox4.Text;
                        connect_dev(dest_ip, port);    //connect to the source machine 
                    }
                }

            }
        }

        /*搜索局域网内的目的设备*/
        private void button2_Click(object sender, EventArgs e)
        {
            // Creates the socket on demand, the same way as the connect button.
            if (connect == null)
            {
                
                try
                {
                    connect = new Udp_Connect(comboBox1.Text, port);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ResxEdit.Lang.ReadResxBystrCommentOfCN("端口监听失败，可能被其他程序占用"));
                    return;
                }
                connect.udp_recv_delegate = new Udp_Connect.Udp_Recv_Delegate(Udp_Recv_Deal);
                connect.start_recv();
                toolStripStatusLabel1.Text = "Socket " + ResxEdit.Lang.ReadResxBystrCommentOfCN("创建成功，监听端口") + ":" + port;
            }
            // An empty check code blocks the search; otherwise the code is kept in synch_code and
            // broadcast.
            synch_code = comboBox3.Text;
            if (synch_code.Equals(""))
            {
                MessageBox.Show(str_Please_input_check_code_first);
            }
            else
                search_dev(synch_code); //search all of machins in current ip_segment
        }

        /// <summary>
        /// Wired to both TextChanged and SelectedIndexChanged, so it can run twice for one change;
        /// the local_ip comparison turns the second call into a no-op. A new address closes the old
        /// socket and binds a fresh one, leaving connect null if binding fails.
        /// </summary>
        private void comboBox1_TextChanged(object sender, EventArgs e)//监测当本机IP更改 
        {
            if (comboBox1.Text.Equals(local_ip))
            {
                Console.WriteLine("same ip...\n");
                return;
            }
            local_ip = comboBox1.Text;
            Console.WriteLine("Local ip:" + local_ip);
            if (connect != null)
            {
                connect.close();
            }
            Console.WriteLine("Creat new Socket...\n");
            try
            {
                connect = new Udp_Connect(comboBox1.Text, port);
            }
            catch (Exception ex)
            {
                connect = null;
                MessageBox.Show(ResxEdit.Lang.ReadResxBystrCommentOfCN("端口监听失败，可能被其他程序占用"));
                return;
            }
            connect.udp_recv_delegate = new Udp_Connect.Udp_Recv_Delegate(Udp_Recv_Deal);
            connect.start_recv();
            toolStripStatusLabel1.Text = "Socket " + ResxEdit.Lang.ReadResxBystrCommentOfCN("创建成功，监听端口") + ":" + port;
        }



        private void listView1_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            
            // A selection copies that device's IP into comboBox2 only while disconnected, and
            // relies on Dev_List and the list view sharing row order.
            if(listView1.SelectedIndices.Count>0 && connect_flag==false)
            {
                int index = listView1.SelectedIndices[0];
                comboBox2.Text = Dev_List[index].ip;
            }
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Environment.Exit ends the whole process, including the timer threads and any receive
            // thread, not just the form.
            System.Environment.Exit(0);
        }
        /// <summary>
        /// 握手包定时器，连续3次无握手回复后断开连接
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            Console.WriteLine("hand...\n");
            // Runs every 2000 ms on a thread-pool thread, and any TEST_HAND arrival sets the count
            // back to 0. Ticks 1 and 2 without one send a handshake; tick 3 disconnects.
            hand_timeout_count++;
            if (hand_timeout_count >= 3)  //3次握手超时，断开连接
            {
                stop_hand();
                connect_flag = false;
                // The disconnect frame goes out with no callback and no name, so a failed delivery
                // is not reported.
                byte[] pack = creat_connect_ask(0, cid);
                connect.creat_udp_pack(dest_ip, port, pack, pack.Length, 2, 1, 500, null, null);

                this.Invoke((EventHandler)(delegate
                {
                    toolStripStatusLabel2.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("已断开连接！");
                    comboBox1.Enabled = true;
                    comboBox2.Enabled = true;
                    comboBox3.Enabled = true;
                    btnConnect.Text = str_Connet;

                    MessageBox.Show(ResxEdit.Lang.ReadResxBystrCommentOfCN("握手超时，已断开连接！"));
                }));
            }
            else
            {
                byte[] pack = creat_hand_pack(cid);
                // Handshakes are sent with a count of 2 and no callback, so a lost one only shows
                // through the counter.
                connect.creat_udp_pack(dest_ip, port, pack, pack.Length, 2, 1, 500, null, null);
            }
        }
        private void timer_Elapsed2(object sender, ElapsedEventArgs e)
        {
            // Decrements on the timer thread, then checks inside the UI delegate. At 0 the timer
            // stops and panel1 is disabled, so the batch buttons stay unusable until the next
            // activation.
            batch_count_down--;
            this.Invoke((EventHandler)(delegate
            {
                if(batch_count_down>0)
                {
                    btnActivate_multi_mode.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("已进入批量模式") + " " + batch_count_down + "s";
                }
                else
                {
                    batch_flag = false;
                    timer2.Stop();
                    btnActivate_multi_mode.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("激活批量模式");
                    btnActivate_multi_mode.ForeColor = Color.Black;
                    panel1.Enabled = false;
                }
            }));
        }
        private void button9_Click(object sender, EventArgs e)
        {
            // The single-device buttons share one guard: they send only while connect_flag is set
            // and otherwise ask the user to connect first.
            if(connect_flag)
            {
                reboot(dest_ip, port);
            }
            else
            {
                MessageBox.Show(str_Please_connect_first);
            }
        }

 
        private void button10_Click(object sender, EventArgs e)
        {
            if (connect_flag)
            {
                reset(dest_ip, port);
            }
            else
            {
                MessageBox.Show(str_Please_connect_first);
            }
        }

        private void button12_Click(object sender, EventArgs e)
        {
            if(connect_flag)
            {
                preset(dest_ip,port);
            }
            else
            {
                MessageBox.Show(str_Please_connect_first);
            }
        }

        private void button5_Click(object sender, EventArgs e)
        {
            // Checks the connection first, then that a command is entered.
            if(connect_flag)
            {
                if(comboBox4.Text.Equals(""))
                {
                    MessageBox.Show(ResxEdit.Lang.ReadResxBystrCommentOfCN("自定义指令不能为空！"));
                }
                else
                {
                    do_custom_cmd(dest_ip, port);
                }
            }
            else
            {
                MessageBox.Show(str_Please_connect_first);
            }
        }

        private void button6_Click(object sender, EventArgs e)
        {
            if(connect_flag)
            {
                // Records the current text before refetching, so the refreshed list keeps the
                // selection if it still contains it.
                custom_cmd = comboBox4.Text;
                get_custom_cmd(dest_ip, port);
            }
            else
            {
                MessageBox.Show(str_Please_connect_first);
            }
        }

        private void button3_Click_1(object sender, EventArgs e)
        {
            if (connect_flag)
            {
                read_version(dest_ip,port);
            }
            else
            {
                MessageBox.Show(str_Please_connect_first);
            }
        }

        private void button4_Click_1(object sender, EventArgs e)
        {
            // An empty hardware version is rejected before the connection check. The text is
            // stored in my_hw_version for the echo comparison in TEST_HW_VERSION_R.
            if (textBox3.Text.Equals(""))
            {
                MessageBox.Show(ResxEdit.Lang.ReadResxBystrCommentOfCN("硬件版本不能为空！"));
            }
            else if (connect_flag)
            {
                my_hw_version = textBox3.Text;
                write_hwversion(dest_ip,port,textBox3.Text);
            }
            else
            {
                MessageBox.Show(str_Please_connect_first);
            }
        }
        

        private void button8_Click_1(object sender, EventArgs e)
        {
            if (connect_flag)
            {
                read_mac(dest_ip,port);
            }
            else
            {
                MessageBox.Show(str_Please_connect_first);
            }
        }

        private void button7_Click_1(object sender, EventArgs e)
        {
            if (textBox1.Text.Equals(""))
            {
                MessageBox.Show(ResxEdit.Lang.ReadResxBystrCommentOfCN("MAC地址不能为空！"));
            }
            else if (connect_flag)
            {
                byte[] mac = new byte[6];
                // Input without colons is first split into pairs and written back to the box:
                // "0211AABBCCDD" becomes "02:11:AA:BB:CC:DD".
                if (textBox1.Text.IndexOf(':') == -1)
                {
                    textBox1.Text = this.str_insert(textBox1.Text, 2, ':');
                    Console.WriteLine("MAC:" + textBox1.Text);
                }
                mymac = textBox1.Text.ToUpper();
                string[] v_mac = textBox1.Text.Split(':');
                // Exactly six parts are required; "02:11:AA" stops here.
                if (v_mac.Length != 6)
                {
                    MessageBox.Show(ResxEdit.Lang.ReadResxBystrCommentOfCN("MAC地址输入有误！"));
                    return;
                }
                for (int i = 0; i < 6; i++)
                {
                    try
                    {
                        // Convert.ToByte with base 16 throws on non-hex text or on values above
                        // FF, such as "1FF"; the exception is caught and reported.
                        mac[i] = Convert.ToByte(v_mac[i], 16);  //十六进制
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ResxEdit.Lang.ReadResxBystrCommentOfCN("MAC地址输入有误！"));
                        return;
                    }
                }
                // An odd first byte sets the lowest bit, which in IEEE 802 addressing marks a
                // group (multicast) address; 0x03 is rejected and 0x02 accepted.
                if(( mac[0] % 2)!=0)
                {
                    MessageBox.Show(ResxEdit.Lang.ReadResxBystrCommentOfCN("MAC地址输入有误！")+"\r\n"+ResxEdit.Lang.ReadResxBystrCommentOfCN("MAC地址首字节必须为偶数！"));
                    return;
                }
                // The box is cleared before sending; the expected value stays in mymac for the
                // echo check.
                textBox1.Text = "";
                write_mac(dest_ip,port,mac);
            }
            else
            {
                MessageBox.Show(str_Please_connect_first);
            }
        }

        private void 更新说明ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Shows fixed release notes. The menu item is hidden in the designer, so this only
            // runs if that item is made visible.
            MessageBox.Show("版本更新说明:\nv1.54\n1、增加了批量模式相关功能;\nv1.53\n1、修复执行自定义指令bug;\nv1.52\n1、修复界面bug;\nv1.51\n1、解决由于vs801那边发送UDP时长度会固定补为偶数，当UDP包长度为奇数时取返回的硬件版本时会多出一个字节，导致一直校验错误，从而配置失败的问题；\nv1.5\n1、增加了更新说明；\n2、解决焼写MAC和硬件版本程序崩溃的问题，兼容旧协议；\n(上一版本协议焼写MAC和硬件版本时只返回了结果，为了焼写的准确性，后续增加返回\"结果+MAC/硬件版本；\")");
        }

        private void 关于ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Shows Chinese text when languageflag is 1 and English otherwise; both texts are
            // written here rather than looked up.
            if(ResxEdit.Lang.languageflag==1)//中文
            {
                MessageBox.Show("使用说明：\n1、配置好本机IP，子网掩码（不清楚可以配成\"255.0.0.0\"），需与设备处于同一网段；\n2、输入验证码，一般为客户代码，点击搜索；\n3、选中右侧列表里的设备，点击连接；\n3、连接成功后即可进行相应的操作；\n4、批量模式：设备连接好后，先激活批量模式再执行相关操作。\n每次激活批量模式的有效时间为90s，90s后如需操作需重新激活。\n有新的设备接入时，也需重新激活。\n");
            }
            else//英文
            {
                MessageBox.Show(  "Instructions: " +
                    "\n1.Configure the local IP, subnet mask (not clearly can be dubbed \"255.0.0.0\"), need to be in the same network segment with the equipment; " +
                    "\n2.Enter the verification code, usually the client code, click search; " +
                    "\n\n3.Select the right list of devices, click the connection; "+
                    "\n\n4.the connection is successful after the appropriate operation; "+
                    "\n\n5.Batch mode: After the device is connected, activate the batch mode and then perform related operations."+
                    "The valid time of batch mode is 90s each time. It needs to be reactivated after 90s. Renew when there is new device access.");
            }
        }

        private void 关于软件ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same language switch as the usage dialog, with fixed title strings.
            if (ResxEdit.Lang.languageflag == 1)//中文
            {
                MessageBox.Show("配置工具v1.54 by jdoe 2018/12/20");
            }
            else
            {
                MessageBox.Show("Configure Tool v1.54 by jdoe 2018/12/20");
            }

        }

        private void button11_Click(object sender, EventArgs e)
        {

            // Activation needs a check code. Each click builds a new batch_code, drops any pending
            // "batch_code" entry and broadcasts with a count of 4 and no failure callback.
            synch_code = comboBox3.Text;
            if (synch_code.Equals(""))
            {
                MessageBox.Show(str_Please_input_check_code_first);
            }
            else
            {
                byte[] pack = creat_batch_code_pack(synch_code);
                connect.remove_pack("batch_code");
                connect.creat_udp_pack(Config.Properties.Settings.Default.broadcast_ip, port, pack, pack.Length, 4, 1, 500, null, "batch_code");
                // A repeated activation only resets the count to 90. The first one also starts the
                // 1000 ms countdown, turns the caption red and enables the batch panel.
                if(batch_flag==true)
                {
                    batch_count_down = 90;
                }
                else
                {
                    batch_flag = true;
                    batch_count_down = 90;
                    timer2.Interval = 1000;
                    timer2.Start();
                    btnActivate_multi_mode.Text = ResxEdit.Lang.ReadResxBystrCommentOfCN("已进入批量模式") + " 90s";
                    btnActivate_multi_mode.ForeColor = Color.Red;
                    panel1.Enabled = true;
                }
            }
        }

        private void button13_Click(object sender, EventArgs e)
        {
            // Each batch button drops any pending entry under its own name, then broadcasts with a
            // count of 2 and no callback, so no failure is reported. They can only be clicked
            // while panel1 is enabled.
            byte[] pack = creat_batch_set_num_pack();
            connect.remove_pack("set_room");
            connect.creat_udp_pack(Config.Properties.Settings.Default.broadcast_ip, port, pack, pack.Length, 2, 1, 500, null, "set_room");
        }

        private void button14_Click(object sender, EventArgs e)
        {
            byte[] pack = creat_batch_reset_pack();
            connect.remove_pack("batch_reset");
            connect.creat_udp_pack(Config.Properties.Settings.Default.broadcast_ip, port, pack, pack.Length, 2, 1, 500, null, "batch_reset");
        }

        private void button16_Click(object sender, EventArgs e)
        {
            byte[] pack = creat_batch_reboot_pack();
            connect.remove_pack("batch_reboot");
            connect.creat_udp_pack(Config.Properties.Settings.Default.broadcast_ip, port, pack, pack.Length, 2, 1, 500, null, "batch_reboot");
        }

        private void button15_Click(object sender, EventArgs e)
        {
            byte[] pack = creat_batch_preset_pack();
            connect.remove_pack("batch_preset");
            connect.creat_udp_pack(Config.Properties.Settings.Default.broadcast_ip, port, pack, pack.Length, 2, 1, 500, null, "batch_preset");
        }

        private void button17_Click(object sender, EventArgs e)
        {
            // An empty command is rejected. The text is encoded with custom_common_encode from the
            // last single-device fetch.
            if (textBox4.Text.Equals(""))
            {
                MessageBox.Show(ResxEdit.Lang.ReadResxBystrCommentOfCN("自定义指令不能为空！"));
            }
            else
            {
                byte[] pack = creat_batch_custom_cmd_pack(textBox4.Text);
                connect.remove_pack("batch_custom_cmd");
                connect.creat_udp_pack(Config.Properties.Settings.Default.broadcast_ip, port, pack, pack.Length, 2, 1, 500, null, "batch_custom_cmd");
            }
        }

        private void button18_Click(object sender, EventArgs e)
        {
            // An empty version is rejected. It is encoded like the batch custom command and sent
            // with the current batch_code.
            if (textBox5.Text.Equals(""))
            {
                MessageBox.Show(ResxEdit.Lang.ReadResxBystrCommentOfCN("硬件版本不能为空！"));
            }
            else
            {
                byte[] pack = creat_batch_hw_pack(textBox5.Text);
                connect.remove_pack("batch_hw");
                connect.creat_udp_pack(Config.Properties.Settings.Default.broadcast_ip, port, pack, pack.Length, 2, 1, 500, null, "batch_hw");
            }
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            
            // Selecting the batch tab before the password is confirmed opens the modal dialog,
            // which passes the entered text back through OK_Button_Delegate.
            if (tabControl1.SelectedIndex==1 && password_check_flag==false)
            {
                Password_Dialog dialog = new Password_Dialog(this.OK_Button_Delegate);
                dialog.ShowDialog();
            }
        }
        private void OK_Button_Delegate(string password)
        {
            // A wrong password switches back to tab 0. That raises SelectedIndexChanged again with
            // index 0, which does not reopen the dialog.
            if (batch_password == password)
            {
                password_check_flag = true;
            }
            else
            {
                password_check_flag = false;
                tabControl1.SelectedIndex = 0;
            }
        }
    }
}
