/*
 * Adapts a UCXq to UCControlEx and converts between the stored digit value and the displayed text.
 * Every Value write goes through SetValue. A blank value clears Text, a value shorter than 6 is
 * looked up with BMSearch, and a digits-only value of six or more is padded and split by the
 * control's separator. Longer values containing a non-digit are ignored. PaintValue formats grid
 * cell text the same way but always uses '_'. Border style and read-only changes are mirrored onto
 * the text box.
 */
using System;
using System.Windows.Forms ;
using System.Text.RegularExpressions ;

namespace ZALNENOR.Controls
{
    /// <summary>
    /// 所属类别对象控件的数据封装类
    /// </summary>
    public class UCXqEx : UCControlEx
    {
        /// <summary>
        /// 构造函数,构造一个XQ
        /// </summary>
        /// <param name="c"></param>
        public UCXqEx(Control c)
            : base(c)
        {
            this._UCControlEx = c;
        }

        /// <summary>
        /// 获取控件的值
        /// </summary>
        public override object Value
        {
            get { return base.Value; }
            set 
            {
                // != on object compares references, so an equal string held in a different
                // instance still goes through SetValue.
                if (value != base.Value)
                {
                    this.SetValue(value == null ? null : value.ToString());
                }
            }
        }

        /// <summary>
        /// 批量数据更新
        /// </summary>
        /// <param name="s"></param>
        /// <param name="lb"></param>
        /// <returns></returns>
        public override string UCPaint(string s, string lb)
        {
            return this.PaintValue(s, lb);
        }

        /// <summary>
        /// 按照所属类别对象控件转化数据
        /// </summary>
        /// <param name="s"></param>
        private void SetValue(string s)
        {
            // 为空的时候
            if (s == null || s.Trim().Length == 0 )
            {
                base.Value = s;
                ((UCXq)this._UCControlEx).Text = s;
                return;
            }
            // 掩码值长度为6
            if (s.Trim().Length < 6)
            {
                // 返回名称值
                base.Value = s;
                ((UCXq)this._UCControlEx).Text = ((UCXq)this._UCControlEx).BMSearch(s, ((UCXq)this._UCControlEx).BmkFilter);
                return;
            }
            // 长度大于6,判断值中是否有字母,如果有则返回
            if (Regex.IsMatch( s .Trim() , @"[^\d]" ))
            {
                return;
            }
            // 都为数字的时候
            if (s.Trim().Length > 0)
            {
                // 给控件赋值
                base.Value = s;
                // 填充字符串
                s = s.PadLeft(6, '0');
                // 根据掩码插入格式字符
                s = s.Insert(2, ((UCXq)this._UCControlEx).Separator.ToString());
                s = s.Insert(5, ((UCXq)this._UCControlEx).Separator.ToString());
                string s2 = string.Empty;
                if (s != ((UCXq)this._UCControlEx).EditMask)
                {
                    s2 = s;
                }
                ((UCXq)this._UCControlEx).Text = s2;
            }
        }

        /// <summary>
        /// 所属类别对象控件的数据格式化
        /// </summary>
        /// <param name="s"></param>
        /// <param name="lb"></param>
        /// <returns></returns>
        private string PaintValue(string s, string lb)
        {
            // 为空返回空
            if (s == null || s.Trim().Length == 0)
            {
                return string.Empty;
            }
            // 如果有一个不是数字值返回空
            for (int i = 0; i < s.Trim().Length; i++)
            {
                if (!char.IsNumber(s.Trim()[i]))
                {
                    return string.Empty;
                }
            }
            // 如果长度大于0
            if (s.Trim().Length > 0)
            {
                // 给字符串填补为6位的数字格式.
                s = s.PadLeft(6, '0');
                // 根据掩码插入格式字符
                s = s.Insert(2, "_");
                s = s.Insert(5, "_");
                // 返回格式化好的字符串
                return s;
            }
            // 返回空
            return string.Empty;
        }

        /// <summary>
        /// 获取或设置文本框的边框样式
        /// </summary>
        public override System.Windows.Forms.BorderStyle UCBorderStyle
        {
            get { return base.UCBorderStyle; }
            set 
            {
                // The style is stored on the wrapper and also applied to the wrapped TextBox.
                base.UCBorderStyle = value;
                ((TextBox)this._UCControlEx).BorderStyle = value;
            }
        }

        /// <summary>
        /// 获取或设置文本框是否只读
        /// </summary>
        public override bool UCReadOnly
        {
            get { return base.UCReadOnly; }
            set 
            {
                // The read-only flag is set on the wrapper and on the TextBox; UCXq's key handling
                // then swallows input while it is set.
                base.UCReadOnly = value;
                ((TextBox)this._UCControlEx).ReadOnly = value ;
            }
        }

        /// <summary>
        /// 获取或设置控件的数据源
        /// </summary>
        public override object UCDataSource
        {
            get
            {
                return base.UCDataSource;
            }
            set
            {
                base.UCDataSource = value;
            }
        }

        /// <summary>
        /// 获取控件类型
        /// </summary>
        public override Controlstype ControlsType
        {
            get { return Controlstype.UCXq; }
        }
    }
}
