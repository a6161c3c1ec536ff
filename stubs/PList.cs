// Stand-in for the PList reader: loads a property list file through plist-cil; dictionaries become
// Dictionary<object, object>, arrays List<object>, strings string.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Claunia.PropertyList;

public class PList : Dictionary<string, object> {
    public PList(string file) {
        foreach (KeyValuePair<string, NSObject> p in (NSDictionary)PropertyListParser.Parse(new FileInfo(file))) {
            this[p.Key] = Plain(p.Value);
        }
    }

    static object Plain(NSObject o) {
        switch (o) {
            case NSDictionary d:
                Dictionary<object, object> dict = new Dictionary<object, object>();
                foreach (KeyValuePair<string, NSObject> p in d) dict[p.Key] = Plain(p.Value);
                return dict;
            case NSArray a: return a.Select(Plain).ToList();
            case NSString s: return s.Content;
            default: return o.ToObject();
        }
    }
}
