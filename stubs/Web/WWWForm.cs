// Stand-in for UnityEngine.WWWForm (Unity engine, absent here): the form fields of a POST, read by the in-process
// servers in stubs/Web.
using System.Collections.Generic;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly Dictionary<string, string> Fields = new Dictionary<string, string>();

        public void AddField(string fieldName, string value)
        {
            Fields[fieldName] = value;
        }
    }
}
