/*
 * Two enums, EUserState and EViewRight, nested in an otherwise empty class; nothing in this file
 * reads or converts them.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using BPM;
using XFormDesigner.Framework;
using XFormDesigner.Framework.Web.UI;

namespace BelteMex
{
    public class Enums
    {
        public Enums()
        {
        }

        public enum EUserState
        {
            All,
            Enabled,
            IncludeResign,
            /// <summary>
            /// The numbers run 0, 1, 2 and then jump to 4, so any stored or compared numbers must
            /// use these exact values.
            /// </summary>
            IncludeDisabled = 4
        }

        public enum EViewRight
        {
            Unknow,
            Doc,
            All,
            Default,
            Alls
        }
    }
}
