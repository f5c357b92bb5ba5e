using System;
using System.Collections.Specialized;
using System.IO;
using System.Xml;

namespace Utility
{
    /// <summary>
    /// Appends one dated line per error to the log file the caller names.
    /// </summary>
    public class ErrorLog
    {
        public static void WriteToFile(string file, string where, string message)
        {
            WriteToFile(file, where, message, null);
        }

        public static void WriteToFile(string file, string where, string message, string stackTrace)
        {
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " : " + where + " : " + message;
            if (stackTrace != null)
                line += " : " + stackTrace;
            File.AppendAllText(file, line.Replace('\r', ' ').Replace('\n', ' ') + Environment.NewLine);
        }
    }

    /// <summary>
    /// Reads the &lt;add key=".." value=".."/&gt; entries of one section of an XML settings file.
    /// </summary>
    public class Configuration
    {
        public static NameValueCollection CreateNameValueCollection(string file, string section)
        {
            NameValueCollection values = new NameValueCollection();
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(file);
            foreach (XmlElement add in doc.SelectNodes("//" + section + "/add"))
                values[add.GetAttribute("key")] = add.GetAttribute("value");
            return values;
        }
    }
}
