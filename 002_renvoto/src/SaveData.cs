/*
 * A save-data store holding int and string values in two dictionaries. Setting a key of either
 * type removes it from the other, so each key has one type. Getters return 0 or "" for absent
 * keys. Keys starting with "@" are temporary: Clean drops them, and Serialize calls Clean first.
 * Serialize writes one dataN element per entry with key, value and type "int" or "str", and
 * Deserialize rebuilds both maps from those elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace renvoto
{
    class SaveData
    {
        /// <summary>
        /// Returned by GetInt and GetString for keys not present.
        /// </summary>
        const int IntDefault = 0;
        const string StrDefault = "";

        Dictionary<string, string> strDat = new Dictionary<string, string>();
        Dictionary<string, int> intDat = new Dictionary<string, int>();

        public int GetInt(string key)
        {
            if (intDat.ContainsKey(key)) return intDat[key];
            return IntDefault;
        }

        public string GetString(string key)
        {
            if (strDat.ContainsKey(key)) return strDat[key];
            return StrDefault;
        }

        /// <summary>
        /// String values are checked first, but Set keeps a key in only one map. A key in neither
        /// map gives "".
        /// </summary>
        public string Get(string key)
        {
            if (IsStr(key)) return GetString(key);
            else if (IsInt(key)) return GetInt(key).ToString();
            else return "";
        }

        public bool IsInt(string key)
        {
            return intDat.ContainsKey(key);
        }

        public bool IsStr(string key)
        {
            return strDat.ContainsKey(key);
        }

        public bool Contains(string key)
        {
            return IsInt(key) || IsStr(key);
        }

        /// <summary>
        /// Removing from strDat first keeps a key in one map only, so its type follows the last Set
        /// call.
        /// </summary>
        public void Set(string key, int dat)
        {
            strDat.Remove(key);

            if (intDat.ContainsKey(key))
                intDat[key] = dat;
            else
                intDat.Add(key, dat);
        }

        public void Set(string key, string dat)
        {
            intDat.Remove(key);

            if (strDat.ContainsKey(key))
                strDat[key] = dat;
            else
                strDat.Add(key, dat);
        }


        public void Clean()
        {
            //一時的データの破棄
            int i = 0;

            // The key list is rebuilt on each step because the dictionary changes during the loop.
            // i advances only past kept keys.
            while (i < intDat.Count)
            {
                if (intDat.Keys.ToList()[i].StartsWith("@"))
                    intDat.Remove(intDat.Keys.ToList()[i]);
                else
                    i++;
            }

            i = 0;

            while (i < strDat.Count)
            {
                if (strDat.Keys.ToList()[i].StartsWith("@"))
                    strDat.Remove(strDat.Keys.ToList()[i]);
                else
                    i++;
            }
        }

        public string GetTypeName(string key)
        {
            if (IsInt(key)) return "int";
            else if (IsStr(key)) return "string";
            else return "other";
        }

        public void Clear()
        {
            intDat.Clear();
            strDat.Clear();
        }

        public void Debug()
        {
            intDat.Keys.ToList().ForEach(p => DebugKey(p));
            strDat.Keys.ToList().ForEach(p => DebugKey(p));
        }

        public void DebugKey(string key)
        {
            renvoto.Debug.WriteLine(key + "\t : " + "(" + GetTypeName(key) + ")\t " + Get(key));
        }

        /// <summary>
        /// Clean runs first, so serializing also discards every "@" entry from this store.
        /// </summary>
        public XElement Serialize()
        {
            Clean();

            XElement savedataEle = new XElement("savedata");

            int i = 0;
            for (; i < intDat.Count; i++)
            {
                savedataEle.Add(new XElement("data" + i.ToString(),
                    new XElement("key", intDat.Keys.ElementAt(i)),
                    new XElement("value", intDat.Values.ElementAt(i).ToString()),
                    new XElement("type", "int")
                    ));
            }

            
            // After the loop i equals the int count and is raised once more, so string numbering
            // skips one. With 2 ints and 1 string, the elements are data0, data1 and data3.
            i++;

            for (int j = 0; j < strDat.Count; j++)
            {
                savedataEle.Add(new XElement("data" + (i + j).ToString(),
                    new XElement("key", strDat.Keys.ElementAt(j)),
                    new XElement("value", strDat.Values.ElementAt(j).ToString()),
                    new XElement("type", "str")
                    ));
            }

            return savedataEle;
        }

        public void Deserialize(XContainer doc)
        {
            intDat.Clear();
            strDat.Clear();

            // Each child is read as an element with type, key and value children, and element
            // names are not checked. int.Parse reads "int" values, entries with other types are
            // skipped, and a repeated key makes Dictionary.Add throw.
            foreach (XElement ele in doc.Nodes())
            {
                string type = ele.Element("type").Value;
                if (type == "int") intDat.Add(ele.Element("key").Value, int.Parse(ele.Element("value").Value));
                else if (type == "str") strDat.Add(ele.Element("key").Value, ele.Element("value").Value);
            }
        }
    }
}
