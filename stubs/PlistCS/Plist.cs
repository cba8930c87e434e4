// Stand-in for PlistCS, which is not served: a thin layer over the NuGet package plist-cil that reads a
// property list and gives arrays as List<object> and dictionaries as Dictionary<string, object>, as PlistCS does.
using System.Collections.Generic;
using Claunia.PropertyList;

namespace PlistCS
{
    public static class Plist
    {
        public static object readPlist(string path)
        {
            return ToObject(PropertyListParser.Parse(path));
        }

        public static object readPlist(byte[] data)
        {
            return ToObject(PropertyListParser.Parse(data));
        }

        static object ToObject(NSObject node)
        {
            NSArray array = node as NSArray;
            if (array != null)
            {
                List<object> list = new List<object>();
                foreach (NSObject item in array)
                {
                    list.Add(ToObject(item));
                }
                return list;
            }

            NSDictionary dictionary = node as NSDictionary;
            if (dictionary != null)
            {
                Dictionary<string, object> map = new Dictionary<string, object>();
                foreach (KeyValuePair<string, NSObject> pair in dictionary)
                {
                    map[pair.Key] = ToObject(pair.Value);
                }
                return map;
            }

            return node.ToObject();
        }
    }
}
