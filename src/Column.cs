/*
 * Holds the settings of one lookup column: its name, category filter, dynamic filter expression,
 * Visible and BmCz flags, and an attached editor control. Assigning ColumnFilter text of the form
 * categories|expression splits it. The categories stay in ColumnFilter and the expression moves
 * into the dynamic filter, so the two properties are set together. FormatFilter turns such text
 * into a row filter over the lb column.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace ZALNENOR.Controls
{
    [TypeConverter(typeof(ColumnConverter))]
    public class Column
    {
        System.Windows.Forms.Control _EditorControl = null;
        public System.Windows.Forms.Control EditorControl
        {
            get { return _EditorControl; }
            set { _EditorControl = value; }
        }
        string _ColumnName = "ColumnName";
        string _ColumnFilter = string.Empty;
        string _ColumnDynamicFilter = "1=1";
        bool _Visible = false;
        bool _BmCz = true;
        string _Filter = string.Empty;

        [CategoryAttribute("ColumnName")]
        public string ColumnName
        {
            get { return _ColumnName; }
            set { _ColumnName = value; }
        }
        /// <summary>
        /// Without a '|' the whole value is kept and the dynamic filter is left as it was; with
        /// several '|', only the first two parts are used.
        /// </summary>
        public string ColumnFilter
        {
            get { return _ColumnFilter; }
            set
            {
                _ColumnFilter = value;
                string[] str;
                str = _ColumnFilter.Split('|');
                if (str.Length > 1)
                {
                    _ColumnFilter = str[0];
                    ColumnDynamicFilter = str[1];
                }
            }
        }
        public string ColumnDynamicFilter
        {
            get { return _ColumnDynamicFilter; }
            set
            {
                // Empty text falls back to 1=1, an expression every row satisfies.
                if (value.Length == 0)
                {
                    _ColumnDynamicFilter = "1=1";
                }
                else
                {
                    _ColumnDynamicFilter = value;
                }
            }
        }
        public bool Visible
        {
            get { return _Visible; }
            set { _Visible = value; }
        }
        public bool BmCz
        {
            get { return _BmCz; }
            set { _BmCz = value; }
        }
        public string Filter
        {
            get { return _Filter; }
        }

        public Column()
        {
        }
        /// <summary>
        /// Reads the text before '|' as two-character category codes joined with or, then adds the
        /// text after '|' with and; 0102|x&gt;1 gives ((lb = '01' or lb = '02') and (x&gt;1 )), and
        /// null or blank input gives an empty string.
        /// </summary>
        private string FormatFilter(string filter)
        {
            if (filter == null || filter.Trim().Length == 0)
                return "";
            string[] str;
            str = filter.Split('|');
            string LbString = str[0];
            StringBuilder restr = new StringBuilder();
            for (int i = 0; i < LbString.Length; i += 2)
            {
                if (i + 2 > LbString.Length)
                    break;
                string tempStr = LbString.Substring(i, 2);
                if (i + 4 > LbString.Length)
                {
                    restr.Append("lb = '").Append(tempStr).Append("'");
                }
                else
                {
                    restr.Append("lb = '").Append(tempStr).Append("'").Append(" or ");
                }
            }
            restr.Insert(0, "(");
            restr.Append(")");
            if (str.Length > 1)
            {
                restr.Insert(0, "(");
                restr.Append(" and (").Append(str[1]).Append(" ))");
            }
            return restr.ToString();
        }
    }
}
