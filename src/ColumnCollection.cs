/*
 * Keeps Column objects in order and lets the designer's property grid list each one as its own
 * entry. Because it implements ICustomTypeDescriptor, the grid asks it for properties.
 * GetProperties answers with one ColumnsCollectionPropertyDescriptor per position, and each
 * descriptor reads its column back through the integer indexer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;

namespace ZALNENOR.Controls
{
    public class ColumnCollection : CollectionBase, ICustomTypeDescriptor
    {

        public void Add(Column emp)
        {
            List.Add(emp);
        }
        public void Remove(Column emp)
        {
            List.Remove(emp);
        }
        public Column this[int index]
        {
            get { return (Column)List[index]; }
        }
        /// <summary>
        /// Compares lowercased names, so lookup ignores case; it returns the first match, or null
        /// when no column has that name.
        /// </summary>
        public Column this[string ColumnName]
        {
            get
            {
                for (int i = 0; i < List.Count; i++)
                {
                    if (((Column)List[i]).ColumnName.ToLower() == ColumnName.ToLower())
                    {
                        return (Column)List[i];
                    }
                }
                return null;
            }
        }

        #region ICustomTypeDescriptor 成员

        /// <summary>
        /// Passing true tells TypeDescriptor to skip this object's own ICustomTypeDescriptor
        /// members, so these calls get the default metadata instead of calling back into this
        /// class.
        /// </summary>
        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        /// <summary>
        /// The attribute filter is ignored; the result is always one entry per column.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return GetProperties();
        }

        public PropertyDescriptorCollection GetProperties()
        {
            // Rebuilt on every call, so the grid sees added or removed columns on its next
            // request; three columns give entries #0, #1 and #2.
            PropertyDescriptorCollection pds = new PropertyDescriptorCollection(null);
            for (int i = 0; i < List.Count; i++)
            {
                ColumnsCollectionPropertyDescriptor pd = new ColumnsCollectionPropertyDescriptor(this, i);
                pds.Add(pd);
            }
            return pds;
        }

        #endregion
    }
}
