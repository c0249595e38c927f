using System.IO;
using System.Xml.Serialization;
using UnityEngine;

namespace XFramework
{
    /// <summary>
    /// Keeps storage data as XML files named fileName.xml, in the persistent data folder or in the
    /// temporary cache folder.
    /// </summary>
    public class XStorageManager : XManager
    {
        /// <summary>
        /// Gives null when the file does not exist.
        /// </summary>
        public T Read<T>(string fileName, bool isPersistent) where T : XStorageData
        {
            string path = FilePath(fileName, isPersistent);
            if (!File.Exists(path))
            {
                return null;
            }

            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (FileStream stream = File.OpenRead(path))
            {
                return serializer.Deserialize(stream) as T;
            }
        }

        public void Write(XStorageData data, string fileName, bool isPersistent)
        {
            string path = FilePath(fileName, isPersistent);
            Directory.CreateDirectory(Path.GetDirectoryName(path));

            XmlSerializer serializer = new XmlSerializer(data.GetType());
            using (FileStream stream = File.Create(path))
            {
                serializer.Serialize(stream, data);
            }
        }

        private string FilePath(string fileName, bool isPersistent)
        {
            string folder = isPersistent ? Application.persistentDataPath : Application.temporaryCachePath;
            return Path.Combine(folder, fileName + ".xml");
        }
    }
}
