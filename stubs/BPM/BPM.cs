// Stand-in for the BPM server's client library (namespace BPM): the BPM server is a workflow
// engine that is not rebuilt here. These are the helpers of that library that the controls call.
using System;
using System.Collections.ObjectModel;
using System.Text;

namespace BPM
{
    public class BPMException : Exception
    {
        public BPMException(string message) : base(message)
        {
        }
    }

    public static class NameCompare
    {
        /// <summary>Names of actions, columns and objects compare without regard to case.</summary>
        public static bool EquName(string name1, string name2)
        {
            return string.Equals(name1, name2, StringComparison.OrdinalIgnoreCase);
        }
    }

    public static class YZUtility
    {
        /// <summary>Escapes a value for a single-quoted JavaScript string; null gives "".</summary>
        public static string EncodeJsString(string value)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in value ?? string.Empty)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '\'': sb.Append("\\'"); break;
                    case '"': sb.Append("\\\""); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '<': sb.Append("\\x3C"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }
    }

    public enum StoreZoneType
    {
        Layer3,
        Host
    }

    public class FlowDataColumn
    {
        public FlowDataColumn(string name)
        {
            ColumnName = name;
        }

        public string ColumnName { get; private set; }
    }

    public class FlowDataTable
    {
        public FlowDataTable(string name)
        {
            TableName = name;
            Columns = new Collection<FlowDataColumn>();
        }

        public string TableName { get; private set; }

        public Collection<FlowDataColumn> Columns { get; private set; }
    }
}
