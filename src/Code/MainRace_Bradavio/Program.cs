using System.Collections.Generic;
using System.Windows.Forms;
using Ionic.Zip;
using System.Security;

internal class LookupTables
{
    internal static Dictionary<string, int> NameToIndex;
    internal static Dictionary<string, int> NameToCount;
    internal static Dictionary<string, int> NameToId;
    internal static Dictionary<string, int> NameToFlag;
    internal static Dictionary<string, int> NameToLevel;
}
