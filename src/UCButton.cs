/*
 * Button that implements IControlEx by attaching a plain UCControlEx helper, so it gets the shared
 * colour, value and key-event handling. UCButtonEx attaches a UCButtonControlEx instead, which
 * adds nothing beyond the base helper.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZALNENOR.Controls
{
	/// <summary>
	/// UCButton 的摘要说明。
	/// </summary>
	/// 
	[ToolboxBitmap(typeof(System.Windows.Forms.Button))] 
	public class UCButton : System.Windows.Forms.Button,IControlEx
	{
		 

		protected UCControlEx	_UCControlEx ;


		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public UCButton()
		{
			// 该调用是 Windows.Forms 窗体设计器所必需的。
			InitializeComponent();

			// Created after InitializeComponent, because the helper reads the button's BackColor
			// and hooks its events. UCButtonEx creates its own helper instead, so that only one
			// helper hooks them.
			if(!(this is UCButtonEx))
			{
				_UCControlEx = new UCControlEx(this);
			}
 		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region 组件设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

		#region IControlEx 成员
 

		public ZALNENOR.Controls.UCControlEx UCControlEx
		{
			get
			{
				return _UCControlEx ;
			}
		}
		#endregion
	 
	}
	#region 代码结构
	public class UCButtonControlEx:UCControlEx
	{
		/// <summary>
		/// Passes the control to the base constructor and adds no behaviour of its own.
		/// </summary>
		public UCButtonControlEx(System.Windows.Forms.Control  c):base(c)
		{
		
		}
  

	}
	public class UCButtonEx : UCButton
	{
		public UCButtonEx()
		{
			// The base constructor has left the helper to this constructor, so this is the only
			// helper that hooks the button's events.
			this._UCControlEx = new UCButtonControlEx(this);
		}
	}
	#endregion
}
