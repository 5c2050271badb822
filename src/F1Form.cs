/*
 * A modal picker that lists code rows (name mc, entry code lrm, code bm) from a DataTable or
 * DataView and returns the chosen row's name and code. Show binds the view, sets the search text
 * without searching, and lays out the columns and an optional condition strip, either prison radio
 * buttons or country check boxes with a region drop-down. It then opens the dialog. Condition
 * controls write a base filter into _CurrentFilter. Typed text adds a name, entry-code or code
 * match on top of that filter. All filtering is written straight into the caller's DataView
 * RowFilter.
 */
using System;
using System.Windows.Forms;
namespace ZALNENOR.Controls {
    public sealed class F1Form : Form {
        private Panel panFill;
        private Panel panGrid;
        private C1.Win.C1FlexGrid.C1FlexGrid Grid;
        private TextBox tbSearch;
        private Label lbSearch;
        private Panel panCondition;
        private Panel panText;
        private Panel panBtn;
        private Button btnOk;
        private Button btnCancel;
        private F1Type _FormType = F1Type.Default;

        /// <summary>
        /// The view being filtered, either the table's DefaultView or the caller's own DataView, so
        /// filter changes are visible to the caller.
        /// </summary>
        private System.Data.DataView _CurrentDv = null;
        /// <summary>
        /// The RowFilter the view had when Show was called.
        /// </summary>
        private string _RowFilter = string.Empty;

        private string _Lb = string.Empty;

        //国家
        private F1Country fc = null;

        //监狱
        private F1Prison fp = null;

        //下拉框附加项
        private string _DropDownAppendItem = "全国";

        /// <summary>
        /// The filter set by the condition controls. Searches are ANDed onto it, and an empty
        /// search box restores it.
        /// </summary>
        private string _CurrentFilter = string.Empty;

        /// <summary>
        /// Shows the bm column and makes a double-click return bm instead of mc.
        /// </summary>
        private bool _BmCz = false;

        /// <summary>
        /// Lower-cased bm of the view's first row. Its length picks which condition starts checked.
        /// </summary>
        private string _DbDefaultValue = string.Empty;

        private string _LrmName = "lrm";
        private string _BmName = "bm";
        private string _McName = "mc";
        private string _LbName = "lb";

        private string _CurrentMc = string.Empty;
        private string _CurrentBm = string.Empty;
        ///	<summary>
        ///	Required designer variable.
        ///	</summary>
        private System.ComponentModel.Container components = null;

        //下拉框默认值
        private string _DropDownDefaultValue = "440000";

        /// <summary>
        /// Kept false while Show writes the initial text, so that assignment runs no search.
        /// </summary>
        private bool _AllowTextChanged = false;

        public F1Form() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            this.tbSearch.TextChanged += new System.EventHandler(this.tbSearch_TextChanged);
            this.tbSearch.KeyDown += new KeyEventHandler(tbSearch_KeyDown);
            this.Grid.DoubleClick += new EventHandler(Grid_DoubleClick);
            this.Grid.Click += new EventHandler(Grid_Click);
            this.Grid.AfterSort += new C1.Win.C1FlexGrid.SortColEventHandler(Grid_AfterSort);
        }

        private string McName {
            get {
                return _McName;
            }
            set {
                _McName = value;
            }
        }

        private string LrmName {
            get {
                return _LrmName;
            }
            set {
                _LrmName = value;
            }
        }

