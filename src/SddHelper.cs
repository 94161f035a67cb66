using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Torderel.Sdd.BusinessCore.Interfaces.DataObjects;

namespace Torderel.Tool.ErgSteu.Cleantool
{
  [GeneratedCode("XsdGenerator", "1.1.0.0")]
  [XmlType("Torderel.Tool.ErgSteu.Cleantool.SddHelper")]
  static internal class SddHelper
  {
    [System.ThreadStatic]
    private static bool rootAlreadyNavigated;

    [System.ThreadStatic]
    private static Dictionary<string, XmlSerializer> serializerCache;

    public static IList GetCollection(IDataObject source, Dictionary<string, IList> collectionDictionary, string key)
    {
      IList collection = null;
      // Try to get the collection from the dictionary.
      if (collectionDictionary.ContainsKey(key))
      {
        collection = collectionDictionary[key];
      }
      // Not found->search for collection in other instances.
      if ((collection == null) && (source.Parent != null) && (source != source.Parent))
      {
        if ((source.Parent.Parent == null) && (rootAlreadyNavigated == false))
        {
          collection = source.Parent.GetCollection(key);
        }
        else
        {
          if (source.Parent.Parent != null)
          {
            collection = source.Parent.GetCollection(key);
          }
        }
      }
      // No other instance available (maybe root instance).
      if ((source.Parent == null) && (rootAlreadyNavigated == false) && (source.GetType().GetInterface("System.Collections.IList") == null) && (collection == null))
      {
        rootAlreadyNavigated = true;
        // Try to get the collection from one of the sub instances.
        foreach (PropertyInfo pi in source.GetType().GetProperties())
        {
          MethodInfo mi = pi.PropertyType.GetMethod("GetCollection");
          if (mi != null)
          {
            object instance = pi.GetValue(source, null);
            if ((instance != null) && !(instance is IList))
            {
              collection = (IList)mi.Invoke(instance, new object[] { key });
              if (collection != null)
              {
                break;
              }
            }
          }
        }
        rootAlreadyNavigated = false;
      }
      return collection;
    }

    public static object Clone(object cloneObject)
    {
      if (serializerCache == null)
      {
        serializerCache = new Dictionary<string, XmlSerializer>();
      }
      object retVal = null;
      using (MemoryStream  ms = new MemoryStream())
      {
        StringBuilder key = new StringBuilder();
        key.AppendFormat("{0}", cloneObject.GetType());
        var keyString = key.ToString();
        if(!serializerCache.TryGetValue(keyString, out var serializer))
        {
          serializer = new XmlSerializer(cloneObject.GetType());
          serializerCache[keyString] = serializer;
        }

        serializer.Serialize(ms, cloneObject);
        ms.Seek(0, SeekOrigin.Begin);
        XmlTextReader xmlReader = new XmlTextReader(ms);
        retVal = serializer.Deserialize(xmlReader);
      }
      return retVal;
    }
  }
}
