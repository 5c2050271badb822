/*
 * Finds catalog rows in a DataTable by building DataTable.Select expressions from the user's text.
 * Search cleans the text, then takes one of two paths. Text containing CJK ideographs is matched
 * against the mc column, first exactly and then word by word through SpaceFind. Other text is cut
 * to its leading ASCII run by TextToLrm and matched as a prefix of lrm, falling back to an exact
 * bm match. When a category filter is given, FormatFilter turns it into a bracketed lb condition
 * that is joined to the search condition with and.
 */
using System;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections;

namespace ZALNENOR.Controls
{
    public class Common
    {
        #region 公共操作

        /// <summary>
        /// 去除字符串两端的空格和转换为小写
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string UCTrim(string str)
        {
            if (str == null)
            {
                return string.Empty;
            }
            return str.Trim().ToLower();
        }
        /// <summary>
        /// 字符串的长度
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static int UCLength(string str)
        {
            if (str == null)
            {
                return 0;
            }
            return str.Trim().Length;
        }
        /// <summary>
        /// like模式中的*和%加方括号，按字面匹配而不当通配符
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string LikeText(string str)
        {
            return str.Replace("*", "[*]").Replace("%", "[%]");
        }

        public class SearchColumn
        {
            /// <summary>
            /// Column names used in every generated expression; changing one changes the matched
            /// column for all searches.
            /// </summary>
            public static string McName = "mc";
            public static string BmName = "bm";
            public static string LrmName = "lrm";
            public static string LbName = "lb";

        }
        #endregion//公共操作
        #region 目录查找

        #region 不根据filter查找
        #region sql
        /// <summary>
        /// 不用过滤条件数组搜索
        /// </summary>
        /// <param name="str">要搜索的字符串</param>
        /// <param name="filter">过滤的条件</param>
        /// <returns>返回数据集</returns>
        public static DataRow[] Search(DataTable srcdataSource, string str, string filter)
        {
            // Null text, and text that is empty after trimming and removing '[', both give null
            // rather than an empty array.
            if (str == null)
            {
                return null;
            }
            str = str.Trim().ToLower();
            str = str.Replace("[", "");
            if (str.Length == 0)
            {
                return null;
            }
            // Doubling single quotes keeps the text inside the quoted literal of the expression,
            // so o'k becomes o''k.
            str = str.Replace("'", "''");
            if (filter == null)
            {
                filter = string.Empty;
            }
            else
            {
                filter = filter.Trim();
            }
            // The cleaned caller filter is kept in baseFilter because filter is overwritten with
            // each attempted expression.
            string baseFilter = filter;
            DataRow[] m_Rows;
            // Any CJK ideograph anywhere in the text selects the name path, even when the text
            // also has ASCII letters.
            if (System.Text.RegularExpressions.Regex.IsMatch(str, "[一-龥]+"))
            {
                if (baseFilter.Length > 0)
                {

                    // FormatFilter's result is fully bracketed, so its or terms cannot bind to the
                    // name condition joined here.
                    filter = FormatFilter(baseFilter) + " and " + Common.SearchColumn.McName + "  ='" + str + "'";

                }
                else
                {
                    filter = Common.SearchColumn.McName + "  ='" + str + "'";
                }

                m_Rows = srcdataSource.Select(filter);
                // With no exact name match, the search retries and requires every space-separated
                // word to appear somewhere in mc.
                if (m_Rows.Length < 1)
                {
                    str = SpaceFind(str);
                    if (baseFilter.Length > 0)
                    {
                        filter = FormatFilter(baseFilter) + " and " + str;
                    }
                    else
                    {
                        filter = str;
                    }
                    m_Rows = srcdataSource.Select(filter);
                }
                return m_Rows;
            }
            else
            {
                //自动转换数字母条件
                string txtString = TextToLrm(str);

                // Only the leading ASCII run is used, and the appended % makes it a prefix match,
                // so ab1 finds rows whose lrm starts with ab1; a * or % in the run is bracketed
                // so that it matches itself.
                string endString = LikeText(txtString) + "%";
                if (baseFilter.Length > 0)
                {
                    filter = FormatFilter(baseFilter) + " and " + Common.SearchColumn.LrmName + " like '" + endString + "'";

                }
                else
                {
                    filter = Common.SearchColumn.LrmName + " like '" + endString + "'";
                }
                m_Rows = srcdataSource.Select(filter);
                //如果按助记码没有查到记录，则按编码查询
                if (m_Rows.Length == 0)
                {

                    // The bm fallback compares the same ASCII run exactly, without a wildcard.
                    if (baseFilter.Length > 0)
                    {
                        filter = FormatFilter(baseFilter) + " and " + Common.SearchColumn.BmName + " = '" + txtString + "'";
                    }
                    else
                    {
                        filter = Common.SearchColumn.BmName + " = '" + txtString + "'";
                    }
                    m_Rows = srcdataSource.Select(filter);
                }
            }
            return m_Rows;
        }

