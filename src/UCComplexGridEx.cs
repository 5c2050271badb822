/*
 * Companion for UCComplexGrid. Its data source setter and data binding both assign the grid's
 * DataSource directly, ignoring the property name and member; the getter still returns the base
 * value.
 */
using System;
using System.Windows.Forms;

namespace ZALNENOR.Controls
{
	public class UCComplexGridEx:UCCodeInputEx
	{
		public UCComplexGridEx(Control c):base(c)
		{
			_UCControlEx=c;
		}
		public override object UCDataSource {get{return base.UCDataSource;}set{((UCComplexGrid)_UCControlEx).DataSource=value;}}
		protected override void databindings(String propertyName,Object dataSource,String dataMember) 
		{
			UCDataSource=dataSource;
		}
	}
}
