using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace ZALNENOR.Controls
{
    /// <summary>
    /// Renders highlight and focus like plain cells, and gives its IControlEx role to a UCGridEx
    /// companion created in the constructor. Entering a non-fixed cell calls ShowControl for it,
    /// whether by navigation, a data-cell click or SetFocus.
    /// </summary>
    public class UCGridExt : UCGridBase, IControlEx
    {
        protected UCControlEx _UCControlEx;

        private Control _CurrentControl = null;
        public UCGridExt()
        {
            // 该调用是 Windows.Forms 窗体设计器所必需的。
            InitializeComponent();
            _UCControlEx = new UCGridEx(this);
        }

        public Control CurrentControl
        {
            get { return _CurrentControl; }
            set { _CurrentControl = value; }
        }

        protected override void OnEnterCell(EventArgs e)
        {
            base.OnEnterCell(e);
            // Fixed header rows and columns are excluded, so ShowControl only receives data cell
            // coordinates.
            if (Row >= Rows.Fixed && Col >= Cols.Fixed)
            {
                this.ShowControl(Row, Col);
            }
        }
        public override object DataSource
        {
            get
            {
                return base.DataSource;
            }
            set
            {
                base.DataSource = value;
                // Row -1 leaves no current row after rebinding, so no cell is entered until one is
                // picked.
                this.Row = -1;
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // Clicks on header rows or columns are ignored. A click on a data cell re-runs
            // OnEnterCell, so ShowControl runs again even on the cell that is already current.
            if (this.MouseRow <= Rows.Fixed - 1 || this.MouseCol <= Cols.Fixed - 1) return ;
            if (Row >= this.Rows.Fixed && Col >= this.Cols.Fixed)
            {
                this.OnEnterCell(e);
            }
        }

        /// <summary>
        /// The empty override skips the base handling for edit changes.
        /// </summary>
        protected override void OnChangeEdit(EventArgs e)
        {
        }
        protected override void OnDoubleClick(System.EventArgs e)
        {
            // With editing allowed, double-clicks are swallowed here; they reach the base only
            // when AllowEditing is false.
            if (!this.AllowEditing)
            {
                base.OnDoubleClick(e);
            }
        }
        protected override void SetStyle()
        {
            // Highlight uses the normal window colours. Together with FocusRect set to None, the
            // current cell looks like any other.
            this.Styles.Highlight.BackColor = SystemColors.Window; ;
            this.Styles.Highlight.ForeColor = SystemColors.WindowText; ;
        }
        /// <summary>
        /// OnEnterCell is called directly, so ShowControl runs even when the target cell was
        /// already current.
        /// </summary>
        public void SetFocus(int row, int col)
        {
            this.Row = row;
            this.Col = col;
            this.OnEnterCell(EventArgs.Empty);
        }

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.FocusRect = FocusRectEnum.None;
            this.Rows.Count = 2;
            this.SelectionMode = SelectionModeEnum.Cell;
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }

        #region IControlEx 成员

        public UCControlEx UCControlEx
        {
            get { return _UCControlEx; }
        }

        #endregion
    }
}
