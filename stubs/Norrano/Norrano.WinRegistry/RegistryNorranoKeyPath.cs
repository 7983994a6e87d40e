// Stand-in for the maker's framework (Norrano.WinRegistry): the registry paths of the maker's products,
// SOFTWARE\Norrano\<product> (SOFTWARE\WOW6432Node\Norrano\<product> in the 32-bit view).
using System.Collections.Generic;

namespace Norrano.WinRegistry
{
    public static class RegistryNorranoKeyPath
    {
        // bNativeView: the machine's own registry view (true) or the 32-bit one. Gives the maker's root and the product key.
        public static void Get(string productName, bool bNativeView, out string pRootPath, out string pProductPath)
        {
            pRootPath = bNativeView ? @"SOFTWARE\Norrano" : @"SOFTWARE\WOW6432Node\Norrano";
            pProductPath = pRootPath + @"\" + productName;
        }

        // The key of a sub-path of the product.
        public static string Get(string productName, bool bNativeView, string subPath)
        {
            string rootPath;
            string productPath;
            Get(productName, bNativeView, out rootPath, out productPath);
            return productPath + @"\" + subPath;
        }

        // Every key on the way down the path, parent first: "A", "A\B", "A\B\C".
        public static void ToPathList(string path, ref List<string> pPathList)
        {
            pPathList.Clear();
            string current = string.Empty;
            foreach (string part in path.Split('\\'))
            {
                current = current.Length == 0 ? part : current + @"\" + part;
                pPathList.Add(current);
            }
        }
    }
}
