/*
 * Presents the column at one position of a ColumnCollection as a grid property named #n. It keeps
 * only the collection and the index, so each read looks the column up again at that position.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace ZALNENOR.Controls
{
    public class ColumnsCollectionPropertyDescriptor : PropertyDescriptor
    {
        ColumnCollection collection = null;
        int index = -1;

        public ColumnsCollectionPropertyDescriptor(ColumnCollection coll, int idx) : base("#" + idx.ToString(), null)
        {
            this.collection = coll;
            this.index = idx;
        }

        public override AttributeCollection Attributes
        {
            get { return new AttributeCollection(null); }
        }

        public override bool CanResetValue(object component)
        {
            return true;
        }

        public override Type ComponentType
        {
            get { return this.collection.GetType(); }
        }

        public override string DisplayName
        {
            get
            {
                return this.collection[index].ColumnName;
            }
        }

        public override string Description
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// The component argument is ignored; the value always comes from the stored collection and
        /// index.
        /// </summary>
        public override object GetValue(object component)
        {
            return this.collection[index];
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }
        public override string Name
        {
            get { return "#" + index.ToString(); }
        }

        /// <summary>
        /// The element's runtime type lets the grid apply the TypeConverter declared on Column.
        /// </summary>
        public override Type PropertyType
        {
            get { return this.collection[index].GetType(); }
        }

        public override void ResetValue(object component)
        {
        }
        public override bool ShouldSerializeValue(object component)
        {
            return true;
        }

        /// <summary>
        /// Does nothing, so assigning a new value through the grid leaves the collection unchanged.
        /// </summary>
        public override void SetValue(object component, object value)
        {
        }
    }
}
