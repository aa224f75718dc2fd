/*
 * Renders a sub-table that looks like the first version in the designer. At run time it instead
 * lays a single record out as a grid of title/content cell pairs, with MaxColumnNum pairs to a
 * row. Render works out how many table rows one record spans (intBlockCount), writes that number
 * into the table's dynamicarea attribute and hands it to WriteRow. WriteRow emits the rows and
 * puts the add and delete buttons at the end of the first one, passing intBlockCount to
 * DeleteSubRowV2. The run-time table holds one record; DefaultRowCount reaches the browser only
 * through the startup script that OnPreRender registers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    ToolboxData("<{0}:XObteLixAutoSubTableV2  runat=server></{0}:XObteLixAutoSubTableV2>")
    ]
    public class XObteLixAutoSubTableV2 : CompositeControl
    {
        private List<NSAutoSubTableColumn> _columns;
        /// <summary>
        /// Set in the run-time branch of Render before WriteRow reads it for the AddSubRow call.
        /// </summary>
        private string tableId;   
        public XObteLixAutoSubTableV2()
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
                // An unset entry converts to 0 and is reported as one row; a stored 0 is never
                // kept because the setter turns it into 1.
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
        /// <summary>
        /// 字表中每行最大列数
        /// </summary>
         [
        Category("NewSee属性"),
        Description("字表中每行最大列数"),
        DefaultValue(typeof(int), "3")
        ]
        public virtual int MaxColumnNum
        {
            get {
                // An unset entry and a stored 0 both read back as 3, so the getter never yields 0
                // for the modulo arithmetic in WriteRow; any other stored value is returned
                // unchanged.
                if (ViewState["MaxColumnNum"] == null || (int)ViewState["MaxColumnNum"] == 0)
                {
                    return 3;
                }
                return (int)ViewState["MaxColumnNum"]; 
            }
            set { ViewState["MaxColumnNum"] = value; }
        }

        protected override void OnPreRender(EventArgs e)
        {
            if (!this.DesignMode)
            {
                // As in the first version, a single row registers no script.
                if (this.DefaultRowCount > 1)
                {
                    string sScript = "ObteLix.Form.AutoSubTable.AddInitArgument({TableId:'" + this.ID + "_AutoTable',DefaultRowCount:" + this.DefaultRowCount + "});";
                    this.Page.ClientScript.RegisterStartupScript(this.Page.GetType(), "InitialArguments" + this.UniqueID, sScript, true);
                }
            }
            base.OnPreRender(e);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (this.DesignMode)
            {
                string tableId = this.ID + "_AutoTable";
                //输出表格
                 writer.Write("<table width='100%' id='" + tableId + "' class='innerTable autoSubTable' border='0' cellSpacing='0' cellPadding='0' dynamicarea='1,1' >");
                //输出表头
                writer.Write("<tr class='innerTableHeader autoSubTableHeader'>");
                for (int i = 0; i < this.Columns.Count; i++)
                {
                    writer.Write(string.Format("<td width='{0}'>{1}</td>", (this.Columns[i].ColumnWidth == 0 ? "" : this.Columns[i].ColumnWidth.ToString()), this.Columns[i].Title));
                }
                writer.Write(string.Format("<td class='tdRight' width='{0}'>{1}</td>", "20", "<input title='点击新增一行' class='button btnAddSubRow' id='btnAddSubRow'  onclick='AddSubRow(\"" + tableId + "\");' type='button' value=' '/>"));
                writer.Write("</tr>");
                // The designer preview writes DefaultRowCount identical rows through
                // DesignWriteRow, so it shows the configured row count rather than the run-time
                // grid.
                for (int i = 0; i < this.DefaultRowCount; i++)
                {
                    DesignWriteRow(writer);
                }
            }
            else
            {
                // decimal.Divide keeps the fraction so Ceiling counts a partly filled last row.
                // With 5 columns and MaxColumnNum 3, 5/3 ≈ 1.67 rounds up to 2, where integer
                // division would give 1. No columns gives 0.
                int intBlockCount = (int)Math.Ceiling(decimal.Divide(Columns.Count, MaxColumnNum));
                this.tableId = this.ID + "_AutoTable";
                //输出表格
                writer.Write("<table width='100%' id='" + tableId + "' class='innerTable autoSubTable' border='0' cellSpacing='0' cellPadding='0' dynamicarea='0," + intBlockCount + "' >");
                //输出表内容
                WriteRow(writer,intBlockCount);
            }
            writer.Write("</table>");
        }


        /// <summary>
        /// 设计态和原来一样
        /// </summary>
        /// <param name="writer"></param>
        private void DesignWriteRow(HtmlTextWriter writer)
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


        /// <summary>
        /// 运行时表格布局
        /// </summary>
        /// <param name="writer"></param>
        private void WriteRow(HtmlTextWriter writer,int intBlockCount)
        {
            // Capping MaxColumnNum at the column count lets a record with fewer columns than the
            // limit fill its first row. With 2 columns and a limit of 3 the cap makes it 2, so at
            // j = 1 the button branch runs. Without the cap the padding branch would run and no
            // buttons would be written. The capped value is stored back in view state through the
            // setter.
            MaxColumnNum = Columns.Count < MaxColumnNum ? Columns.Count : MaxColumnNum;
            int mod = 0;
            for (int j = 0; j < this.Columns.Count; j++)
            {
                // A new row opens at each multiple of MaxColumnNum; with 3 per row that happens at
                // j = 0, 3 and 6.
                if (j % MaxColumnNum == 0)
                    writer.Write("<tr>");
                // Each column takes two cells: its title in an oddInnerTd cell and its content
                // controls in the next cell.
                writer.Write("<td class=\"oddInnerTd\">");
                writer.Write(this.Columns[j].Title);
                writer.Write("</td >");
                writer.Write("<td >");
                for (int i = 0; i < this.Columns[j].ContentList.Count; i++)
                {
                    this.Columns[j].ContentList[i].RenderControl(writer);
                }
                writer.Write("</td>");
                // A full row is closed here. Only the first row (j + 1 equal to MaxColumnNum) gets
                // the add and delete buttons, and mod is incremented after they are written. Later
                // full rows get an empty cell in that position so every row has the same cell
                // count.
                if ((j+1) % MaxColumnNum == 0)
                {
                    if (j+1== MaxColumnNum)
                    {
                        writer.Write(string.Format("<td class='tdRight' >{0}{1}</td>", "<input title='点击新增一行' class='button btnAddSubRow' id='btnAddSubRow'  onclick='AddSubRow(\"" + tableId + "\");' type='button' value=' '/>", "<input title='删除此行' class='button btnDeleteSubRow' id='btnDeleteSubRow'  onclick='DeleteSubRowV2(this," + mod + "," + intBlockCount + ");' type='button' value=' '/>"));
                        mod++;
                    }
                    else 
                    {
                        writer.Write("<td></td>");
                    }
                    writer.Write("</tr>");
                }

                //如果是最后一个则补齐
                if ((j + 1) == this.Columns.Count && (this.Columns.Count % MaxColumnNum != 0))
                {
                    int  num=MaxColumnNum - this.Columns.Count % MaxColumnNum;
                    for ( int a = 0; a < num; a++)
                        writer.Write("<td class=\"oddInnerTd\"></td><td></td>");
                    writer.Write("<td></td>");
                    writer.Write("</tr>");
                }

            }
        }
    }
}
