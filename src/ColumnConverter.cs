/*
 * Type converters for the designer property grid. A Column is shown by its ColumnName, and a
 * ColumnCollection is shown with blank summary text while still expanding into its items.
 */
using System;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Drawing.Design;

namespace ZALNENOR.Controls
{
	internal class ColumnConverter:ExpandableObjectConverter
	{
		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType) 
		{
			// A string target gives ColumnName. Any other target type for a Column returns its
			// EditorControl object instead of converting. Values that are not a Column go to the
			// base converter.
			if (destType == typeof(string) && value is Column)
			{  
				return ((Column)value).ColumnName;  
			}
			else
			{
				if (value is Column)
				{
					return ((Column)value).EditorControl;  
				} 
			}
			
			return base.ConvertTo(context, culture, value, destType);
		}

	}

	internal class ColumnsCollectionConverter:ExpandableObjectConverter
	{
		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType) 
		{
			// Blank text for every target type, so the grid row shows no summary.
			if( value is ColumnCollection)
				return string.Empty ;
			return base.ConvertTo (context, culture, value, destType);
		}

	}

}
