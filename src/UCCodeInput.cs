/*
 * A code lookup input built on the C1 drop-down control, fed by a DataView or DataTable. Text
 * whose first character is above 127 is matched against the McName column. Other text is matched
 * as a prefix of LrmName, then exactly against BmName. A match sets Text to the name and Value to
 * the code, or to the name when BmCz is false. BmkFilter and BmkDynamicFilter are added to every
 * Search query and to the view's RowFilter. Enter, Space, Shift+Space, F1 and double-click drive
 * searching, cycling through matches, and the shared F1Form picker. Value changes are pushed into
 * the UCCodeInputEx companion.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;

using C1.Win.C1Input;
using ZALNENOR.Controls;


namespace ZALNENOR.Controls
{
	[ToolboxBitmap (typeof(UCCodeInput))]
	[DefaultEvent("ValueChanged")]
	[DefaultProperty("Value")]
	public class UCCodeInput:C1DropDownControl,IControlEx
	{
		private UCCodeInputEx _UCControlEx;
		/// <summary>
		/// fm and ddf are static, so every UCCodeInput instance shares one picker form and one
		/// drop-down form. Per-control settings such as BmCz and LbFilter are written onto fm
		/// before each Show.
		/// </summary>
		private static F1Form fm = null;
		private static  DropDownForm ddf =null;
		static UCCodeInput()
		{
			fm= new F1Form();
			ddf = new DropDownForm();
		}
		private object _Bmk=null;
		private DataView CurrentDv=null;
		private F1Type _F1FormType=F1Type.Default;
		/// <summary>
		/// 0 means the next Enter on non-empty text runs Search. Nonzero means Enter is forwarded
		/// to the base. Typing, key presses and leaving the control reset it to 0.
		/// </summary>
		private int _PressEnterCount=0;
		/// <summary>
		/// Index used when Space or Shift+Space cycles through _dr or the filtered view. It is
		/// reset to 0 after searches and when the drop-down closes.
		/// </summary>
		private int _CurrentRecord=0;
		
		private bool _BmCz=true;
		private bool _AllowShowF1Form=true;
		private String _BmkFilter="";
		private String _BmkDynamicFilter="";
		private string _BmName="bm";
		private string _LrmName="lrm";
		private string _McName="mc";
		private string _LbName="lb";	
		private object _OldValue=String.Empty;
		private string _lb=string.Empty;
		private string _DropDownAppendItem="全国";
		private bool _F1Cancel=false;
		/// <summary>
		/// Rows from the latest Search, reused by Space and Shift+Space cycling.
		/// </summary>
		private DataRow[] _dr=null;
		private bool _AllowEdit=true;
		public UCCodeInput():base()
		{
			
			InitializeComponent();
			
			this.DropDownForm =ddf;

			_UCControlEx=new UCCodeInputEx(this);

		}
		
		protected  override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			// The caret starts at position 0 with nothing selected, which is where ProcessCmdKey
			// treats Space as a cycle command. A cancel left over from an earlier F1 picker is
			// cleared.
			SelectionStart=0;
			SelectionLength=0;
			_F1Cancel=false;
		}

		protected override void OnTextChanged(EventArgs e) 
		{
			base.OnTextChanged(e);
			if(_PressEnterCount!=0) 
			{
				_PressEnterCount=0;
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Left and Right are swallowed while the caret can still move inside the text. The
			// base therefore only sees them at the text edges; Right measures against the trimmed
			// text.
			if(SelectionStart>0 && e.KeyData == Keys.Left) 
			{
				return;
			}
			if(SelectionStart<this.Text.Trim().Length && e.KeyData == Keys.Right) 
			{
				return;
			}
			if(e.KeyData==Keys.Return) 
			{
				if(_Bmk!=null) 
				{
					// The first Enter runs Search. Enter is forwarded only if the text Search left
					// equals the lower-cased, space-stripped input and no picker was cancelled.
					// For example, "ab" resolving to the name "ab" forwards at once. A different
					// name holds Enter, and the second Enter (count now 1) passes through.
					if(_PressEnterCount==0 && Text.Trim().Length > 0 ) 
					{
						String str = Text.Trim().ToLower();
						Search(str);

						String strtext = str.Replace(" ","");
						if(strtext.Equals(this.Text) && !this._F1Cancel) 
						{
							base.OnKeyDown(e);
							_PressEnterCount=0;
							_F1Cancel=false;
						}
					}
					else 
					{
						base.OnKeyDown(e);
						_PressEnterCount=0;
						return;
					}
					_PressEnterCount++;
				}
				else 
				{
					base.OnKeyDown(e);
				}
			}
			else if(e.KeyData == Keys.Up || e.KeyData == Keys.Down) 
			{
				// Up and Down are flagged Handled before the base call, so the base raises KeyDown
				// with the flag already set.
				e.Handled = true;
				base.OnKeyDown(e);
			}
			else
			{
				base.OnKeyDown(e);
			}

			
		}

		public string DropDownAppendItem 
		{
			get{return _DropDownAppendItem;}
			set{_DropDownAppendItem=value;}
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			ShowF1Form();
		}

		protected override void OnLeave(EventArgs e)
		{
			// On leaving an editable control with a data source, the text is resolved once more,
			// and a zero-match search clears Value. RowFilter is then rebuilt from the two
			// filters, undoing the narrowed filter Search sets before opening the picker.
			if(_Bmk!=null && !this.UCControlEx.UCReadOnly) 
			{
				if(Search(this.Text.Trim().ToLower())==0) 
				{
					_CurrentRecord=0;
					base.Value=String.Empty;
				}
				if(BmkDynamicFilter.Trim().Length > 0) 
				{
					if(BmkFilter.Length>0) 
					{
						CurrentDv.RowFilter=BmkFilter+" and "+BmkDynamicFilter;
					}
					else 
					{
						CurrentDv.RowFilter=BmkDynamicFilter;
					}

				}
				else 
				{
					CurrentDv.RowFilter=BmkFilter;
				}
			}
			_PressEnterCount=0;
			base.OnLeave(e);
		}

		protected override void OnDropDownClosed(EventArgs e)
		{
			base.OnDropDownClosed(e);
			_CurrentRecord=0;
			// _OldValue was captured when the list opened. A changed Value means a pick, so a
			// synthetic Enter is sent with the count already 1. OnKeyDown then forwards it instead
			// of searching again.
			if(_OldValue!=Value) 
			{
				this.SelectionStart = this.TextLength;
				_PressEnterCount=1;
				OnKeyDown(new KeyEventArgs(Keys.Enter));
			}
		}

		protected override void OnDropDownOpened(EventArgs e)
		{
			_OldValue=Value;
			// Filter and sort are refreshed before the base opens the list.
			SetDataSource();
			base.OnDropDownOpened (e);
		}

		private void SetDataSource()
		{
			if(CurrentDv!=null) 
			{
				// Combines the filters as OnLeave does, with either one used alone if the other is
				// empty. RowFilter is assigned only when it differs, so an unchanged view is not
				// re-filtered.
				String Filter="1=1";
				if(BmkDynamicFilter.Trim().Length > 0) 
				{
					if(BmkFilter.Trim().Length>0) 
					{
						Filter=BmkFilter+" and "+BmkDynamicFilter;
					}
					else 
					{
						Filter=BmkDynamicFilter;
					}
				}
				else 
				{
					Filter=BmkFilter;
				}
				String lbTemp = _lb.ToLower();
				// When the category codes parsed by FormatFilter contain "1c", rows are sorted by
				// bmcd descending first.
				if(lbTemp.IndexOf("1c")>=0) 
				{
					CurrentDv.Sort=" bmcd DESC ,"+LbName+","+BmName;
				}
				else 
				{
					CurrentDv.Sort=LbName+" ,"+BmName;
				}
				if(CurrentDv.RowFilter!=Filter) 
				{
					CurrentDv.RowFilter=Filter;
				}
			}
			
		}

		protected override void OnKeyPress(KeyPressEventArgs e) 
		{
			if(_PressEnterCount!=0) 
			{
				_PressEnterCount=0;
			}
			base.OnKeyPress(e);
		}

		
		public bool AllowEdit 
		{
			get{return _AllowEdit;}
			set{_AllowEdit=value;}
		}

		protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg,System.Windows.Forms.Keys keyData)
		{
			// With AllowEdit false, every key reaching here is reported handled. This blocks
			// Enter, F1, Space cycling and other command keys.
			if(!AllowEdit) 
			{
				return true;
			}
			switch(keyData)
			{
				case System.Windows.Forms.Keys.Space:
					// Space at caret position 0 cycles forward instead of typing. With several
					// rows from the last Search it steps through _dr with wraparound; for example,
					// with 3 rows and index 2 it goes to 3 and wraps to 0. Otherwise it steps
					// through the whole filtered view.
					if(_Bmk!=null && base.SelectionStart == 0)
					{
						// Setting the count to 1 makes the next Enter accept the cycled value
						// without a new search.
						_PressEnterCount=1;
						if(_dr!=null && _dr.Length > 1) 
						{
							_CurrentRecord++;
							if(_CurrentRecord>=_dr.Length) 
							{
								_CurrentRecord=0;
							}
							base.Text=_dr[_CurrentRecord][_McName].ToString();
							base.Value=_dr[_CurrentRecord][_BmName].ToString();
						}
						else if(base.SelectionStart == 0 && (_dr==null || _dr.Length<=1)) 
						{
								
							SetDataSource();
							// Here the index is used before it is incremented, so the first press
							// shows view row 0. An index past the end, left over from a larger
							// view, wraps to 0.
							if(_CurrentRecord>=this.CurrentDv.Count) 
							{
								_CurrentRecord=0;
							}
							if(CurrentDv.Count > 0) 
							{
								base.Text=CurrentDv[_CurrentRecord][_McName].ToString();
								base.Value=CurrentDv[_CurrentRecord][_BmName].ToString();
								_CurrentRecord++;
							}
						}
						return true;
					}
					break;

				case Keys.Return:
					// Return goes straight to OnKeyDown and is reported handled, so the Enter
					// search logic replaces the base command handling.
					OnKeyDown(new KeyEventArgs(Keys.Enter));
					return true;

				case Keys.F1:
					ShowF1Form();
					return true;
			
			}
			// Shift+Space cycles backward; in _dr an index below 0 wraps to the last row. In the
			// view branch the index is decremented first, and -1 or an out-of-range index maps to
			// Count-1. It is reported handled even when nothing cycles, so it never reaches the
			// base.
			if(keyData == (Keys.Shift | Keys.Space)) 
			{
				
					if(_Bmk!=null && base.SelectionStart == 0)
					{
						
						_PressEnterCount=1;
						if(_dr!=null && _dr.Length >= 1) 
						{
							_CurrentRecord-=1;
							if(_CurrentRecord<0) 
							{
								_CurrentRecord=_dr.Length-1;
							}
							Text=_dr[_CurrentRecord][_McName].ToString();
							Value=_dr[_CurrentRecord][_BmName].ToString();
						}
						else if(_dr==null || _dr.Length==0) 
						{
							
							_CurrentRecord-=1;
							SetDataSource();
							if(_CurrentRecord<0 || _CurrentRecord>=this.CurrentDv.Count) 
							{
								_CurrentRecord=CurrentDv.Count-1;
							}
							if(CurrentDv.Count > 0) 
							{
								base.Text=CurrentDv[_CurrentRecord][_McName].ToString();
								base.Value=CurrentDv[_CurrentRecord][_BmName].ToString();
							}
						}
					}
					return true;
				
			}
			return base.ProcessCmdKey(ref msg, keyData);

		}

		private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			base.DropDownFormAlign = C1.Win.C1Input.DropDownFormAlignmentEnum.Left;
			base.InitialSelection = C1.Win.C1Input.InitialSelectionEnum.CaretAtStart;
			base.MouseClickPassThrough = true;
			base.TextDetached = true;
			VisibleButtons = DropDownControlButtonFlags.DropDown;
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
		}
		/// <summary>
		/// A DataView is used directly and a DataTable through its DefaultView; any other type
		/// throws. Null is ignored and keeps the previous source. With a DataTable, RowFilter and
		/// Sort changes land on the table's shared DefaultView.
		/// </summary>
		public object DataSource 
		{
			get{return _Bmk;}
			set 
			{
				if(value!=null) 
				{
					_Bmk=value;		
					if (value is System.Data.DataView)
					{
						CurrentDv =(System.Data.DataView)value;
					}
					else if(value is System.Data.DataTable) 
					{
						CurrentDv =((DataTable)value).DefaultView;
					}
					else 
					{
						throw new System.Exception("不支持此数据源!");
					}
				}

			}
		}

		/// <summary>
		/// 设置下拉LOOKUPLIST的分类测拼字段
		/// </summary>
		public string LrmName 
		{
			get{return _LrmName;}
			set{_LrmName=value;}
		}
		/// <summary>
		/// 设置下拉LOOKUPLIST的名称字段
		/// </summary>
		public string McName 
		{
			get{return _McName;}
			set{_McName=value;}
		}
		/// <summary>
		/// 设置下拉LOOKUPLIST的代码字段
		/// </summary>
		public string BmName 
		{
			get{return _BmName;}
			set{_BmName=value;}
		}
		/// <summary>
		/// 设置下拉LOOKUPLIST的类别字段
		/// </summary>
		public string LbName 
		{
			get{return _LbName;}
			set{_LbName=value;}
		}


		/// <summary>
		/// 非数据字段
		/// </summary>
		public String BmkFilter 
		{
			get{return _BmkFilter;}
			// The setter stores FormatFilter's output and updates _lb as a side effect. BmkFilter
			// therefore reads back as a filter expression, not the assigned text, and LbName must
			// be set before it.
			set{_BmkFilter=FormatFilter(value);}
		}
		/// <summary>
		/// 动态字段类型
		/// </summary>
		public String BmkDynamicFilter 
		{
			get{return _BmkDynamicFilter;}
			set {_BmkDynamicFilter=(value.Length==0) ? String.Empty : value;}
		}

		/// <summary>
		/// Each two-character code before the bar becomes an LbName equality; these are joined with
		/// or, wrapped in parentheses and ANDed with the part after the bar. With LbName "lb",
		/// "1c1z|x=1" gives "( (lb = '1c' or lb = '1z') and (x=1) )". A trailing odd character is
		/// dropped, as in "1c1", which gives "(lb = '1c')".
		/// </summary>
		private String FormatFilter(String filter) 
		{
			if(filter==null || filter.Trim().Length==0) 
			{
				return "";
			}
			//"54|Lb = '地市' or Lb = '1c'"
			String[] strs=filter.Split('|');
			_lb = strs[0];

			String Filter= String.Empty;
			for(int i=0; i<_lb.Length;i+=2) 
			{
				if(i+2 > _lb.Length) 
				{
					break;
				}
				String lb =  _lb.Substring(i,2);
				if(i+4 > _lb.Length) 
				{
					Filter+=LbName+" = '"+lb+"'";
				}
				else 
				{
					Filter+=LbName+" = '"+lb+"' or ";
				}
			}
			Filter=Filter.Insert(0,"(");
			Filter=Filter.Insert(Filter.Length,")");
			if(strs.Length > 1) 
			{
				Filter="( "+Filter+" and ("+strs[1]+") )";
			}
			return Filter;
		}

		/// <summary>
		/// F1窗口的类型
		/// </summary>
		[CategoryAttribute("_Gardelia"),Description("F1窗口的类型")]
		public F1Type F1FormType 
		{
			get {return _F1FormType;}
			set {_F1FormType=value;}
		}
		/// <summary>
		/// 控制是否允许显示F1窗口
		/// </summary>
		public bool AllowShowF1Form 
		{
			get{return _AllowShowF1Form;}
			set{_AllowShowF1Form=value;}
		}

		/// <summary>
		/// 设置是否显示LOOKUPLIST的代码内容
		/// </summary>
		[Description("是否显示编码列"),CategoryAttribute("_Gardelia")]
		public bool BmCz 
		{
			get{return _BmCz;}
			set{_BmCz=value;}
		}

		/// <summary>
		/// Returns the number of matching rows. Select runs on the underlying table, so the view's
		/// RowFilter does not apply and each query adds BmkFilter and BmkDynamicFilter itself.
		/// Square brackets and single quotes are removed before the text goes into filter
		/// expressions.
		/// </summary>
		private int Search(String code) 
		{
			if(code==null) 
			{
				return 0;
			}
			String text=code.Trim().ToLower();
			text=text.Replace("[","");//care data
			text=text.Replace("'","");//care data
			if(text.Length == 0) 
			{
				this.Text=String.Empty;
				return 0;
			}
			char ch = text[0];
			String filter=String.Empty;
			if(ch > 127) 
			{
				if(BmkFilter.Length>0) 
				{
					// An exact name match is tried first. With one or more hits the first row is
					// taken and the hit count returned.
					filter=BmkFilter+" and "+McName+"  ='"+text+"'";
				}
				else 
				{
					filter=McName+"  ='"+text+"'";
				}
				if(_BmkDynamicFilter.Length>0) 
				{
					filter=filter+" and "+_BmkDynamicFilter;
				}
				_dr=this.CurrentDv.Table.Select(filter);
				if(_dr.Length >= 1) 
				{
					int len = _dr.Length;
					this.Text=(String)_dr[0][McName];
					if(BmCz) 
					{
						base.Value=(String)_dr[0][BmName];
					}
					else 
					{
						base.Value=(String)_dr[0][McName];
					}
					return len;
				}
				else 
				{
					// SpaceFind requires every space-separated word somewhere in McName. With no
					// hits, BmCz clears everything and returns 0; otherwise the typed text is kept
					// as Value and 1 is returned. One hit is taken directly. Several hits narrow
					// the view's RowFilter and open the picker on it.
					text=SpaceFind(text);
					if(BmkFilter.Length>0) 
					{
						filter=BmkFilter+" and "+text;
					}
					else 
					{
						filter=text ;
					}
					if(_BmkDynamicFilter.Length>0) 
					{
						filter=filter+" and "+_BmkDynamicFilter;
					}
					_dr=this.CurrentDv.Table.Select(filter);
					if(_dr.Length==0) 
					{
						if(BmCz) 
						{
							this.Text=String.Empty;
							base.Value=String.Empty;
							return 0;
						}
						else 
						{
							base.Value=this.Text;
							return 1;
						}
						
					}
					else if(_dr.Length==1) 
					{
						this.Text=(String)_dr[0][McName];
						if(BmCz) 
						{
							base.Value=(String)_dr[0][BmName];
						}
						else 
						{
							base.Value=(String)_dr[0][McName];
						}
						return 1;
					}
					else 
					{
						
						CurrentDv.RowFilter=filter;
						ShowF1Form(CurrentDv);
						_CurrentRecord=0;
					}
				}
			}
			else 
			{
				// For ASCII-led input, TextToLrm keeps the leading ASCII run. It is matched as a
				// prefix of LrmName after Common.LikeText, with results ordered by LrmName, and
				// the first row wins.
				String lrm=TextToLrm(text);
				String lrmfilter=Common.LikeText(lrm)+"%";
				if(BmkFilter.Length>0) 
				{
					filter=BmkFilter+" and "+ LrmName+" like '"+lrmfilter+"'";
				}
				else 
				{
					filter=LrmName+" like '"+lrmfilter+"'";
				}
				if(_BmkDynamicFilter.Length>0) 
				{
					filter=filter+" and "+_BmkDynamicFilter;
				}
				_dr=this.CurrentDv.Table.Select(filter,this.LrmName);
				// With no prefix hit, the run is looked up as an exact BmName, and the first of
				// several hits is used. If nothing matches and BmCz is false, the typed text
				// becomes Value and 1 is returned.
				if(_dr.Length==0) 
				{
					if(BmkFilter.Length>0) 
					{
						filter=BmkFilter+" and "+ BmName+" = '"+lrm+"'";
					}
					else 
					{
						filter=BmName+" = '"+lrm+"'";
					}
					if(_BmkDynamicFilter.Length>0) 
					{
						filter=filter+" and "+_BmkDynamicFilter;
					}
					_dr=this.CurrentDv.Table.Select(filter);
					if(_dr.Length==0) 
					{
						if(BmCz)
						{
							this.Text=String.Empty;
							base.Value=String.Empty;
						}
						else
						{
							base.Value=this.Text;
							return 1;
						}
					}
					else if(_dr.Length==1) 
					{
						this.Text=(String)_dr[0][McName];
						if(BmCz) 
						{
							base.Value = (String)_dr[0][BmName];
						}
						else 
						{
							base.Value=(String)_dr[0][McName];
						}
					}
					else 
					{
						this.Text=(String)_dr[0][McName];
						if(BmCz) 
						{
							base.Value=(String)_dr[0][BmName];
						}
						else 
						{
							base.Value=(String)_dr[0][McName];
						}
						_CurrentRecord=0;
					}

				}
				else 
				{
					this.Text=(String)_dr[0][McName];
					if(BmCz) 
					{
						base.Value=(String)_dr[0][BmName];
					}
				    else 
					{
						base.Value=(String)_dr[0][McName];
					}
					_CurrentRecord=0;
					
				}

				return _dr.Length;
			}
			return _dr.Length;
		}

		/// <summary>
		/// Public reverse lookup from a code to its name. Text becomes the first matching McName,
		/// or the original code when none match, and the match count is returned. The code is
		/// lower-cased and quotes are doubled rather than removed. Only BmkFilter applies, and
		/// Value is not changed.
		/// </summary>
		public int BMSearch(String code) 
		{
			if(code==null) 
			{
				return 0;
			}
			String text=code.Trim().ToLower();
			if(text.Length == 0) 
			{
				base.Text=String.Empty;
				return 0;
			}
			if(CurrentDv!=null) 
			{
				String escaped=text.Replace("'","''");
				DataRow[] dr;
				if(BmkFilter.Length>0) 
				{
					dr=CurrentDv.Table.Select(BmkFilter+" and "+BmName+" = '"+escaped+"'");
				}
				else 
				{
					dr=CurrentDv.Table.Select(BmName+" = '"+escaped+"'");
				}
				if(dr.Length > 0) 
				{
					base.Text=(String)dr[0][McName];
				}
				else 
				{
					base.Text= code;
				}
				return dr.Length;
			}
			return 0;
		}

		/// <summary>
		/// Stops at the first character at or above 127 and returns the trimmed prefix. For
		/// example, "ab" followed by a non-ASCII character yields "ab".
		/// </summary>
		private string TextToLrm(String text) 
		{
			StringBuilder builder=new StringBuilder();
			char ch=' ';
			for(int i=0;i<text.Length;i++) 
			{
				ch=text[i];
				if(ch<127) 
				{
					builder=builder.Append(ch);
				}
				else 
				{
					return builder.ToString().Trim();
				}
			}
			return builder.ToString().Trim();
		}

		/// <summary>
		/// Each non-empty word becomes a McName like '%word%' condition, and the conditions are
		/// joined with and. "a  b" gives two conditions, because the empty word between the double
		/// space is skipped.
		/// </summary>
		private String SpaceFind(String text) 
		{
			if(text.Trim().Length==0 || text==null) 
			{
				return String.Empty;
			}

			String[] arrText = text.Split(' ');
			ArrayList filterList=new ArrayList();
			for(int i=0;i<arrText.Length;i++) 
			{
				if(arrText[i].Trim().Length > 0) 
				{
					filterList.Add(string.Format(McName+" like '%{0}%'",Common.LikeText(arrText[i].Trim())));
				}
			}


			String[] arrFilter = new string[filterList.Count];
			for(int i=0;i<filterList.Count;i++) 
			{
				arrFilter[i] =(string)filterList[i];
			}
			return String.Join(" and ",arrFilter);

		}

		/// <summary>
		/// The picker opens on the filtered view only when it has rows and the control is not
		/// read-only. AllowShowF1Form is checked in the overload.
		/// </summary>
		private void ShowF1Form() 
		{
			SetDataSource();
			if(CurrentDv!=null && CurrentDv.Count>0 && !base.ReadOnly) 
			{
				ShowF1Form(CurrentDv);
			}
		}

		private void ShowF1Form(DataView dv) 
		{
			if(AllowShowF1Form) 
			{
				// ShowFormType picks the picker style from _lb, overwriting any F1FormType a
				// caller set.
				ShowFormType(_lb);
				fm.BmCz = this.BmCz;
				fm.LbFilter=this.BmkFilter;
				// On OK the chosen name and value are applied and focus returns. A synthetic Enter
				// is then sent with the count at 1, so it passes through without another search.
				// On cancel, _F1Cancel stops the pending Enter in OnKeyDown from being forwarded.
				if(fm.Show(dv,F1FormType,this.Text) == DialogResult.OK) 
				{
					// Pending window messages are processed before the text is changed.
					System.Windows.Forms.Application.DoEvents();	
					this.Text= fm.CurrentMc;
					UCControlEx.Value=fm.CurrentValue;
					this.Focus();
					this.SelectionStart = this.TextLength;
					_PressEnterCount=1;
					OnKeyDown(new KeyEventArgs(Keys.Enter));
				}
				else 
				{
					_F1Cancel=true;
					this.Focus();
					_PressEnterCount=0;
				}
			}
		}

		protected override void OnValueChanged(EventArgs e)
		{
			base.OnValueChanged(e);
			UCControlEx.Value=base.Value;

		}

		/// <summary> 
		/// 处理F1窗口的形态
		/// 1u1z	监所F1窗口
		/// 1c1z	省市F1窗口
		/// 1c		市县F1窗口
		/// 默认	普通F1窗口
		/// </summary>
		private void ShowFormType(String lb) 
		{
			// The pair checks match anywhere in the string and run in order, so a string
			// containing both pairs takes the first branch. "1c" must be the whole trimmed,
			// lower-cased string.
			String lbTemp = lb.Trim().ToLower();
			if(lbTemp.IndexOf("1u1z")>=0 || lbTemp.IndexOf("1z1u")>=0)  //监所
			{
				this.F1FormType=F1Type.Prison;
			}
			else if(lbTemp.IndexOf("1c1z")>=0 || lbTemp.IndexOf("1z1c")>=0)//省市
			{
				this.F1FormType=F1Type.CountryPrison;
			}
			else if(lbTemp=="1c")  //市县
			{
				this.F1FormType=F1Type.Country;
			}
			else 
			{
				this.F1FormType=F1Type.Default;
			}
		}

		#region IControlEx 成员

		public UCControlEx UCControlEx
		{
			get { return _UCControlEx; }
		}

		#endregion
	}
}
