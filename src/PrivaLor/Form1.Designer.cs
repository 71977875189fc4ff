namespace PrivaLor
{
    partial class Form1
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.label_Local_IP = new System.Windows.Forms.Label();
            this.label_Destination_IP = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.comboBox2 = new System.Windows.Forms.ComboBox();
            this.btnConnect = new System.Windows.Forms.Button();
            this.btnSearch = new System.Windows.Forms.Button();
            this.label_Check_Code = new System.Windows.Forms.Label();
            this.comboBox3 = new System.Windows.Forms.ComboBox();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnRecover_default_setting = new System.Windows.Forms.Button();
            this.btnLeave_factory = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.GroupBox_Custom_order = new System.Windows.Forms.GroupBox();
            this.cbx_Auto_get_Custom_order_when_connected = new System.Windows.Forms.CheckBox();
            this.btnGet = new System.Windows.Forms.Button();
            this.btnExecute = new System.Windows.Forms.Button();
            this.comboBox4 = new System.Windows.Forms.ComboBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label_Format = new System.Windows.Forms.Label();
            this.btnWright_MAC = new System.Windows.Forms.Button();
            this.btnRead_MAC = new System.Windows.Forms.Button();
            this.btnWright_Version = new System.Windows.Forms.Button();
            this.btnRead_Version = new System.Windows.Forms.Button();
            this.label_Software_version = new System.Windows.Forms.Label();
            this.textBox3 = new System.Windows.Forms.TextBox();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.label_Hardware_version = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label_MAC = new System.Windows.Forms.Label();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.帮助ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.更新说明ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.使用说明ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.关于ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.关于软件ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1_Single_mode = new System.Windows.Forms.TabPage();
            this.tabPage2_Multi_mode = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.textBox5 = new System.Windows.Forms.TextBox();
            this.label_Hardware_version_2 = new System.Windows.Forms.Label();
            this.btnConfigure = new System.Windows.Forms.Button();
            this.btnExecute_2 = new System.Windows.Forms.Button();
            this.label_Custom_order_2 = new System.Windows.Forms.Label();
            this.textBox4 = new System.Windows.Forms.TextBox();
            this.btnReset_2 = new System.Windows.Forms.Button();
            this.btnPreparative_configuration = new System.Windows.Forms.Button();
            this.btnRecover_default_setting_2 = new System.Windows.Forms.Button();
            this.btnAutoRoom = new System.Windows.Forms.Button();
            this.btnActivate_multi_mode = new System.Windows.Forms.Button();
            this.statusStrip1.SuspendLayout();
            this.GroupBox_Custom_order.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1_Single_mode.SuspendLayout();
            this.tabPage2_Multi_mode.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_Local_IP
            // 
            this.label_Local_IP.Location = new System.Drawing.Point(0, 41);
            this.label_Local_IP.Name = "label_Local_IP";
            this.label_Local_IP.Size = new System.Drawing.Size(76, 12);
            this.label_Local_IP.TabIndex = 0;
            this.label_Local_IP.Text = "本地IP：";
            this.label_Local_IP.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label_Destination_IP
            // 
            this.label_Destination_IP.Location = new System.Drawing.Point(0, 90);
            this.label_Destination_IP.Name = "label_Destination_IP";
            this.label_Destination_IP.Size = new System.Drawing.Size(76, 12);
            this.label_Destination_IP.TabIndex = 1;
            this.label_Destination_IP.Text = "目的IP：";
            this.label_Destination_IP.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(83, 39);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(121, 20);
            this.comboBox1.TabIndex = 2;
            this.comboBox1.DropDown += new System.EventHandler(this.comboBox1_DropDown);
            this.comboBox1.TextChanged += new System.EventHandler(this.comboBox1_TextChanged);
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_TextChanged);
            // 
            // comboBox2
            // 
            this.comboBox2.FormattingEnabled = true;
            this.comboBox2.Location = new System.Drawing.Point(83, 86);
            this.comboBox2.Name = "comboBox2";
            this.comboBox2.Size = new System.Drawing.Size(121, 20);
            this.comboBox2.TabIndex = 3;
            // 
            // btnConnect
            // 
            this.btnConnect.Location = new System.Drawing.Point(217, 86);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(75, 23);
            this.btnConnect.TabIndex = 4;
            this.btnConnect.Text = "连接";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.button1_Click);
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new System.Drawing.Point(217, 38);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(75, 23);
            this.btnSearch.TabIndex = 5;
            this.btnSearch.Text = "搜索";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.button2_Click);
            // 
            // label_Check_Code
            // 
            this.label_Check_Code.Location = new System.Drawing.Point(0, 140);
            this.label_Check_Code.Name = "label_Check_Code";
            this.label_Check_Code.Size = new System.Drawing.Size(76, 12);
            this.label_Check_Code.TabIndex = 7;
            this.label_Check_Code.Text = "验证码：";
            this.label_Check_Code.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // comboBox3
            // 
            this.comboBox3.FormattingEnabled = true;
            this.comboBox3.Location = new System.Drawing.Point(83, 137);
            this.comboBox3.Name = "comboBox3";
            this.comboBox3.Size = new System.Drawing.Size(121, 20);
            this.comboBox3.TabIndex = 8;
            // 
            // btnReset
            // 
            this.btnReset.Location = new System.Drawing.Point(6, 354);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(121, 35);
            this.btnReset.TabIndex = 22;
            this.btnReset.Text = "重启";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.button9_Click);
            // 
            // btnRecover_default_setting
            // 
            this.btnRecover_default_setting.Location = new System.Drawing.Point(191, 354);
            this.btnRecover_default_setting.Name = "btnRecover_default_setting";
            this.btnRecover_default_setting.Size = new System.Drawing.Size(121, 35);
            this.btnRecover_default_setting.TabIndex = 23;
            this.btnRecover_default_setting.Text = "恢复默认设置";
            this.btnRecover_default_setting.UseVisualStyleBackColor = true;
            this.btnRecover_default_setting.Click += new System.EventHandler(this.button10_Click);
            // 
            // btnLeave_factory
            // 
            this.btnLeave_factory.Location = new System.Drawing.Point(369, 354);
            this.btnLeave_factory.Name = "btnLeave_factory";
            this.btnLeave_factory.Size = new System.Drawing.Size(121, 35);
            this.btnLeave_factory.TabIndex = 25;
            this.btnLeave_factory.Text = "出厂预配置";
            this.btnLeave_factory.UseVisualStyleBackColor = true;
            this.btnLeave_factory.Click += new System.EventHandler(this.button12_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolStripStatusLabel2});
            this.statusStrip1.Location = new System.Drawing.Point(0, 621);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(580, 22);
            this.statusStrip1.TabIndex = 26;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(131, 17);
            this.toolStripStatusLabel1.Text = "toolStripStatusLabel1";
            // 
            // toolStripStatusLabel2
            // 
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            this.toolStripStatusLabel2.Size = new System.Drawing.Size(36, 17);
            this.toolStripStatusLabel2.Text = "       ";
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.listView1.FullRowSelect = true;
            this.listView1.Location = new System.Drawing.Point(303, 38);
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(256, 136);
            this.listView1.TabIndex = 27;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged_1);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "设备名";
            this.columnHeader1.Width = 129;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "ip地址   ";
            this.columnHeader2.Width = 152;
            // 
            // GroupBox_Custom_order
            // 
            this.GroupBox_Custom_order.Controls.Add(this.cbx_Auto_get_Custom_order_when_connected);
            this.GroupBox_Custom_order.Controls.Add(this.btnGet);
            this.GroupBox_Custom_order.Controls.Add(this.btnExecute);
            this.GroupBox_Custom_order.Controls.Add(this.comboBox4);
            this.GroupBox_Custom_order.Location = new System.Drawing.Point(27, 248);
            this.GroupBox_Custom_order.Name = "GroupBox_Custom_order";
            this.GroupBox_Custom_order.Size = new System.Drawing.Size(441, 93);
            this.GroupBox_Custom_order.TabIndex = 30;
            this.GroupBox_Custom_order.TabStop = false;
            this.GroupBox_Custom_order.Text = "自定义指令";
            // 
            // cbx_Auto_get_Custom_order_when_connected
            // 
            this.cbx_Auto_get_Custom_order_when_connected.AutoSize = true;
            this.cbx_Auto_get_Custom_order_when_connected.Checked = true;
            this.cbx_Auto_get_Custom_order_when_connected.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbx_Auto_get_Custom_order_when_connected.Location = new System.Drawing.Point(17, 31);
            this.cbx_Auto_get_Custom_order_when_connected.Name = "cbx_Auto_get_Custom_order_when_connected";
            this.cbx_Auto_get_Custom_order_when_connected.Size = new System.Drawing.Size(156, 16);
            this.cbx_Auto_get_Custom_order_when_connected.TabIndex = 33;
            this.cbx_Auto_get_Custom_order_when_connected.Text = "连接自动获取自定义指令";
            this.cbx_Auto_get_Custom_order_when_connected.UseVisualStyleBackColor = true;
            // 
            // btnGet
            // 
            this.btnGet.Location = new System.Drawing.Point(250, 55);
            this.btnGet.Name = "btnGet";
            this.btnGet.Size = new System.Drawing.Size(75, 23);
            this.btnGet.TabIndex = 2;
            this.btnGet.Text = "获取";
            this.btnGet.UseVisualStyleBackColor = true;
            this.btnGet.Click += new System.EventHandler(this.button6_Click);
            // 
            // btnExecute
            // 
            this.btnExecute.Location = new System.Drawing.Point(346, 55);
            this.btnExecute.Name = "btnExecute";
            this.btnExecute.Size = new System.Drawing.Size(75, 23);
            this.btnExecute.TabIndex = 1;
            this.btnExecute.Text = "执行";
            this.btnExecute.UseVisualStyleBackColor = true;
            this.btnExecute.Click += new System.EventHandler(this.button5_Click);
            // 
            // comboBox4
            // 
            this.comboBox4.FormattingEnabled = true;
            this.comboBox4.Location = new System.Drawing.Point(16, 58);
            this.comboBox4.Name = "comboBox4";
            this.comboBox4.Size = new System.Drawing.Size(153, 20);
            this.comboBox4.TabIndex = 0;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.label_Format);
            this.groupBox2.Controls.Add(this.btnWright_MAC);
            this.groupBox2.Controls.Add(this.btnRead_MAC);
            this.groupBox2.Controls.Add(this.btnWright_Version);
            this.groupBox2.Controls.Add(this.btnRead_Version);
            this.groupBox2.Controls.Add(this.label_Software_version);
            this.groupBox2.Controls.Add(this.textBox3);
            this.groupBox2.Controls.Add(this.textBox2);
            this.groupBox2.Controls.Add(this.label_Hardware_version);
            this.groupBox2.Controls.Add(this.textBox1);
            this.groupBox2.Controls.Add(this.label_MAC);
            this.groupBox2.Location = new System.Drawing.Point(27, 17);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(441, 227);
            this.groupBox2.TabIndex = 31;
            this.groupBox2.TabStop = false;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.ForeColor = System.Drawing.Color.Red;
            this.label8.Location = new System.Drawing.Point(54, 210);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(77, 12);
            this.label8.TabIndex = 41;
            this.label8.Text = "807A7F008AE4";
            // 
            // label_Format
            // 
            this.label_Format.AutoSize = true;
            this.label_Format.ForeColor = System.Drawing.Color.Red;
            this.label_Format.Location = new System.Drawing.Point(18, 191);
            this.label_Format.Name = "label_Format";
            this.label_Format.Size = new System.Drawing.Size(143, 12);
            this.label_Format.TabIndex = 40;
            this.label_Format.Text = "格式：80:7A:7F:00:8A:E4";
            // 
            // btnWright_MAC
            // 
            this.btnWright_MAC.Location = new System.Drawing.Point(354, 159);
            this.btnWright_MAC.Name = "btnWright_MAC";
            this.btnWright_MAC.Size = new System.Drawing.Size(75, 23);
            this.btnWright_MAC.TabIndex = 39;
            this.btnWright_MAC.Text = "写入";
            this.btnWright_MAC.UseVisualStyleBackColor = true;
            this.btnWright_MAC.Click += new System.EventHandler(this.button7_Click_1);
            // 
            // btnRead_MAC
            // 
            this.btnRead_MAC.Location = new System.Drawing.Point(258, 160);
            this.btnRead_MAC.Name = "btnRead_MAC";
            this.btnRead_MAC.Size = new System.Drawing.Size(75, 23);
            this.btnRead_MAC.TabIndex = 38;
            this.btnRead_MAC.Text = "读取";
            this.btnRead_MAC.UseVisualStyleBackColor = true;
            this.btnRead_MAC.Click += new System.EventHandler(this.button8_Click_1);
            // 
            // btnWright_Version
            // 
            this.btnWright_Version.Location = new System.Drawing.Point(354, 47);
            this.btnWright_Version.Name = "btnWright_Version";
            this.btnWright_Version.Size = new System.Drawing.Size(75, 23);
            this.btnWright_Version.TabIndex = 37;
            this.btnWright_Version.Text = "写入";
            this.btnWright_Version.UseVisualStyleBackColor = true;
            this.btnWright_Version.Click += new System.EventHandler(this.button4_Click_1);
            // 
            // btnRead_Version
            // 
            this.btnRead_Version.Location = new System.Drawing.Point(258, 48);
            this.btnRead_Version.Name = "btnRead_Version";
            this.btnRead_Version.Size = new System.Drawing.Size(75, 23);
            this.btnRead_Version.TabIndex = 36;
            this.btnRead_Version.Text = "读取";
            this.btnRead_Version.UseVisualStyleBackColor = true;
            this.btnRead_Version.Click += new System.EventHandler(this.button3_Click_1);
            // 
            // label_Software_version
            // 
            this.label_Software_version.AutoSize = true;
            this.label_Software_version.Location = new System.Drawing.Point(12, 24);
            this.label_Software_version.Name = "label_Software_version";
            this.label_Software_version.Size = new System.Drawing.Size(65, 12);
            this.label_Software_version.TabIndex = 35;
            this.label_Software_version.Text = "软件版本：";
            // 
            // textBox3
            // 
            this.textBox3.Location = new System.Drawing.Point(24, 104);
            this.textBox3.Name = "textBox3";
            this.textBox3.Size = new System.Drawing.Size(219, 21);
            this.textBox3.TabIndex = 34;
            // 
            // textBox2
            // 
            this.textBox2.Location = new System.Drawing.Point(24, 48);
            this.textBox2.Name = "textBox2";
            this.textBox2.ReadOnly = true;
            this.textBox2.Size = new System.Drawing.Size(219, 21);
            this.textBox2.TabIndex = 33;
            // 
            // label_Hardware_version
            // 
            this.label_Hardware_version.AutoSize = true;
            this.label_Hardware_version.Location = new System.Drawing.Point(15, 79);
            this.label_Hardware_version.Name = "label_Hardware_version";
            this.label_Hardware_version.Size = new System.Drawing.Size(65, 12);
            this.label_Hardware_version.TabIndex = 32;
            this.label_Hardware_version.Text = "硬件版本：";
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(24, 162);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(219, 21);
            this.textBox1.TabIndex = 31;
            // 
            // label_MAC
            // 
            this.label_MAC.AutoSize = true;
            this.label_MAC.Location = new System.Drawing.Point(18, 142);
            this.label_MAC.Name = "label_MAC";
            this.label_MAC.Size = new System.Drawing.Size(35, 12);
            this.label_MAC.TabIndex = 30;
            this.label_MAC.Text = "MAC：";
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.帮助ToolStripMenuItem,
            this.关于ToolStripMenuItem1});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(580, 25);
            this.menuStrip1.TabIndex = 32;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // 帮助ToolStripMenuItem
            // 
            this.帮助ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.更新说明ToolStripMenuItem,
            this.使用说明ToolStripMenuItem});
            this.帮助ToolStripMenuItem.Name = "帮助ToolStripMenuItem";
            this.帮助ToolStripMenuItem.Size = new System.Drawing.Size(44, 21);
            this.帮助ToolStripMenuItem.Text = "帮助";
            // 
            // 更新说明ToolStripMenuItem
            // 
            this.更新说明ToolStripMenuItem.Name = "更新说明ToolStripMenuItem";
            this.更新说明ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.更新说明ToolStripMenuItem.Text = "更新说明";
            this.更新说明ToolStripMenuItem.Visible = false;
            this.更新说明ToolStripMenuItem.Click += new System.EventHandler(this.更新说明ToolStripMenuItem_Click);
            // 
            // 使用说明ToolStripMenuItem
            // 
            this.使用说明ToolStripMenuItem.Name = "使用说明ToolStripMenuItem";
            this.使用说明ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.使用说明ToolStripMenuItem.Text = "使用说明";
            this.使用说明ToolStripMenuItem.Click += new System.EventHandler(this.关于ToolStripMenuItem_Click);
            // 
            // 关于ToolStripMenuItem1
            // 
            this.关于ToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.关于软件ToolStripMenuItem});
            this.关于ToolStripMenuItem1.Name = "关于ToolStripMenuItem1";
            this.关于ToolStripMenuItem1.Size = new System.Drawing.Size(44, 21);
            this.关于ToolStripMenuItem1.Text = "关于";
            // 
            // 关于软件ToolStripMenuItem
            // 
            this.关于软件ToolStripMenuItem.Name = "关于软件ToolStripMenuItem";
            this.关于软件ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.关于软件ToolStripMenuItem.Text = "关于软件";
            this.关于软件ToolStripMenuItem.Click += new System.EventHandler(this.关于软件ToolStripMenuItem_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1_Single_mode);
            this.tabControl1.Controls.Add(this.tabPage2_Multi_mode);
            this.tabControl1.Location = new System.Drawing.Point(24, 180);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(532, 431);
            this.tabControl1.TabIndex = 34;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage1_Single_mode
            // 
            this.tabPage1_Single_mode.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tabPage1_Single_mode.Controls.Add(this.groupBox2);
            this.tabPage1_Single_mode.Controls.Add(this.btnReset);
            this.tabPage1_Single_mode.Controls.Add(this.btnRecover_default_setting);
            this.tabPage1_Single_mode.Controls.Add(this.GroupBox_Custom_order);
            this.tabPage1_Single_mode.Controls.Add(this.btnLeave_factory);
            this.tabPage1_Single_mode.Location = new System.Drawing.Point(4, 22);
            this.tabPage1_Single_mode.Name = "tabPage1_Single_mode";
            this.tabPage1_Single_mode.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1_Single_mode.Size = new System.Drawing.Size(524, 405);
            this.tabPage1_Single_mode.TabIndex = 0;
            this.tabPage1_Single_mode.Text = "单机模式";
            // 
            // tabPage2_Multi_mode
            // 
            this.tabPage2_Multi_mode.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tabPage2_Multi_mode.Controls.Add(this.panel1);
            this.tabPage2_Multi_mode.Controls.Add(this.btnActivate_multi_mode);
            this.tabPage2_Multi_mode.Location = new System.Drawing.Point(4, 22);
            this.tabPage2_Multi_mode.Name = "tabPage2_Multi_mode";
            this.tabPage2_Multi_mode.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2_Multi_mode.Size = new System.Drawing.Size(524, 405);
            this.tabPage2_Multi_mode.TabIndex = 1;
            this.tabPage2_Multi_mode.Text = "批量模式";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.textBox5);
            this.panel1.Controls.Add(this.label_Hardware_version_2);
            this.panel1.Controls.Add(this.btnConfigure);
            this.panel1.Controls.Add(this.btnExecute_2);
            this.panel1.Controls.Add(this.label_Custom_order_2);
            this.panel1.Controls.Add(this.textBox4);
            this.panel1.Controls.Add(this.btnReset_2);
            this.panel1.Controls.Add(this.btnPreparative_configuration);
            this.panel1.Controls.Add(this.btnRecover_default_setting_2);
            this.panel1.Controls.Add(this.btnAutoRoom);
            this.panel1.Enabled = false;
            this.panel1.Location = new System.Drawing.Point(30, 81);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(480, 318);
            this.panel1.TabIndex = 1;
            // 
            // textBox5
            // 
            this.textBox5.Location = new System.Drawing.Point(5, 46);
            this.textBox5.Name = "textBox5";
            this.textBox5.Size = new System.Drawing.Size(165, 21);
            this.textBox5.TabIndex = 17;
            // 
            // label_Hardware_version_2
            // 
            this.label_Hardware_version_2.AutoSize = true;
            this.label_Hardware_version_2.Location = new System.Drawing.Point(3, 22);
            this.label_Hardware_version_2.Name = "label_Hardware_version_2";
            this.label_Hardware_version_2.Size = new System.Drawing.Size(65, 12);
            this.label_Hardware_version_2.TabIndex = 16;
            this.label_Hardware_version_2.Text = "硬件版本：";
            // 
            // btnConfigure
            // 
            this.btnConfigure.Location = new System.Drawing.Point(216, 40);
            this.btnConfigure.Name = "btnConfigure";
            this.btnConfigure.Size = new System.Drawing.Size(75, 29);
            this.btnConfigure.TabIndex = 15;
            this.btnConfigure.Text = "配置";
            this.btnConfigure.UseVisualStyleBackColor = true;
            this.btnConfigure.Click += new System.EventHandler(this.button18_Click);
            // 
            // btnExecute_2
            // 
            this.btnExecute_2.Location = new System.Drawing.Point(216, 103);
            this.btnExecute_2.Name = "btnExecute_2";
            this.btnExecute_2.Size = new System.Drawing.Size(75, 30);
            this.btnExecute_2.TabIndex = 14;
            this.btnExecute_2.Text = "执行";
            this.btnExecute_2.UseVisualStyleBackColor = true;
            this.btnExecute_2.Click += new System.EventHandler(this.button17_Click);
            // 
            // label_Custom_order_2
            // 
            this.label_Custom_order_2.AutoSize = true;
            this.label_Custom_order_2.Location = new System.Drawing.Point(0, 86);
            this.label_Custom_order_2.Name = "label_Custom_order_2";
            this.label_Custom_order_2.Size = new System.Drawing.Size(77, 12);
            this.label_Custom_order_2.TabIndex = 13;
            this.label_Custom_order_2.Text = "自定义指令：";
            // 
            // textBox4
            // 
            this.textBox4.Location = new System.Drawing.Point(2, 112);
            this.textBox4.Name = "textBox4";
            this.textBox4.Size = new System.Drawing.Size(168, 21);
            this.textBox4.TabIndex = 12;
            // 
            // btnReset_2
            // 
            this.btnReset_2.Location = new System.Drawing.Point(0, 247);
            this.btnReset_2.Name = "btnReset_2";
            this.btnReset_2.Size = new System.Drawing.Size(128, 45);
            this.btnReset_2.TabIndex = 11;
            this.btnReset_2.Text = "重启";
            this.btnReset_2.UseVisualStyleBackColor = true;
            this.btnReset_2.Click += new System.EventHandler(this.button16_Click);
            // 
            // btnPreparative_configuration
            // 
            this.btnPreparative_configuration.Location = new System.Drawing.Point(193, 244);
            this.btnPreparative_configuration.Name = "btnPreparative_configuration";
            this.btnPreparative_configuration.Size = new System.Drawing.Size(128, 45);
            this.btnPreparative_configuration.TabIndex = 10;
            this.btnPreparative_configuration.Text = "预配置";
            this.btnPreparative_configuration.UseVisualStyleBackColor = true;
            this.btnPreparative_configuration.Click += new System.EventHandler(this.button15_Click);
            // 
            // btnRecover_default_setting_2
            // 
            this.btnRecover_default_setting_2.Location = new System.Drawing.Point(195, 166);
            this.btnRecover_default_setting_2.Name = "btnRecover_default_setting_2";
            this.btnRecover_default_setting_2.Size = new System.Drawing.Size(128, 45);
            this.btnRecover_default_setting_2.TabIndex = 9;
            this.btnRecover_default_setting_2.Text = "恢复默认设置";
            this.btnRecover_default_setting_2.UseVisualStyleBackColor = true;
            this.btnRecover_default_setting_2.Click += new System.EventHandler(this.button14_Click);
            // 
            // btnAutoRoom
            // 
            this.btnAutoRoom.Location = new System.Drawing.Point(0, 166);
            this.btnAutoRoom.Name = "btnAutoRoom";
            this.btnAutoRoom.Size = new System.Drawing.Size(128, 45);
            this.btnAutoRoom.TabIndex = 8;
            this.btnAutoRoom.Text = "自动设置房号";
            this.btnAutoRoom.UseVisualStyleBackColor = true;
            this.btnAutoRoom.Click += new System.EventHandler(this.button13_Click);
            // 
            // btnActivate_multi_mode
            // 
            this.btnActivate_multi_mode.Location = new System.Drawing.Point(30, 34);
            this.btnActivate_multi_mode.Name = "btnActivate_multi_mode";
            this.btnActivate_multi_mode.Size = new System.Drawing.Size(121, 41);
            this.btnActivate_multi_mode.TabIndex = 0;
            this.btnActivate_multi_mode.Text = "激活批量模式";
            this.btnActivate_multi_mode.UseVisualStyleBackColor = true;
            this.btnActivate_multi_mode.Click += new System.EventHandler(this.button11_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(580, 643);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.comboBox3);
            this.Controls.Add(this.label_Check_Code);
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.btnConnect);
            this.Controls.Add(this.comboBox2);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.label_Destination_IP);
            this.Controls.Add(this.label_Local_IP);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "v1.54 by jdoe 2018/12/20";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.GroupBox_Custom_order.ResumeLayout(false);
            this.GroupBox_Custom_order.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1_Single_mode.ResumeLayout(false);
            this.tabPage2_Multi_mode.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label label_Local_IP;
        private System.Windows.Forms.Label label_Destination_IP;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.ComboBox comboBox2;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.Button btnSearch;
        private System.Windows.Forms.Label label_Check_Code;
        private System.Windows.Forms.ComboBox comboBox3;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.Button btnRecover_default_setting;
        private System.Windows.Forms.Button btnLeave_factory;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.GroupBox GroupBox_Custom_order;
        private System.Windows.Forms.Button btnExecute;
        private System.Windows.Forms.ComboBox comboBox4;
        private System.Windows.Forms.Button btnGet;
        private System.Windows.Forms.CheckBox cbx_Auto_get_Custom_order_when_connected;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label_Format;
        private System.Windows.Forms.Button btnWright_MAC;
        private System.Windows.Forms.Button btnRead_MAC;
        private System.Windows.Forms.Button btnWright_Version;
        private System.Windows.Forms.Button btnRead_Version;
        private System.Windows.Forms.Label label_Software_version;
        private System.Windows.Forms.TextBox textBox3;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.Label label_Hardware_version;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label_MAC;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 帮助ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 更新说明ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 使用说明ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 关于ToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem 关于软件ToolStripMenuItem;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1_Single_mode;
        private System.Windows.Forms.TabPage tabPage2_Multi_mode;
        private System.Windows.Forms.Button btnActivate_multi_mode;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnExecute_2;
        private System.Windows.Forms.Label label_Custom_order_2;
        private System.Windows.Forms.TextBox textBox4;
        private System.Windows.Forms.Button btnReset_2;
        private System.Windows.Forms.Button btnPreparative_configuration;
        private System.Windows.Forms.Button btnRecover_default_setting_2;
        private System.Windows.Forms.Button btnAutoRoom;
        private System.Windows.Forms.TextBox textBox5;
        private System.Windows.Forms.Label label_Hardware_version_2;
        private System.Windows.Forms.Button btnConfigure;
    }
}
