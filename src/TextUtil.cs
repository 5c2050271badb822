namespace ZALNENOR.Controls
{
	///	<summary>Utility methods for text manipulation.</summary>
	///	<remarks>
	///	This class contains a series of methods that are useful for
	///	Windows Forms development, and that are specially useful for
	///	text measuring and string prettification.
	/// </remarks>
	using System.Drawing;



	public class TextUtil
	{
		///	<summary>
		///	Measures a string width and returns the string  text dimensions.
		/// </summary>
		///	<remarks>
		///	This method measures the passed text and returns the smaller possible 
		///	rectangle that can be used to display it within the given size.
		///	</remarks>
		///	<param name="graphics">Graphics used to measure the text.</param>
		///	<param name="text">Text do be measured.</param>
		///	<param name="font">Font used to do the measuring.</param>
		///	<param name="size">Max space avaliable to the text.</param>
		///	<returns>The size of the minimum possible room that can hold the text.</returns>
		public static Size GetTextSize(Graphics graphics, string text, Font font, Size size)
		{
			if (text.Length == 0) return Size.Empty;

			StringFormat format = new StringFormat();
			format.FormatFlags = StringFormatFlags.FitBlackBox;
			RectangleF r = new RectangleF(0, 0, size.Width, size.Height);
			CharacterRange[] cRanges;
			Region[] characterRegions;
			Rectangle rText;

			cRanges = new CharacterRange[] { new CharacterRange(0, text.Length) };
			characterRegions = new Region[1];
			format.SetMeasurableCharacterRanges(cRanges);
			characterRegions = graphics.MeasureCharacterRanges(text, font, r, format);
			rText = Rectangle.Round(characterRegions[0].GetBounds(graphics));
			characterRegions[0].Dispose();
			format.Dispose();
			return new Size(rText.Width, rText.Height);
		}

		private TextUtil() {}
	}
}
