using System;
using System.ComponentModel;
using System.Linq;

namespace GarnoFen
{
    /// <summary>
    /// What a settings dialog hands its PropertyGrid: the properties of one category of its
    /// owner, edited on the owner. Mono's grid ignores BrowsableAttributes and would list every
    /// property of the Form.
    /// </summary>
    public sealed class CategoryView : CustomTypeDescriptor
    {
        private readonly object m_Owner;
        private readonly string m_Category;

        public CategoryView(object owner, string category)
            : base(TypeDescriptor.GetProvider(owner).GetTypeDescriptor(owner))
        {
            m_Owner = owner;
            m_Category = category;
        }

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return new PropertyDescriptorCollection(base.GetProperties(attributes).Cast<PropertyDescriptor>().Where(property => property.Category == m_Category).ToArray());
        }

        public override PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(null);
        }

        public override object GetPropertyOwner(PropertyDescriptor pd)
        {
            return m_Owner;
        }
    }
}
