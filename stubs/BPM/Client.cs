// Stand-in for the BPM server's client library (namespace BPM.Client). The BPM server is a
// workflow engine and is not rebuilt: each call answers from a data file, App_Data/BPMData.xml
// of the site (the appSetting BPMDataFile names another, relative to the application's folder),
// as the server would for the signed-in user. An id or name that the file does not hold fails
// with a BPMException naming it.
using System;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Xml.Linq;

namespace BPM.Client
{
    /// <summary>The connection data a designer hands to ITableDefineService.</summary>
    public class CnnData
    {
    }

    public class BPMConnection
    {
        private XElement _data;
        private string _account;

        internal XElement Data
        {
            get
            {
                if (_data == null)
                {
                    throw new BPMException("The connection to the BPM server is not open.");
                }
                return _data;
            }
        }

        /// <summary>Opens the designer's connection.</summary>
        public void Open(CnnData cnnData)
        {
            _data = LoadData();
        }

        /// <summary>Opens the connection as the signed-in web user of this request.</summary>
        public void WebOpen()
        {
            WebOpen(HttpContext.Current.User.Identity.Name);
        }

        public void WebOpen(Page page)
        {
            WebOpen(page.User.Identity.Name);
        }

        private void WebOpen(string account)
        {
            XElement data = LoadData();
            if (Find(data, "User", "Account", account) == null)
            {
                throw new BPMException("User " + account + " is not a user of the BPM server.");
            }
            _account = account;
            _data = data;
        }

        public void Close()
        {
            _data = null;
            _account = null;
        }

        public MemberCollection GetLoginUserPositions()
        {
            MemberCollection members = new MemberCollection();
            foreach (XElement position in Find(Data, "User", "Account", _account).Elements("Position"))
            {
                members.Add(new Member(_account, position));
            }
            return members;
        }

        public Version GetGlobalObjectLastVersion(StoreZoneType zone, string processName)
        {
            Version[] versions = Data.Elements("Process")
                .Where(p => Is(p, "Name", processName))
                .Select(p => new Version((string)p.Attribute("Version"))).ToArray();
            if (versions.Length == 0)
            {
                throw new BPMException("Process " + processName + " does not exist.");
            }
            return versions.Max();
        }

        internal bool IsAccount(string account)
        {
            return NameCompare.EquName(account, _account);
        }

        /// <summary>Whether an element's attribute holds the name, without regard to case.</summary>
        internal static bool Is(XElement element, string attribute, string value)
        {
            return NameCompare.EquName((string)element.Attribute(attribute), value);
        }

        internal static XElement Find(XElement data, string element, string attribute, string value)
        {
            return data.Elements(element).FirstOrDefault(e => Is(e, attribute, value));
        }

        internal XElement Get(string element, string attribute, string value)
        {
            return Get(element, value, e => Is(e, attribute, value));
        }

        /// <summary>The first element that matches; one that is not there fails, naming it.</summary>
        internal XElement Get(string element, string name, Func<XElement, bool> match)
        {
            XElement found = Data.Elements(element).FirstOrDefault(match);
            if (found == null)
            {
                throw new BPMException(element + " " + name + " does not exist.");
            }
            return found;
        }

