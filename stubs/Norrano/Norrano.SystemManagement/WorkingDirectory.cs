// Stand-in for the maker's framework (Norrano.SystemManagement): makes the executable's folder the working directory,
// where the programs find their language files and resources.
using System;
using System.IO;

namespace Norrano.SystemManagement
{
    public class WorkingDirectory
    {
        public static void ChangeToExeDirectory()
        {
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
        }

        public void Change2ExeDirectory()
        {
            ChangeToExeDirectory();
        }
    }
}
