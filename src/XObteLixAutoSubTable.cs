/*
 * Renders an editable sub-table. It writes a header row with one cell per configured column and an
 * add-row button, then body rows in which each column cell renders that column's content controls
 * and a final cell holds a delete-row button. Columns are filled from the control's inner markup.
 * DefaultRowCount, kept in view state, sets how many body rows are written at run time. When that
 * count is above 1, OnPreRender also passes it to client script as a startup call that names the
 * table by "<ID>_AutoTable", the same id Render puts on the table element.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BelteMex;
using System.ComponentModel;
namespace BelteMex
{
    [
    DefaultProperty("DefaultRowCount"),
    ParseChildren(true, "Columns"),
    ToolboxData("<{0}:XObteLixAutoSubTable  runat=server></{0}:XObteLixAutoSubTable>")
    ]
    public class XObteLixAutoSubTable : CompositeControl
    {
        private List<NSAutoSubTableColumn> _columns;

        public XObteLixAutoSubTable()
        {
            this.EnsureChildControls();
        }

        [
        Category("NewSee属性"),
        Description("子表默认显示的行数")
        ]
        public virtual int DefaultRowCount
        {
            get
            {
                this.EnsureChildControls();
                // An unset view-state entry converts to 0, so a fresh control reports one row.
                int count = Convert.ToInt32(ViewState["DefaultRowCount"]);
                if (count == 0)
                {
                    count = 1;
                }
                return count;
            }
            set
            {
                this.EnsureChildControls();
                // A 0 is stored as 1 so the getter and setter agree; any other value, negative
                // included, is stored as given.
                if (value == 0)
                {
                    value = 1;
                }
                ViewState["DefaultRowCount"] = value;
            }
        }

        [
            PersistenceMode(PersistenceMode.InnerDefaultProperty),
            TypeConverter(typeof(CollectionConverter)),
            Category("NewSee属性"),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
            Description("对子表的列进行设置")
        ]
        public List<NSAutoSubTableColumn> Columns
        {
            get
            {
                this.EnsureChildControls();
                if (_columns == null)
                {
                    _columns = new List<NSAutoSubTableColumn>();
                }
                return _columns;
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            if (!this.DesignMode)
            {
                // One row needs no client setup, so the script is registered only for counts of 2
                // or more. For ID "Sub1" and DefaultRowCount 3 it emits
                // AddInitArgument({TableId:'Sub1_AutoTable',DefaultRowCount:3}).
                if (this.DefaultRowCount > 1)
                {
                    string sScript = "ObteLix.Form.AutoSubTable.AddInitArgument({TableId:'" + this.ID + "_AutoTable',DefaultRowCount:" + this.DefaultRowCount + "});";
                    // The script key names this table, so each sub-table on a page registers its own.
                    this.Page.ClientScript .RegisterStartupScript(this.Page.GetType(), "InitialArguments" + this.UniqueID, sScript, true);
                }
            }
            base.OnPreRender(e);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            string tableId = this.ID + "_AutoTable";
            //输出表格
            writer.Write("<table width='100%' id='" + tableId + "' class='innerTable autoSubTable' border='0' cellSpacing='0' cellPadding='0' dynamicarea='1,1' >");
            //输出表头
            writer.Write("<tr class='innerTableHeader autoSubTableHeader'>");
            for (int i = 0; i < this.Columns.Count; i++)
            {
                // A ColumnWidth of 0 writes an empty width attribute and leaves the browser to
                // size the column; Title is written into the cell as-is.
                writer.Write(string.Format("<td width='{0}'>{1}</td>", (this.Columns[i].ColumnWidth == 0 ? "" : this.Columns[i].ColumnWidth.ToString()), this.Columns[i].Title));
            }
            // This extra header cell lines up with the delete-button cell that WriteRow appends,
            // so header and body rows have the same number of cells.
            writer.Write(string.Format("<td class='tdRight' width='{0}'>{1}</td>", "20", "<input title='点击新增一行' class='button btnAddSubRow' id='btnAddSubRow'  onclick='AddSubRow(\"" + tableId + "\");' type='button' value=' '/>")); 
            writer.Write("</tr>");
            //输出表格内容

            if (!this.DesignMode)
            {
                // At run time DefaultRowCount rows are written, each from the same column content
                // controls, and a negative count writes none; the designer always gets a single
                // sample row.
                for (int i = 0; i < this.DefaultRowCount; i++)
                {
                    WriteRow(writer);
                }
            }
            else
            {
                WriteRow(writer);
            }
            writer.Write("</table>");
        }

        /// <summary>
        /// Writes one body row. Each column cell renders every control in that column's ContentList
        /// in list order, and a trailing cell holds the delete button, which passes its own element
        /// to DeleteSubRow.
        /// </summary>
        private void WriteRow(HtmlTextWriter writer)
        {
            writer.Write("<tr>");
            for (int j = 0; j < this.Columns.Count; j++)
            {
                writer.Write("<td >");
                for (int i = 0; i < this.Columns[j].ContentList.Count; i++)
                {
                    this.Columns[j].ContentList[i].RenderControl(writer);
                }
                writer.Write("</td>");
            }
            writer.Write(string.Format("<td class='tdRight' width='{0}'>{1}</td>", "20", "<input title='删除此行' class='button btnDeleteSubRow' id='btnDeleteSubRow'  onclick='DeleteSubRow(this);' type='button' value=' '/>"));  
            writer.Write("</tr>");
        }
    }
}
