// Stand-in for ComponentOne's C1FlexGrid (C1.Win.C1FlexGrid), written from the library's callers in src/.
// Enumerations the callers name.
using System;

namespace C1.Win.C1FlexGrid
{
	public enum DrawModeEnum
	{
		Normal,
		OwnerDraw
	}

	public enum KeyActionEnum
	{
		None,
		MoveDown,
		MoveAcross,
		MoveAcrossOut
	}

	public enum HighLightEnum
	{
		Never,
		Always,
		WithFocus
	}

	public enum SelectionModeEnum
	{
		Default,
		Cell,
		CellRange,
		Row,
		RowRange,
		Column,
		ColumnRange,
		ListBox
	}

	public enum FocusRectEnum
	{
		None,
		Light,
		Heavy
	}

	[Flags]
	public enum AllowResizingEnum
	{
		None = 0,
		Columns = 1,
		Rows = 2,
		Both = 3
	}

	public enum TextAlignEnum
	{
		LeftTop,
		LeftCenter,
		LeftBottom,
		CenterTop,
		CenterCenter,
		CenterBottom,
		RightTop,
		RightCenter,
		RightBottom,
		GeneralTop,
		GeneralCenter,
		GeneralBottom
	}

	public enum FileFormatEnum
	{
		TextTab,
		TextComma
	}

	/// <summary>
	/// Unlike the library's flags enum, this stub has no Flags attribute and lacks combinable
	/// members such as IgnoreCase.
	/// </summary>
	public enum SortFlags
	{
		None,
		Ascending,
		Descending
	}
}

namespace C1.Win.C1FlexGrid.Util.BaseControls
{
	public enum BorderStyleEnum
	{
		None,
		FixedSingle,
		Fixed3D
	}
}
