// Stand-in for the maker's framework (Norrano.SIV.Profile.CoolingDevice.Fan.Depositary): the fans' calibration results,
// kept in the data folder under FanCalibration/ (<fan header index>.json: the table's points).
using System.IO;

using Norrano.Simulation;

namespace Norrano.SIV.Profile.CoolingDevice.Fan.Depositary
{
    public class FanCalibrateDataManagement
    {
        public const string FolderName = "FanCalibration";

        public FanCalibrateDataManagement(int fanControlCount)
        {
            FanControlCount = fanControlCount;
        }

        public int FanControlCount { get; set; }

        public bool IsExist(int fanControlIndex)
        {
            return StoredFile.Exists(FileOf(fanControlIndex));
        }

        // Fills the table with the stored points, in the order they were measured; empty when the fan has none.
        public void Read(int fanControlIndex, ref FanSpeedDataCollection pFanSpeedDatas)
        {
            if (pFanSpeedDatas == null)
            {
                pFanSpeedDatas = new FanSpeedDataCollection();
            }
            pFanSpeedDatas.Clear();
            if (IsExist(fanControlIndex))
            {
                pFanSpeedDatas.AddRange(StoredFile.Load<FanSpeedDataCollection>(FileOf(fanControlIndex)));
            }
        }

        public void Write(int fanControlIndex, ref FanSpeedDataCollection fanSpeedDatas)
        {
            StoredFile.Save(FileOf(fanControlIndex), fanSpeedDatas);
        }

        public void Delete(int fanControlIndex)
        {
            if (IsExist(fanControlIndex))
            {
                StoredFile.Delete(FileOf(fanControlIndex));
            }
        }

        private static string FileOf(int fanControlIndex)
        {
            return Path.Combine(FolderName, fanControlIndex.ToString(System.Globalization.CultureInfo.InvariantCulture) + ".json");
        }

        // Forgets the calibration of every fan.
        public static void DeleteAll()
        {
            string folder = Path.Combine(DataFolder.Path, FolderName);
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
