/*
 * Helpers for the C1 drop-down code-input controls. UCCodeInputEx casts its host to push border
 * style, read-only state and value onto it. It also turns a code into its display name by looking
 * the code up in the host's data table by code and category. UCBhmEx sends data-source assignments
 * to the UCBhm host's own DataSource.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Data;
using C1.Win.C1FlexGrid;


namespace ZALNENOR.Controls
{
	#region  类UCCodeInputEx
	///<summary>
	/// 拼音控件事件处理类
	///</summary>
	public class UCCodeInputEx:UCControlEx
	{ 
		/// <summary>
		/// Border style and read-only need a C1DropDownControl host. Value and DataSource also need
		/// a UCCodeInput. Any other host throws InvalidCastException when those members are used.
		/// </summary>
		public UCCodeInputEx(Control c ):base(c)
		{
			this._UCControlEx = c;
		}
 
		/// <summary>
		/// 控件的边界
		/// </summary>
		public override System.Windows.Forms.BorderStyle UCBorderStyle
		{
			get
			{
				return base.UCBorderStyle;
			}
			set
			{
				base.UCBorderStyle = value;
				((C1.Win.C1Input.C1DropDownControl)this._UCControlEx).BorderStyle = value ;  
			}
		}
		/// <summary>
		/// 控件的ReadOnly
		/// </summary>
		public override bool UCReadOnly
		{
			get
			{
				return base.UCReadOnly;
			}
			set
			{
				// When read-only, the drop-down button is hidden as well, so the list cannot be
				// opened.
				base.UCReadOnly = value;
				((TextBoxBase)((C1.Win.C1Input.C1DropDownControl)this._UCControlEx)).ReadOnly = value;
				((C1.Win.C1Input.C1DropDownControl)this._UCControlEx).ShowDropDownButton = ! value;
			}
		}
		/// <summary>
		/// 控件的类型
		/// </summary>
		public override Controlstype ControlsType
		{
			get{ return Controlstype.UCCodeInput;}
		}
		/// <summary>
		/// 控件的实际值
		/// </summary>
		public override object Value
		{
			get
			{
				 
				// Reads the host's own Value, not the value stored in the base helper.
				return ((UCCodeInput)this._UCControlEx).Value ;
			}
			set
			{
				// Null is turned into an empty string before the comparison and BMSearch.
				if(value == null)
					value = string.Empty;
 
				// The host Value is set first, then BMSearch runs with its string form, then
				// base.Value records OldValue and raises ValueChanged. ValueChanged handlers
				// therefore see the host already updated.
				if(base.Value != value)
				{
					((UCCodeInput)this._UCControlEx).Value = value;
					((UCCodeInput)this._UCControlEx).BMSearch(value.ToString());
					base.Value = value;
				}
			}
		} 
		public override string UCPaint(string s,string filter)
		{
			if(s == null)
			{
				// Null or blank codes give an empty string without any lookup.
				return string.Empty;
			}
			if(s.Trim().Length == 0)
				return string.Empty;

			DataTable dt  =null;
			if(this.DataSource != null)
			{
				if(this.DataSource is DataTable)
				{
					dt = (DataTable)this.DataSource;
				}
				else
				{
					// Any non-null source that is not a DataTable is cast to DataView.
					dt = ((DataView)DataSource).Table;
				}
			}
			if(dt != null)
			{ 
				// Single quotes are doubled so they stay literal in the DataTable.Select
				// expression. Code "O'K" with filter "A" gives bm='O''K' and lb = 'A'. A null
				// filter appends nothing and matches lb = ''.
				if(filter != null)
					filter = filter.Replace("'", "''");
				System.Text.StringBuilder strbuilder = new System.Text.StringBuilder();
				strbuilder.Append("bm='");
				strbuilder.Append(s.Replace("'", "''"));
				strbuilder.Append("' and lb = '");
				strbuilder.Append(filter);
				strbuilder.Append("'");
				DataRow[] dr = dt.Select(strbuilder.ToString());
				if(dr.Length > 0)
				{
					// Returns the mc column of the first match. Without a match, the code is
					// returned as given.
					return dr[0]["mc"].ToString();
				}
				else
				{
					return s;
				}
			}
			else
			{
				return s;
			} 
		}

		private object DataSource 
		{
			get
			{
				return ((UCCodeInput)this._UCControlEx).DataSource;
			}
			set
			{
				((UCCodeInput)this._UCControlEx).DataSource = value;
			}
		} 
	}
	#endregion


 

	#region 代码结构
	/// <summary>
	/// Helper for UCBhm hosts, which must be of that type for UCDataSource assignments to work.
	/// </summary>
	public class UCBhmEx:UCCodeInputEx
	{
		public UCBhmEx(System.Windows.Forms.Control  c):base(c)
		{
			_UCControlEx= c;
		}

		public override object UCDataSource
		{
			get
			{
				return base.UCDataSource;
			}
			// The value goes to the host's DataSource and is not stored in the base field, so the
			// getter returns only what databindings recorded.
			set
			{
				((UCBhm)this._UCControlEx).DataSource = value;
			}
		}
	}
  
 
	#endregion

}
