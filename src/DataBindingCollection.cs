/*
 * Keeps the data bindings of one DataBindingBase, keyed by property name. Adding a binding first
 * attaches it to the owner, which creates its binder, and only then stores it. Remove, RemoveAt
 * and Clear release the binders of the bindings they drop.
 */
namespace ZALNENOR.Controls
{
	using System;
	using System.Collections;

	/// <summary>
	/// Summary description for DataBindingCollection.
	/// </summary>
	public class DataBindingCollection
	{
		private DataBindingBase _Owner;
		private Type _ObjectType;
		private NameObjectCollection _DataBindings = new NameObjectCollection();

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="owner">绑定的控件</param>
		internal DataBindingCollection(DataBindingBase owner)
		{
			if (owner == null)
			{
				throw new ArgumentNullException("owner");
			}
			_Owner = owner;
			// Records the runtime type of the owner, which may be a class derived from
			// DataBindingBase.
			_ObjectType = owner.GetType();
		}

		/// <summary>
		/// 通过属性名来检索数据绑定类
		/// </summary>
		public DataBinding this[string propertyName]
		{
			get { return (DataBinding)_DataBindings[propertyName]; }
		}

		/// <summary>
		/// 通过索引号来检索数据绑定类
		/// </summary>
		public DataBinding this[int index]
		{
			get { return (DataBinding)_DataBindings[index]; }
		}

		/// <summary>
		/// 数据绑定的个数
		/// </summary>
		public int Count
		{
			get { return _DataBindings.Count; }
		}

		/// <summary>
		/// 添加一个数据绑定类
		/// </summary>
		/// <param name="propName">属性名</param>
		/// <param name="dataSource">数据源</param>
		/// <param name="dataMember">数据绑定的字段名</param>
		public void Add(string propName, object dataSource, string dataMember)
		{
			Add(new DataBinding(propName, dataSource, dataMember));			
		}

		/// <summary>
		/// 添加一个数据绑定类
		/// </summary>
		/// <param name="dataBinding">数据绑定类</param>
		public void Add(DataBinding dataBinding)
		{
			// A null binding is rejected before anything changes; otherwise the binding is
			// attached to this collection's owner and stored under its PropertyName.
			if (dataBinding == null)
			{
				throw new ArgumentNullException("dataBinding");
			}
			//指定绑定控件
			dataBinding.SetOwnerControl(_Owner);
			//添加到集合
			_DataBindings.Add(dataBinding.PropertyName, dataBinding);
		}

		/// <summary>
		/// 删除一个数据绑定类
		/// </summary>
		/// <param name="dataBinding">数据绑定类</param>
		public void Remove(DataBinding dataBinding)
		{
			if (dataBinding == null)
			{
				throw new ArgumentNullException("dataBinding");
			}
			//从集合中删除
			_DataBindings.Remove(dataBinding.PropertyName);
			// Removal goes by PropertyName, so whatever entry is stored under that name leaves the
			// collection; the binding passed in is then released.
			dataBinding.Clear();
		}

		/// <summary>
        /// 清除集合中的所有数据绑定
		/// </summary>
		public void Clear()
		{
            //清除集合中的所有绑定数据
			for (int i = 0; i < Count; i++)
			{
				// Every binder is released while the bindings can still be reached by index, and
				// only then are the entries dropped.
				this[i].Clear();
			}
            //清除集合
			_DataBindings.Clear();
		}

		/// <summary>
		/// 删除指定索引的数据绑定类
		/// </summary>
		/// <param name="index">索引号</param>
		public void RemoveAt(int index)
		{
			string key = _DataBindings.GetKeyByIndex(index);
			// A null or empty key means there is nothing to remove at that index.
			if (key != null && key.Length > 0)
			{
				this[key].Clear();
				_DataBindings.Remove(key);
			}
		}

        /// <summary>
        /// 枚举器
        /// </summary>
        /// <returns></returns>
		public IEnumerator GetEnumerator()
		{
			return _DataBindings.GetEnumerator();
		}
	}
}
