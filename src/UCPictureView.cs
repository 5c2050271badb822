/*
 * A user control that shows a picture inside a framed, drop-shadowed copy and lets the user drag
 * it with the mouse. Draw builds that copy in _Bitmap and positions it. OnPaint draws it at (_X,
 * _Y) and fills only the uncovered client area with the background colour. Dragging and resizing
 * clamp the offset so at least 10 pixels of the picture stay inside, while Rotate90 and ResetPos
 * move it to the origin, and each of these reports the new position and size through
 * PicturePositionChanged.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

namespace ZALNENOR.Controls
{
	[ToolboxItem(false)]
	public class UCPictureView : System.Windows.Forms.UserControl
	{
		#region 委托
		public delegate void HanderPicturePostionChanged(int x,int y,int w,int h);
		#endregion
		#region Events
		public event HanderPicturePostionChanged PicturePositionChanged;
		#endregion
		private Bitmap _Bitmap = null;
		/// <summary>
		/// _X and _Y are the top-left of _Bitmap in client coordinates; _MouseX and _MouseY hold
		/// the last mouse point while dragging.
		/// </summary>
		private int _X=0;
		private int _Y=0;
		private int _MouseX = 0;
		private int _MouseY = 0;
		private bool _MouseDown = false;
		private SolidBrush backBrush = new SolidBrush(Color.FromArgb(128, 128, 128));
		private SolidBrush borderBrush = new SolidBrush(Color.FromArgb(0, 0, 128));
		private SolidBrush ShadowBrush = new SolidBrush(Color.FromArgb(0, 0, 0));

		private System.ComponentModel.Container components = null;

		public UCPictureView()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				// The brushes and the framed copy belong to this control and are released here.
				backBrush.Dispose();
				borderBrush.Dispose();
				ShadowBrush.Dispose();
				if(_Bitmap!=null)
					_Bitmap.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// UCPictureView
			// 
			this.Name = "UCPictureView";
			this.Size = new System.Drawing.Size(328, 264);

		}
		#endregion

		#region Methods
		public void Rotate90()
		{
			if(_Bitmap!=null)
			{
				_Bitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
				_X=_Y=0;
				this.Invalidate();
				if(PicturePositionChanged!=null)
					PicturePositionChanged(_X,_Y,_Bitmap.Width,_Bitmap.Height);
			}
		}

		public void ResetPos()
		{
			if(_Bitmap!=null)
			{
				_X=_Y=0;				
				this.Invalidate();
				if(PicturePositionChanged!=null)
					PicturePositionChanged(_X,_Y,_Bitmap.Width,_Bitmap.Height);
			}
		}
		#endregion
		#region Properties


		#endregion


		#region Windows.Forms generated code

		protected override void OnPaint(PaintEventArgs e)
		{
		

			base.OnPaint (e);

			if(_Bitmap!=null)
			{
				Region rgn=new Region();
				rgn.MakeEmpty();

				rgn.Union(this.ClientRectangle);

                int rgnX=0;
				int rgnY=0;
				int rgnWidth=0;
				int rgnHeight=0;

				int imgRight = _X + _Bitmap.Width;
				int imgBottom = _Y + _Bitmap.Height;

				if(_X>0)
					rgnX = _X;
				if(_Y>0)
					rgnY = _Y;

				if(imgRight<this.ClientRectangle.Right)
				{
					if(_X<0)
						rgnWidth = _X + _Bitmap.Width;
					else
						rgnWidth=_Bitmap.Width;
				}
				else
					rgnWidth=this.ClientRectangle.Right;
				
				if(imgBottom<this.ClientRectangle.Bottom)
				{
					if(_Y<0)
						rgnHeight = _Y + _Bitmap.Height;
					else
						rgnHeight = _Bitmap.Height;
				}
				else
					rgnHeight=this.ClientRectangle.Bottom;

				// The region becomes the client rectangle XOR the picture's visible rectangle,
				// i.e. the uncovered area; for _X = -30, width 106 and client right 300, that
				// rectangle spans x 0 to 76.
				rgn.Xor(new Rectangle(rgnX,rgnY,rgnWidth,rgnHeight));

				e.Graphics.SetClip(this.ClientRectangle);


				e.Graphics.DrawImageUnscaled(_Bitmap,_X,_Y);

				e.Graphics.SetClip(rgn,CombineMode.Replace);

				// The background fills only the uncovered region, since OnPaintBackground does
				// nothing and the picture is not erased before it is redrawn.
				e.Graphics.FillRectangle(backBrush,this.ClientRectangle);
				rgn.Dispose();
			}
			else
			{
				e.Graphics.FillRectangle(backBrush,this.ClientRectangle);
			}
		}

		public void Draw(Bitmap bt)
		{
			if(bt==null )
				_Bitmap=null;
			else
			{

				int bw = bt.Size.Width;
				int bh = bt.Size.Height;

				if(_Bitmap!=null)
				{
					// The framed copy is 6 pixels wider and 7 taller than the source and is reused
					// when the size matches; a 100x50 picture gives a 106x57 copy.
					if(_Bitmap.Width != bw+6 || _Bitmap.Height != bh + 7)
					{
						_Bitmap.Dispose();
						_Bitmap = null;
					}
				}
				if(_Bitmap==null)
				{
					_Bitmap = new Bitmap(bw+6,bh+7,System.Drawing.Imaging.PixelFormat.Format24bppRgb);
				}
				Graphics g = Graphics.FromImage(_Bitmap);

				g.FillRectangle(this.borderBrush,0,0,bw + 6 ,bh + 7 );
				g.DrawImageUnscaled(bt,2,2);

				// The top-right and bottom-left corners are painted in the background colour, and
				// a 2-pixel right strip and 3-pixel bottom strip in the shadow colour, offset 4
				// pixels to form a drop shadow.
				g.FillRectangle(this.backBrush,bw+4,0,2,3);
				g.FillRectangle(this.ShadowBrush,bw+4,4,2,bh + 3);
				g.FillRectangle(this.backBrush,0,bh + 4,3,3);
				g.FillRectangle(this.ShadowBrush,4,bh + 4,bw+2,3);
				g.Dispose();

			}

			if(_Bitmap!=null)
			{
				_Y=2;
				
				if(_Bitmap.Width<this.ClientRectangle.Width)
				{
					// Centred horizontally when narrower than the client: width 300 and copy 106
					// give _X = 97.
					_X = (this.ClientRectangle.Width - _Bitmap.Width)/2;
				}
				else
				{
					_X=2;
				}

				this.Invalidate();

				if(PicturePositionChanged!=null)
					PicturePositionChanged(_X,_Y,_Bitmap.Width,_Bitmap.Height);
			}
			else
			{
				this.Invalidate();
				if(PicturePositionChanged!=null)
					PicturePositionChanged(0,0,0,0);
			}
		}

		#region 事件响应
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);

			if(_Bitmap==null)
				return;
			Rectangle rect = new Rectangle(_X,_Y,_Bitmap.Width,_Bitmap.Height);

			_MouseX = e.X;
			_MouseY = e.Y;
			// Strict comparisons, so a press on the picture's outermost pixel row or column does
			// not start a drag.
			if(_MouseX>rect.Left && _MouseX<rect.Right && _MouseY > rect.Top && _MouseY < rect.Bottom)
			{
				_MouseDown = true;
				this.Cursor = System.Windows.Forms.Cursors.SizeAll;   
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.SizeAll   ;  
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);
			if(!_MouseDown)
				return;
			// Moves by the delta since the last event, then clamps so 10 pixels stay visible: a
			// 106-pixel copy may go no further left than _X = -96.
			_X +=(e.X - _MouseX);
			_Y +=(e.Y - _MouseY);
			if(_X > this.ClientRectangle.Right - 10)
				_X = this.ClientRectangle.Right -10;
			if(_Y > this.ClientRectangle.Bottom -10)
				_Y = this.ClientRectangle.Bottom -10;

			if(_X <10- _Bitmap.Width)
				_X = 10 - _Bitmap.Width;
			if(_Y <10-_Bitmap.Height)
				_Y = 10 - _Bitmap.Height;

			this.Invalidate();
			if(PicturePositionChanged!=null)
				PicturePositionChanged(_X,_Y,_Bitmap.Width,_Bitmap.Height);
			_MouseX = e.X;
			_MouseY = e.Y;
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);
			_MouseDown =false;
			this.Cursor = System.Windows.Forms.Cursors.Arrow ;   
			System.Windows.Forms.Cursor.Current =System.Windows.Forms.Cursors.Arrow  ;  
		}

		/// <summary>
		/// Left empty; OnPaint paints the background itself.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{	
		}
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged (e);
			if(_Bitmap!=null)
			{
				if(_X>this.ClientRectangle.Right-10)
					_X=this.ClientRectangle.Right-10;
				if(_Y >this.ClientRectangle.Bottom-10)
					_Y = this.ClientRectangle.Bottom-10;

				if(_X <10- _Bitmap.Width)
					_X = 10 - _Bitmap.Width;
				if(_Y < 10-_Bitmap.Height)
					_Y = 10-_Bitmap.Height;
				if(PicturePositionChanged!=null)
					PicturePositionChanged(_X,_Y,_Bitmap.Width,_Bitmap.Height);
			}
		}
		#endregion
		#endregion

		/// <summary>
		/// Sets the offset directly, without clamping or raising PicturePositionChanged.
		/// </summary>
		public void ChangeX(int x)
		{
			this._X=x;
			if(_Bitmap!=null)
				this.Invalidate();
		}

		public void ChangeY(int y)
		{    
			this._Y=y;
			if(_Bitmap!=null)
				this.Invalidate();
		}
	}
}
