/*
 * Keeps a few settings (host, API key, version, language, a metadata flag and PelroLixLanguage) in
 * an XML file under the current user's application-data folder. The constructor builds the path,
 * writes a file from the field defaults if none exists, and then loads that file through
 * ReadConfig. The get and set methods change only the fields in memory; the values reach disk only
 * when CreateConfigurationFile rewrites the file from them. The API key goes through Crypt only
 * when it is written or read.
 */
using System;
using System.IO;
using System.Xml;

namespace com.solvivo.util
{
    public class ConfigXML
    {
        private const string SOLVIVO_CONFIGURATION_FILE_NAME = "solvivo.xml";
        private const string SOLVIVO_FOLDER_NAME = @"SolviVo\SolviVo Scanner";
        /// <summary>
        /// The same passphrase encrypts apikey on writing and decrypts it on reading, so changing
        /// it stops keys already in files from decrypting back to their old value.
        /// </summary>
        private const string SOLVIVO_ENCRYPT_PASSWORD = "CONFIG_ENCRYPTION_PASSPHRASE_PLACEHOLDER";
        private const string XML_TAG_SOLVIVO = "solvivo";
        private const string XML_TAG_HOST = "host";
        private const string XML_TAG_APIKEY = "apikey";
        private const string XML_TAG_VERSION = "version";
        private const string XML_TAG_LANGUAGE = "language";
        private const string XML_TAG_ADD_METADATA = "addmetadata";
        private const string XML_TAG_LDSCAN_LANGUAGE = "pelrolixlanguage";
        private bool addMetadata;
        /// <summary>
        /// These values go into a newly created file. A setting whose element is missing from the
        /// file keeps its value after ReadConfig.
        /// </summary>
        private string host = "http://127.0.0.1:8080";
        private string apiKey = "";
        private string version = "2";
        private string configPath = "";
        private string configFilename = "";
        private string language = "enGB";
        private string pelroLixLanguage = "enGB";

        public ConfigXML()
        {
            string appDataFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            configPath = Path.Combine(appDataFolder, SOLVIVO_FOLDER_NAME);
            configFilename = Path.Combine(configPath, SOLVIVO_CONFIGURATION_FILE_NAME);

            // The folder must exist before the file can be written, and the file must exist before
            // ReadConfig opens it; this order lets a first run succeed.
            if (!Directory.Exists(configPath))
                Directory.CreateDirectory(configPath);

            if (!File.Exists(configFilename))
                CreateConfigurationFile();

            ReadConfig();
        }

        public string PelroLixLanguage
        {
            get { return pelroLixLanguage; }
            set { pelroLixLanguage = value; }
        }

        /// <summary>
        /// Saves the current fields, so calling it after the set methods persists their values. The
        /// file is replaced whole and keeps only these six elements.
        /// </summary>
        public void CreateConfigurationFile()
        {
            if (File.Exists(configFilename))
                File.Delete(configFilename);

            XmlTextWriter newXml = new XmlTextWriter(configFilename, null);
            newXml.Formatting = Formatting.Indented;

            // Writing Document
            newXml.WriteStartDocument();
            newXml.WriteStartElement(XML_TAG_SOLVIVO, "");

            newXml.WriteStartElement(XML_TAG_HOST, "");
            newXml.WriteString(host);
            newXml.WriteEndElement();

            newXml.WriteStartElement(XML_TAG_APIKEY, "");
            // The key is stored encrypted as Base64. The default empty key still becomes one
            // 8-byte padding block, which is 12 Base64 characters, so a new file's apikey element
            // is not empty.
            newXml.WriteString(Crypt.EncryptString(apiKey, SOLVIVO_ENCRYPT_PASSWORD));
            newXml.WriteEndElement();

            newXml.WriteStartElement(XML_TAG_VERSION, "");
            newXml.WriteString(version);
            newXml.WriteEndElement();

            newXml.WriteStartElement(XML_TAG_LANGUAGE, "");
            newXml.WriteString(language);
            newXml.WriteEndElement();

            newXml.WriteStartElement(XML_TAG_ADD_METADATA, "");
            newXml.WriteString(addMetadata.ToString());
            newXml.WriteEndElement();

            newXml.WriteStartElement(XML_TAG_LDSCAN_LANGUAGE, "");
            newXml.WriteString(PelroLixLanguage);
            newXml.WriteEndElement();

            newXml.WriteFullEndElement();

            //closing the document
            newXml.WriteEndDocument();
            newXml.Close();
        }

