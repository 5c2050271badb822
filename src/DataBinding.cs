/*
 * Describes one binding of a control property to a field of a data source and holds the
 * BindToObject instance that carries it out. The object stays inert until
 * DataBindingCollection.Add calls SetOwnerControl, which attaches the owning DataBindingBase and
 * creates the binder; Clear releases the binder again.
 */
namespace ZALNENOR.Controls
{
	using System;

	/// <summary>
	/// Summary description for DataBinding.
	/// </summary>
	public class DataBinding
	{
		private string _PropertyName;
		private object _DataSource;
		private string _DataMember;
		private DataBindingBase _Owner;
		/// <summary>
		/// Created in SetOwnerControl and set back to null by Clear, so it is non-null only while
		/// the binding is attached.
		/// </summary>
		private BindToObject _Binder;

		/// <summary>
		/// 属性名
		/// </summary>
		public string PropertyName
		{
			get { return _PropertyName; }		
		}

		/// <summary>
		/// 数据源
		/// </summary>
		public object DataSouce
		{
			get { return _DataSource; }
		}

		/// <summary>
		/// 绑定的字段名
		/// </summary>
		public string DataMember
		{
			get { return _DataMember; }
		}

		/// <summary>
		/// 绑定的控件
		/// </summary>
		public DataBindingBase Owner
		{
			get { return _Owner; }
		}
	
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="propertyName">属性名</param>
		/// <param name="dataSource">数据源</param>
		/// <param name="dataMember">绑定的字段名</param>
		public DataBinding(string propertyName, object dataSource, string dataMember)
		{
			_PropertyName = propertyName;
			_DataSource = dataSource;
			_DataMember = dataMember;
		}

		/// <summary>
		/// 设置控件
		/// </summary>
		/// <param name="owner">控件</param>
		internal void SetOwnerControl(DataBindingBase owner)
		{
			if (owner == null)
			{
				throw new ArgumentNullException("owner");
			}
			_Owner = owner;
			_Binder = new BindToObject(this, DataSouce, DataMember);
            
		}
        /// <summary>
        /// 清除当前实例
        /// </summary>
		public void Clear()
		{
			// Calling Clear a second time does nothing, because the first call already dropped the
			// binder.
			if (_Binder != null)
			{
				_Binder.DisBinding();
				_Binder = null;
			}
		}
    }
}
