/*
 * Gives designers the properties of XObteLixTextBox in a fixed order. GetProperties reads them
 * from the type rather than from the value passed in, and Sort puts the listed names first, with
 * unlisted properties after them.
 */
using System;
using System.ComponentModel;

namespace BelteMex
{
    /// <summary>
    /// Supplies the property list for XObteLixTextBox in the order given below.
    /// </summary>
    public class XObteLixTextBoxConverter:TypeConverter 
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context,
        object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(typeof(XObteLixTextBox), attributes);

            return pdc.Sort(new string[] { "XDataBind", "Bookmark", "TextAlign", "Express", "Format", "MaxLength", "Min",
                                   "Max", "DisableExpress", "HiddenExpress", "HiddenInput",
                                    "DisableBehavior",  "DisableCssClass","AutoHeight",
                                     "CssClass","TextMode"
                });
        }


        /// <summary>
        /// Returning true tells callers that GetProperties is available.
        /// </summary>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
    }
}
