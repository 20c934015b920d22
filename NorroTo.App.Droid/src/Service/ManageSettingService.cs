/*
 * Keeps a Settings object as XML in mSetting.xml under the personal folder. Before every Read or
 * Write, CheckSettingFile copies the bundled asset of the same name there if the file is missing,
 * so the first Read returns the asset's content. Read deserializes the whole file, and Write
 * recreates it from a fresh serialization. FacebookService uses this read-modify-write pair to
 * change IsAutoLogin.
 */
using System;
using System.IO;
using Java.IO;
using NorroTo.Core.SmartClient.Libs;
using NorroTo.Core.SmartClient.Service;
using NorroTo.Core.SmartClient.Services;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(NorroTo.App.Droid.Service.ManageSettingService))]

namespace NorroTo.App.Droid.Service
{
    internal class ManageSettingService : NorroTo.Core.SmartClient.Service.IManageSettingService
    {
        public Settings Read()
        {
            Settings setting = new Settings();
            System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(typeof(Settings));

            // Gives null for an empty or whitespace-only file; malformed XML makes Deserialize
            // throw.
            return ReadXml(System.IO.File.ReadAllText(CheckSettingFile()), typeof(Settings)) as Settings;
        }


        static object ReadXml(string xmlStr, Type type)
        {
            if (string.IsNullOrWhiteSpace(xmlStr))
            {
                return null;
            }

            var xs = new System.Xml.Serialization.XmlSerializer(type);
            var reader = new System.IO.StringReader(xmlStr);

            return xs.Deserialize(reader);
        }

        /// <summary>
        /// Serializes an object using its runtime type into an XML string; null input gives null.
        /// </summary>
        string GetXml(object obj)
        {
            if (obj == null)
            {
                return null;
            }

            var xs = new System.Xml.Serialization.XmlSerializer(obj.GetType());
            var writer = new System.IO.StringWriter();
            xs.Serialize(writer, obj);

            return writer.ToString();
        }

        public void Write(Settings setting)
        {
            System.Xml.Serialization.XmlSerializer reserializer = new System.Xml.Serialization.XmlSerializer(typeof(Settings));

            string path = CheckSettingFile();
            var xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(Settings));
            // File.Create truncates any existing file before the new XML is written.
            var fileStream = System.IO.File.Create(path);
            xmlSerializer.Serialize(fileStream, setting);
            fileStream.Close();
        }

        private string CheckSettingFile()
        {
            // The same name is used for the local file and for the asset it is seeded from.
            string strFileName = "mSetting.xml";

            string basePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string filePath = Path.Combine(basePath, strFileName);

            if (!System.IO.File.Exists(filePath))
            {
                OutputStream os = new FileOutputStream(filePath);

                byte[] buffer = new byte[1024];
                int byteCount;

                var inputStream = Forms.Context.Assets.Open(strFileName);

                // Copies in 1024-byte chunks until Read returns 0 at the end of the asset.
                while ((byteCount = inputStream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    os.Write(buffer, 0, byteCount);
                }

                var fExists = System.IO.File.Exists(filePath);
                
            }
            return filePath;
        }

        /// <summary>
        /// XmlTextWriter that writes UTF-8 to the given stream.
        /// </summary>
        public class MyXmlTextWriter : System.Xml.XmlTextWriter
        {
            public MyXmlTextWriter(System.IO.Stream stream) : base(stream, System.Text.Encoding.UTF8) { }

            public override void WriteEndElement()
            {
                // always do a full End. i.e always use </foo> rather that <foo/>
                base.WriteFullEndElement();
            }
        }
    }
}
