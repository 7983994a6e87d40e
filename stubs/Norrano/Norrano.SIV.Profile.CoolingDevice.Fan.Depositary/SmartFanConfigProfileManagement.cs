// Stand-in for the maker's framework (Norrano.SIV.Profile.CoolingDevice.Fan.Depositary): the stored fan profiles of a
// first-generation (GNxxxx) board, in the shared fan-profile store (FanProfiles/SmartFan.json).
using Norrano.Simulation;

namespace Norrano.SIV.Profile.CoolingDevice.Fan.Depositary
{
    public class SmartFanConfigProfileManagement : FanProfileStore<SmartFanConfig>
    {
        private const string FileName = "FanProfiles/SmartFan.json";

        public SmartFanConfigProfileManagement(int fanControlCount) : base(FileName, fanControlCount)
        {
        }

        public static void DeleteAll()
        {
            Delete(FileName);
        }

        public void Write(int fanControlIndex, ref SmartFanConfig config)
        {
            Write(fanControlIndex, config);
        }
    }
}
