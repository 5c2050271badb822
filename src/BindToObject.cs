/*
 * Keeps one property of _Owner.Owner and one field of the current DataRowView of a
 * BindingManagerBase in step. CheckBind hooks row moves, table column changes and the property's
 * value-changed notice, then pulls the row value in. ClearBind removes those same handlers.
 * GetDataValue copies from the row to the property and SetDataValue copies from the property to
 * the row, both through Convert.ChangeType.
 */
using System;
using System.Windows.Forms;
using System.Data;

namespace ZALNENOR.Controls
{
	/// <summary>
    /// 数据绑定对象-为自行开发控件使用
	/// </summary>	
	public class BindToObject
	{
        private object _DataSource=null;

		private System.Windows.Forms.BindingManagerBase _ManagerBase=null;
		
		private System.Windows.Forms.BindingMemberInfo _MemberInfo;

		private DataBinding _Owner;

		private System.ComponentModel.PropertyDescriptor _PD;

		private System.Data.DataColumn _Column=null;

        /// <summary>
        /// 数据绑定源
        /// </summary>
        public object DataSource
        {
            get
            {
                return this._DataSource;
            }
            set
            {
                if(_DataSource!=value)
                {                
                    _DataSource=value;
                }
            }
        }


		/// <summary>
		/// 构造函数：从绑定控件的BindingContext取得绑定管理器并开始绑定
		/// </summary>
		/// <param name="owner">数据绑定</param>
		/// <param name="dataSource">数据源</param>
		/// <param name="dataMember">绑定的字段名</param>
		public BindToObject(DataBinding owner, object dataSource, string dataMember)
		{
			_Owner = owner;
			_DataSource = dataSource;
			_MemberInfo = new System.Windows.Forms.BindingMemberInfo(dataMember);
			_ManagerBase = owner.Owner.Owner.BindingContext[dataSource, _MemberInfo.BindingPath];
			CheckBind();
		}

		public void DisBinding()
		{
			ClearBind();
		}

		/// <summary>
		/// 释放绑定引用
		/// </summary>
		private void ClearBind()
		{
			// Each handler added by CheckBind or SetDataValue must be removed here, or the manager
			// and table keep calling this object.
			_ManagerBase.PositionChanged-=new EventHandler(_ManagerBase_PositionChanged);
			_ManagerBase.CurrentChanged-=new EventHandler(_ManagerBase_CurrentChanged);
			// The table is reached through the bound column, since an emptied list has no Current.
			if(_Column!=null)
				_Column.Table.ColumnChanged-=new System.Data.DataColumnChangeEventHandler(Table_ColumnChanged);
			_PD.RemoveValueChanged(_Owner.Owner, new System.EventHandler(this.OnValueChanged));
		}

		/// <summary>
		/// 数据绑定
		/// </summary>
		private void CheckBind()
		{
			System.ComponentModel.PropertyDescriptorCollection propertyDescriptors = 
					 System.ComponentModel.TypeDescriptor.GetProperties(_Owner.Owner);
			System.ComponentModel.PropertyDescriptor descriptor=
					 propertyDescriptors.Find(_Owner.PropertyName,true);
			if(descriptor==null)
				throw new System.Exception("property not find");
			_PD=descriptor;
			// With no rows there is no Current to reach the table through, so SetDataValue looks
			// up the column and hooks ColumnChanged later.
			if(_ManagerBase.Count>0)
			{
				_Column=Current.DataView.Table.Columns[_MemberInfo.BindingField];
				Current.DataView.Table.ColumnChanged+=
					new System.Data.DataColumnChangeEventHandler(this.Table_ColumnChanged);
			}
			_ManagerBase.PositionChanged+=new EventHandler(_ManagerBase_PositionChanged);
			_ManagerBase.CurrentChanged+=new EventHandler(_ManagerBase_CurrentChanged);
			_PD.AddValueChanged(_Owner.Owner,new EventHandler(this.OnValueChanged));
			GetDataValue();
		}

		#region 事件
		/// <summary>
		/// 位置改变事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _ManagerBase_PositionChanged(object sender,EventArgs e)
		{
			GetDataValue();
		}

		/// <summary>
		/// 属性值变换事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnValueChanged(object sender,EventArgs e)
		{
			SetDataValue();
		}

		/// <summary>
		/// 设置源属性值
		/// </summary>
		private void SetDataValue()
		{
			try
			{
				if(_ManagerBase.Count>0)
				{
					object propertyValue=_PD.GetValue(_Owner.Owner);				
					Current.BeginEdit();
					// Covers binding that started while the list was empty.
					if(_Column==null)
					{
						_Column=Current.DataView.Table.Columns[_MemberInfo.BindingField];
						Current.DataView.Table.ColumnChanged+=
							new System.Data.DataColumnChangeEventHandler(this.Table_ColumnChanged);
					}

                    // Writing only when the lower-cased strings differ keeps an unchanged value
                    // from raising ColumnChanged, whose handler would push it straight back into
                    // the property. For example, "ABC" in the row and "abc" in the property count
                    // as equal.
                    if (Current[_MemberInfo.BindingField].ToString().ToLower() != System.Convert.ChangeType(propertyValue, _Column.DataType).ToString().ToLower())			
		    			Current[_MemberInfo.BindingField]=System.Convert.ChangeType(propertyValue,_Column.DataType);
					Current.EndEdit();
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// 获取数据源值
		/// </summary>
		private void GetDataValue()
		{
			try
			{			
				if(_ManagerBase.Count>0)
				{
					// For example, an int field holding 5 becomes "5" for a string property.
					_PD.SetValue(_Owner.Owner,System.Convert.ChangeType(Current[_MemberInfo.BindingField],_PD.PropertyType));
				}
				else
				{
					// With no rows the property is reset from an empty string, and a property of a
					// value type such as int or bool, which no empty string converts to, to its default.
					if(_PD.PropertyType.IsValueType)
						_PD.SetValue(_Owner.Owner,Activator.CreateInstance(_PD.PropertyType));
					else
						_PD.SetValue(_Owner.Owner,System.Convert.ChangeType("",_PD.PropertyType));
				}
			}
			catch(Exception e)
			{
				throw e;
			}
		}
		#endregion

		#region 属性

		private System.Data.DataRowView Current
		{
			get
			{
				// The cast needs the manager's items to be DataRowView objects.
				return (System.Data.DataRowView)_ManagerBase.Current;
			}
		}
		#endregion

		#region 事件代理

		/// <summary>
		/// 数据源改变事件代理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Table_ColumnChanged(object sender,System.Data.DataColumnChangeEventArgs e)
		{
			// Fires for a change to any column of any row, so the property is read again from the
			// current row each time.
			GetDataValue();
		}

		/// <summary>
		/// 数据源行索引改变事件代理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _ManagerBase_CurrentChanged(object sender,EventArgs e)
		{
			GetDataValue();
		}
		#endregion
	}
}
