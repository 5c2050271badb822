/*
 * Grid over a DataTable or DataView that lists the source's columns in UCColumnCollection and
 * configures an inner UCGridExt. The first custom column edits codes through a shared UCCodeInput
 * bound to UCBmk, and column visibility follows the collection. GetCellValue reconfigures the grid
 * and returns the code text painted for a cell value.
 */
using System;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using System.Data;


namespace ZALNENOR.Controls
{
    public class UCSs : UCComplexGrid
    {
        private UCCodeInput ucci = null;
        private object _DataSource = null;
        private object _UCBmk = null;
        private ColumnCollection _ColumnCollection = new ColumnCollection();

        public UCSs()
        {
        }

        public override object UCBmk
        {
            get { return _UCBmk; }
            set { _UCBmk = value; }
        }

        /// <summary>
        /// A null assignment is ignored and keeps the previous source. Otherwise the column
        /// collection is rebuilt with one entry per table column name, in table order.
        /// </summary>
        public override object DataSource
        {
            get { return _DataSource; }
            set
            {
                if (value != null)
                {
                    _DataSource = value;
                    base.DataSource = value;

                    UCColumnCollection.Clear();
                    DataTable IDT = null;
                    if (value is DataView)
                    {
                        IDT = ((DataView)value).Table;
                    }
                    else if (value is DataTable)
                    {
                        IDT = (DataTable)value;
                    }

                    for (int i = 0; i < IDT.Columns.Count; i++)
                    {
                        ZALNENOR.Controls.Column c = new ZALNENOR.Controls.Column();
                        c.ColumnName = IDT.Columns[i].ColumnName;

                        UCColumnCollection.Add(c);
                    }
                }
            }
        }

        public override ColumnCollection UCColumnCollection
        {
            get
            {
                return _ColumnCollection;
            }
            set
            {
                _ColumnCollection = value;
            }
        }

        /// <summary>
        /// All changes run between UCBeginInit and UCEndInit. The UCCodeInput is created once and
        /// reused, but its DataSource is reset to UCBmk on each call. Collection entry i sets the
        /// visibility of grid column i + 1, so entry 0 maps to Cols[1].
        /// </summary>
        protected override void SetColumnEditorControl(UCGridExt ucgrid)
        {
            ucgrid.UCBmk = UCBmk;
            ucgrid.DataSource = DataSource;
            DataTable iDT = null;
            if (DataSource is DataTable)
            {
                iDT = (DataTable)DataSource;
            }
            else if (DataSource is DataView)
            {
                iDT = ((DataView)DataSource).Table;
            }

            ucgrid.UCBeginInit();

            if (ucci == null)
            {
                ucci = new UCCodeInput();
                ucci.BmCz = true;
            }
            ucci.DataSource = UCBmk;
            if (SetCustomColumns(ucgrid))
            {
                if (ucgrid.CustomColumns.Count >= 1)
                {
                    ucgrid.CustomColumns[0].EditorControl = ucci;
                    ucgrid.CustomColumns[0].ColumnFilter = "1U";
                    ucgrid.CustomColumns[0].Visible = true;
                }
            }

            if (this.UCColumnCollection != null)
            {
                for (int i = 0; i < this.UCColumnCollection.Count; i++)
                {
                    ucgrid.Cols[i + 1].Visible = this.UCColumnCollection[i].Visible;
                }
            }

            ucgrid.UCEndInit();
        }


        /// <summary>
        /// Reconfigures Grid on every call and requires it to have at least one custom column. A
        /// non-blank painted string comes back with a trailing comma, so "A" becomes "A,";
        /// otherwise the result is empty.
        /// </summary>
        protected override string GetCellValue(string s)
        {
            SetColumnEditorControl(Grid);


            StringBuilder stbPaint = new StringBuilder();
            string str_code_name = ucci.UCControlEx.UCPaint(s, Grid.CustomColumns[0].ColumnFilter);
            if (str_code_name.Trim().Length > 0)
            {
                stbPaint.Append(str_code_name + ","); ;
            }

            return stbPaint.ToString();
        }
    }
}
