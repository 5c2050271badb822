/*
 * A WinForms user control that lets the user choose up to two sort columns from a bound table of
 * code, name and order-code columns, each with its own ascending check box. Each choice stores the
 * row's code in CurrentValue1 or CurrentValue2 and its name in the matching read-only text box.
 * SetSortExp then rebuilds a private two-column table from those codes and flags and raises
 * SortChanged with it. The DataSource setter checks the three columns, fills both drop-downs and
 * hooks RowDeleting, so deleting a chosen row clears that slot. The advanced button opens SortForm
 * and copies its choices back. The constructor must run Init before any handler can call
 * SetSortExp.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace ZALNENOR.Controls
{
    /// <summary>
    /// CustomSort 可用来实现多级排序功能。采用最新的界面设计，排序操作更方便，直观。
    /// </summary>
    [DefaultProperty("DataSource"),
    ToolboxBitmap(typeof(System.Windows.Forms.UserControl)),
    DefaultEvent("SortChanged")]
    public class CustomSort : System.Windows.Forms.UserControl
    {
        #region  布局样式
        /// <summary>
        /// 控件自身的布局方式
        /// </summary>
        public enum LayOut
        {
            /// <summary>
            /// 自定义方式，具体效果可以在自身的界面设计器中调整
            /// </summary>
            Custom,
            /// <summary>
            /// 两个排序条件垂直放置
            /// </summary>
            Vertical,
            /// <summary>
            /// 两个排序条件水平放置
            /// </summary>
            Horizontal
        };
        #endregion

        #region  变量声明
        /// <summary>
        /// Owns the image list; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList image;


        public System.Windows.Forms.Panel pansort;
        private System.Windows.Forms.ToolBarButton toolBarsort;

        private System.Windows.Forms.Panel panClear2;
        private System.Windows.Forms.Label lbxh2;
        private System.Windows.Forms.ToolBarButton clear2;
        private System.Windows.Forms.Panel panClear1;
        private System.Windows.Forms.ToolBarButton clear1;
        private System.Windows.Forms.ComboBox Sort2;
        private System.Windows.Forms.ComboBox Sort1;
        private System.Windows.Forms.CheckBox seltj2;
        private System.Windows.Forms.CheckBox seltj1;
        public System.Windows.Forms.Panel panxh;
        public System.Windows.Forms.Label lbxh;
        private System.Windows.Forms.ToolBar tbadvance;
        private System.Windows.Forms.ToolBar tbtj2;
        private System.Windows.Forms.ToolBar tbtj1;
        private System.Windows.Forms.Label lbxh1;

        /// <summary>
        /// The sort argument is this control's internal table when raised from SetSortExp, or
        /// whatever the dialog's AfterSortDataSource returns after the advanced sort.
        /// </summary>
        public delegate void Sort(CustomSort sender, object sort);
        [Description("排序条件改变后触发此事件")]
        public event Sort SortChanged;
        #endregion

        #region  变量声明
        private System.Windows.Forms.Panel panright;
        #endregion

        #region  变量声明及公开属性
        #region  变量声明及公开属性

        public TextBox Sort1Text;
        private TextBox Sort2Text;
        public Panel pan1;
        public Panel pan2;
        #region  变量声明及公开属性

        //排序公共字段
        private string _BmName = "bm";
        /// <summary>
        /// Default column names, used both to check the data source and to read rows; change them
        /// before assigning DataSource, because the setter checks columns through these properties.
        /// </summary>
        private string _McName = "mc";
        private string _Sxm = "sxm";

        /// <summary>
        /// Message shown briefly in a text box when the same column is picked in both slots.
        /// </summary>
        private string _msg = "此项已经选择";

        /// <summary>
        /// 当前操作的文本框的值
        /// </summary>
        private string _CurrentText1 = string.Empty;
        /// <summary>
        /// Kept equal to Sort1Text's text by Sort1Text_TextChanged; nothing in this control reads
        /// it back.
        /// </summary>
        [BrowsableAttribute(false)]
        public string CurrentText1
        {
            set { _CurrentText1 = value; }
            get { return _CurrentText1; }
        }

        /// <summary>
        /// 当前操作的文本框的值
        /// </summary>
        private string _CurrentText2 = string.Empty;
        [BrowsableAttribute(false)]
        public string CurrentText2
        {
            set { _CurrentText2 = value; }
            get { return _CurrentText2; }
        }

        /// <summary>
        /// 当前选择项的值
        /// </summary>
        private string _CurrentValue1 = string.Empty;
        /// <summary>
        /// Code of the column chosen in slot 1, or empty. SetSortExp adds a row for slot 1 only
        /// when this is non-empty.
        /// </summary>
        [BrowsableAttribute(false)]
        public string CurrentValue1
        {
            set { _CurrentValue1 = value; }
            get { return _CurrentValue1; }
        }

        /// <summary>
        /// 当前选择项的值
        /// </summary>
        private string _CurrentValue2 = string.Empty;
        [BrowsableAttribute(false)]
        public string CurrentValue2
        {
            set { _CurrentValue2 = value; }
            get { return _CurrentValue2; }
        }

        //排序表
        private System.Data.DataTable _SortDataTable = null;
        /// <summary>
        /// Created by Init in the constructor with columns ColumnName and SortFlag, then cleared
        /// and refilled on every SetSortExp call.
        /// </summary>
        [BrowsableAttribute(false)]
        private System.Data.DataTable SortDataTable
        {
            get { return _SortDataTable; }
            set { _SortDataTable = value; }
        }

        /// <summary>
        /// The object as assigned, which may be a DataView; _DefaultSource always holds the
        /// underlying DataTable.
        /// </summary>
        private object _DataSource = null;
        private System.Data.DataTable _DefaultSource = null;
        private string _DefaultValue1 = string.Empty;
        private string _DefaultValue2 = string.Empty;
        /// <summary>
        /// SetSortExp overwrites both flags with " 0 " or " 1 " before they are used.
        /// </summary>
        private string _Tj1 = " ASC ";
        private string _Tj2 = " ASC ";
        #endregion
        #endregion
        #endregion

        /// <summary>
        /// Returns a copy, so callers cannot change the rows that SetSortExp rebuilds and hands to
        /// SortChanged.
        /// </summary>
        public DataTable SortData
        {
            get
            {
                return _SortDataTable.Copy();
            }
        }


        #region 基础属性设置

        /// <summary>
        /// Accepts only a DataTable or a DataView. Any other type, or a table missing any of the
        /// three named columns, throws an exception.
        /// </summary>
        [Description("本控件的数据源，数据源中必须有三列(编码，名称，顺序码)")]
        public Object DataSource
        {
            set
            {
                //先取消对原数据表的删除事件
                if (_DefaultSource != null)
                    _DefaultSource.RowDeleting -= new DataRowChangeEventHandler(_DefaultSource_RowDeleting);
                // A null value unbinds both drop-downs but keeps the current selections and text.
                if (value != null)
                {
                    if (value is DataTable)
                    {
                        _DefaultSource = (DataTable)value;
                    }
                    else if (value is DataView)
                    {
                        _DefaultSource = ((DataView)value).Table;
                    }
                    else
                    {
                        throw new Exception("不支持此类型的数据源!");
                    }
                    // All three checks go through the Sxm, BmName and McName properties, so custom
                    // column names must already be set.
                    if (!_DefaultSource.Columns.Contains(Sxm))
                    {
                        throw new Exception("此控件的数据源必须包括(sxm,bm,mc)这三列!");
                    }
                    if (!_DefaultSource.Columns.Contains(BmName))
                    {
                        throw new Exception("此控件的数据源必须包括(sxm,bm,mc)这三列!");
                    }
                    if (!_DefaultSource.Columns.Contains(McName))
                    {
                        throw new Exception("此控件的数据源必须包括(sxm,bm,mc)这三列!");
                    }
                    // The handler is attached only after validation passes; the old table's
                    // handler was removed first, so a table is never subscribed twice.
                    _DefaultSource.RowDeleting += new DataRowChangeEventHandler(_DefaultSource_RowDeleting);
                    _DataSource = value;
                    // SetDropDownSource skips a combo already bound to this table, so assigning
                    // the same table again does not rebind.
                    SetDropDownSource(Sort1);
                    SetDropDownSource(Sort2);
                }
                else
                {
                    _DataSource = null;
                    Sort1.DataSource = null;
                    Sort2.DataSource = null;
                }
            }
            get
            {
                return _DataSource;
            }
        }

        /// <summary>
        /// 排序列1值 
        /// </summary>
        [Browsable(false)]
        public string DefaultValue1
        {
            get
            {
                return _DefaultValue1;
            }
            set
            {
                _DefaultValue1 = value;
                // Resolves the value against the bound table and fills Sort1Text. It does nothing
                // while no data source is set.
                SetDefaultValue(Sort1, Sort1Text, value);
            }
        }

        /// <summary>
        /// 第一个排序列的排序类型。 升序为true 降序为false。
        /// </summary>
        public bool DefaultSortType1
        {
            // Setting the check box raises CheckedChanged, and so SortChanged, only when the value
            // actually changes.
            set { UCSelTj1.Checked = value; }
        }

        /// <summary>
        /// 第二个排序列的排序类型。 升序为true 降序为false。
        /// </summary>
        public bool DefaultSortType2
        {
            set { UCSelTj2.Checked = value; }
        }


        /// <summary>
        /// 排序列2值
        /// </summary>
        [Browsable(false)]
        public string DefaultValue2
        {
            get
            {
                return _DefaultValue2;
            }
            set
            {
                _DefaultValue2 = value;
                SetDefaultValue(Sort2, Sort2Text, value);
            }
        }

        /// <summary>
        /// Looks for s first as a code, then as a name, and takes the first match in each case. For
        /// example, s "a'b" becomes the filter a''b, because DataTable.Select needs doubled quotes.
        /// The code is stored before tb.Text is set, because the text change calls SetSortExp,
        /// which reads the code. If the text is unchanged, TextChanged does not fire and no
        /// SortChanged is raised. When nothing matches, the slot is cleared.
        /// </summary>
        private void SetDefaultValue(ComboBox cb, TextBox tb, string s)
        {
            if (_DefaultSource != null)
            {
                string filterValue = (s == null) ? string.Empty : s.Replace("'", "''");
                DataRow[] rows = _DefaultSource.Select(BmName + "='" + filterValue + "'");
                if (rows.Length > 0)
                {
                    // The text box's Name decides which slot receives the code.
                    if (tb.Name.Equals("Sort1Text"))
                    {
                        this.CurrentValue1 = rows[0][BmName].ToString();
                    }
                    else
                    {
                        this.CurrentValue2 = rows[0][BmName].ToString();
                    }
                    tb.Text = rows[0][McName].ToString();
                    return;
                }
                rows = _DefaultSource.Select(McName + " = '" + filterValue + "'");
                if (rows.Length > 0)
                {
                    if (tb.Name.Equals("Sort1Text"))
                    {
                        this.CurrentValue1 = rows[0][BmName].ToString();
                    }
                    else
                    {
                        this.CurrentValue2 = rows[0][BmName].ToString();
                    }
                    tb.Text = rows[0][McName].ToString();
                    return;
                }
                if (tb.Name.Equals("Sort1Text"))
                {
                    this.CurrentValue1 = string.Empty;
                }
                else
                {
                    this.CurrentValue2 = string.Empty;
                }
                tb.Text = string.Empty;


            }
        }



        /// <summary>
        /// Picks the slot by the combo's Name. The text is cleared first, and its TextChanged runs
        /// SetSortExp while the old code is still set. That is why SetSortExp runs again after the
        /// code is cleared, so the last SortChanged shows the empty slot.
        /// </summary>
        private void ClearValue(ComboBox cb)
        {
            //清空按钮事件
            if (cb.Name == "Sort1")
            {
                if (Sort1Text.Text.Length > 0)
                {
                    Sort1Text.Text = string.Empty;
                    this.CurrentValue1 = string.Empty;
                    SetSortExp();
                }
                // Focus returns to the text box even when the slot was already empty.
                SetFocus(Sort1Text);
            }
            else
            {
                if (Sort2Text.Text.Length > 0)
                {
                    Sort2Text.Text = string.Empty;
                    this.CurrentValue2 = string.Empty;
                    SetSortExp();
                }
                SetFocus(Sort2Text);
            }

        }

        /// <summary>
        /// Sorting the default view by the order-code column sets the order of the list the combo
        /// shows. The combo shows names and returns codes as values.
        /// </summary>
        private void SetDropDownSource(object sender)
        {
            if (sender is ComboBox && ((ComboBox)sender).DataSource != _DefaultSource)
            {
                _DefaultSource.DefaultView.Sort = Sxm;
                ((ComboBox)sender).DataSource = _DefaultSource;
                ((ComboBox)sender).DisplayMember = McName;
                ((ComboBox)sender).ValueMember = BmName;
            }
        }

        /// <summary>
        /// Checked maps to " 0 " and unchecked to " 1 ". Slot 1 always comes before slot 2, and an
        /// empty slot adds no row. Example: slot 1 holds code "a" and is checked, slot 2 is empty,
        /// so the table is one row {"a", " 0 "}. SortChanged is raised even when the table ends up
        /// empty, and it receives the internal table itself.
        /// </summary>
        private void SetSortExp()
        {
            _Tj1 = (seltj1.Checked) ? " 0 " : " 1 ";
            _Tj2 = (seltj2.Checked) ? " 0 " : " 1 ";
            SortDataTable.Rows.Clear();
            if (CurrentValue1.Length > 0 && CurrentValue2.Length > 0)
            {
                SortDataTable.Rows.Add(new Object[] { CurrentValue1, _Tj1 });
                SortDataTable.Rows.Add(new Object[] { CurrentValue2, _Tj2 });
            }
            else if (CurrentValue1.Length > 0)
            {
                SortDataTable.Rows.Add(new Object[] { CurrentValue1, _Tj1 });
            }
            else if (CurrentValue2.Length > 0)
            {
                SortDataTable.Rows.Add(new Object[] { CurrentValue2, _Tj2 });
            }
            if (SortChanged != null)
            {
                SortChanged(this, SortDataTable);
            }
        }

        //强制获取焦点
        private void SetFocus(TextBox tb)
        {
            tb.Focus();
        }


        #endregion


        /// <summary>
        /// Exposes the inner controls so host code can style them or read them directly.
        /// </summary>
        [Browsable(false)]
        public System.Windows.Forms.ComboBox UCSort1
        {
            get { return this.Sort1; }
        }

        [Browsable(false)]
        public System.Windows.Forms.ComboBox UCSort2
        {
            get { return this.Sort2; }
        }


        [Browsable(false)]
        public System.Windows.Forms.CheckBox UCSelTj1
        {
            get { return this.seltj1; }
        }

        [Browsable(false)]
        public System.Windows.Forms.CheckBox UCSelTj2
        {
            get { return this.seltj2; }
        }

        #region 自适应界面属性
        /// <summary>
        /// The default is Vertical, but positions change only when UCLayout is assigned. Until then
        /// the designer layout stays. Custom has no case, so the current positions are kept.
        /// </summary>
        private LayOut _Layout = LayOut.Vertical;
        /// <summary>
        /// UC的布局方式
        /// </summary>
        [Description("界面控件的几个布局方式")]
        public LayOut UCLayout
        {
            get { return _Layout; }
            set
            {
                _Layout = value;
                switch (value)
                {
                    case LayOut.Vertical:
                        // Fixed size. pan2 goes directly below pan1 (top 0 + height 28 = 28), and
                        // the advanced button goes right of pan2 (2 + 190 = 192).
                        this.Width = 296;
                        this.Height = 60;
                        pan1.Top = 0;
                        pan2.Left = pan1.Left;
                        pan2.Top = pan1.Top + pan1.Height;
                        pansort.Left = pan2.Left + pan2.Width;
                        pansort.Top = pan1.Top + 11;
                        break;
                    case LayOut.Horizontal:
                        // The panels are placed left to right, so pan2.Left is needed before
                        // pansort.Left. With the designer sizes: pan2.Left = 2 + 190 = 192,
                        // pansort.Left = 192 + 190 = 382, Width = 382 + 56 = 438, Height = 28 + 7
                        // = 35.
                        pan2.Left = pan1.Left + pan1.Width;
                        pan1.Top = 0;
                        pansort.Top = pan1.Top;
                        pansort.Left = pan2.Left + pan2.Width;
                        this.Width = pansort.Left + pansort.Width;
                        pan2.Top = pan1.Top;
                        this.Height = pan1.Height + 7;
                        break;
                }
            }
        }

        /// <summary>
        /// The order-code column sets the drop-down order; it must exist in the data source.
        /// </summary>
        [Description("顺序码列的名称")]
        public string Sxm
        {
            set { _Sxm = value; }
            get { return _Sxm; }
        }

        [Description("编码列的名称")]
        public string BmName
        {
            set { _BmName = value; }
            get { return _BmName; }
        }

        [Description("名称列的名称")]
        public string McName
        {
            set { _McName = value; }
            get { return _McName; }
        }
        #endregion

        /// <summary>
        /// Unhooking RowDeleting stops the data table from holding a reference to this control and
        /// calling into it after disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (_DefaultSource != null)
                    _DefaultSource.RowDeleting -= new DataRowChangeEventHandler(_DefaultSource_RowDeleting);
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码
        #region

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改此方法的内容
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CustomSort));
            image = new ImageList(this.components);
            panxh = new Panel();
            lbxh = new Label();
            panright = new Panel();
            pan1 = new Panel();
            Sort1Text = new TextBox();
            seltj1 = new CheckBox();
            panClear1 = new Panel();
            tbtj1 = new ToolBar();
            clear1 = new ToolBarButton();
            lbxh1 = new Label();
            Sort1 = new ComboBox();
            pansort = new Panel();
            tbadvance = new ToolBar();
            toolBarsort = new ToolBarButton();
            pan2 = new Panel();
            Sort2Text = new TextBox();
            Sort2 = new ComboBox();
            panClear2 = new Panel();
            tbtj2 = new ToolBar();
            clear2 = new ToolBarButton();
            lbxh2 = new Label();
            seltj2 = new CheckBox();
            panxh.SuspendLayout();
            panright.SuspendLayout();
            pan1.SuspendLayout();
            panClear1.SuspendLayout();
            pansort.SuspendLayout();
            pan2.SuspendLayout();
            panClear2.SuspendLayout();
            this.SuspendLayout();
            // 
            // image
            // 
            this.image.ImageSize = new System.Drawing.Size(16, 16);
            this.image.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("image.ImageStream")));
            this.image.TransparentColor = System.Drawing.Color.Transparent;
            this.panxh.Controls.Add(this.lbxh);
            this.panxh.Dock = System.Windows.Forms.DockStyle.Left;
            this.panxh.Location = new System.Drawing.Point(0, 0);
            this.panxh.Name = "panxh";
            this.panxh.Size = new System.Drawing.Size(24, 58);
            this.panxh.TabIndex = 20;
            this.panxh.Visible = false;
            // 
            // lbxh
            // 
            this.lbxh.Location = new System.Drawing.Point(0, 7);
            this.lbxh.Name = "lbxh";
            this.lbxh.Size = new System.Drawing.Size(24, 16);
            this.lbxh.TabIndex = 21;
            this.lbxh.Text = "12";
            this.lbxh.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.panright.Controls.Add(this.pan1);
            this.panright.Controls.Add(this.pansort);
            this.panright.Controls.Add(this.pan2);
            this.panright.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panright.Location = new System.Drawing.Point(24, 0);
            this.panright.Name = "panright";
            this.panright.Size = new System.Drawing.Size(264, 58);
            this.panright.TabIndex = 21;
            this.pan1.Controls.Add(this.Sort1Text);
            this.pan1.Controls.Add(this.seltj1);
            this.pan1.Controls.Add(this.panClear1);
            this.pan1.Controls.Add(this.Sort1);
            this.pan1.Location = new System.Drawing.Point(2, 0);
            this.pan1.Name = "pan1";
            this.pan1.Size = new System.Drawing.Size(190, 28);
            this.pan1.TabIndex = 22;
            this.Sort1Text.AcceptsReturn = true;
            this.Sort1Text.BackColor = System.Drawing.Color.White;
            this.Sort1Text.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.Sort1Text.Location = new System.Drawing.Point(31, 7);
            this.Sort1Text.Multiline = true;
            this.Sort1Text.Name = "Sort1Text";
            this.Sort1Text.ReadOnly = true;
            this.Sort1Text.Size = new System.Drawing.Size(86, 15);
            this.Sort1Text.TabIndex = 0;
            this.Sort1Text.Text = "";
            this.Sort1Text.TextChanged += new System.EventHandler(this.Sort1Text_TextChanged);
            this.Sort1Text.Enter += new System.EventHandler(this.Sort1Text_Enter);
            this.seltj1.Checked = true;
            this.seltj1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.seltj1.Location = new System.Drawing.Point(140, 4);
            this.seltj1.Name = "seltj1";
            this.seltj1.Size = new System.Drawing.Size(48, 20);
            this.seltj1.TabIndex = 20;
            this.seltj1.Text = "升序";
            this.seltj1.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.seltj1.Click += new System.EventHandler(this.seltj1_Click);
            this.seltj1.CheckedChanged += new System.EventHandler(this.seltj1_CheckedChanged);
            this.panClear1.Controls.Add(this.tbtj1);
            this.panClear1.Controls.Add(this.lbxh1);
            this.panClear1.Location = new System.Drawing.Point(5, 3);
            this.panClear1.Name = "panClear1";
            this.panClear1.Size = new System.Drawing.Size(23, 23);
            this.panClear1.TabIndex = 24;
            this.tbtj1.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.tbtj1.AutoSize = false;
            this.tbtj1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.clear1});
            this.tbtj1.ButtonSize = new System.Drawing.Size(16, 16);
            this.tbtj1.Divider = false;
            this.tbtj1.DropDownArrows = true;
            this.tbtj1.ImageList = this.image;
            this.tbtj1.Location = new System.Drawing.Point(0, 0);
            this.tbtj1.Name = "tbtj1";
            this.tbtj1.ShowToolTips = true;
            this.tbtj1.Size = new System.Drawing.Size(23, 24);
            this.tbtj1.TabIndex = 0;
            this.tbtj1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tbtj1_ButtonClick);
            this.clear1.ImageIndex = 0;
            this.clear1.ToolTipText = "清空";
            this.lbxh1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbxh1.Location = new System.Drawing.Point(0, 0);
            this.lbxh1.Name = "lbxh1";
            this.lbxh1.Size = new System.Drawing.Size(23, 23);
            this.lbxh1.TabIndex = 1;
            this.lbxh1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.Sort1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Sort1.ItemHeight = 12;
            this.Sort1.Location = new System.Drawing.Point(29, 4);
            this.Sort1.Name = "Sort1";
            this.Sort1.Size = new System.Drawing.Size(107, 20);
            this.Sort1.TabIndex = 0;
            this.Sort1.SelectionChangeCommitted += new System.EventHandler(this.Sort1_SelectionChangeCommitted);
            this.pansort.Controls.Add(this.tbadvance);
            this.pansort.Location = new System.Drawing.Point(200, 11);
            this.pansort.Name = "pansort";
            this.pansort.Size = new System.Drawing.Size(56, 40);
            this.pansort.TabIndex = 26;
            this.tbadvance.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.tbadvance.AutoSize = false;
            this.tbadvance.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarsort});
            this.tbadvance.ButtonSize = new System.Drawing.Size(20, 20);
            this.tbadvance.Divider = false;
            this.tbadvance.Dock = System.Windows.Forms.DockStyle.None;
            this.tbadvance.DropDownArrows = true;
            this.tbadvance.ImageList = this.image;
            this.tbadvance.Location = new System.Drawing.Point(0, 0);
            this.tbadvance.Name = "tbadvance";
            this.tbadvance.ShowToolTips = true;
            this.tbadvance.Size = new System.Drawing.Size(57, 60);
            this.tbadvance.TabIndex = 1;
            this.tbadvance.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tbadvance_ButtonClick);
            this.toolBarsort.ImageIndex = 1;
            this.toolBarsort.Text = "多级排序";
            this.toolBarsort.ToolTipText = "多级排序";
            this.pan2.Controls.Add(this.Sort2Text);
            this.pan2.Controls.Add(this.Sort2);
            this.pan2.Controls.Add(this.panClear2);
            this.pan2.Controls.Add(this.seltj2);
            this.pan2.Location = new System.Drawing.Point(2, 28);
            this.pan2.Name = "pan2";
            this.pan2.Size = new System.Drawing.Size(190, 28);
            this.pan2.TabIndex = 0;
            this.Sort2Text.AcceptsReturn = true;
            this.Sort2Text.BackColor = System.Drawing.Color.White;
            this.Sort2Text.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.Sort2Text.Location = new System.Drawing.Point(31, 7);
            this.Sort2Text.Multiline = true;
            this.Sort2Text.Name = "Sort2Text";
            this.Sort2Text.ReadOnly = true;
            this.Sort2Text.Size = new System.Drawing.Size(86, 15);
            this.Sort2Text.TabIndex = 0;
            this.Sort2Text.Text = "";
            this.Sort2Text.TextChanged += new System.EventHandler(this.Sort2Text_TextChanged);
            this.Sort2Text.Enter += new System.EventHandler(this.Sort2Text_Enter);
            this.Sort2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Sort2.ItemHeight = 12;
            this.Sort2.Location = new System.Drawing.Point(29, 4);
            this.Sort2.Name = "Sort2";
            this.Sort2.Size = new System.Drawing.Size(107, 20);
            this.Sort2.TabIndex = 1;
            this.Sort2.SelectionChangeCommitted += new System.EventHandler(this.Sort2_SelectionChangeCommitted);
            this.panClear2.Controls.Add(this.tbtj2);
            this.panClear2.Controls.Add(this.lbxh2);
            this.panClear2.Location = new System.Drawing.Point(5, 3);
            this.panClear2.Name = "panClear2";
            this.panClear2.Size = new System.Drawing.Size(23, 23);
            this.panClear2.TabIndex = 25;
            this.tbtj2.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.tbtj2.AutoSize = false;
            this.tbtj2.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.clear2});
            this.tbtj2.ButtonSize = new System.Drawing.Size(16, 16);
            this.tbtj2.Divider = false;
            this.tbtj2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbtj2.DropDownArrows = true;
            this.tbtj2.ImageList = this.image;
            this.tbtj2.Location = new System.Drawing.Point(0, 0);
            this.tbtj2.Name = "tbtj2";
            this.tbtj2.ShowToolTips = true;
            this.tbtj2.Size = new System.Drawing.Size(23, 23);
            this.tbtj2.TabIndex = 0;
            this.tbtj2.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tbtj2_ButtonClick);
            this.clear2.ImageIndex = 0;
            this.clear2.ToolTipText = "清空";
            this.lbxh2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbxh2.Location = new System.Drawing.Point(0, 0);
            this.lbxh2.Name = "lbxh2";
            this.lbxh2.Size = new System.Drawing.Size(23, 23);
            this.lbxh2.TabIndex = 1;
            this.lbxh2.Text = "label1";
            this.lbxh2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.seltj2.Checked = true;
            this.seltj2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.seltj2.Location = new System.Drawing.Point(140, 5);
            this.seltj2.Name = "seltj2";
            this.seltj2.Size = new System.Drawing.Size(48, 20);
            this.seltj2.TabIndex = 21;
            this.seltj2.Text = "升序";
            this.seltj2.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.seltj2.Click += new System.EventHandler(this.seltj2_Click);
            this.seltj2.CheckedChanged += new System.EventHandler(this.seltj2_CheckedChanged);
            this.Controls.Add(this.panright);
            this.Controls.Add(this.panxh);
            this.Name = "CustomSort";
            this.Size = new System.Drawing.Size(288, 58);
            this.panxh.ResumeLayout(false);
            this.panright.ResumeLayout(false);
            this.pan1.ResumeLayout(false);
            this.panClear1.ResumeLayout(false);
            this.pansort.ResumeLayout(false);
            this.pan2.ResumeLayout(false);
            this.panClear2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public CustomSort()
            : base()
        {
            // Init creates the sort table. It can run after InitializeComponent because
            // InitializeComponent sets the check state and text before attaching the handlers, so
            // SetSortExp is not called during setup.
            InitializeComponent();
            Init();
            // Both slots start empty, so their direction check boxes start disabled.
            if (Sort1Text.Text.Length == 0)
                seltj1.Enabled = false;
            if (Sort2Text.Text.Length == 0)
                seltj2.Enabled = false;
        }

        /// <summary>
        /// 初始化DataTable
        /// </summary>
        private void Init()
        {
            // Both columns use the default string type; SetSortExp fills them with the code and
            // the flag.
            DataColumn dc = new DataColumn("ColumnName");
            SortDataTable = new DataTable();
            SortDataTable.Columns.Add(dc);
            dc = new DataColumn("SortFlag");
            SortDataTable.Columns.Add(dc);
        }

        /// <summary>
        /// The only button on this toolbar is the clear button, so any click clears slot 1.
        /// </summary>
        private void tbtj1_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            ClearValue(Sort1);
        }

        private void tbtj2_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            ClearValue(Sort2);
        }

        /// <summary>
        /// 高级排序
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbadvance_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // The dialog gets the current names (text box contents), not the codes. This works
            // because SetDefaultValue also matches on name when the results come back.
            ZALNENOR.Controls.SortForm form = new ZALNENOR.Controls.SortForm(this.BmName, this.McName, this.Sxm);
            form.StartPosition = FormStartPosition.CenterParent;
            form.DefaultValue1 = this.Sort1Text.Text;
            form.DefaultValue2 = this.Sort2Text.Text;
            form.DefaultCheck1 = this.UCSelTj1.Checked;
            form.DefaultCheck2 = this.UCSelTj2.Checked;
            form.SortDataSource = _DefaultSource;
            DialogResult dr = form.ShowDialog(this);
            if (dr == DialogResult.OK)
            {
                // These setters and the check boxes may each raise SortChanged through SetSortExp.
                // The last event raised in this block carries the dialog's own result.
                DefaultValue1 = form.DefaultValue1;
                DefaultValue2 = form.DefaultValue2;
                seltj1.Checked = form.DefaultCheck1;
                seltj2.Checked = form.DefaultCheck2;
                if (SortChanged != null)
                {
                    SortChanged(this, form.AfterSortDataSource);
                }
            }

        }

        /// <summary>
        /// Any change of direction rebuilds the sort table and notifies subscribers.
        /// </summary>
        private void seltj1_CheckedChanged(object sender, System.EventArgs e)
        {
            SetSortExp();
        }

        private void seltj2_CheckedChanged(object sender, System.EventArgs e)
        {
            SetSortExp();
        }


        /// <summary>
        /// Flashes the message in red for 200 ms. Refresh forces the repaint before Sleep blocks
        /// the UI thread. Clearing the text afterwards triggers TextChanged, which rebuilds the
        /// sort without this slot.
        /// </summary>
        private void Msg(TextBox tb)
        {
            tb.BackColor = Color.Red;
            tb.Text = _msg;
            tb.Refresh();
            System.Threading.Thread.Sleep(200);
            tb.BackColor = Color.White;
            tb.Text = string.Empty;
        }

        /// <summary>
        /// Moves focus back to the text box after a direction click.
        /// </summary>
        private void seltj1_Click(object sender, System.EventArgs e)
        {
            SetFocus(Sort1Text);
        }

        private void seltj2_Click(object sender, System.EventArgs e)
        {
            SetFocus(Sort2Text);
        }


        #region 数据表相关

        //删除
        private void _DefaultSource_RowDeleting(object sender, DataRowChangeEventArgs e)
        {
            // Rows are matched by name text, not by code. Clearing the text runs SetSortExp
            // through TextChanged, and SetSortExp runs again once the code is cleared.
            if (e.Action == DataRowAction.Delete)
            {
                if (Sort1Text.Text.Equals(e.Row[McName].ToString()))
                {
                    Sort1Text.Text = string.Empty;
                    this.CurrentValue1 = string.Empty;
                    SetSortExp();
                }
                if (Sort2Text.Text.Equals(e.Row[McName].ToString()))
                {
                    Sort2Text.Text = string.Empty;
                    this.CurrentValue2 = string.Empty;
                    SetSortExp();
                }
            }
        }
        #endregion

        //第一个排序列1值变化
        private void Sort1_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            // The selected item is a DataRowView because the combo is bound to a DataTable. The
            // code column must hold strings, or the cast throws.
            SetFocus(Sort1Text);
            string mc = (string)((DataRowView)(Sort1.SelectedItem))[McName];
            Object bm = ((DataRowView)(Sort1.SelectedItem))[BmName];
            // The same column cannot be chosen in both slots; an empty name is not treated as a
            // duplicate.
            if (mc.Equals(Sort2Text.Text) && mc.Length > 0)
            {
                this.CurrentValue1 = string.Empty;
                Sort1Text.Text = string.Empty;
                Msg(Sort1Text);
            }
            else
            {
                // The code is set before the text so that the SetSortExp triggered by TextChanged
                // sees it.
                this.CurrentValue1 = (string)bm;
                Sort1Text.Text = mc;
                SetSortExp();
            }
            // The direction box is enabled only when a column is chosen.
            seltj1.Enabled = (Sort1Text.Text.Length == 0) ? false : true;


        }

        //第二个排序列1值变化
        private void Sort2_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            // Same rules as slot 1, except that focus moves to the text box at the end.
            string mc = (string)((DataRowView)(Sort2.SelectedItem))[McName];
            Object bm = ((DataRowView)(Sort2.SelectedItem))[BmName];
            if (mc.Equals(Sort1Text.Text) && mc.Length > 0)
            {
                this.CurrentValue2 = string.Empty;
                Sort2Text.Text = string.Empty;
                Msg(Sort2Text);
            }
            else
            {
                this.CurrentValue2 = (string)bm;
                Sort2Text.Text = mc;
                SetSortExp();
            }

            seltj2.Enabled = (Sort2Text.Text.Length == 0) ? false : true;
            SetFocus(Sort2Text);
        }

        /// <summary>
        /// This runs for every text change, including those made by SetDefaultValue, ClearValue,
        /// Msg and row deletion. That keeps the check box state and the sort table in line with the
        /// visible text.
        /// </summary>
        private void Sort1Text_TextChanged(object sender, System.EventArgs e)
        {
            if (Sort1Text.Text.Length == 0)
            {
                seltj1.Enabled = false;
            }
            else
            {
                seltj1.Enabled = true;
            }
            this.CurrentText1 = Sort1Text.Text;
            SetSortExp();
        }

        private void Sort2Text_TextChanged(object sender, System.EventArgs e)
        {
            if (Sort2Text.Text.Length == 0)
            {
                seltj2.Enabled = false;
            }
            else
            {
                seltj2.Enabled = true;
            }
            this.CurrentText2 = Sort2Text.Text;
            SetSortExp();
        }

        /// <summary>
        /// Puts the caret at the start with nothing selected when the read-only box gets focus.
        /// </summary>
        private void Sort1Text_Enter(object sender, System.EventArgs e)
        {
            this.Sort1Text.SelectionStart = 0;
            this.Sort1Text.SelectionLength = 0;
        }

        private void Sort2Text_Enter(object sender, System.EventArgs e)
        {
            this.Sort2Text.SelectionStart = 0;
            this.Sort2Text.SelectionLength = 0;
        }

        #region 自定义布局时支持
        #region  属性
        /// <summary>
        /// Setting UCLayout to Vertical or Horizontal later overwrites these positions.
        /// </summary>
        [Description("第一个排序控件的位置，只有UCLayOut为Custom时才可用")]
        public Point Sort1Location
        {
            get
            {
                return pan1.Location;
            }
            set
            {
                this.pan1.Location = value;
            }
        }

        [Description("第二个排序控件的位置，只有UCLayOut为Custom时才可用")]
        public Point Sort2Location
        {
            get
            {
                return pan2.Location;
            }
            set
            {
                this.pan2.Location = value;
            }
        }

        [Description("高级排序按钮控件的位置，只有UCLayOut为Custom时才可用")]
        public Point AdvanceLocation
        {
            get
            {
                return this.pansort.Location;
            }
            set
            {
                this.pansort.Location = value;
            }
        }
        #endregion
        #endregion
        #endregion
        #endregion
    }
}
