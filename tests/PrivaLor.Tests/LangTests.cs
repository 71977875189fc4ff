/*
 * Checks Lang against the Lang.resx beside the test assembly for both flag values and for a text
 * with no entry. It then resets the shared static flag to 0 for later tests.
 */
using ResxEdit;
using Xunit;

namespace PrivaLor.Tests
{
    public class LangTests
    {
        [Fact]
        public void Gives_English_for_flag_0_Chinese_for_flag_1_and_an_unknown_text_unchanged()
        {
            Lang.Init();
            try
            {
                Lang.languageflag = 0;
                Assert.Equal("Socket created successfully, listening port", "Socket " + Lang.ReadResxBystrCommentOfCN("创建成功，监听端口"));
                // The key must match with its backslashes; the English found is a format string
                // that takes the command as {0}.
                Assert.Equal("Custom command \"open\" failed, please retry!", string.Format(Lang.ReadResxBystrCommentOfCN("执行自定义指令\\\\{0}\\\\失败,请重试！"), "open"));
                Assert.Equal("未知的文字", Lang.ReadResxBystrCommentOfCN("未知的文字"));
                Lang.languageflag = 1;
                Assert.Equal("搜索", Lang.ReadResxBystrCommentOfCN("搜索"));
            }
            finally
            {
                Lang.languageflag = 0;
            }
        }
    }
}
