/*
 * Pairs a Windows Forms control with the collection of data bindings that target it; derived
 * classes reach the bindings through the protected DataBindings property.
 */
namespace ZALNENOR.Controls
{
	using System;

	/// <summary>
	/// Summary description for DataBindingBase.
	/// </summary>
	public class DataBindingBase
	{
		private DataBindingCollection _DataBindings;
		private System.Windows.Forms.Control _Owner;

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="owner">绑定的控件</param>
		public DataBindingBase(System.Windows.Forms.Control owner)
		{
			if (owner == null)
			{
				throw new ArgumentNullException("owner");
			}
			// The collection receives this object rather than the control, and it hands this
			// object to every binding it adds.
			_DataBindings = new DataBindingCollection(this);
			_Owner = owner;
		}

		/// <summary>
		/// 绑定的空间
		/// </summary>
		internal System.Windows.Forms.Control Owner
		{
			get { return _Owner; }
		}

		/// <summary>
		/// 数据绑定的集合
		/// </summary>
		protected DataBindingCollection DataBindings
		{
			get { return _DataBindings; }
		}
	}
}
