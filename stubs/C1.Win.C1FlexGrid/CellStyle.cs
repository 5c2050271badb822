// Stand-in for ComponentOne's C1FlexGrid (C1.Win.C1FlexGrid), written from the library's callers in src/.
// Cell styles: each style holds only what was set on it; painting merges them over the grid's base style.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;

namespace C1.Win.C1FlexGrid
{
	public class CellStyle
	{
		private string _name;
		private Color? _backColor;
		private Color? _foreColor;
		private Font _font;
		private TextAlignEnum? _textAlign;
		private Margins _margins;

		internal CellStyle(string name)
		{
			_name = name;
		}

		public string Name
		{
			get { return _name; }
		}

		public Color BackColor
		{
			get { return _backColor ?? SystemColors.Window; }
			set { _backColor = value; }
		}

		public Color ForeColor
		{
			get { return _foreColor ?? SystemColors.WindowText; }
			set { _foreColor = value; }
		}

		public Font Font
		{
			get { return _font ?? System.Windows.Forms.Control.DefaultFont; }
			set { _font = value; }
		}

		public TextAlignEnum TextAlign
		{
			get { return _textAlign ?? TextAlignEnum.GeneralCenter; }
			set { _textAlign = value; }
		}

		public Margins Margins
		{
			get { return _margins ?? new Margins(1, 1, 1, 1); }
			set { _margins = value; }
		}

		/// <summary>Copies onto this style every property that was set on the other one.</summary>
		internal void MergeFrom(CellStyle s)
		{
			if (s == null)
			{
				return;
			}
			if (s._backColor.HasValue) _backColor = s._backColor;
			if (s._foreColor.HasValue) _foreColor = s._foreColor;
			if (s._font != null) _font = s._font;
			if (s._textAlign.HasValue) _textAlign = s._textAlign;
			if (s._margins != null) _margins = s._margins;
		}

		/// <summary>Reads "Key:Value;" pairs as written in a style string (Border and unknown keys are ignored).</summary>
		internal void Parse(string definition)
		{
			foreach (string pair in definition.Split(';'))
			{
				int colon = pair.IndexOf(':');
				if (colon < 0)
				{
					continue;
				}
				string key = pair.Substring(0, colon).Trim();
				string value = pair.Substring(colon + 1).Trim();
				if (key == "BackColor")
				{
					BackColor = Color.FromName(value);
				}
				else if (key == "ForeColor")
				{
					ForeColor = Color.FromName(value);
				}
				else if (key == "TextAlign")
				{
					TextAlign = (TextAlignEnum)Enum.Parse(typeof(TextAlignEnum), value);
				}
			}
		}
	}

	public class CellStyleCollection
	{
		private Dictionary<string, CellStyle> _styles = new Dictionary<string, CellStyle>();
		private static readonly string[] BuiltIn = { "Normal", "Fixed", "Highlight", "EmptyArea" };
		internal C1FlexGrid Grid;

		public CellStyleCollection()
		{
			foreach (string name in BuiltIn)
			{
				_styles[name] = new CellStyle(name);
			}
			Fixed.BackColor = SystemColors.Control;
			Fixed.ForeColor = SystemColors.ControlText;
			Highlight.BackColor = SystemColors.Highlight;
			Highlight.ForeColor = SystemColors.HighlightText;
			EmptyArea.BackColor = SystemColors.AppWorkspace;
		}

		/// <summary>Builds the styles from "Name{Key:Value;...}" entries separated by tabs.</summary>
		public CellStyleCollection(string definitions) : this()
		{
			foreach (string entry in definitions.Split('\t'))
			{
				int brace = entry.IndexOf('{');
				if (brace <= 0)
				{
					continue;
				}
				string name = entry.Substring(0, brace).Trim();
				Add(name).Parse(entry.Substring(brace + 1).TrimEnd('}'));
			}
		}

		public CellStyle Normal
		{
			get { return _styles["Normal"]; }
		}

		public CellStyle Fixed
		{
			get { return _styles["Fixed"]; }
		}

		public CellStyle Highlight
		{
			get { return _styles["Highlight"]; }
		}

		public CellStyle EmptyArea
		{
			get { return _styles["EmptyArea"]; }
		}

		public int Count
		{
			get { return _styles.Count; }
		}

		public CellStyle this[string name]
		{
			get
			{
				CellStyle s;
				return _styles.TryGetValue(name, out s) ? s : null;
			}
		}

		/// <summary>Returns the style of that name, making it first if there is none.</summary>
		public CellStyle Add(string name)
		{
			CellStyle s = this[name];
			if (s == null)
			{
				s = new CellStyle(name);
				_styles[name] = s;
			}
			return s;
		}

		/// <summary>Drops the added styles and the cells' own styles; the built-in styles stay.</summary>
		public void Clear()
		{
			foreach (string name in new List<string>(_styles.Keys))
			{
				if (Array.IndexOf(BuiltIn, name) < 0)
				{
					_styles.Remove(name);
				}
			}
			if (Grid != null)
			{
				Grid.ClearCellStyles();
			}
		}
	}
}
