/*
 * A designer type converter that turns a column-type name into a new control instance and turns a
 * control back into its runtime type name. The same fifteen control types appear both in the
 * switch and in the drop-down list of standard values, so picking any listed entry round-trips
 * through ConvertTo and ConvertFrom. Any input it cannot map falls back to a new XObteLixTextBox.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using XFormDesigner.Framework.Web.UI;

namespace BelteMex
{
    /// <summary>
    /// Summary description for NSAutoSubTableColumnContentConverter
    /// </summary>
    public class NSAutoSubTableColumnContentConverter : ExpandableObjectConverter
    {
        #region Overrides of ExpandableObjectConverter
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType)
        {
            // Only strings are accepted from the property grid; other source types are left to the
            // base converter.
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Type destinationType)
        {
            return destinationType == typeof(Control) || base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Maps a type name, case-insensitive, to a new control instance; empty, null, unknown or
        /// unparsable names all fall back to a new XObteLixTextBox, so this never returns null.
        /// </summary>
        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            System.Web.UI.Control control = null;
            try
            {
                // Non-string values and empty strings skip parsing and get the fallback text box.
                if (value != null && (value is string && !string.IsNullOrEmpty(value.ToString()))
                    )
                {
                    // Enum.Parse with ignoreCase true, so "button" matches Button. An unknown name
                    // throws, and the catch below turns that into the fallback. A numeric string
                    // parses even when no member has that value, so "99" reaches the default case.
                    switch (((NSAutoSubTableColumnType)Enum.Parse(typeof(NSAutoSubTableColumnType), value.ToString(), true)))
                    {
                        case NSAutoSubTableColumnType.HtmlAnchor:
                            {
                                control = new HtmlAnchor();
                                break;
                            }
                        case NSAutoSubTableColumnType.Button:
                            {
                                control = new Button();
                                break;
                            }
                        case NSAutoSubTableColumnType.CheckBox:
                            {
                                control = new CheckBox();
                                break;
                            }
                        case NSAutoSubTableColumnType.DropDownList:
                            {
                                control = new DropDownList();
                                break;
                            }
                        case NSAutoSubTableColumnType.Label:
                            {
                                control = new Label();
                                break;
                            }
                        case NSAutoSubTableColumnType.RadioButton:
                            {
                                control = new RadioButton();
                                break;
                            }
                        case NSAutoSubTableColumnType.XObteLixDateTime:
                            {
                                control = new XObteLixDateTime();
                                break;
                            }
                        case NSAutoSubTableColumnType.XObteLixSelectDepartment:
                            {
                                control = new XObteLixSelectDepartment();
                                break;
                            }
                        case NSAutoSubTableColumnType.XObteLixSelectUser:
                            {
                                control = new XObteLixSelectUser();
                                break;
                            }
                        case NSAutoSubTableColumnType.XObteLixSign:
                            {
                                control = new XObteLixSign();
                                break;
                            }
                        case NSAutoSubTableColumnType.XObteLixTextBox:
                            {
                                control = new XObteLixTextBox();
                                break;
                            }
                        case NSAutoSubTableColumnType.XObteLixAttachments:
                            {
                                control = new XObteLixAttachments();
                                break;
                            }
                        case NSAutoSubTableColumnType.XObteLixCheckBoxList:
                            {
                                control = new XObteLixCheckBoxList();
                                break;
                            }
                        case NSAutoSubTableColumnType.XObteLixRadioButtonList:
                            {
                                control = new XObteLixRadioButtonList();
                                break;
                            }
                        case NSAutoSubTableColumnType.XDropDownList:
                            {
                                control = new XDropDownList();
                                break;
                            }
                        // Reached by enum values that have no case of their own, such as an
                        // undefined numeric value.
                        default:
                            {
                                //文本框
                                control = new XObteLixTextBox();
                                break;
                            }
                    }
                }
                else
                {
                    control = new XObteLixTextBox();
                }
            }
            catch (Exception)
            {

                //文本框
                control = new XObteLixTextBox();
            }
            return control;
        }

        /// <summary>
        /// Writes the runtime type name, for example "DropDownList", which ConvertFrom parses back
        /// when the enum has a member of that name. A subclass writes its own name, and if that
        /// name is not an enum member it reads back as a text box. A null or non-Control value
        /// gives "".
        /// </summary>
        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType)
        {
            Control c = value as Control;
            if (c == null)
                return "";

            return c.GetType().Name;
        }

        /// <summary>
        /// Builds fresh instances on every call; list order is the order shown in the drop-down,
        /// and each entry is displayed through ConvertTo as its type name.
        /// </summary>
        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
        {
            System.Collections.ArrayList list = new System.Collections.ArrayList();
            list.Add(new XObteLixTextBox());
            list.Add(new XObteLixSelectUser());
            list.Add(new XObteLixSelectDepartment());
            list.Add(new XObteLixSign());
            list.Add(new XObteLixDateTime());
            list.Add(new CheckBox());
            list.Add(new RadioButton());
            list.Add(new Button());
            list.Add(new DropDownList());
            list.Add(new Label());
            list.Add(new XObteLixAttachments());
            list.Add(new HtmlAnchor());
            list.Add(new XObteLixCheckBoxList());
            list.Add(new XObteLixRadioButtonList());
            list.Add(new XDropDownList());
            return new StandardValuesCollection(list);

        }

        public override bool GetStandardValuesExclusive(System.ComponentModel.ITypeDescriptorContext context)
        {
            // Non-exclusive, so a typed name outside the list is allowed and still goes through
            // ConvertFrom and its text-box fallback.
            return false;
        }

        public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
        {
            return true;
        }
        #endregion
    }
}