        private static XElement LoadData()
        {
            // Relative to the application's folder: the site's root, or the designer's folder.
            string path = ConfigurationManager.AppSettings["BPMDataFile"] ?? "~/App_Data/BPMData.xml";
            return XElement.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path.StartsWith("~/") ? path.Substring(2) : path));
        }
    }

    public static class BPMProcess
    {
        public static ProcessInfo GetProcessInfo(BPMConnection cnn, int stepId)
        {
            XElement step = cnn.Get("Step", "ID", stepId.ToString());
            ProcessInfo info = new ProcessInfo();
            Fill(info, step);
            info.IsStartStep = (bool?)step.Attribute("IsStartStep") ?? false;
            info.IsProcessByAgent = (bool?)step.Attribute("IsProcessByAgent") ?? false;
            info.StepProcessPermision = StepProcessPermision.None;
            return info;
        }

        /// <summary>
        /// The post info of a version of a process; posting for another owner than the
        /// connection's user is posting by agent.
        /// </summary>
        public static PostInfo GetPostInfo(BPMConnection cnn, string processName, Version version, string owner)
        {
            XElement process = cnn.Get("Process", processName + " " + version, p =>
                BPMConnection.Is(p, "Name", processName) && new Version((string)p.Attribute("Version")) == version);
            PostInfo info = new PostInfo();
            Fill(info, process);
            info.IsPostByAgent = !string.IsNullOrEmpty(owner) && !cnn.IsAccount(owner);
            return info;
        }

        private static void Fill(PostInfo info, XElement source)
        {
            info.FormFile = (string)source.Attribute("FormFile") ?? string.Empty;
            info.NodePermision = ParseEnum((string)source.Attribute("NodePermision"), NodePermision.None);
            foreach (XElement link in source.Elements("Link"))
            {
                info.Links.Add(new Link
                {
                    DisplayString = (string)link.Attribute("DisplayString"),
                    ValidationGroup = (string)link.Attribute("ValidationGroup") ?? string.Empty,
                    PromptMessage = (string)link.Attribute("PromptMessage") ?? string.Empty,
                    ProcessConfirmType = (string)link.Attribute("ProcessConfirmType") ?? "None"
                });
            }
            foreach (XElement link in source.Elements("SystemLink"))
            {
                SystemLink systemLink = new SystemLink(ParseEnum((string)link.Attribute("Type"), SystemLinkType.Save), (bool?)link.Attribute("Enabled") ?? true);
                systemLink.ValidationGroup = (string)link.Attribute("ValidationGroup") ?? string.Empty;
                info.SystemLinks.Add(systemLink);
            }
        }

        internal static T ParseEnum<T>(string value, T empty)
        {
            return string.IsNullOrEmpty(value) ? empty : (T)Enum.Parse(typeof(T), value, true);
        }
    }

    public class PostInfo
    {
        public PostInfo()
        {
            Links = new LinkCollection();
            SystemLinks = new SystemLinkCollection();
        }

        public LinkCollection Links { get; private set; }
        public string FormFile { get; set; }
        public NodePermision NodePermision { get; set; }
        public SystemLinkCollection SystemLinks { get; private set; }
        public bool IsPostByAgent { get; set; }
    }

    public class ProcessInfo : PostInfo
    {
        public bool IsStartStep { get; set; }
        public bool IsProcessByAgent { get; set; }
        public StepProcessPermision StepProcessPermision { get; set; }
    }

    public class BPMProcStep
    {
        public bool Finished { get; set; }
        /// <summary>The step this one was sent back from; -1 when it was not sent back.</summary>
        public int RecedeFromStep { get; private set; }
        public string NodeName { get; private set; }
        public string SelAction { get; set; }
        public bool AutoProcess { get; set; }
        public bool BatchApprove { get; set; }

        public static BPMProcStep Load(BPMConnection cnn, int stepId)
        {
            XElement step = cnn.Get("Step", "ID", stepId.ToString());
            return new BPMProcStep
            {
                Finished = (bool?)step.Attribute("Finished") ?? false,
                RecedeFromStep = (int?)step.Attribute("RecedeFromStep") ?? -1,
                NodeName = (string)step.Attribute("NodeName"),
                SelAction = (string)step.Attribute("SelAction") ?? string.Empty,
                AutoProcess = (bool?)step.Attribute("AutoProcess") ?? false,
                BatchApprove = (bool?)step.Attribute("BatchApprove") ?? false
            };
        }
    }

    public class FormState
    {
        public string Name { get; set; }
        public bool ShowSaveButton { get; set; }
        public string ValidationGroup { get; set; }
    }

    public static class FormService
    {
        public static FormState GetFormStateBasicInfo(BPMConnection cnn, string formAppName, string formStateName)
        {
            XElement state = cnn.Get("FormState", formAppName + "/" + formStateName, s =>
                BPMConnection.Is(s, "Application", formAppName) && BPMConnection.Is(s, "Name", formStateName));
            return new FormState
            {
                Name = formStateName,
                ShowSaveButton = (bool?)state.Attribute("ShowSaveButton") ?? false,
                ValidationGroup = (string)state.Attribute("ValidationGroup") ?? string.Empty
            };
        }
    }

    public static class User
    {
        /// <summary>The extension columns that the BPM server adds to one of its tables.</summary>
        public static DataColumnCollection GetExtColumns(BPMConnection cnn, string table)
        {
            DataTable columns = new DataTable(table);
            foreach (XElement column in cnn.Data.Elements("ExtColumn").Where(c => BPMConnection.Is(c, "Table", table)))
            {
                columns.Columns.Add((string)column.Attribute("Name"));
            }
            return columns.Columns;
        }
    }

    public class OU
    {
        public string Name { get; set; }
    }

    /// <summary>A position of a user: the user as a member of a department.</summary>
    public class Member
    {
        private string _ou;

        public Member()
        {
        }

        internal Member(string account, XElement position)
        {
            UserAccount = account;
            FullName = (string)position.Attribute("FullName");
            Department = (string)position.Attribute("Department");
            LeaderTitle = (string)position.Attribute("LeaderTitle") ?? string.Empty;
            IsLeader = (bool?)position.Attribute("IsLeader") ?? false;
            _ou = (string)position.Attribute("OU") ?? Department;
        }

        public string FullName { get; set; }
        public string UserAccount { get; private set; }
        public bool IsLeader { get; private set; }
        public string LeaderTitle { get; private set; }
        public string Department { get; private set; }

        public OU GetParentOU(BPMConnection cnn)
        {
            cnn.Get("User", "Account", UserAccount);
            return new OU { Name = _ou };
        }
    }

    public class MemberCollection : Collection<Member>
    {
    }

    public class Link
    {
        public string DisplayString { get; set; }
        public string ValidationGroup { get; set; }
        public string PromptMessage { get; set; }
        public string ProcessConfirmType { get; set; }
    }

    public class LinkCollection : Collection<Link>
    {
    }

    public class SystemLink
    {
        public SystemLink(SystemLinkType systemLinkType, bool enabled)
        {
            SystemLinkType = systemLinkType;
            Enabled = enabled;
            ValidationGroup = string.Empty;
        }

        public bool Enabled { get; set; }
        public SystemLinkType SystemLinkType { get; set; }
        public string ValidationGroup { get; set; }
    }

    public class SystemLinkCollection : Collection<SystemLink>
    {
    }

    public enum SystemLinkType
    {
        Save,
        Recede,
        Reject,
        RedirectStart,
        RedirectPrevious,
        Jump,
        Haste,
        Redo
    }

    [Flags]
    public enum NodePermision
    {
        None = 0,
        CanInternalConsign = 1,
        CanAddInternIndicate = 2,
        CanReject = 4,
        CanRedirectStart = 8,
        CanRedirectPrevious = 16,
        ConsignConsole = 32,
        IndicateConsole = 64,
        AllowJump = 128,
        AllowHaste = 256,
        AllowRedo = 512
    }

    public enum StepProcessPermision
    {
        None
    }

    public enum ConsignReturnType
    {
        NextStep = 0,
        CurrentStep = 1
    }

    public enum ConsignRoutingType
    {
        Parallel = 0,
        Sequencing = 1
    }
}
