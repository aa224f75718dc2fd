/*
 * A form browse button that opens a user-selection page and describes the shape of the member
 * record that page returns. The constructor points the button at the selection page, and the
 * MultiSelect and AppendMode settings reach the client in two ways: as render attributes and, with
 * Target, inside the ExtParam string. GetTableDefine lists the fixed member columns and then adds
 * extension columns read from the server when connection data is given. All three settings are
 * kept in ViewState, so they survive postbacks.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web;
using XFormDesigner.Framework;
using BPM.Client;
using BPM;

namespace BelteMex
{
    [ToolboxData("<{0}:NSelectUserButton runat=server Width=\"21px\"></{0}:NSelectUserButton>")]
    [TypeConverter(typeof(XSelectUserButtonConverter))]
    public class NSelectUserButton : XBrowserButton, ITableDefineService
    {
        /// <summary>
        /// Sets the defaults for a new button: the label is "...", any height is cleared, and the
        /// target is the selection page under the application root.
        /// </summary>
        public NSelectUserButton()
        {
            this.Text = "...";
            this.Height = Unit.Empty;

            this.NavigateUrl = "~\\FormSupport\\SelUser.aspx";
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            // These are added before the base call so that they are written with the base
            // attributes. They take the ToString form of each value, such as "True" or
            // "AppendMode".
            this.Attributes.Add("MultiSelect", this.MultiSelect.ToString());
            this.Attributes.Add("AppendMode", this.AppendMode.ToString());
            base.AddAttributesToRender(writer);
        }

        protected override void OnPreRender(EventArgs e)
        {
            // The environment is registered before the base pre-render runs.
            Helper35.RegisterEnv(this.Page);
            base.OnPreRender(e);
        }

        #region ITableDefineService Members
        /// <summary>
        /// Returns a table named "SelectMember" with 17 fixed columns, from Account to WWWHomePage.
        /// When cnnData is null, no server call is made and only those 17 columns are returned;
        /// otherwise each extension column of "BPMOU" is added after them.
        /// </summary>
        FlowDataTable ITableDefineService.GetTableDefine(CnnData cnnData)
        {
            FlowDataTable tb = new FlowDataTable("SelectMember");
            tb.Columns.Add(new FlowDataColumn("Account"));                       //'用户名
            tb.Columns.Add(new FlowDataColumn("DisplayName"));                   //'别名简称
            tb.Columns.Add(new FlowDataColumn("MemberFullName"));                //'别名全称
            tb.Columns.Add(new FlowDataColumn("LeaderTitle"));                   //'职位
            tb.Columns.Add(new FlowDataColumn("Department"));                    //'部门名称
            tb.Columns.Add(new FlowDataColumn("Description"));                   //'说明
            tb.Columns.Add(new FlowDataColumn("Sex"));                           //'性别
            tb.Columns.Add(new FlowDataColumn("Birthday"));                      //'生日
            tb.Columns.Add(new FlowDataColumn("HRID"));                          //'人力
            tb.Columns.Add(new FlowDataColumn("DateHired"));                     //'入职日期
            tb.Columns.Add(new FlowDataColumn("Office"));                        //'办公室
            tb.Columns.Add(new FlowDataColumn("CostCenter"));                 //'成本中心
            tb.Columns.Add(new FlowDataColumn("OfficePhone"));                   //'办公室电话
            tb.Columns.Add(new FlowDataColumn("HomePhone"));                     //'住宅电话
            tb.Columns.Add(new FlowDataColumn("Mobile"));                        //'手机
            tb.Columns.Add(new FlowDataColumn("EMail"));                         //'邮箱
            tb.Columns.Add(new FlowDataColumn("WWWHomePage"));                   //'Web页

            DataColumnCollection extCols = null;

            if (cnnData != null)
            {
                BPMConnection cnn = new BPMConnection();
                // Close sits in finally, so it runs even when Open or GetExtColumns throws, and
                // the exception still reaches the caller.
                try
                {
                    cnn.Open(cnnData);
                    extCols = User.GetExtColumns(cnn, "BPMOU");
                }
                finally
                {
                    cnn.Close();
                }
            }

            if (extCols != null)
            {
                // Only the column name is copied; the column's type and other settings from the
                // server are not carried over.
                foreach (DataColumn columnCurrent in extCols)
                    tb.Columns.Add(new FlowDataColumn(columnCurrent.ColumnName));
            }

            return tb;
        }
        #endregion

        [Category("XForm 属性")]
        [DefaultValue(XAppendMode.AppendMode)]
        public virtual XAppendMode AppendMode
        {
            get
            {
                // A missing value, or one of another type, reads as AppendMode, which matches the
                // DefaultValue attribute.
                object obj = ViewState["AppendMode"];
                if (obj is XAppendMode)
                    return (XAppendMode)obj;

                return XAppendMode.AppendMode;
            }
            set
            {
                ViewState["AppendMode"] = value;
            }
        }

        protected override string ExtParam
        {
            get
            {
                // With MultiSelect on and Target "txtUser", this gives "ms=1&Target=txtUser".
                // Target is inserted as stored, and an unset Target leaves "Target=" with an empty
                // value.
                return "ms=" + (this.MultiSelect ? "1" : "0") + "&Target=" + this.Target;
            }
        }

        [Category("XForm 属性")]
        [DefaultValue(false)]
        public virtual bool MultiSelect
        {
            get
            {
                object obj = ViewState["MultiSelect"];
                // Only a stored true gives true, so an unset value reads as false.
                return (obj is bool && ((bool)obj) == true);
            }
            set
            {
                ViewState["MultiSelect"] = value;
            }
        }

        [Category("XForm 属性")]
        [DefaultValue("")]
        public virtual string Target
        {
            get
            {
                object obj = ViewState["Target"];
                return obj == null ? String.Empty : obj.ToString();
            }
            set
            {
                ViewState["Target"] = value;
            }
        }
    }

}
