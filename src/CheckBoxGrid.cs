/*
 * Builds a grid whose bound data always starts with a boolean check column. When a source is
 * assigned, the base grid's DataSource setter calls AddCheckBoxColumn, which returns a new
 * DataTable: a column named " " that defaults to false, then copies of the source's columns and
 * rows. CheckedAll and CheckedRow set the check state by writing to that " " column. Because the
 * grid is bound to the new table, edits in the grid change the copy, not the caller's original
 * table.
 */
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1Input;

namespace ZALNENOR.Controls
{
	public class CheckBoxGrid : UCGridBase
	{
        public CheckBoxGrid()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}

        /// <summary>
        /// Runs inside the base DataSource setter before binding, so the grid is bound to the
        /// returned copy.
        /// </summary>
        protected override object AddCheckBoxColumn(object dataSource)
        {
            return FormatDataSource(dataSource);
        }
        #region Designer generated
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }
        #endregion

        /// <summary>
        /// Starting at Rows.Fixed skips header rows. For example, with 1 fixed row and a row count
        /// of 6, rows 1 through 5 are set.
        /// </summary>
        public void CheckedAll(bool checkStates)
        {
            for (int r = this.Rows.Fixed; r < this.Rows.Count; r++)
            {
                CheckedRow(r, checkStates);
            }
        }
        /// <summary>
        /// Looks up the column by the name " ", so it works only on a grid whose source went
        /// through FormatDataSource.
        /// </summary>
        public void CheckedRow(int row, bool checkStates)
        {
            this[row, " "] = checkStates;//勾选列
        }
        public void Init()
        {
         
        }
       

      
        /// <summary>
        /// Accepts a DataTable or a DataView; for a view, it reads the view's underlying Table.
        /// </summary>
        private DataTable FormatDataSource(object dataSource)
        {
            DataTable table=null;
            if (dataSource is DataTable)
            {
                table = (DataTable)dataSource;            
            }
            else if (dataSource is DataView)
            {
                table = ((DataView)dataSource).Table;
            }
            DataTable dtable = new DataTable();
            DataColumn column = new DataColumn(" ", typeof(bool));
            // An empty caption leaves the header of the check column blank.
            column.Caption = "";
            column.DefaultValue = false;
            column.ReadOnly = false;
            dtable.Columns.Add(column);
            foreach (DataColumn c in table.Columns)
            {
                // Only the name, type, expression and mapping are copied. Keys and constraints of
                // the source are not carried over.
                dtable.Columns.Add(new DataColumn(c.ColumnName,c.DataType,c.Expression,c.ColumnMapping));                        
            }

            // The same array is reused for every row. Slot 0 is never overwritten, so each new row
            // starts unchecked.
            object[] values = new object[dtable.Columns.Count];
            values[0] = false;
            foreach (DataRow drow in table.Rows)
            {
               
                int col = 1;
                foreach (object item in drow.ItemArray)
                {
                    values[col] = item;
                    col++;
                }
                dtable.Rows.Add(values);
            }        
            // Marks the copied rows as Unchanged, so they are not reported as pending inserts.
            dtable.AcceptChanges();
            return dtable;
        }
    }
}
