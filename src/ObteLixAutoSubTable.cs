using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Security.Policy;

namespace BelteMex
{
    /// <summary>
    /// 列类型
    /// </summary>
    public enum NSAutoSubTableColumnType
    {
        /// <summary>
        /// 系统文本框
        /// </summary>
        XObteLixTextBox = 1,
        /// <summary>
        /// 附件
        /// </summary>
        XObteLixAttachments = 2,
        /// <summary>
        /// 时间选择
        /// </summary>
        XObteLixDateTime = 3,
        /// <summary>
        /// 部门选择
        /// </summary>
        XObteLixSelectDepartment = 4,
        /// <summary>
        /// 人员选择
        /// </summary>
        XObteLixSelectUser = 5,
        /// <summary>
        /// 签署意见
        /// </summary>
        XObteLixSign = 6,
        /// <summary>
        /// 按键
        /// </summary>
        Button = 7,
        /// <summary>
        /// 下拉列表
        /// </summary>
        DropDownList = 8,
        /// <summary>
        /// 选择框
        /// </summary>
        CheckBox = 9,
        /// <summary>
        /// 单选框
        /// </summary>
        RadioButton = 10,
        /// <summary>
        /// 标签
        /// </summary>
        Label = 11,
        /// <summary>
        /// 超链接
        /// </summary>
        HtmlAnchor = 12,
        /// <summary>
        /// 单选列表
        /// </summary>
        XObteLixRadioButtonList = 13,
        /// <summary>
        /// 多选列表
        /// </summary>
        XObteLixCheckBoxList = 14,
        /// <summary>
        /// 下拉单选列表
        /// </summary>
        XDropDownList = 15
    }
    
    /// <summary>
    /// 主表控件中用到的全局方法
    /// </summary>
    public static class ObteLixControlGlobal
    {
        /// <summary>
        /// 单行文本控件样式
        /// </summary>
        public const String TEXTINPUT_CSSCLASS = "textInputNew";

        /// <summary>
        /// 单行文本控件不可编辑样式
        /// </summary>
        public const String TEXTINPUT_DISABLE_CSSCLASS = "textInputNewDisable";

        /// <summary>
        /// XObteLixLeftSplit全局样式变量
        /// </summary>
        public const String TD_LEFT_CSSCLASS = "newLeftSplit";

        /// <summary>
        /// XObteLixMiddleSplit全局样式变量
        /// </summary>
        public const String TD_MIDDLE_CSSCLASS = "newMiddleSplit";

        /// <summary>
        /// XObteLixRightSplit全局样式变量
        /// </summary>
        public const String TD_RIGHT_CSSCLASS = "newRightSplit";
    }
}
