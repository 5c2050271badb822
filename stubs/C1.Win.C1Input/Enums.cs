// Stand-in for ComponentOne's C1Input assembly (C1.Win.C1Input), written from the callers in this
// library's src/; only the members they use.
using System;

namespace C1.Win.C1Input
{
	/// <summary>
	/// Buttons a C1DropDownControl shows at its right edge.
	/// </summary>
	[Flags]
	public enum DropDownControlButtonFlags
	{
		None = 0,
		DropDown = 1
	}

	/// <summary>
	/// Where the caret goes when the control is entered.
	/// </summary>
	public enum InitialSelectionEnum
	{
		SelectAll,
		CaretAtStart,
		CaretAtEnd
	}

	/// <summary>
	/// How the drop-down form lines up with its owner control.
	/// </summary>
	public enum DropDownFormAlignmentEnum
	{
		Default,
		Left,
		Center,
		Right
	}
}
