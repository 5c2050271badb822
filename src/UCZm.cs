/*
 * A grid whose DataSource, UCBmk and column list are kept in its own fields. Assigning a DataTable
 * or DataView rebuilds the column list from the table's column names. SetColumnEditorControl
 * copies UCBmk and the data source into a child UCGridExt between UCBeginInit and UCEndInit. It
 * gives the first custom column a shared UCCodeInput bound to UCBmk and the second a new UCXq. It
 * also copies each listed column's visibility across. GetCellValue always returns an empty string.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Data;
using ZALNENOR.Controls;

namespace ZALNENOR.Controls
{
    public class UCZm : UCComplexGrid
    {
        /// <summary>
        /// Created on first use, then the same instance serves every child grid configured later.
        /// </summary>
        private UCCodeInput ucci = null; 

        public UCZm()
        {

        }

        private object _DataSource = null; 
        private object _UCBmk = null; 
        private ColumnCollection _ColumnCollection = new ColumnCollection();

        /// <summary>
        /// 使用当前控件的字典表名称
        /// </summary>
        public override object UCBmk
        {
            get { return _UCBmk; }
            set { _UCBmk = value; }
        }

        /// <summary>
        /// 数据源
        /// </summary>
        public override object DataSource
        {
            get { return _DataSource; }
            set 
            {
                // A null assignment is ignored, and the previous source and columns remain.
                if (value != null)
                {
                    _DataSource = value;
                    base.DataSource = value;
                    // Cleared before the rebuild. For a source that is neither a DataView nor a
                    // DataTable the list stays empty.
                    this.UCColumnCollection.Clear();
                    DataTable dt = null;

                    //根据数据源的类型获取数据表
                    if (value is DataView )
                    {
                        dt = ((DataView)value).Table;
                    }
                    else if (value is DataTable)
                    {
                        dt = (DataTable)value;
                    }

                    //获取数据表中的列名称
                    if (dt != null)
                    {
                        for (int i = 0; i < dt.Columns.Count; i++)
                        {
                            // Only the name is copied; every other Column property keeps its
                            // default.
                            Column Column = new Column();
                            Column.ColumnName = dt.Columns[i].ColumnName;
                            UCColumnCollection.Add(Column);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 列集合
        /// </summary>
        public override ColumnCollection UCColumnCollection
        {
            get { return _ColumnCollection; }
            set { _ColumnCollection = value; }
        }

        /// <summary>
        /// 子表专用
        /// 设置子表单元格
        /// </summary>
        /// <param name="ucgrid"></param>
        protected override void SetColumnEditorControl(UCGridExt ucgrid)
        {
            ucgrid.UCBeginInit();
            ucgrid.UCBmk = this.UCBmk;
            ucgrid.DataSource = this.DataSource;

            //指令
            if (ucci == null)
            {
                ucci = new UCCodeInput();
            }
            ucci.DataSource = this.UCBmk;
            // Editors are set only when the child grid has at least two custom columns.
            if (ucgrid.CustomColumns.Count >= 2)
            {
                ucgrid.CustomColumns[0].EditorControl = ucci;
                ucgrid.CustomColumns[0].ColumnFilter = "1A";

                ucgrid.CustomColumns[1].EditorControl = new UCXq();

                // Column 1 is made twice as wide as column 2.
                ucgrid.Cols[1].Width = 2 * ucgrid.Cols[2].Width;
            }

            if (this.UCColumnCollection != null)
            {
                // UCColumnCollection[j] maps to Cols[j+1], so the child grid needs more columns
                // than the collection holds.
                for (int j = 0; j < this.UCColumnCollection.Count; j++)
                {
                    ucgrid.Cols[j+1].Visible = this.UCColumnCollection[j].Visible;
                }
            }

            ucgrid.UCEndInit();
        }
        protected override string GetCellValue(string s)
        {
            return string.Empty;
        }
       
    }
}
