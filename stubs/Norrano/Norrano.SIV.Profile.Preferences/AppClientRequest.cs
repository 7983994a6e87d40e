// Stand-in for the maker's framework (Norrano.SIV.Profile.Preferences): what the user asked of the programs, stored in
// the data folder (ClientRequest.txt: "AppBarLogoSelection=2" picks the app-bar logo of a board product line, 0 none;
// "CPUOPTFanAlwaysFullSpeed=True").
using System;
using System.Globalization;

using Norrano.Simulation;

namespace Norrano.SIV.Profile.Preferences
{
    public class AppClientRequest
    {
        private const string FileName = "ClientRequest.txt";

        public void ReadAppBarLogoSelection(out uint pLogoSelection)
        {
            if (!uint.TryParse(StoredFile.ReadSetting(FileName, "AppBarLogoSelection", "0"), NumberStyles.Integer, CultureInfo.InvariantCulture, out pLogoSelection))
            {
                pLogoSelection = 0;
            }
        }

        public bool IsEnable4CPUOPTFanAlwaysFullSpeed()
        {
            return string.Equals(StoredFile.ReadSetting(FileName, "CPUOPTFanAlwaysFullSpeed", "False"), "True", StringComparison.OrdinalIgnoreCase);
        }
    }
}