        #endregion //sql
        #region dataview
        /// <summary>
        /// 不用过滤条件数组搜索
        /// </summary>
        /// <param name="str">要搜索的字符串</param>
        /// <param name="filter">过滤的条件</param>
        /// <returns>返回null</returns>
        public static DataView Search(string str, string filter)
        {
            return null;
        }

        #endregion //dataview
        #endregion //不用过滤条件数组搜索
        #region 精确查找
        /// <summary>
        /// 不过滤条件的精确搜索
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static DataRow[] ExactSearch(string str, string filter)
        {
            return null;
        }

        #endregion //精确查找
        #region 检索预处理（内部使用）

        /// <summary>
        /// 检索字符串用空格分隔，则将被加入此判断条件，如：如果obj.tag = "up dow"，则加入mc like '%up%' and mc like '%dow%'
        /// 应保证输入参数  str!=null,str.Length!0
        /// 该函数将空格代替掉，完成字符串查找
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        static string SpaceFind(string text)
        {
            // Splits on single spaces and skips the empty pieces left by repeated spaces, so up
            // dow gives mc like '%up%' and mc like '%dow%'. Quotes are not escaped here, so
            // callers pass text that is already escaped; a * or % is bracketed to match itself.
            if (text.Trim().Length == 0 || text == null)
            {
                return string.Empty;
            }
            string[] strValues;
            strValues = text.Split(' ');
            ArrayList al = new ArrayList();
            for (int i = 0; i < strValues.Length; i++)
            {
                if (strValues[i].Trim().Length > 0)
                {
                    al.Add(string.Format(Common.SearchColumn.McName + " like '%{0}%'",LikeText(strValues[i].Trim())));
                }
            }
            string[] arrlist = new string[al.Count];
            for (int i = 0; i < al.Count; i++)
            {
                arrlist[i] = (string)al[i];
            }
            return string.Join(" and ", arrlist);
        }
        /// <summary>
        /// 取字符串开头的ASCII字符
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        static string TextToLrm(string text)
        {
            // Copies characters while their code is below 127, stops at the first one that is not,
            // then trims; ab€x gives ab.
            StringBuilder txtString = new StringBuilder();
            char textChar = ' ';
            for (int i = 0; i < text.Length; i++)
            {
                textChar = text[i];
                if (textChar < 127)
                {
                    txtString = txtString.Append(textChar);
                }
                else
                {
                    return txtString.ToString().Trim();
                }
            }
            return txtString.ToString().Trim();
        }
        /// <summary>
        /// 转化过滤条件
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        static string FormatFilter(string filter)
        {
            // Builds the same condition as Column.FormatFilter, but takes the column name from
            // SearchColumn and puts spaces inside the outer brackets: 0102|x>1 gives ( (lb = '01'
            // or lb = '02') and (x>1) ).
            if (filter == null || filter.Trim().Length == 0)
                return "";
            string[] str;
            str = filter.Split('|');
            string LbString = str[0];
            string restr = string.Empty;

            // Steps two characters at a time; each pair is one category code, and the last pair
            // gets no trailing or.
            for (int i = 0; i < LbString.Length; i++, i++)
            {
                if (i + 2 > LbString.Length)
                    break;
                string tempStr = LbString.Substring(i, 2);
                if (i + 4 > LbString.Length)
                {
                    restr += Common.SearchColumn.LbName + " = '" + tempStr + "'";
                }
                else
                {
                    restr += Common.SearchColumn.LbName + " = '" + tempStr + "' or ";
                }
            }
            restr = restr.Insert(0, "(");
            restr = restr.Insert(restr.Length, ")");
            if (str.Length > 1)
            {
                restr = "( " + restr + " and (" + str[1] + ") )";
            }
            return restr;
        }
        #endregion//检索预处理
        #endregion //目录查找
    }
}
