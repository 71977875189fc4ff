/*
 * Translates interface texts given in Chinese: Init fills a dictionary from Lang.resx beside the
 * assembly, keyed by each entry's comment with the entry's string value as the English.
 * ReadResxBystrCommentOfCN looks texts up in that dictionary while languageflag is 0.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Resources;

namespace ResxEdit
{
    /// <summary>
    /// 界面文字的中英文切换。Lang.resx 放在程序旁边，每一项的值是英文，注释是代码里传入的中文。
    /// </summary>
    public static class Lang
    {
        public static int languageflag;     //0=英文 1=中文

        private static Dictionary<string, string> english = new Dictionary<string, string>();

        public static void Init()   //读取语言文件
        {
            // Clearing lets Init run again without stale entries; of two entries with one comment,
            // the one read later wins.
            english.Clear();
            string file = Path.Combine(Path.GetDirectoryName(typeof(Lang).Assembly.Location), "Lang.resx");
            using (ResXResourceReader reader = new ResXResourceReader(file))
            {
                reader.UseResXDataNodes = true;
                foreach (DictionaryEntry entry in reader)
                {
                    ResXDataNode node = (ResXDataNode)entry.Value;
                    english[node.Comment] = (string)node.GetValue((ITypeResolutionService)null);
                }
            }
        }

        public static string ReadResxBystrCommentOfCN(string strCN)    //根据中文注释取当前语言的文字
        {
            string value;
            // Any other flag value, or a text with no entry, returns strCN unchanged.
            if (languageflag == 0 && english.TryGetValue(strCN, out value))
            {
                return value;
            }
            return strCN;
        }
    }
}
