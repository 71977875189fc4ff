using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PrivaLor.Tests
{
    public class SingleModeTests
    {
        [Fact]
        public void Start_shows_the_window_in_English_with_the_socket_open()
        {
            using (Session s = new Session(false).Open())
            {
                Assert.Equal("Search", s.Text("btnSearch"));
                Assert.Equal("Check code:", s.Text("label_Check_Code"));
                Assert.StartsWith("Configure Tool v1.54", s.On(() => s.form.Text));
                Assert.Equal(new[] { "Single mode" }, s.On(() => ((TabControl)s.Control("tabControl1")).TabPages.Cast<TabPage>().Select(p => p.Text).ToArray()));
                Assert.Equal(Form1.GetLocalIPString()[0], s.Text("comboBox1"));
                Assert.Equal("Socket created successfully, listening port:10000", s.On(() => ((ToolStripStatusLabel)s.Field("toolStripStatusLabel1")).Text));
            }
        }
    }
}
