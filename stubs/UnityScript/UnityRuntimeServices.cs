// Stands in for the UnityScript runtime (UnityScript.Lang): the helpers that scripts converted from UnityScript call.
using System.Collections;

namespace UnityScript.Lang
{
    public static class UnityRuntimeServices
    {
        public static IEnumerator GetEnumerator(object obj)
        {
            IEnumerable e = obj as IEnumerable;
            return e != null ? e.GetEnumerator() : new object[] { obj }.GetEnumerator();
        }

        public static void Update(IEnumerator enumerator, object newValue) { }
    }
}
