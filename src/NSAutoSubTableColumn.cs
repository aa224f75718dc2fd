/*
 * Describes one column of a sub-table through designer-visible properties: width, title, a numeric
 * column type and its content control. ParseChildren(true, "ContentList") makes the inner markup
 * fill ContentList. Content is a one-item view of that list: reading it returns the first parsed
 * child, and setting it replaces the whole list. In the property grid, Content is edited as a type
 * name through NSAutoSubTableColumnContentConverter, which creates a new control from that name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace BelteMex
{
    [DefaultProperty("Content"), TypeConverter(typeof(ExpandableObjectConverter)), ParseChildren(true, "ContentList"), ToolboxData("<{0}:NSAutoSubTableColumn  runat=server></{0}:NSAutoSubTableColumn>"), ToolboxItem(false)]
    public class NSAutoSubTableColumn
    {
        private int _columnWidth;
        private string _title;
        private int _columnType;
        /// <summary>
        /// Caches ContentList[0] once it has been read. It keeps that control even if the list is
        /// later cleared or reordered, until Content is assigned again.
        /// </summary>
        private Control _content;
        private List<Control> _contentList;
        /// <summary>
        /// Initializes a new instance of the <see cref="T:NSAutoSubTableColumn"/> class.
        /// </summary>
        public NSAutoSubTableColumn()
        {

        }
        /// <summary>
        /// 列宽
        /// </summary>
        /// <value>The width of the column.</value>
        [NotifyParentProperty(true), Category("NewSee属性"), Description("列宽"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), PersistenceMode(PersistenceMode.Attribute)]
        public int ColumnWidth
        {
            get
            {
                return _columnWidth;
            }
            set
            {
                _columnWidth = value;
            }
        }
        /// <summary>
        /// 列标题
        /// </summary>
        /// <value>The title.</value>
        [NotifyParentProperty(true), Category("NewSee属性"), Description("列标题"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), PersistenceMode(PersistenceMode.Attribute)]
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
            }
        }
        /// <summary>
        /// 将控件类型转为数字存储
        /// </summary>
        /// <value>The type of the column.</value>
        [NotifyParentProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), PersistenceMode(PersistenceMode.Attribute)]
        public int ColumnType
        {
            // Nothing in this class relates this number to Content; keeping the two consistent is
            // left to the caller.
            get
            {
                return _columnType;
            }
            set
            {
                _columnType = value;
            }
        }
        /// <summary>
        /// 列控件
        /// </summary>
        /// <value>The content.</value>
        [NotifyParentProperty(true), Category("NewSee属性"), Description("列内容"), TypeConverter(typeof(NSAutoSubTableColumnContentConverter)), PersistenceMode(PersistenceMode.Attribute), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Control Content
        {
            get
            {
                // Returns null while the list is empty and nothing has been assigned.
                if (_content == null && ContentList.Count > 0)
                {
                    _content = ContentList[0];
                }
                return _content;
            }
            set
            {
                // Assigning null leaves a list holding one null entry, and the getter then returns
                // null.
                _content = value;
                ContentList.Clear();
                ContentList.Add(value);
            }
        }

        /// <summary>
        /// Gets the content list.
        /// </summary>
        /// <value>The content list.</value>
        [Browsable(false), PersistenceMode(PersistenceMode.InnerDefaultProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<Control> ContentList
        {
            get
            {
                // Created on first access, so the page parser can add children to it and the
                // Content getter never sees a null list.
                if (_contentList == null)
                {
                    _contentList = new List<Control>();
                }
                return _contentList;
            }
        }

    }
}
