/*
 * Defines the XML shape of a list of scalar names to ignore, plus a checker that loads that list
 * from an embedded resource once, at construction, and answers name lookups against it. If the
 * resource is absent or fails to deserialize, the list is null and no name counts as whitelisted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace AresG2G3ProcedureDiff.ScalarWhiteListSystem
{
    [XmlRoot("ScalarWhiteList")]
    [Serializable]
    public class ScalarWhiteList
    {
        [XmlElement("ScalarWhiteListItem")]
        public List<ScalarWhiteListItem> WhiteListItems { get; set; }
    }

    public class ScalarWhiteListItem
    {
        [XmlAttribute("ScalarName")]
        public string ScalarName { get; set; }
    }

    public class ScalarWhiteListChecker
    {
        private ScalarWhiteList _scalarWhiteList;

        public ScalarWhiteListChecker()
        {
            LoadScalarWhiteListFromResources();
        }

        public bool IsWhiteListed(string scalarName)
        {
            // This is an exact, case-sensitive match. A null list, a null item collection or no
            // match all return false.
            var item = _scalarWhiteList?.WhiteListItems?.FirstOrDefault(x => (x.ScalarName == scalarName));
            return item != null;
        }

        private void LoadScalarWhiteListFromResources()
        {
            var resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("AresG2G3ProcedureDiff.ScalarWhiteListSystem.ScalarWhiteList.xml");

            try
            {
                _scalarWhiteList = Deserialize<ScalarWhiteList>(resourceStream);
            }
            catch (Exception)
            {
                _scalarWhiteList = null;
            }
        }

        private T Deserialize<T>(Stream stream)
        {
            T deserializedObject = default(T);

            // A null stream, as returned for an unknown resource name, yields default(T), which is
            // null here.
            if (stream != null)
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    deserializedObject = (T)serializer.Deserialize(reader);
                }
            }

            return deserializedObject;
        }
    }
}
