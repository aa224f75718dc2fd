using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;
using BPM;
using BPM.Client;
using XFormDesigner.Framework;
using Xunit;

namespace BelteMex.Tests
{
    /// <summary>What the form designer, a host program, does with the controls.</summary>
    public class DesignerTests
    {
        /// <summary>The designer's site: design mode, no services.</summary>
        private class DesignSite : ISite, ITypeDescriptorContext
        {
            public DesignSite(IComponent component, IContainer container = null) { Component = component; Container = container; }
            public IComponent Component { get; private set; }
            public IContainer Container { get; private set; }
            public bool DesignMode { get { return true; } }
            public string Name { get; set; }
            public object GetService(Type serviceType) { return null; }
            public object Instance { get { return Component; } }
            public PropertyDescriptor PropertyDescriptor { get { return null; } }
            public void OnComponentChanged() { }
            public bool OnComponentChanging() { return true; }
        }

        static DesignerTests()
        {
            // Mono's Control.DesignMode is always false; the designer's framework reads it from
            // the control's site, and so does this patch of Mono's getter.
            new HarmonyLib.Harmony("BelteMex.Tests.Designer").Patch(
                typeof(Control).GetProperty("DesignMode", BindingFlags.NonPublic | BindingFlags.Instance).GetGetMethod(true),
                prefix: new HarmonyLib.HarmonyMethod(typeof(DesignerTests).GetMethod("SiteDesignMode", BindingFlags.NonPublic | BindingFlags.Static)));
        }

        private static bool SiteDesignMode(Control __instance, ref bool __result)
        {
            __result = __instance.Site != null && __instance.Site.DesignMode;
            return false;
        }

        /// <summary>Draws a control as the designer does: sited in design mode on its design page.</summary>
        private static string DesignView(Control control)
        {
            control.ID = "c1";
            control.Site = new DesignSite(control);
            control.Page = new Page { EnableEventValidation = false };
            ICompositeControlDesignerAccessor composite = control as ICompositeControlDesignerAccessor;
            if (composite != null)
                composite.RecreateChildControls();
            StringWriter text = new StringWriter();
            control.RenderControl(new HtmlTextWriter(text));
            return text.ToString();
        }

        [Fact]
        public void DesignViewsDrawTheirPlaceholders()
        {
            foreach (Control picker in new Control[] { new XObteLixSelectUser(), new XObteLixSelectUserV2(), new XObteLixSelectDepartment(), new XObteLixSelectDepartmentV2() })
                Assert.Equal("<img src=\"~/images/bpmselectuser.gif\" />", DesignView(picker));
            Assert.Equal("<img src=\"~/images/bpmsign.gif\" />", DesignView(new XObteLixSign()));
            Assert.Equal("<img src=\"~/images/bpmsign.gif\" />", DesignView(new XObteLixSignV2()));
            Assert.Equal("<img src=\"~/images/bpmtoolbar.gif\" />", DesignView(new XObteLixToolBar()));
            Assert.Equal("<img src=\"~/images/bpmtoolbar.gif\" />", DesignView(new XObteLixToolBarV2()));
            Assert.Equal("<img src=\"~/images/bpmworkspace.gif\" />", DesignView(new XObteLixWorkSpace()));
            Assert.Equal("<img src=\"~/images/bpmworkspace.gif\" />", DesignView(new XObteLixWorkSpaceV2()));
            Assert.Equal("<div style=\"text-align:center;\"><strong>公司名称</strong></div><div class=\"Title\" style=\"text-align:center;\"><strong>请假单</strong></div>", DesignView(new XObteLixCompanyName { FormName = "请假单" }));
            Assert.Contains("<strong>公司名称</strong>", DesignView(new XObteLixCompanyNameV2()));
            Assert.StartsWith("<div>[流水号]流程标题</div><input type=\"submit\"", DesignView(new XObteLixTaskSelector()));

            foreach (Control attachments in new Control[] { new XObteLixAttachments(), new XObteLixAttachmentsV2() })
            {
                string view = DesignView(attachments);
                Assert.Contains("文件1.doc<span class='size'>- 166 KB</span>", view);
                Assert.Contains("文件2.xls<span class='size'>- 333 KB</span>", view);
                Assert.DoesNotContain("_FileID", view);
            }

            XObteLixAutoSubTable table = new XObteLixAutoSubTable { DefaultRowCount = 3 };
            table.Columns.Add(new NSAutoSubTableColumn { Title = "日期", Content = new Label { Text = "L" } });
            string sub = DesignView(table);
            Assert.Contains("<td width=''>日期</td>", sub);
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(sub, "<span>L</span>"));

