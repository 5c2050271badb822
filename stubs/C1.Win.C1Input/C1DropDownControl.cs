// Stand-in for ComponentOne's C1Input assembly (C1.Win.C1Input), written from the callers in this
// library's src/; only the members they use.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Input
{
	/// <summary>
	/// A text box with a Value and a button at its right edge that opens a DropDownForm under it.
	/// </summary>
	public class C1DropDownControl : TextBox, ISupportInitialize
	{
		private object _Value = null;
		private bool _TextDetached = false;
		private DropDownForm _DropDownForm = null;
		private DropDownControlButtonFlags _VisibleButtons = DropDownControlButtonFlags.None;
		private bool _ShowDropDownButton = true;
		private bool _AcceptsEscape = false;
		private InitialSelectionEnum _InitialSelection = InitialSelectionEnum.SelectAll;
		private bool _MouseClickPassThrough = false;
		private DropDownFormAlignmentEnum _DropDownFormAlign = DropDownFormAlignmentEnum.Default;
		private int _InitCount = 0;
		private Button _Button;

		public event EventHandler ValueChanged;
		public event EventHandler DropDownOpened;
		public event EventHandler DropDownClosed;

		public C1DropDownControl()
		{
			_Button = new DropDownButton();
			_Button.Text = "▼";
			_Button.Font = new Font(FontFamily.GenericSansSerif, 5f);
			_Button.TabStop = false;
			_Button.Cursor = Cursors.Default;
			_Button.Dock = DockStyle.Right;
			_Button.Width = 16;
			_Button.Visible = false;
			_Button.Click += new EventHandler(Button_Click);
			Controls.Add(_Button);
		}

		/// <summary>
		/// The control's value. Unless TextDetached is set, setting it also shows it as the text.
		/// </summary>
		public object Value
		{
			get { return _Value; }
			set
			{
				if(!TextDetached)
				{
					base.Text = value == null ? string.Empty : value.ToString();
				}
				if(Object.Equals(_Value, value))
				{
					return;
				}
				_Value = value;
				if(_InitCount == 0)
				{
					OnValueChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// When true, Text and Value are kept apart: neither follows the other.
		/// </summary>
		public bool TextDetached
		{
			get { return _TextDetached; }
			set { _TextDetached = value; }
		}

		public DropDownForm DropDownForm
		{
			get { return _DropDownForm; }
			set { _DropDownForm = value; }
		}

		public DropDownControlButtonFlags VisibleButtons
		{
			get { return _VisibleButtons; }
			set { _VisibleButtons = value; UpdateButton(); }
		}

		public bool ShowDropDownButton
		{
			get { return _ShowDropDownButton; }
			set { _ShowDropDownButton = value; UpdateButton(); }
		}

		/// <summary>
		/// When true, the control keeps the Escape key (it closes an open drop-down) instead of
		/// passing it on to the form's CancelButton.
		/// </summary>
		public bool AcceptsEscape
		{
			get { return _AcceptsEscape; }
			set { _AcceptsEscape = value; }
		}

		public InitialSelectionEnum InitialSelection
		{
			get { return _InitialSelection; }
			set { _InitialSelection = value; }
		}

		/// <summary>
		/// When true, a mouse click that enters the control places the caret where it was clicked
		/// instead of applying InitialSelection.
		/// </summary>
		public bool MouseClickPassThrough
		{
			get { return _MouseClickPassThrough; }
			set { _MouseClickPassThrough = value; }
		}

		public DropDownFormAlignmentEnum DropDownFormAlign
		{
			get { return _DropDownFormAlign; }
			set { _DropDownFormAlign = value; }
		}

		/// <summary>
		/// Opens the drop-down form under the control; nothing happens when it is already open or
		/// there is no form.
		/// </summary>
		public void OpenDropDown()
		{
			if(_DropDownForm != null && !ReadOnly)
			{
				_DropDownForm.Open(this);
			}
		}

		protected virtual void OnValueChanged(EventArgs e)
		{
			if(ValueChanged != null)
			{
				ValueChanged(this, e);
			}
		}

		protected virtual void OnDropDownOpened(EventArgs e)
		{
			if(DropDownOpened != null)
			{
				DropDownOpened(this, e);
			}
		}

		protected virtual void OnDropDownClosed(EventArgs e)
		{
			if(DropDownClosed != null)
			{
				DropDownClosed(this, e);
			}
		}

		internal void RaiseDropDownOpened()
		{
			OnDropDownOpened(EventArgs.Empty);
		}

		internal void RaiseDropDownClosed()
		{
			OnDropDownClosed(EventArgs.Empty);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			if(!TextDetached)
			{
				Value = Text;
			}
		}

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			if(MouseClickPassThrough && Control.MouseButtons != MouseButtons.None)
			{
				return;
			}
			switch(InitialSelection)
			{
				case InitialSelectionEnum.SelectAll:
					SelectAll();
					break;
				case InitialSelectionEnum.CaretAtStart:
					Select(0, 0);
					break;
				case InitialSelectionEnum.CaretAtEnd:
					Select(TextLength, 0);
					break;
			}
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			if(keyData == Keys.Escape && AcceptsEscape)
			{
				if(_DropDownForm != null && _DropDownForm.OwnerControl == this)
				{
					_DropDownForm.CloseDropDown(false);
				}
				return true;
			}
			return base.ProcessDialogKey(keyData);
		}

		public void BeginInit()
		{
			_InitCount++;
		}

		public void EndInit()
		{
			if(_InitCount > 0)
			{
				_InitCount--;
			}
		}

		private void UpdateButton()
		{
			_Button.Visible = _ShowDropDownButton && (_VisibleButtons & DropDownControlButtonFlags.DropDown) != 0;
		}

		/// <summary>
		/// The drop-down button takes no focus: a click on it leaves the focus where it was.
		/// </summary>
		private class DropDownButton : Button
		{
			public DropDownButton()
			{
				SetStyle(ControlStyles.Selectable, false);
			}
		}

		private void Button_Click(object sender, EventArgs e)
		{
			if(_DropDownForm != null && _DropDownForm.OwnerControl == this && _DropDownForm.Visible)
			{
				_DropDownForm.CloseDropDown(true);
			}
			else
			{
				Focus();
				OpenDropDown();
			}
		}
	}
}
