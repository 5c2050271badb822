/*
 * Per-control helper that extends a host control. It holds a Value with its previous value and a
 * change event, the normal, error and disabled background colours, a read-only flag, a parameter
 * string and data bindings inherited from DataBindingBase. The constructor records the host's
 * current BackColor as the normal colour and calls the virtual Init, which hooks the host's
 * KeyDown, Leave, Enter and EnabledChanged. Those host events are re-raised as UCCopyEvent,
 * UCKeyDirection and UCValidated, and they also restore the colours. Subclasses override Value,
 * UCReadOnly, UCBorderStyle and ControlsType to act on a specific host type.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Windows.Forms;

namespace ZALNENOR.Controls
{
	/// <summary>
	/// UCControlEx 的摘要说明。
	/// 
	/// </summary>
	public class UCControlEx: DataBindingBase
	{

		protected Control _UCControlEx = null;
		/// <summary>
		/// 使用的参数
		/// </summary>
		private string _Parameter = string.Empty; 
		/// <summary>
		/// Value and OldValue both start as an empty string, not null.
		/// </summary>
		private object  _Value = string.Empty ; 
		private object _OldValue =  string.Empty;
		private Color _NormalBackColor = SystemColors.Window;
		private Color _ErrorBackColor = Color.Red;
		private bool _IsReadOnly = false;
 
		private object _UCDataSource = null;
		private BorderStyle _BorderStyle = BorderStyle.None;
		public UCControlEx(Control c):base(c)
		{
			_UCControlEx = c;
			// Captured once. Later Enter and EnabledChanged restore this stored colour, not
			// whatever BackColor the host has at that time.
			UCNormalBackColor = _UCControlEx.BackColor;

			// Init is virtual and called from this constructor, so a subclass override runs before
			// the subclass constructor body.
			Init();
		}
		public virtual object UCDataSource 
		{
			get
			{ 
				return _UCDataSource;
			}
			set
			{
				_UCDataSource = value;
			}
		}

/// <summary>
/// 使用的参数
/// </summary>
		public string UCParameter
		{
			get 
			{
				return _Parameter;
			}
			set
			{
				_Parameter = value;
			}
		}

		/// <summary>
		/// 值改变以前的值
		/// </summary>
		[Description("值改变以前的值")]
		public object OldValue
		{
			get
			{
				return _OldValue;
			}
			set
			{
				_OldValue = value;
			}
		}
		/// <summary>
		/// 控件的实际值
		/// </summary>
		[Description("控件的实际值")]
		public virtual object Value
		{
			get
			{
				return _Value;
			}
			set
			{
 				// Compared with Equals, so assigning the integer 5 twice, or an equal string held in
 				// another instance, is no change and raises no ValueChanged.
 				if(!object.Equals(_Value, value))
				{
					// OldValue is updated before the event is raised, so handlers can read both
					// the previous and the new value.
					this.OldValue = _Value ;
					_Value = value; 
					OnValueChanged(this , EventArgs.Empty);
				} 
			}
		} 
 

		/// <summary>
		/// 控件的数据长度
		/// </summary>
		public virtual string DataLength
		{
			get
			{
				// The getter always returns "0", whatever was assigned.
				return "0";
			}
			set
			{
  				try 
				{ 
					Type t = UCControl.GetType();
					// Looks up a method named DaTaLength on the host type, ignoring case and
					// including non-public methods, and passes it the string. A missing method
					// does nothing, and any exception from lookup or invocation is swallowed.
					System.Reflection.MethodInfo mi = t.GetMethod("DaTaLength",System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.IgnoreCase);
					if(mi != null)
					{
						mi.Invoke(UCControl,new object[]{value } );
					} 
				} 
				catch
				{}
			}
		}
		/// <summary>
		/// 控件的背景色
		/// </summary>
		[Description("控件的背景色")]
		public virtual Color  UCBackColor
		{
			get
			{		
				return _UCControlEx.BackColor;
			}
			set
			{
				_UCControlEx.BackColor =value;
			}
		}
		/// <summary>
		/// 控件的正常背景色
		/// </summary>
		[Description("控件的正常背景色")]
		public Color  UCNormalBackColor
		{
			get
			{
				return _NormalBackColor;
			}
			set
			{
				_NormalBackColor = value;
			}
		}
		/// <summary>
		/// 控件的错误背景色
		/// </summary>
		[Description("控件的错误背景色")]
		public Color UCErrorBackColor
		{
			get
			{
				return _ErrorBackColor;
			}
			set
			{
				_ErrorBackColor = value;
			}
		}
		/// <summary>
		/// 控件的当前文本
		/// </summary>
		[Description("控件的当前文本")]
		public virtual string Text 
		{
			set
			{
				_UCControlEx.Text = value;
			}
			get
			{
				return _UCControlEx.Text ;
			}
		}
		/// <summary>
		/// 控件的类型
		/// </summary>
		[Description("控件的类型")]
		public virtual Controlstype ControlsType
		{
			get{ return Controlstype.UCTextBox;}
		}
 

		/// <summary>
		/// 控件的名称
		/// </summary>
		[Description("控件的名称")]
		public string  Name
		{
			get
			{
				return _UCControlEx.Name;
			}
			set
			{
				_UCControlEx.Name = value;
			}
		}

 

		/// <summary>
		/// 控件
		/// </summary>
		[Description("控件")]
		public Control UCControl
		{
			get
			{
				return _UCControlEx; 
			}
		}
  

 
		
		/// <summary>
		/// 控件的ReadOnly
		/// </summary>
		[Description("控件的ReadOnly")]
		public virtual bool UCReadOnly
		{
			get
			{
				return _IsReadOnly;
			}
			set
			{
				// Only the flag changes here. The colour is written back unchanged, and subclasses
				// apply the real read-only behaviour to the host.
				Color color = _UCControlEx.BackColor;
				_IsReadOnly = value ;
				_UCControlEx.BackColor = color;
			}
		}
		 
  


		public virtual string UCPaint(string s,string filter)
		{

			return s;
		}

		public virtual bool HasName (string name)
		{
			// Null gives false. Otherwise the host Name is compared case-insensitively through
			// ToLower.
			if (name == null)
			{
				return false;
			}
			if (_UCControlEx.Name.ToLower () == name.ToLower ())
			{
				return true;

			}
			return false;
		}
/// 
/// 获得控件的值
		public virtual object GetValue(int row ,string name)
		{
			// All GetValue overloads ignore their arguments and return Value.
			return this.Value;
		}
		public virtual object GetValue(int row,int col)
		{
			return this.Value;
		}
		public virtual object GetValue ( string name)
		{
			return this.Value;
		}

 

		public virtual  void UCSetFocus()
		{  
			_UCControlEx.Focus();
		}
 
 
 
		///
		//返回所有列名
		///
		public virtual ArrayList  ColumnNames()
		{
			// A single-entry list holding the host Name.
			ArrayList list = new ArrayList();
			list.Add(this.Name);
			return list;
		}
   
		public virtual string ColumnName(int index)
		{
			return this.Name;
		}

		public virtual System.Windows.Forms.BorderStyle UCBorderStyle
		{
			get
			{
				return _BorderStyle;
			}
			set
			{
				// Only stored here. Subclasses push the style onto the host.
				_BorderStyle = value;
			}
		} 
		protected virtual void Init()
		{
			_UCControlEx.KeyDown += new KeyEventHandler(this._UCControlEx_UCKeyDirection );
			_UCControlEx.Leave += new EventHandler(this._UCControlEx_Leave); 
			_UCControlEx.Enter += new EventHandler(this._UCControlEx_Enter);
 
			_UCControlEx.EnabledChanged += new EventHandler(EnabledChanged);
		}

		protected virtual void _UCControlEx_UCKeyDirection(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// UCCopyEvent gets the original key arguments first. UCKeyDirection then gets a
			// UCMoveEventArgs built from KeyData. Both are raised with the host as sender.
			if(this.UCCopyEvent != null)
			{
				this.UCCopyEvent (this._UCControlEx , e);
			}
			if(UCKeyDirection != null)
			{
				UCKeyDirection(this._UCControlEx,new UCMoveEventArgs( e.KeyData));
			}
		}

 
		protected virtual void _UCControlEx_Leave(object sender, System.EventArgs e)
		{
			if(UCValidated != null)
			{
				// This handler is attached to the host's Leave, so the host is the sender passed
				// on.
				this.UCValidated(sender , e);
			}
		}

		protected virtual void _UCControlEx_Enter(object sender, System.EventArgs e)
		{
			// Resets the background only when it exactly equals the error colour. Any other custom
			// colour is left as it is.
			if(UCBackColor == UCErrorBackColor)
				UCBackColor = UCNormalBackColor;
		}

 

		protected virtual void databindings(string propertyName ,object  dataSource , string dataMember)
		{
			// Adds the binding and then records the data source. UCRemoveDataBindings clears every
			// binding and forgets the source.
			this.DataBindings.Add(propertyName , dataSource , dataMember);
			_UCDataSource = dataSource;
 
		}
        public virtual void UCDataBindings(string propertyName ,object  dataSource , string dataMember)
        {
			databindings(propertyName , dataSource , dataMember);
        }

		public virtual void UCRemoveDataBindings()
		{
			this.DataBindings.Clear();
			_UCDataSource = null;
		}

		public DataBindingCollection DataBindingInfo 
		{
			get
			{
				return this.DataBindings;
			}
		} 
 
  

		
		public event EventHandler ValueChanged;
 
		/// <SUMMARY> 
		/// 触发值改变的事件
		/// </SUMMARY>
		/// <PARAM name="sender"></PARAM>
		/// <PARAM name="e"></PARAM>
		/// <RETURNS></RETURNS>
		public  virtual void OnValueChanged(object sender,EventArgs e)
		{
			if(ValueChanged != null)
			{
				// The sender argument is ignored, and the host control is always passed as sender.
				ValueChanged(this._UCControlEx , e);
			}
		}
        
		/// <summary>
		/// 按键事件
		/// </summary>
		public event UCKeyDown UCKeyDirection;
		/// <SUMMARY>
		/// 触发当按键时的事件
		/// </SUMMARY>
		/// <PARAM name="e"></PARAM>
		/// <RETURNS></RETURNS>
		protected void OnUCKeyDirection(UCMoveEventArgs e)
		{
			if(UCKeyDirection != null)
			{
				UCKeyDirection(this._UCControlEx,e);
			}
		} 

		/// <summary>
		/// 当Leave时触发
		/// </summary>
		public event EventHandler UCValidated; 
		/// <summary>
		/// 触发验证事件
		/// </summary>
		/// <param name="e"></param>
		protected void OnUCValidated(EventArgs e)
		{
			if(UCValidated != null)
			{
				UCValidated(this._UCControlEx,e);
			}
		} 


		public event UCCopyEvent UCCopyEvent;
		/// <summary>
		/// 触发当按键时的事件
		/// </summary>
		/// <param name="e"></param>
		protected void OnUCCopyEvent(KeyEventArgs e)
		{
			if(UCCopyEvent != null)
			{
				UCCopyEvent(this._UCControlEx,e);
			}
		} 
 
		private void EnabledChanged(object sender,EventArgs e)
		{
			// Disabled hosts get SystemColors.Control. Re-enabling restores the normal colour,
			// which replaces an error colour that was showing.
			if(!_UCControlEx.Enabled)
			{
				this.UCBackColor = SystemColors.Control;
			}
			else
			{
				UCBackColor = this.UCNormalBackColor;
			}
		}
  
	}
}
