// Stand-in for the maker's framework (Norrano.SIV.Profile.HardwareMonitor.Alert.Service): one warning of the system
// alert, shown in thermald's balloon.
namespace Norrano.SIV.Profile.HardwareMonitor.Alert.Service
{
    public class NotifyObject
    {
        public NotifyObject(string message, string title)
        {
            Message = message;
            Title = title;
        }

        public string Message { get; private set; }

        public string Title { get; private set; }
    }
}
