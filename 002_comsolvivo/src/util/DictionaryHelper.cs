/*
 * Holds a key-to-text lookup loaded from key=value lines, read either from a stream or from a file
 * path in a given encoding. Each load replaces the whole dictionary. getTranslation falls back to
 * the key itself, so a missing entry shows the key instead of failing.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace com.solvivo.util
{
    public class DictionaryHelper
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        private Dictionary<string, string> dictionary;
        private Encoding utf_8;
        private Encoding iso_8859_1;
        private Encoding encoding;

        public DictionaryHelper()
        {
            dictionary = new Dictionary<string, string>();
            utf_8 = Encoding.GetEncoding("utf-8");
            iso_8859_1 = Encoding.GetEncoding("iso-8859-1");
        }

        public DictionaryHelper(Stream stream, Encoding encoding)
        {
            dictionary = new Dictionary<string, string>();
            utf_8 = Encoding.GetEncoding("utf-8");
            iso_8859_1 = Encoding.GetEncoding("iso-8859-1");
            loadDictionary(stream, encoding);
        }

        public DictionaryHelper(string Url, Encoding encoding)
        {
            dictionary = new Dictionary<string, string>();
            utf_8 = Encoding.GetEncoding("utf-8");
            iso_8859_1 = Encoding.GetEncoding("iso-8859-1");
            loadDictionary(Url, encoding);
        }

        /// <summary>
        /// A null key makes ContainsKey throw ArgumentNullException.
        /// </summary>
        public string getTranslation(string key)
        {
            if (!dictionary.ContainsKey(key))
                return key;
            else
                return dictionary[key];
        }

        public bool isEmpty()
        {
            // True after the parameterless constructor until a load adds at least one entry.
            return dictionary.Count == 0 ? true : false;
        }

        public void loadDictionary(Stream stream, Encoding encoding)
        {
            if (stream == null)
            {
                log.Error("Not able to load dictionary");
                throw new Exception("Not able to load dictionary");
            }
            this.encoding = encoding;
            StreamReader sr = new StreamReader(stream, encoding);
            dictionary = new Dictionary<string, string>();
            String line;
            while ((line = sr.ReadLine()) != null)
            {
                // Only a line whose first character is '#' counts as a comment, so a line with
                // leading spaces and an '=' becomes an entry. Lines without '=' are skipped.
                if (!line.StartsWith("#") && line.Contains("="))
                {
                    // The split stops at the first '=', so "title=a=b" gives key "title" and value
                    // "a=b". Nothing is trimmed, so "a = b" gives key "a " and value " b". A
                    // repeated key overwrites the earlier value.
                    string[] parts = line.Split(new char[] { '=' }, 2);
                    dictionary[parts[0]] = parts[1];
                }
            }
        }

        public void loadDictionary(string Url, Encoding encoding)
        {
            if (!File.Exists(Url))
            {
                log.Error("Not able to load dictionary");
                throw new Exception("Not able to load dictionary");
            }
            this.encoding = encoding;
            dictionary = new Dictionary<string, string>();
            // The whole file is read at once, then parsed with the same rules as the stream
            // overload.
            string[] lines = System.IO.File.ReadAllLines(Url, encoding);
            foreach (string line in lines)
            {
                if (!line.StartsWith("#") && line.Contains("="))
                {
                    string[] parts = line.Split(new char[] { '=' }, 2);
                    dictionary[parts[0]] = parts[1];
                }
            }
        }
    }
}
