/*
 * A C1FlexGrid subclass that places a per-column editor control over the current cell and shows
 * stored values as translated text. Setting DataSource (after the AddCheckBoxColumn hook) rebuilds
 * CustomColumns with one entry per table column. A grid column's DataIndex selects its entry. When
 * editing starts, ShowControl binds that column's editor to the data column, moves it over the
 * cell and focuses it. Leaving the cell, scrolling, resizing, sorting and dragging hide every
 * child control. Drawing translates values through BmToMc lookups in UCBmk or through the editor's
 * UCPaint. Save and Print apply the same translation in a hidden copy grid.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using C1.Win.C1FlexGrid;
using System.Drawing.Printing;

namespace ZALNENOR.Controls
{
    public class UCGridBase : C1.Win.C1FlexGrid.C1FlexGrid
    {
        #region Private Members
        /// <summary>
        /// Holds the editor wrapper resolved by the latest draw or ShowControl call; each of those
        /// calls overwrites it.
        /// </summary>
        private UCControlEx uce;
        /// <summary>
        /// Lookup source for BmToMc, also handed to code input editors that have no data source.
        /// Only a DataView or DataTable enables lookups.
        /// </summary>
        private object _UCBmk = null;//备注添加//2005-11-28
        /// <summary>
        /// Created on the first TempGrid call and reused afterwards. As a child control,
        /// OnControlAdded hides it.
        /// </summary>
        private UCGridBase tempGrid = null;
        private ColumnCollection cc = new ColumnCollection();
        /// <summary>
        /// Grid column the editor was last bound to. The DataSource setter resets it to -1 so the
        /// next ShowControl rebinds.
        /// </summary>
        private int _CurrentCol = -1;//当前列//备注添加//2005-11-28
        /// <summary>
        /// Default editor assigned to every custom column that has none, so such columns share one
        /// control.
        /// </summary>
        private UCTextBox uctb = new UCTextBox();
        private string _BmName = "bm";
        private string _McName = "mc";
        #endregion
        public UCGridBase()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        #region Designer generated
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.AllowDelete = true;
            this.AutoResize = false;
            this.ColumnInfo = "10,1,0,0,0,75,Columns:0{Width:34;}\t";
            this.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.ExtendLastCol = true;
            this.ForeColor = System.Drawing.SystemColors.WindowText;
            this.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.ShowCursor = true;
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }
        #endregion
        #region Methods

        /// <summary>
        /// Hides every child control, including editors and the copy grid. They stay in Controls
        /// and are reused.
        /// </summary>
        private void HideCustomControls()
        {
            for (int i = 0; i < this.Controls.Count; i++)
            {
                if (this.Controls[i].Visible)
                {
                    this.Controls[i].Visible = false;
                }
            }
        }

        /// <summary>
        /// Copies the bound data into the reusable copy grid. DataView.ToTable keeps only the rows
        /// and order of the view, while DataTable.Copy takes all rows. It then keeps the captions
        /// and widths of this grid, drops columns that are hidden, have zero width or have an empty
        /// caption here, and replaces each editor-backed cell with the text OnOwnerDrawCell would
        /// draw.
        /// </summary>
        private UCGridBase TempGrid()
        {
            DataTable temp = null;
            string columnName = string.Empty;
            if (this.DataSource is DataView)
            {
                DataView dv = (DataView)this.DataSource;
                temp = dv.ToTable();
            }
            else if (this.DataSource is DataTable)
            {
                DataTable tb = (DataTable)this.DataSource;
                temp = tb.Copy();
            }
            if (this.tempGrid == null)
            {
                this.tempGrid = new UCGridBase();
                this.tempGrid.Cols.Fixed = 0;
                this.Controls.Add(this.tempGrid);
            }
            this.tempGrid.DataSource = temp;
            tempGrid.BeginInit();
            // Walks backwards so removing column c does not shift the columns still to be visited.
            for (int c = this.tempGrid.Cols.Count - 1; c >= 0; c--)
            {
                columnName = this.tempGrid.Cols[c].Name;
                this.tempGrid.Cols[c].Caption = this.Cols[columnName].Caption;
                this.tempGrid.Cols[c].Width = this.Cols[columnName].Width;
                if (!this.Cols[columnName].Visible || this.Cols[columnName].Width == 0 || this.Cols[columnName].Caption == string.Empty)
                {
                    this.tempGrid.Cols.Remove(c);
                }
            }
            int columnIndex = 0;
            for (int r = this.tempGrid.Rows.Fixed; r < this.tempGrid.Rows.Count; r++)
            {
                for (int c = this.tempGrid.Cols.Fixed; c < this.tempGrid.Cols.Count; c++)
                {
                    // The copied table has the same column layout as this grid's source, so
                    // DataIndex also indexes this grid's CustomColumns.
                    columnIndex = this.tempGrid.Cols[c].DataIndex;
                    if (this.CustomColumns[columnIndex].EditorControl != null
                        && this.tempGrid.Cols[c].Visible && this.tempGrid.Cols[c].Width != 0)
                    {
                        UCControlEx uc = ((IControlEx)CustomColumns[columnIndex].EditorControl).UCControlEx;

                        object cellValue = this.tempGrid[r, c];
                        if (cellValue != null)
                        {
                            // The lookup result is computed for every such cell but is used only
                            // for code input editors and for UCXq values that start with "9".
                            object mc = BmToMc(
                                (cellValue).ToString(),
                                 CustomColumns[columnIndex].ColumnFilter, CustomColumns[columnIndex].ColumnDynamicFilter);
                            if (uc.ControlsType == Controlstype.UCCodeInput)
                            {
                                this.tempGrid[r, c] = mc;
                            }
                            else if (uc.ControlsType == Controlstype.UCXq)
                            {
                                if (this.tempGrid[r, c].ToString().StartsWith("9"))
                                {
                                    try
                                    {
                                        // A failed assignment is ignored, and the cell keeps its
                                        // previous value.
                                        this.tempGrid[r, c] = mc;
                                    }
                                    catch { }
                                }
                                else
                                {
                                    this.tempGrid[r, c] = uc.UCPaint(this.tempGrid[r, c].ToString(), string.Empty);
                                }
                            }
                            else
                            {
                                this.tempGrid[r, c] = uc.UCPaint(this.tempGrid[r, c].ToString(), string.Empty);
                            }
                        }
                    }
                }
            }
            tempGrid.EndInit();
            return tempGrid;
        }

        /// <summary>
        /// Returns true both after saving and when the dialog is cancelled; it returns false only
        /// if an exception occurs. The finally block always restores the arrow cursor.
        /// </summary>
        public bool Save()
        {
            try
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.DefaultExt = ".txt";
                sfd.Filter = "文本文件(*.txt)|*.txt";
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    this.Refresh();//重绘先
                    this.Cursor = Cursors.WaitCursor;//沙漏
                    UCGridBase temp = TempGrid();
                    // Writes tab-separated text in Unicode encoding from the translated copy, not
                    // from this grid.
                    temp.SaveGrid(sfd.FileName, C1.Win.C1FlexGrid.FileFormatEnum.TextTab, true, Encoding.Unicode);
                    temp = null;
                    MessageBox.Show("文件保存成功!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);//if save success
                }
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                this.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Prints the translated copy through its PrintDocument with no print dialog. Any error is
        /// only shown in a message box.
        /// </summary>
        public void Print()
        {
            try
            {
                UCGridBase temp = TempGrid();
                PrintDocument pd = temp.PrintParameters.PrintDocument;
                pd.Print();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        protected override void OnOwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            base.OnOwnerDrawCell(sender, e);
            // Numbers empty data cells in the last fixed column with their grid row index. With
            // one fixed row, the first data row shows "1". Node rows are left blank.
            if (this.Cols.Fixed > 0 && e.Col == this.Cols.Fixed - 1)
            {
                if (e.Bounds.Width > 0 && this.Cols[e.Col].Visible
                    && e.Row >= this.Rows.Fixed && (this[e.Row, e.Col]) == null && !this.Rows[e.Row].IsNode)
                {
                    e.Text = e.Row.ToString();
                    e.Style.TextAlign = TextAlignEnum.CenterCenter;
                }
            }
            if (e.Row >= this.Rows.Fixed)
            {
                if (CustomColumns.Count > 0 && e.Col >= this.Cols.Fixed)
                {
                    if (e.Bounds.Width > 0 && this.Cols[e.Col].Visible)
                    {
                        int colIndex = this.Cols[e.Col].DataIndex;
                        // Unbound columns, or indexes past CustomColumns, are drawn as the base
                        // drew them.
                        if (colIndex < 0 || colIndex >= CustomColumns.Count) { return; }

                        if (CustomColumns[colIndex].EditorControl == null)
                        {
                            // Assigns the default editor during drawing so the IControlEx cast
                            // below always has a control.
                            CustomColumns[colIndex].EditorControl = uctb;
                        }
                        uce = ((IControlEx)CustomColumns[colIndex].EditorControl).UCControlEx;
                        if (uce.ControlsType == Controlstype.UCCodeInput)
                        {
                            if (this[e.Row, e.Col] != null)
                            {
                                try
                                {
                                    // On a failed lookup the raw value is drawn; drawing never
                                    // shows a message box.
                                    object mc = BmToMc(this[e.Row, e.Col].ToString(), CustomColumns[colIndex].ColumnFilter, CustomColumns[colIndex].ColumnDynamicFilter);
                                    e.Text = mc.ToString();
                                }
                                catch
                                {
                                    //查码出错时照画编码,绘制中不弹消息框
                                }
                            }

                            // Widens the column when the text is wider, adding 16 pixels. For
                            // example, text 120 wide in a 100-wide column makes it 136. It returns
                            // right after widening.
                            if (this.AutoResize)
                            {
                                int Width = e.Graphics.MeasureString(e.Text, e.Style.Font).ToSize().Width;
                                if (Width > this.Cols[e.Col].Width)
                                {
                                    this.Cols[e.Col].Width = Width + 16;
                                    return;
                                }
                            }
                        }
                        else if (uce.ControlsType == Controlstype.UCXq)
                        {
                            // The test uses the formatted text, while the lookup uses the raw cell
                            // value.
                            if (e.Text.StartsWith("9"))
                            {
                                try
                                {
                                    object mc = BmToMc(this[e.Row, e.Col].ToString(), CustomColumns[colIndex].ColumnFilter, CustomColumns[colIndex].ColumnDynamicFilter);
                                    e.Text = mc.ToString();
                                }
                                catch
                                {
                                    //查码出错时照画编码,绘制中不弹消息框
                                }
                            }
                            else
                            {
                                // Returns here, so UCXq cells other than those starting with "9"
                                // never trigger auto-widening.
                                e.Text = uce.UCPaint(e.Text, string.Empty);
                                return;
                            }
                        }
                        else
                        {
                            if (uce.ControlsType == Controlstype.UCCheckBox)
                            {
                                // Check box editors are painted with the window background color.
                                uce.UCBackColor = SystemColors.Window;
                            }
                            e.Text = uce.UCPaint(e.Text, string.Empty);

                            if (this.AutoResize)
                            {
                                int Width = e.Graphics.MeasureString(e.Text, e.Style.Font).ToSize().Width;
                                if (Width > this.Cols[e.Col].Width)
                                {
                                    // This branch adds only 1 pixel of padding, unlike the 16 used
                                    // for code input cells.
                                    this.Cols[e.Col].Width = Width + 1;
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                //固定行居中
                e.Style.TextAlign = TextAlignEnum.CenterCenter;
            }


        }

        /// <summary>
        /// Each change of edit mode shows the editor for the current cell.
        /// </summary>
        protected override void OnChangeEdit(EventArgs e)
        {
            base.OnChangeEdit(e);
            ShowControl(Row, Col);//显示编辑控件

        }

        /// <summary>
        /// Hides the editor, then restores the highlight color that ShowControl may have changed.
        /// </summary>
        protected override void OnLeaveCell(EventArgs e)
        {
            base.OnLeaveCell(e);
            HideCustomControls();//隐藏当前控件
            SetStyle();
        }

        /// <summary>
        /// Subclasses can override this to restore a different style when editing ends.
        /// </summary>
        protected virtual void SetStyle()
        {
            this.Styles.Highlight.BackColor = SystemColors.Highlight;
        }
        protected override void OnLeave(EventArgs e)
        {
            HideCustomControls();//隐藏当前控件
            base.OnLeave(e);
            SetStyle();
        }

        /// <summary>
        /// Every child starts hidden, including the copy grid. Only ShowControl makes an editor
        /// visible.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            e.Control.Visible = false;
            base.OnControlAdded(e);
        }

        /// <summary>
        /// Requires a bound DataTable or DataView and a DataIndex inside CustomColumns. Editors are
        /// added and hooked only when DataSource is non-null.
        /// </summary>
        protected virtual void ShowControl(int row, int col)
        {
            int colIndex = this.Cols[col].DataIndex;
            if (colIndex < 0) { return; }
            //文本框添加//备注添加//2005-11-28
            if (this.AllowEditing)
            {
                // While editing is allowed, the highlight uses the window color; SetStyle turns it
                // back.
                this.Styles.Highlight.BackColor = SystemColors.Window;
            }
            if (CustomColumns.Count > 0)
            {
                if (CustomColumns[colIndex].EditorControl == null)
                {
                    CustomColumns[colIndex].EditorControl = uctb;
                }
                if (this.DataSource != null)
                {
                    if (!this.Controls.Contains(CustomColumns[colIndex].EditorControl))
                    {
                        CustomColumns[colIndex].EditorControl.Visible = false;
                        this.Controls.Add(CustomColumns[colIndex].EditorControl);
                        uce = ((IControlEx)CustomColumns[colIndex].EditorControl).UCControlEx;
                        // Removing the handler before adding it keeps exactly one subscription if
                        // the editor is added again.
                        uce.UCKeyDirection -= new UCKeyDown(uce_UCKeyDirection);
                        uce.UCKeyDirection += new UCKeyDown(uce_UCKeyDirection);
                    }
                    uce = ((IControlEx)CustomColumns[colIndex].EditorControl).UCControlEx;
                    // Commits any pending edit on the current row before the editor is rebound.
                    this.BindingContext[DataSource].EndCurrentEdit();
                    // The default editor is shared across columns, so it is rebound whenever the
                    // column changes or it has no bindings.
                    if (_CurrentCol != col || uce.DataBindingInfo.Count == 0)
                    {
                        uce.UCRemoveDataBindings();
                        if (uce.ControlsType == Controlstype.UCCodeInput)
                        {
                            UCCodeInput ucTemp = (UCCodeInput)CustomColumns[colIndex].EditorControl;
                            // Keeps an existing lookup source but overwrites the filters and BmCz
                            // each time the editor is rebound.
                            if (ucTemp.DataSource == null)
                            {
                                ucTemp.DataSource = UCBmk;
                            }
                            ucTemp.BmkFilter = CustomColumns[colIndex].ColumnFilter;
                            ucTemp.BmkDynamicFilter = CustomColumns[colIndex].ColumnDynamicFilter;
                            ucTemp.BmCz = CustomColumns[colIndex].BmCz;//报表报查操作//20051209
                        }
                        if (this.DataSource is DataTable)
                        {
                            // Binds the editor's Value property to the table column at DataIndex.
                            uce.UCDataBindings("Value", DataSource, ((DataTable)DataSource).Columns[colIndex].ColumnName);
                        }
                        else if (this.DataSource is DataView)
                        {
                            uce.UCDataBindings("Value", DataSource, ((DataView)DataSource).Table.Columns[colIndex].ColumnName);
                        }
                        _CurrentCol = col;
                    }
                    uce.UCBorderStyle = System.Windows.Forms.BorderStyle.None;
                    // The editor is read-only if either the column or the grid disallows editing.
                    uce.UCReadOnly = !Cols[col].AllowEditing || !AllowEditing;
                    // Scrolling the cell into view first makes GetCellRect return its visible
                    // position.
                    this.ShowCell(row, col);
                    Rectangle r = this.GetCellRect(row, col);
                    // The editor is 1 pixel narrower and shorter than the cell. An editor exactly
                    // 14 high is also moved down 2 pixels.
                    Rectangle rr = new Rectangle(r.X, r.Y, r.Width - 1, r.Height - 1);
                    if (CustomColumns[colIndex].EditorControl.Size.Height == 14)
                    {
                        rr.Y = rr.Y + 2;
                    }
                    CustomColumns[colIndex].EditorControl.Bounds = rr;
                    CustomColumns[colIndex].EditorControl.Visible = true;
                    CustomColumns[colIndex].EditorControl.Focus();
                }
            }


        }

        /// <summary>
        /// Blank or null input returns an empty string. A DataView source is searched through its
        /// Table, so the view's filter is ignored. Rows.Find needs a two-part primary key of (lb,
        /// bm). A 2-character lb is looked up directly. A 4-character lb tries its first two
        /// characters, then its last two: "0103" tries ("01", bm) and then ("03", bm). Any other
        /// length, a missing row or a missing UCBmk returns bm unchanged. A matching row returns
        /// its McName column as a string.
        /// </summary>
        protected object BmToMc(string bm, string lb, string lb1)
        {
            if (bm == null) return string.Empty;
            if (bm.Trim().Length == 0) return string.Empty;
            DataTable bmTable = null;
            if (this.UCBmk is DataView)
            {
                bmTable = ((DataView)UCBmk).Table;
            }
            else if (this.UCBmk is DataTable)
            {
                bmTable = (DataTable)UCBmk;
            }
            if (bmTable != null)
            {
                DataRow dataRow = null;
                if (lb.Length == 2)
                {
                    dataRow = bmTable.Rows.Find(new object[] { lb, bm });
                }
                //就诊登记不考虑输入码输入
                else if (lb.Length == 4)
                {
                    string lb2 = lb.Substring(0, 2);
                    dataRow = bmTable.Rows.Find(new object[] { lb2, bm });
                    if (dataRow == null)
                    {
                        lb2 = lb.Substring(2, 2);
                        dataRow = bmTable.Rows.Find(new object[] { lb2, bm });
                    }
                }
                if (dataRow != null)
                {
                    return dataRow[this.McName].ToString();
                }
                else
                {
                    return bm;
                }
            }
            return bm;

        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (this.Rows.Count > this.Rows.Fixed)
            {
                // Delete or Ctrl+Delete on a multi-cell selection asks for confirmation. It
                // returns whatever the answer, so the base never handles that key; a single-cell
                // selection falls through to the base.
                if ((e.KeyData == (Keys.Delete | Keys.Control) || (e.KeyCode == Keys.Delete)) && this.AllowDelete)
                {
                    //如果删除的是单一的单元格,则不执行删除操作。
                    if (!this.Selection.IsSingleCell)
                    {
                        if (MessageBox.Show(this, "是否要删除选定记录？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                        {
                            this.Delete();
                        }
                        return;
                    }
                }
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Subtracting 1 maps grid rows to view indexes for a grid with one fixed row: grid rows 3
        /// to 5 become view rows 2 to 4. Deleting from the bottom up keeps the lower indexes valid.
        /// A source that is neither a DataTable nor a DataView throws NotSupportedException.
        /// </summary>
        public virtual void Delete()
        {
            CellRange cellRange = this.Selection;
            int firstRow = cellRange.TopRow - 1;
            int lastRow = cellRange.BottomRow - 1;
            DataView dv;
            if (this.DataSource is DataTable)
            {
                dv = ((DataTable)this.DataSource).DefaultView;
            }
            else if (this.DataSource is DataView)
            {
                dv = (DataView)this.DataSource;
            }
            else
            {
                throw new NotSupportedException("不支持此数据源");
            }
            for (int r = lastRow; r >= firstRow; r--)
            {
                dv.Delete(r);
            }
        }

        /// <summary>
        /// rowRecord is an index into the view. Any failure is rethrown as an ArgumentException
        /// with a fixed message.
        /// </summary>
        public virtual void Delete(int rowRecord)
        {
            DataView dv;
            if (this.DataSource is DataTable)
            {
                dv = ((DataTable)this.DataSource).DefaultView;
            }
            else if (this.DataSource is DataView)
            {
                dv = (DataView)this.DataSource;
            }
            else
            {
                throw new NotSupportedException("不支持此数据源");
            }
            try
            {
                dv.Delete(rowRecord);
            }
            catch
            {
                throw new ArgumentException("删除时出错!");
            }
        }

        /// <summary>
        /// Rebuilt on each non-null DataSource assignment; entry i describes table column i.
        /// </summary>
        public ColumnCollection CustomColumns
        {
            get { return cc; }
        }

        public virtual object UCBmk//备注添加//2005-11-28
        {
            get { return _UCBmk; }
            set { _UCBmk = value; }
        }

        /// <summary>
        /// Hook for subclasses to rewrite the source before binding; the base returns it unchanged.
        /// </summary>
        protected virtual object AddCheckBoxColumn(object dataSource)
        {
            return dataSource;
        }

        public virtual object DataSource
        {
            get { return base.DataSource; }
            set
            {
                // Assigning null is ignored, so the previous source stays bound.
                if (value != null)
                {
                    DataTable table=null;
                    object dataSource = AddCheckBoxColumn(value);
                    base.DataSource = dataSource;
                    if(dataSource is DataTable)
                    {
                        table=(DataTable)dataSource;
                    }
                    else if(dataSource is DataView)
                    {
                        table=((DataView)dataSource).Table;
                    }
                
                    // Rebuilt from the table actually bound, which may include columns added by
                    // AddCheckBoxColumn.
                    CustomColumns.Clear();
                    _CurrentCol = -1;
                    for (int i = 0; i < table.Columns.Count; i++)
                    {
                        Column c = new Column();
                        c.ColumnName = table.Columns[i].ColumnName;
                        CustomColumns.Add(c);
                    }
                }
            }
        }

        /// <summary>
        /// Each Before handler below hides editors, because the cell positions are about to change.
        /// </summary>
        protected override void OnBeforeAutosizeColumn(RowColEventArgs e)
        {
            HideCustomControls();
            base.OnBeforeAutosizeColumn(e);
        }

        protected override void OnBeforeAutosizeRow(RowColEventArgs e)
        {
            HideCustomControls();
            base.OnBeforeAutosizeRow(e);
        }

        protected override void OnBeforeScroll(RangeEventArgs e)
        {
            HideCustomControls();
            base.OnBeforeScroll(e);
        }

        protected override void OnBeforeResizeColumn(RowColEventArgs e)
        {
            HideCustomControls();
            // Also restores the highlight color, as leaving a cell does.
            OnLeaveCell(EventArgs.Empty);
            base.OnBeforeResizeColumn(e);
        }

        protected override void OnBeforeResizeRow(RowColEventArgs e)
        {
            HideCustomControls();
            base.OnBeforeResizeRow(e);
        }

        protected override void OnBeforeSort(SortColEventArgs e)
        {
            HideCustomControls();
            base.OnBeforeSort(e);
        }
        protected override void OnResize(EventArgs e)
        {
            HideCustomControls();
            base.OnResize(e);
        }

        protected override void OnBeforeDragColumn(DragRowColEventArgs e)
        {
            HideCustomControls();
            base.OnBeforeDragColumn(e);
        }
        #endregion

        /// <summary>
        /// Enter moves focus back to the grid and acts as Right. Arrows, Tab and Shift+Tab are
        /// passed on unchanged, so the base grid moves the cursor.
        /// </summary>
        private void uce_UCKeyDirection(object sender, UCMoveEventArgs e)
        {
            if (e.Key == Keys.Enter)
            {
                this.Focus();
                OnKeyDown(new KeyEventArgs(Keys.Right));
            }
            else if (e.Key == Keys.Up
                || e.Key == Keys.Down
                || e.Key == Keys.Left
                || e.Key == Keys.Right
                || e.Key == Keys.Tab
                || e.Key == (Keys.Tab | Keys.Shift))//shift+tab

            {
                this.Focus();
                OnKeyDown(new KeyEventArgs(e.Key));
            }
        }

        /// <summary>
        /// Call with UCEndInit: it stops repainting until UCEndInit turns it back on and refreshes.
        /// </summary>
        public void UCBeginInit()
        {
            this.Redraw = false;
        }

        public void UCEndInit()
        {
            this.Redraw = true;
            this.Refresh();
        }
        public string BmName
        {
            get { return _BmName; }
            set { _BmName = value; }
        }

        /// <summary>
        /// Column of the matched UCBmk row whose value BmToMc returns; defaults to "mc".
        /// </summary>
        public string McName
        {
            get { return _McName; }
            set { _McName = value; }
        }
    }
}
