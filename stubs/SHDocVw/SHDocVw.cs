// Stand-in for the Windows shell / Internet Explorer COM types (SHDocVw) that SendDialog.OpenLink
// uses. There is no Windows shell here: the shell's window list holds no Internet Explorer windows,
// so OpenLink's IE branch falls through to starting IExplore.exe.
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SHDocVw
{
    public interface IWebBrowser
    {
    }

    [ComImport]
    [Guid("D30C1661-CDAF-11D0-8A3E-00C04FC9E26E")]
    public interface InternetExplorer : IWebBrowser2
    {
    }

    public class ShellWindowsClass : IEnumerable
    {
        public IEnumerator GetEnumerator()
        {
            return new List<InternetExplorer>().GetEnumerator();
        }
    }
}
