using System;
using System.Collections.Generic;

namespace 上网时间
{
    public class StringUtil
    {
        /// <summary>
        /// Every piece of content that lies between start and the next end, in order.
        /// </summary>
        public static List<string> GetHtmls(string start, string end, string content)
        {
            List<string> list = new List<string>();
            int from = content.IndexOf(start, StringComparison.Ordinal);
            while (from >= 0)
            {
                from += start.Length;
                int to = content.IndexOf(end, from, StringComparison.Ordinal);
                if (to < 0)
                    break;
                list.Add(content.Substring(from, to - from));
                from = content.IndexOf(start, to + end.Length, StringComparison.Ordinal);
            }
            return list;
        }
    }
}