        public bool getAddMetadata()
        {
            return addMetadata;
        }

        public string getHost()
        {
            return host;
        }

        public string getLanguage()
        {
            return language;
        }

        public string getApiKey()
        {
            return apiKey;
        }

        public string getVersion()
        {
            return version;
        }

        /// <summary>
        /// Walks the nodes in order. On a start tag whose lowercased name matches a setting, it
        /// moves one node on and takes that node's value, which is expected to be the element's
        /// text. Names match in any letter case, so Host also works.
        /// </summary>
        public void ReadConfig()
        {
            XmlTextReader xmlReader = new XmlTextReader(configFilename);
            xmlReader.WhitespaceHandling = WhitespaceHandling.None;
            // With Prohibit, the reader throws on a DTD instead of processing it.
            xmlReader.DtdProcessing = DtdProcessing.Prohibit;

            try
            {
                while (xmlReader.Read())
                {
                    switch (xmlReader.NodeType)
                    {
                        case XmlNodeType.Element:
                            if (xmlReader.Name.ToLower().Equals(XML_TAG_HOST))
                            {
                                if (xmlReader.Read())
                                    host = xmlReader.Value;
                            }
                            else if (xmlReader.Name.ToLower().Equals(XML_TAG_APIKEY))
                            {
                                // A key that fails to decrypt arrives as null from
                                // Crypt.DecryptString, so getApiKey can then return null.
                                if (xmlReader.Read())
                                    apiKey = Crypt.DecryptString(xmlReader.Value, SOLVIVO_ENCRYPT_PASSWORD);
                            }
                            else if (xmlReader.Name.ToLower().Equals(XML_TAG_VERSION))
                            {
                                if (xmlReader.Read())
                                    version = xmlReader.Value;
                            }
                            else if (xmlReader.Name.ToLower().Equals(XML_TAG_LANGUAGE))
                            {
                                if (xmlReader.Read())
                                    language = xmlReader.Value;
                            }
                            else if (xmlReader.Name.ToLower().Equals(XML_TAG_ADD_METADATA))
                            {
                                // Boolean.Parse accepts only true or false, in any letter case,
                                // which covers the "True" and "False" that CreateConfigurationFile
                                // writes. Any other text throws out of ReadConfig and so out of
                                // the constructor.
                                if (xmlReader.Read())
                                    addMetadata = Boolean.Parse(xmlReader.Value);
                            }
                            else if (xmlReader.Name.ToLower().Equals(XML_TAG_LDSCAN_LANGUAGE))
                            {
                                if (xmlReader.Read())
                                    PelroLixLanguage = xmlReader.Value;
                            }

                            break;

                        case XmlNodeType.EndElement:
                            break;

                        case XmlNodeType.Text:
                            break;
                    }
                }
            }
            finally
            {
                // Runs even when parsing throws, so the file is not left open.
                xmlReader.Close();
            }
        }

        public void setAddMetadata(bool addMetadata)
        {
            this.addMetadata = addMetadata;
        }

        public void setHost(string host)
        {
            this.host = host;
        }

        public void setLanguage(string language)
        {
            this.language = language;
        }

        public void setApiKey(string apiKey)
        {
            this.apiKey = apiKey;
        }

        public void setVersion(string version)
        {
            this.version = version;
        }
    }
}