            foreach (Control list in new Control[] { new XProcessRadioList(), new XObteLixProcessRadioListV2() })
            {
                string view = DesignView(list);
                Assert.Contains("<label for=\"xrbtnOptID_1\">同意</label>", view);
                Assert.Contains("<label for=\"xrbtnOptID_3\">其他</label>", view);
            }
        }

        [Fact]
        public void HiddenBoxesShowDottedInTheDesigner()
        {
            Assert.Contains("border-style:Dotted;", DesignView(new XObteLixTextBox { HiddenInput = true }));
            Assert.Contains("border-style:Dotted;", DesignView(new XObteLixTextBoxV2 { HiddenInput = true }));
            Assert.Contains("border-style:Dotted;", DesignView(new XObteLixDateTime { HiddenInput = true }));
            Assert.DoesNotContain("Dotted", DesignView(new XObteLixTextBoxV2()));
        }

        private static string[] PropertyOrder(object control, int count)
        {
            TypeConverter converter = TypeDescriptor.GetConverter(control);
            Assert.True(converter.GetPropertiesSupported());
            return converter.GetProperties(null, control, null).Cast<PropertyDescriptor>().Take(count).Select(p => p.Name).ToArray();
        }

        [Fact]
        public void ConvertersOrderThePropertiesForTheDesigner()
        {
            Assert.Equal(new[] { "XDataBind", "Bookmark", "TextAlign", "Express", "Format", "MaxLength", "Min", "Max" }, PropertyOrder(new XObteLixTextBox(), 8));
            Assert.Equal(new[] { "DataMap", "PositionDisplayType", "ProcessBtnCssClass", "SystemBtnCssClass" }, PropertyOrder(new XProcessRadioList(), 4));
        }

        [Fact]
        public void InputControlConverterListsTextBoxesOnly()
        {
            Container form = new Container();
            form.Add(new TextBox { ID = "plain" });
            form.Add(new XObteLixTextBox { ID = "subject" });
            form.Add(new XFormDesigner.Framework.Web.UI.XTextBox { ID = "code" });
            form.Add(new CheckBox { ID = "flag" });
            form.Add(new XObteLixDateTime { ID = "date" });
            Label target = new Label { ID = "target" };
            TypeConverter.StandardValuesCollection ids = new InputControlConverter().GetStandardValues(new DesignSite(target, form));
            Assert.Equal(new[] { "code", "date", "plain", "subject" }, ids.Cast<string>().OrderBy(id => id).ToArray());
        }

        [Fact]
        public void ColumnContentConvertsBetweenTypeNameAndControl()
        {
            NSAutoSubTableColumnContentConverter converter = new NSAutoSubTableColumnContentConverter();
            Assert.IsType<XObteLixDateTime>(converter.ConvertFrom("xobtelixdatetime"));
            Assert.IsType<System.Web.UI.HtmlControls.HtmlAnchor>(converter.ConvertFrom("HtmlAnchor"));
            Assert.IsType<XObteLixTextBox>(converter.ConvertFrom("NoSuchControl"));
            Assert.IsType<XObteLixTextBox>(converter.ConvertFrom(""));
            foreach (object control in converter.GetStandardValues(null))
            {
                string name = (string)converter.ConvertTo(control, typeof(string));
                Assert.IsType(control.GetType(), converter.ConvertFrom(name));
            }
            Assert.Equal("", converter.ConvertTo(null, typeof(string)));
        }

        private static string[] Columns(ITableDefineService service, CnnData cnnData)
        {
            return service.GetTableDefine(cnnData).Columns.Select(c => c.ColumnName).ToArray();
        }

        [Fact]
        public void TableDefinitionsGiveTheMappableColumns()
        {
            string[] fixedColumns = Columns(new NSelectUserButton(), null);
            Assert.Equal(17, fixedColumns.Length);
            Assert.Equal(new[] { "Account", "DisplayName", "MemberFullName" }, fixedColumns.Take(3).ToArray());
            Assert.Equal("WWWHomePage", fixedColumns.Last());
            Assert.Equal(fixedColumns.Concat(new[] { "Region", "CostCode" }), Columns(new NSelectUserButton(), new CnnData()));
            Assert.Equal("SelectMember", ((ITableDefineService)new NSelectUserButton()).GetTableDefine(null).TableName);

            Assert.Equal(new[] { "MemberFullName", "LeaderTitle", "Department" }, Columns(new XProcessRadioList(), null));
            Assert.Equal(new[] { "MemberFullName", "LeaderTitle", "Department" }, Columns(new XObteLixProcessRadioListV2(), null));
        }
    }
}
