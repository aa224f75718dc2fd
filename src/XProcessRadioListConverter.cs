/*
 * Supplies a designer property list for XProcessRadioList: when a designer or property grid asks
 * for properties, it gets that type's descriptors, filtered by the given attributes and placed in
 * a fixed display order.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Data.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security.Authentication;
using System.Security.Permissions;
using System.Security.Principal;
using System.Security;
using COSystemLib;
using System.ServiceModel;
using System.Data.Linq.Mapping;
using System.Web.UI.WebControls.WebParts;
using System.ServiceModel.Description;
using System.Web.Services.Protocols;
using System.Web.Services;
using System.Data.SqlTypes;
using BPM;
using BPM.Client;
using XFormDesigner.Framework;
namespace BelteMex
{
    /// <summary>
    /// XProcess 활동에 대한 속성정보를 처리한다.
    /// </summary>
    public class XProcessRadioListConverter: TypeConverter 
    {
        /// <summary>
        /// Descriptors come from the XProcessRadioList type, not from the value passed in, so every
        /// instance shows the same property set.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection pds= TypeDescriptor.GetProperties(typeof(XProcessRadioList), attributes);
            // Sort places the named properties first in this exact order, and any remaining
            // properties follow alphabetically.
            return pds.Sort(new string[]
            {
                "DataMap",
                "PositionDisplayType",
                "ProcessBtnCssClass",
                "SystemBtnCssClass",
                "PositionTextCssClass",
                "DorpDownListCssClass",
                "CloseBtnCssClass",
                "ActionButtonVisible",
                "SaveButtonVisible",
                "SystemButtonVisible",
                "CloseButtonVisible",
                "InvalidImplicitLink",
                "PrintOut",
                "Language"
            });
        }

        /// <summary>
        /// Returning true tells the caller to use GetProperties above, which lets a property grid
        /// expand this object's properties.
        /// </summary>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

    }
}
