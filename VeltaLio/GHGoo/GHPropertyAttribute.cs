using System;

namespace VeltaLio.GHGoo
{
    /// <summary>
    /// Tags a goo property for GH_ApiModelComponentBase: every tagged property becomes an output,
    /// and the editable ones also become inputs. Without arguments the property is editable.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class GHPropertyAttribute : Attribute
    {
        public bool IsEditable { get; }

        public string Description { get; }

        public GHPropertyAttribute() : this(true)
        {
        }

        public GHPropertyAttribute(bool isEditable) : this(isEditable, "")
        {
        }

        public GHPropertyAttribute(bool isEditable, string description)
        {
            IsEditable = isEditable;
            Description = description;
        }
    }
}
