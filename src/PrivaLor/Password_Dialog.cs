/*
 * Shows a password prompt whose window, button and label text come from Lang, looked up by their
 * Chinese source strings, and hands whatever was typed to the callback given to the constructor.
 * The callback runs once per close: from the OK click, or from FormClosing when the window is
 * closed any other way, so it may receive an empty or partial entry.
 */
using System;
using System.Windows.Forms;
using ResxEdit;

namespace PrivaLor
{
    public partial class Password_Dialog : Form
    {
        public delegate void OK_Button_Delegate(string password);
        Password_Dialog.OK_Button_Delegate ok_deal = null;
        /// <summary>
        /// func must not be null, as both handlers invoke it without a check.
        /// </summary>
        public Password_Dialog(OK_Button_Delegate func)
        {
            InitializeComponent();
            SetResourceCulture();
            this.ok_deal = func;
        }
       
        private void SetResourceCulture()
        {
            this.Text = Lang.ReadResxBystrCommentOfCN("输入");
            this.btnOK.Text = Lang.ReadResxBystrCommentOfCN("确定");
            this.label_input_password.Text = Lang.ReadResxBystrCommentOfCN("请输入管理员密码") + ":";
        }
        private void button1_Click(object sender, EventArgs e)
        {
            // The callback has run here, so FormClosing is detached before Close and one OK click
            // delivers the password once.
            ok_deal.Invoke(textBox1.Text);
            this.FormClosing -= Password_Dialog_FormClosing;
            this.Close();
        }

        private void Password_Dialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            ok_deal.Invoke(textBox1.Text);
        }
    }
}
