/*
 * Declares the delegates and event argument types the controls use to report arrow-key moves, copy
 * keystrokes, a selected row count, and a grid cell with its key and value. Each argument class
 * stores its values in the constructor and exposes them through read-only properties.
 */
using System;
using System.Windows.Forms;

namespace ZALNENOR.Controls
{
	/// <summary>
	/// 方向键移动事件
	/// </summary>
	public delegate void UCKeyDown(object sender, UCMoveEventArgs e);
	/// <summary>
	/// 复制按键事件
	/// </summary>
	public delegate void UCCopyEvent(object sender, KeyEventArgs e);

	public class UCMoveEventArgs : System.EventArgs
	{
		Keys _Key = Keys.Enter ;
		public UCMoveEventArgs(Keys k)
		{
			_Key = k;
		}
		public Keys Key
		{
			get{return _Key;}
		}
	}

	public class SelectPrisonEventArgs:System.EventArgs
	{
		int _rowcount = 0;
		public SelectPrisonEventArgs(int rowcount)
		{
			_rowcount = rowcount;
		}
		public int RowCount
		{
			get{return _rowcount;}
		}
	}

	public class UCCellEventArgs:System.EventArgs
	{
		/// <summary>
		/// These defaults are always overwritten, since the only constructor sets all four fields.
		/// </summary>
		Keys _Key = Keys.Enter ;
		int _Row = 1;
		int _Col =1;
		object _value = string.Empty;
		
		public UCCellEventArgs(int row,int col,Keys k,object cellvalue)
		{
			_Row = row;
			_Col = col;
			_Key = k;
			_value = cellvalue;
		}
		public Keys Key
		{
			get{return _Key;}
		}
		public int Row
		{
			get{return _Row;}
		}
		public int Col
		{
			get{return _Col;}
		}

		public object CellValue
		{
			get{return _value;}
		}
	}
}