        private string BmName {
            get {
                return _BmName;
            }
            set {
                _BmName = value;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (!(components == null)) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent() {
            this.panFill = new System.Windows.Forms.Panel();
            this.panGrid = new System.Windows.Forms.Panel();
            this.Grid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.panText = new System.Windows.Forms.Panel();
            this.lbSearch = new System.Windows.Forms.Label();
            this.tbSearch = new System.Windows.Forms.TextBox();
            this.panCondition = new System.Windows.Forms.Panel();
            this.panBtn = new System.Windows.Forms.Panel();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.panFill.SuspendLayout();
            this.panGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Grid)).BeginInit();
            this.panText.SuspendLayout();
            this.panBtn.SuspendLayout();
            this.SuspendLayout();
            // 
            // panFill
            // 
            this.panFill.Controls.Add(this.panGrid);
            this.panFill.Controls.Add(this.panText);
            this.panFill.Controls.Add(this.panCondition);
            this.panFill.Controls.Add(this.panBtn);
            this.panFill.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panFill.Location = new System.Drawing.Point(0, 0);
            this.panFill.Name = "panFill";
            this.panFill.Size = new System.Drawing.Size(402, 335);
            this.panFill.TabIndex = 2;
            // 
            // panGrid
            // 
            this.panGrid.Controls.Add(this.Grid);
            this.panGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panGrid.Location = new System.Drawing.Point(0, 40);
            this.panGrid.Name = "panGrid";
            this.panGrid.Size = new System.Drawing.Size(402, 239);
            this.panGrid.TabIndex = 1;
            // 
            // Grid
            // 
            this.Grid.AllowEditing = false;
            this.Grid.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.Grid.AutoResize = false;
            this.Grid.BackColor = System.Drawing.SystemColors.Window;
            this.Grid.ColumnInfo = "4,1,0,0,0,75,Columns:0{Width:1;}" + "\t" + "1{Width:166;Caption:\"名称\";TextAlign:CenterTop;TextAlignF"
                        + "ixed:CenterCenter;}" + "\t" + "2{Width:118;Caption:\"录入码\";TextAlignFixed:CenterCenter;}" + "\t" +
                        "3{Width:66;Caption:\"编码\";TextAlign:CenterCenter;TextAlignFixed:CenterCenter;}"
                        + "\t";
            this.Grid.ExtendLastCol = true;
            this.Grid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.Grid.ForeColor = System.Drawing.SystemColors.WindowText;
            this.Grid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
            this.Grid.Location = new System.Drawing.Point(8, 0);
            this.Grid.Name = "Grid";
            this.Grid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.Grid.Size = new System.Drawing.Size(386, 232);
            this.Grid.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Fixed{BackColor:Control;ForeColor:ControlText;Border:Raised,1,Black,Both;}" + "\t" +
                        "Highlight{BackColor:Highlight;ForeColor:HighlightText;}" + "\t" +
                        "Search{BackColor:Highlight;ForeColor:HighlightText;}" + "\t" +
                        "Frozen{BackColor:Beige;}" + "\t" +
                        "EmptyArea{Border:Flat,1,ControlDarkDark,Both;}" + "\t" +
                        "GrandTotal{BackColor:Black;ForeColor:White;}" + "\t" +
                        "Subtotal0{BackColor:ControlDarkDark;ForeColor:White;}" + "\t" +
                        "Subtotal1{BackColor:ControlDarkDark;ForeColor:White;}" + "\t" +
                        "Subtotal2{BackColor:ControlDarkDark;ForeColor:White;}" + "\t" +
                        "Subtotal3{BackColor:ControlDarkDark;ForeColor:White;}" + "\t" +
                        "Subtotal4{BackColor:ControlDarkDark;ForeColor:White;}" + "\t" +
                        "Subtotal5{BackColor:ControlDarkDark;ForeColor:White;}" + "\t");
            this.Grid.TabIndex = 1;
            // 
            // panText
            // 
            this.panText.Controls.Add(this.lbSearch);
            this.panText.Controls.Add(this.tbSearch);
            this.panText.Dock = System.Windows.Forms.DockStyle.Top;
            this.panText.Location = new System.Drawing.Point(0, 0);
            this.panText.Name = "panText";
            this.panText.Size = new System.Drawing.Size(402, 40);
            this.panText.TabIndex = 0;
            // 
            // lbSearch
            // 
            this.lbSearch.Location = new System.Drawing.Point(24, 15);
            this.lbSearch.Name = "lbSearch";
            this.lbSearch.Size = new System.Drawing.Size(32, 16);
            this.lbSearch.TabIndex = 8;
            this.lbSearch.Text = "查找";
            // 
            // tbSearch
            // 
            this.tbSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbSearch.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.tbSearch.Location = new System.Drawing.Point(64, 11);
            this.tbSearch.Name = "tbSearch";
            this.tbSearch.Size = new System.Drawing.Size(304, 21);
            this.tbSearch.TabIndex = 0;
            this.tbSearch.Text = "";
            this.tbSearch.WordWrap = false;
            this.tbSearch.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbSearch_KeyPress);
            //
            // panCondition
            //
            this.panCondition.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panCondition.Location = new System.Drawing.Point(0, 279);
            this.panCondition.Name = "panCondition";
            this.panCondition.Size = new System.Drawing.Size(402, 24);
            this.panCondition.TabIndex = 5;
            // 
            // panBtn
            // 
            this.panBtn.Controls.Add(this.btnOk);
            this.panBtn.Controls.Add(this.btnCancel);
            this.panBtn.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panBtn.Location = new System.Drawing.Point(0, 303);
            this.panBtn.Name = "panBtn";
            this.panBtn.Size = new System.Drawing.Size(402, 32);
            this.panBtn.TabIndex = 6;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOk.Location = new System.Drawing.Point(96, 4);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(64, 23);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "确认(&O)";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(232, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(64, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "取消(&C)";
            // 
            // F1Form
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(402, 335);
            this.Controls.Add(this.panFill);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "F1Form";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "请选择数据：";
            this.panFill.ResumeLayout(false);
            this.panGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Grid)).EndInit();
            this.panText.ResumeLayout(false);
            this.panBtn.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Wheel toward the user moves the selection down and needs a view with rows. Wheel away
        /// moves up only from below the first data row. Show must already have set _CurrentDv.
        /// </summary>
        protected override void OnMouseWheel(System.Windows.Forms.MouseEventArgs e) {
            if (e.Delta < 0) {
                if (this._CurrentDv.Count > 0)
                    this.SelectMove(true);
            }
            else {
                if (Grid.Row > 1)
                    this.SelectMove(false);
            }
            base.OnMouseWheel(e);
        }

        /// <summary>
        /// Row 0 is the fixed header. Moving down past the last row wraps to row 1: with 1 header
        /// and 3 data rows, Row 3 becomes Row 1. Moving up has no lower bound of its own and relies
        /// on the caller's Row &gt; 1 check.
        /// </summary>
        private void SelectMove(bool direction) {
            if (direction) {
                if (Grid.Row < Grid.Rows.Count - 1) {
                    Grid.Row += 1;
                }
                else {
                    Grid.Row = 1;
                }
            }
            else {
                Grid.Row -= 1;
            }
            Grid.Select(Grid.Row, 0);
        }

        [System.ComponentModel.Browsable(false)]
        public string CurrentMc {
            get {
                return _CurrentMc;
            }
            set {
                _CurrentMc = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public string CurrentValue {
            get {
                return _CurrentBm;
            }
            set {
                _CurrentBm = value;
            }
        }

        //下拉框默认值
        public string DropDownDefaultValue {
            get {
                return _DropDownDefaultValue;
            }
            set {
                _DropDownDefaultValue = value;
            }
        }

        /// <summary>
        /// Write-only. Once Show has enabled _AllowTextChanged, setting it runs a search like
        /// typing does.
        /// </summary>
        public string SetText {
            set {
                tbSearch.Text = value;
            }
        }

        /// <summary>
        /// Hides every column and shows only mc and lrm, plus bm when _BmCz is set. It throws if
        /// any of the three columns is missing. It then builds the condition strip for the given
        /// type. For Prison and Country the view must hold at least one row, since the first row's
        /// bm is read.
        /// </summary>
        private void InitLayOut(System.Data.DataView dv, F1Type type) {
            //隐藏所有列
            for (int c = 0; c < Grid.Cols.Count; c++) {
                Grid.Cols[c].Visible = false;
            }
            //判断必须列是否存在
            if (!Grid.Cols.Contains(this.McName) || !Grid.Cols.Contains(this.LrmName) || !Grid.Cols.Contains(this.BmName)) {
                throw new System.Exception("必须有bm,mc,lrm这三列!");
            }
            //依照不同的类型显示界面
            Grid.Cols[this.McName].Visible = true;
            Grid.Cols[this.McName].Caption = "名称";
            Grid.Cols[this.McName].Width = 166;

            Grid.Cols[this.LrmName].Visible = true;
            Grid.Cols[this.LrmName].Caption = "录入码";
            Grid.Cols[this.LrmName].Width = 121;
            Grid.Cols[this.BmName].Visible = true;
            Grid.Cols[this.BmName].Caption = "编码";

            // Overrides the earlier true: bm is visible exactly when _BmCz is set.
            Grid.Cols[this.BmName].Visible = this._BmCz ? this._BmCz : false;

            Grid.Cols[this.BmName].TextAlignFixed = Grid.Cols[this.LrmName].TextAlignFixed = Grid.Cols[this.McName].TextAlignFixed = C1.Win.C1FlexGrid.TextAlignEnum.CenterCenter;

            // Default has no condition strip and leaves the view's filter unchanged.
            if (type == F1Type.Default) {
                this.panCondition.Height = 0;
                return;
            }

            if (type == F1Type.Prison) {
                // The prison strip and its handlers are created once and reused on later Show
                // calls.
                if (fp == null) {
                    fp = new F1Prison();
                    this.panCondition.Controls.Add(fp);
                    fp.Dock = DockStyle.Fill;
                    fp.rbjq.CheckedChanged += new EventHandler(rbjq_CheckedChanged);
                    fp.rbjy.CheckedChanged += new EventHandler(rbjy_CheckedChanged);
                    fp.rbjq.Click += new EventHandler(rbjq_Click);
                    fp.rbjy.Click += new EventHandler(rbjy_Click);
                }
                this.panCondition.Height = 24;
                fp.BringToFront();
                _DbDefaultValue = this._CurrentDv[0][this.BmName].ToString().ToLower();
                // A one-character first bm selects the len(bm)=1 filter, and anything longer
                // selects len(bm)>1. rbChecked is also called directly because setting Checked to
                // a value it already has raises no CheckedChanged.
                if (_DbDefaultValue.Length == 1) {
                    fp.rbjq.Checked = true;
                    string filter = " and  len(" + this.BmName + ") = 1";
                    rbChecked(fp.rbjq, filter);
                }
                else {
                    fp.rbjy.Checked = true;
                    string filter = " and  len(" + this.BmName + ") > 1";
                    rbChecked(fp.rbjy, filter);
                }
                // When the original filter differs from LbFilter, the view returns to that
                // original filter. _CurrentFilter keeps the condition filter that later searches
                // build on.
                if (this.LbFilter != this._RowFilter) {
                    this._CurrentDv.RowFilter = this._RowFilter;
                }
                return;
            }

            // The country strip is built once. Its drop-down gets its own view over the same
            // table, limited to LbFilter rows whose bm ends in four zeros (such as 440000). An
            // extra row is appended with the DropDownAppendItem name, bm "000000" and lb "1C".
            if (fc == null) {
                fc = new F1Country();
                this.panCondition.Controls.Add(fc);
                fc.Dock = DockStyle.Fill;

                #region figure
                System.Data.DataView dvs = new System.Data.DataView(dv.Table);
                dvs.RowFilter = this.LbFilter + " and " + this.BmName + " like '%0000'";
                fc.DropDown.AllowShowF1Form = false;
                fc.DropDown.BmCz = true;
                dvs.AddNew();
                dvs[dvs.Count - 1][this.McName] = DropDownAppendItem;
                dvs[dvs.Count - 1][this.BmName] = "000000";
                dvs[dvs.Count - 1][_LbName] = "1C";

                fc.DropDown.DataSource = dvs;
                fc.DropDown.BmkFilter = "1C|bm like '%0000'";
                fc.DropDown.AcceptsEscape = true;
                fc.DropDown.DropDownClosed += new EventHandler(this.DropDown_DropDownClosed);
                fc.DropDown.DropDownOpened += new EventHandler(this.DropDown_DropDownOpened);
                fc.cbjy.CheckedChanged += new EventHandler(this.cbjy_CheckedChanged);
                fc.cbgj.CheckedChanged += new EventHandler(this.cbgj_CheckedChanged);
                fc.cbgj.Click += new EventHandler(this.cbgj_Click);
                fc.cbjy.Click += new EventHandler(this.cbjy_Click);
                fc.DropDown.MouseDown += new MouseEventHandler(this.DropDown_MouseDown);
                #endregion
            }
            panCondition.Height = 24;

            #region figure
            fc.BringToFront();

            fc.cbjy.Visible = true;
            fc.cbgj.Left = fc.cbjy.Left + fc.cbjy.Width;
            _DbDefaultValue = this._CurrentDv[0][this.BmName].ToString().ToLower();
            // Trace by first bm length: 3 checks cbgj, 4 or 5 checks cbjy, and both cases set the
            // drop-down to DropDownDefaultValue and its text to the append item. Any other length
            // compares the first two characters with DropDownDefaultValue ("440100" against
            // "440000" matches on "44"). A bm shorter than two characters makes Substring throw.
            if (_DbDefaultValue.Length == 3) {
                fc.cbgj.Checked = true;
                fc.DropDown.UCControlEx.Value = this.DropDownDefaultValue;
                fc.DropDown.Text = this.DropDownAppendItem;
            }
            else if (_DbDefaultValue.Length > 3 && _DbDefaultValue.Length < 6) {
                fc.cbjy.Checked = true;
                fc.DropDown.UCControlEx.Value = this.DropDownDefaultValue;
                fc.DropDown.Text = this.DropDownAppendItem;
            }
            else {
                if (_DbDefaultValue.Substring(0, 2) == this.DropDownDefaultValue.Substring(0, 2) || this.LbFilter == this._RowFilter) {
                    fc.DropDown.UCControlEx.Value = this.DropDownDefaultValue;
                    string filter = _CurrentDv.RowFilter;
                    if (filter.Length > 0) {
                        filter = filter + " and  " + this.McName + " like '" + fc.DropDown.Text + "%'";
                    }
                    fc.cbgj.Checked = false;
                    fc.cbjy.Checked = false;
                    // With cbgj unchecked, cbChecked builds its own filter from LbFilter and the
                    // drop-down text.
                    cbChecked(fc.cbgj, filter);
                }
                else {
                    fc.DropDown.UCControlEx.Value = "000000";
                    fc.DropDown.Text = this.DropDownAppendItem;
                }
                fc.cbgj.Checked = false;
                fc.cbjy.Checked = false;
            }
            if (this.LbFilter != this._RowFilter) {
                this._CurrentDv.RowFilter = this._RowFilter;
            }
            #endregion

            // Country hides cbjy and moves cbgj into its place. Other non-default types keep both
            // boxes.
            if (type == F1Type.Country) {
                fc.cbjy.Visible = false;
                fc.cbgj.Left = fc.cbjy.Left;
            }
        }

        /// <summary>
        /// Empty input restores _CurrentFilter. Otherwise quotes are doubled and the input is ANDed
        /// onto filter. Input whose first character is above 127, such as a Chinese character,
        /// matches names anywhere ("北" gives mc like '%北%'). Other input matches the start of lrm
        /// ("BJ" gives lrm like 'BJ%'). DataTable comparisons are case-insensitive by default, so
        /// the upper-cased text still finds lower-case codes. If nothing matches, bm prefixes are
        /// tried: "11" finds no lrm, then matches bm 110000.
        /// </summary>
        private void searchDbText(string code, System.Data.DataView dv, string filter) {
            if (Common.UCLength(code) == 0) {
                dv.RowFilter = _CurrentFilter;
                return;
            }

            code = Common.LikeText(code.Replace("'", "''"));
            string codeLrm = code.Insert(code.Length, "%");
            string codeBm = codeLrm.Insert(0, "%");

            char ch = code[0];
            if (ch > 127) {
                if (filter.Trim().Length > 0) {
                    dv.RowFilter = filter + " and " + this.McName + "  like '" + codeBm + "'";
                }
                else {
                    dv.RowFilter = this.McName + "  like '" + codeBm + "'";
                }
            }
            else {
                if (filter.Trim().Length > 0) {
                    dv.RowFilter = filter + " and " + this.LrmName + "  like '" + codeLrm + "'";
                }
                else {
                    dv.RowFilter = this.LrmName + "  like '" + codeLrm + "'";
                }
            }

            if (dv.Count == 0) {
                if (filter.Trim().Length > 0) {
                    dv.RowFilter = filter + " and " + this.BmName + "  like '" + codeLrm + "'";
                }
                else {
                    dv.RowFilter = this.BmName + "  like '" + codeLrm + "'";
                }
            }
        }

        /// <summary>
        /// After each search, the first data row is selected when any rows remain below the single
        /// header row.
        /// </summary>
        private void tbSearch_TextChanged(object sender, System.EventArgs e) {
            if (!_AllowTextChanged) {
                return;
            }
            this.searchDbText(this.tbSearch.Text.Trim(), this._CurrentDv, this._CurrentFilter);
            if (Grid.Rows.Count > 1)
                Grid.Select(1, 0);
        }

        private void Grid_DoubleClick(object sender, System.EventArgs e) {
            if (Grid.Row > 0) {
                CurrentMc = Grid[Grid.Row, this.McName].ToString();
                CurrentValue = this.BmCz ? Grid[Grid.Row, this.BmName].ToString() : Grid[Grid.Row, this.McName].ToString();

                // Values are stored for the current row, but the dialog closes only when the
                // double-click lands on a data row, not the header.
                if (Grid.MouseRow >= 1) {
                    this.DialogResult = DialogResult.OK;
                }
            }
        }

        /// <summary>
        /// cbChecked reads cbgj's state. With it unchecked, the view is filtered by the drop-down
        /// text just chosen.
        /// </summary>
        private void DropDown_DropDownClosed(object sender, System.EventArgs e) {
            cbChecked(fc.cbgj, "");
            SetFocus();
        }

        /// <summary>
        /// The two boxes exclude each other: checking cbjy disables and unchecks cbgj, which raises
        /// cbgj's own handler. The lb='1z' filter replaces LbFilter instead of extending it.
        /// </summary>
        private void cbjy_CheckedChanged(object sender, System.EventArgs e) {
            fc.cbgj.Enabled = !fc.cbjy.Checked;
            if (!fc.cbgj.Enabled) {
                fc.cbgj.Checked = false;
            }
            string filter = this._LbName + "='1z'";
            cbChecked(sender, filter);
        }

        private void cbgj_CheckedChanged(object sender, System.EventArgs e) {
            fc.cbjy.Enabled = !fc.cbgj.Checked;
            if (!fc.cbjy.Enabled) {
                fc.cbjy.Checked = false;
            }
            string filter = LbFilter + " and  len(" + this.BmName + ") =3";
            cbChecked(sender, filter);
        }

        /// <summary>
        /// The drop-down is enabled only while neither box is checked. A checked sender applies the
        /// given filter. An unchecked one uses LbFilter plus either a name prefix from the
        /// drop-down text and bmcd = 6, which requires a bmcd column, or len(bm)&gt;3 when the
        /// append item is chosen. The result becomes _CurrentFilter.
        /// </summary>
        private void cbChecked(object sender, string filter) {
            fc.DropDown.Enabled = !(fc.cbjy.Checked || fc.cbgj.Checked);
            fc.DropDown.BackColor = System.Drawing.Color.White;

            System.Data.DataView dv = _CurrentDv;
            if (!((CheckBox)sender).Checked) {
                string f = LbFilter;
                if (fc.DropDown.Text != this.DropDownAppendItem) {
                    f = f + " and  " + this.McName + " like '" + fc.DropDown.Text + "%' and bmcd = 6";
                }
                else {
                    f = f + " and  len(" + this.BmName + ") >3";
                }
                dv.RowFilter = f;
            }
            else {
                dv.RowFilter = filter;
            }
            _CurrentFilter = _CurrentDv.RowFilter;
            if (Grid.Rows.Count > Grid.Rows.Fixed) {
                Grid.Select(1, 0);
            }
        }

        /// <summary>
        /// Both radios raise CheckedChanged on a switch, and only the newly checked one applies its
        /// filter. LbFilter must be non-empty here, since the suffix starts with "and".
        /// </summary>
        private void rbChecked(object sender, string filter) {
            if (((RadioButton)sender).Checked) {
                _CurrentDv.RowFilter = LbFilter + filter;
                _CurrentFilter = _CurrentDv.RowFilter;
            }
        }

        //类形过滤
        private void rbjq_CheckedChanged(object sender, System.EventArgs e) {
            string filter = " and  len(" + this.BmName + ") = 1";
            rbChecked(sender, filter);
        }

        private void rbjy_CheckedChanged(object sender, System.EventArgs e) {
            string filter = " and  len(" + this.BmName + ") >1";
            rbChecked(sender, filter);
        }

        /// <summary>
        /// Typed '[' and apostrophes are dropped, because both are special inside DataView LIKE
        /// patterns. searchDbText still doubles quotes in pasted text.
        /// </summary>
        private void tbSearch_KeyPress(object sender, KeyPressEventArgs e) {
            if (e.KeyChar == '[' || e.KeyChar == '\'') {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Clearing the box runs TextChanged, which sets the view back to _CurrentFilter, and the
        /// next Show starts with an empty box.
        /// </summary>
        protected override void OnClosed(System.EventArgs e) {
            SetFocus();
            tbSearch.Text = string.Empty;
            base.OnClosed(e);
        }
        
        private void btnOk_Click(object sender, System.EventArgs e) {
            // Unlike a double-click, OK always stores bm. With no current row it still closes with
            // OK and keeps the previous values.
            if (Grid.Row > 0) {
                CurrentMc = Grid[Grid.Row, this.McName].ToString();
                CurrentValue = Grid[Grid.Row, this.BmName].ToString();
            }
            //先取当前行再关闭窗口(关闭时会清空查找框和过滤)
            this.DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Clicking a data row sends focus back to the search box so typing continues. Header
        /// clicks are ignored.
        /// </summary>
        private void Grid_Click(object sender, EventArgs e) {
            if (this.Grid.MouseRow > 0) {
                SetFocus();
            }
        }
        private void DropDown_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
            SetFocus();
        }
        /// <summary>
        /// Makes the last row of the drop-down's view the append item again whenever it is not. The
        /// cast expects the DataView assigned in InitLayOut.
        /// </summary>
        private void DropDown_DropDownOpened(object sender, System.EventArgs e) {
            System.Data.DataView dv = (System.Data.DataView)(fc.DropDown.DataSource);
            if (dv[dv.Count - 1][this.BmName].ToString() != "000000") {
                dv.AddNew();
                dv[dv.Count - 1][this.McName] = DropDownAppendItem;
                dv[dv.Count - 1][this.BmName] = "000000";
                dv[dv.Count - 1][_LbName] = "1C";
            }

            fc.DropDown.Refresh();
            if (Grid.Rows.Count > Grid.Rows.Fixed) {
                Grid.Select(1, 0);
            }
        }

        private void rbjq_Click(object sender, EventArgs e) {
            SetFocus();
        }

        private void rbjy_Click(object sender, EventArgs e) {
            SetFocus();
        }

        private void cbgj_Click(object sender, EventArgs e) {
            SetFocus();
        }

        private void cbjy_Click(object sender, EventArgs e) {
            SetFocus();
        }

        private void SetFocus() {
            this.tbSearch.Focus();
        }

        /// <summary>
        /// Grid排序后让窗口获得焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Grid_AfterSort(object sender, C1.Win.C1FlexGrid.SortColEventArgs e) {
            SetFocus();
        }

        /// <summary>
        /// 获取当前设置的附加项
        /// </summary>
        public string DropDownAppendItem {
            get {
                return this._DropDownAppendItem;
            }
            set {
                this._DropDownAppendItem = value;
            }
        }

        /// <summary>
        /// 英文条件过滤
        /// </summary>
        public string LbFilter {
            get {
                return _Lb;
            }
            set {
                _Lb = value;
            }
        }

        public F1Type FormType {
            get {
                return _FormType;
            }
            set {
                _FormType = value;
            }
        }

        public bool BmCz {
            get {
                return _BmCz;
            }
            set {
                _BmCz = value;
            }
        }

        public DialogResult Show(object dataSource) {
            return this.Show(dataSource, F1Type.Default);
        }

        public DialogResult Show(object dataSource, F1Type type) {
            return Show(dataSource, type, string.Empty);
        }

        /// <summary>
        /// Accepts only a DataTable (through its DefaultView) or a DataView, and throws otherwise.
        /// The initial text is set with searching switched off, so it filters nothing until edited,
        /// and the caret goes to its end. The layout runs before the modal dialog opens, and its
        /// result is returned.
        /// </summary>
        public DialogResult Show(object dataSource, F1Type type, string text) {
            if (dataSource is System.Data.DataTable)
                this._CurrentDv = ((System.Data.DataTable)dataSource).DefaultView;
            else if (dataSource is System.Data.DataView)
                this._CurrentDv = (System.Data.DataView)dataSource;
            else
                throw new Exception("不支持此数据源绑定!");

            // Both the base filter and the remembered original start as the view's current filter.
            _CurrentFilter = _RowFilter = this._CurrentDv.RowFilter;
            _AllowTextChanged = false;
            tbSearch.Text = text;
            tbSearch.SelectionStart = tbSearch.TextLength;
            _AllowTextChanged = true;

            this.Grid.DataSource = dataSource;

            Grid.Styles.Normal.Margins = new System.Drawing.Printing.Margins(1, 1, 3, 0);

            this.FormType = type;
            InitLayOut(_CurrentDv, type);
            return this.ShowDialog();
        }

        //给焦点控件发射按键信息,以达到由输入框备用移动网格的效果
        private void SetMessage(string message) {
            Grid.Select();
            System.Windows.Forms.SendKeys.SendWait("{" + message + "}");
            SetFocus();
        }

        /// <summary>
        /// KeyData must match exactly, so only the plain keys are forwarded. Shift+Down, for one,
        /// stays in the text box.
        /// </summary>
        private void tbSearch_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyData == Keys.PageDown) {
                SetMessage("PGDN");
            }
            else if (e.KeyData == Keys.PageUp) {
                SetMessage("PGUP");
            }
            else if (e.KeyData == Keys.Up) {
                SetMessage("UP");
            }
            else if (e.KeyData == Keys.Down) {
                SetMessage("DOWN");
            }
        }
    }
}
