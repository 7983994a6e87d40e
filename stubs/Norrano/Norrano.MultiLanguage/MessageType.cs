// Stand-in for the maker's framework (Norrano.MultiLanguage): the group of a message in a language file.
namespace Norrano.MultiLanguage
{
    public enum MessageType
    {
        Info = 0,
        Warning = 1,
        Alert = 2,
    }
}
