// Stand-in for ComponentOne's C1Input assembly (C1.Win.C1Input), written from the callers in this
// library's src/; only the members they use.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Input
{
	/// <summary>
	/// A borderless form shown under its owner control. One form may serve several controls: each
	/// opening makes the opening control its OwnerControl.
	/// </summary>
	public class DropDownForm : Form
	{
		private C1DropDownControl _OwnerControl = null;
		private Control _FocusControl = null;
		private BorderStyle _BorderStyle = BorderStyle.FixedSingle;
		private bool _Closing = false;

		public DropDownForm()
		{
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			KeyPreview = true;
		}

		/// <summary>
		/// The control that opened the form last.
		/// </summary>
		public C1DropDownControl OwnerControl
		{
			get { return _OwnerControl; }
		}

		/// <summary>
		/// The control that gets the focus once the form is shown.
		/// </summary>
		public Control FocusControl
		{
			get { return _FocusControl; }
			set { _FocusControl = value; }
		}

		/// <summary>
		/// The line drawn round the form (the form itself has no window border).
		/// </summary>
		public BorderStyle BorderStyle
		{
			get { return _BorderStyle; }
			set { _BorderStyle = value; Invalidate(); }
		}

		internal void Open(C1DropDownControl owner)
		{
			if(_Closing || (Visible && _OwnerControl == owner))
			{
				return;
			}
			if(Visible)
			{
				CloseDropDown(true);
			}
			_OwnerControl = owner;
			// The form and its controls have their windows before OnOpen runs.
			CreateHandles(this);
			owner.RaiseDropDownOpened();
			OnOpen(EventArgs.Empty);
			Point p = owner.PointToScreen(new Point(0, owner.Height));
			switch(owner.DropDownFormAlign)
			{
				case DropDownFormAlignmentEnum.Center:
					p.X += (owner.Width - Width) / 2;
					break;
				case DropDownFormAlignmentEnum.Right:
					p.X += owner.Width - Width;
					break;
			}
			Location = p;
			if(!Visible)
			{
				// Owned by no form: under Mono a form taken off its owner stays in a hidden parent
				// window. Raised above the forms shown since it was last open.
				Show();
				BringToFront();
			}
			Location = p;
			if(_FocusControl != null)
			{
				_FocusControl.Focus();
			}
		}

		private static void CreateHandles(Control c)
		{
			IntPtr h = c.Handle;
			foreach(Control child in c.Controls)
			{
				CreateHandles(child);
			}
		}

		/// <summary>
		/// Called before the form is shown.
		/// </summary>
		protected virtual void OnOpen(EventArgs e)
		{
		}

		/// <summary>
		/// Called when the form closes with its changes kept, to write them to the owner.
		/// </summary>
		protected virtual void OnPostChanges(EventArgs e)
		{
		}

		/// <summary>
		/// Hides the form; with doPost, OnPostChanges runs next. The owner gets the focus back and
		/// then its OnDropDownClosed.
		/// </summary>
		public void CloseDropDown(bool doPost)
		{
			if(_Closing || !Visible)
			{
				return;
			}
			_Closing = true;
			try
			{
				Hide();
				if(doPost)
				{
					OnPostChanges(EventArgs.Empty);
				}
				if(_OwnerControl != null)
				{
					_OwnerControl.Focus();
					_OwnerControl.RaiseDropDownClosed();
				}
			}
			finally
			{
				_Closing = false;
			}
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			if(keyData == Keys.Escape)
			{
				CloseDropDown(false);
				return true;
			}
			return base.ProcessDialogKey(keyData);
		}

		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate(e);
			// Stays open while a nested drop-down form is active.
			if(!(Form.ActiveForm is DropDownForm) && Form.ActiveForm != null)
			{
				CloseDropDown(true);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if(_BorderStyle != BorderStyle.None)
			{
				e.Graphics.DrawRectangle(SystemPens.WindowFrame, 0, 0, Width - 1, Height - 1);
			}
		}
	}
}
