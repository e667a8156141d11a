// Stand-in for the host's keynote library: its keynote cache and
// the comparer that sorts keynotes.
using System.Collections;

namespace Autodesk.ADT.AecDtlDbLib.Keynotes
{
    public class KeynoteCache
    {
        readonly Hashtable m_keynotes = new Hashtable();

        public static KeynoteCache Cache { get; } = new KeynoteCache();

        public bool Enabled { get; set; } = true;

        public void CleanCache()
        {
            m_keynotes.Clear();
        }
    }
}

namespace Autodesk.ADT.AecDtlDbLib.Keynotes.Sorting
{
    public class KeynoteComparer
    {
    }
}
