/*
 * Keeps the message list and stores it as XML in a file in the app's isolated storage. Save
 * serializes the whole instance into that file. Load reads it back, or returns a new empty
 * instance when the file does not exist. App calls Load on launch and activation and Save on
 * deactivation and closing.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;

namespace SMSapp
{
    public class Messages
    {
        private const string Filename = "messages.xml";
        public ObservableCollection<MessageDataType> MessageCollection { get; set; }
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor; it also gives a new instance
        /// an empty list.
        /// </summary>
        public Messages()
        {
            MessageCollection = new ObservableCollection<MessageDataType>();
        }

        /// <summary>
        /// CreateFile creates the file or overwrites an existing one, so each save replaces the
        /// whole stored list.
        /// </summary>
        public void Save()
        {
            IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForApplication();

            // Create a new file
            using (IsolatedStorageFileStream isoStream = isoStore.CreateFile(Filename))
            {
                XmlSerializer serializer = new XmlSerializer(GetType());
                serializer.Serialize(isoStream, this);
            }
        }

        public static Messages Load()
        {
            IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForApplication();
            Messages messages;

            if (isoStore.FileExists(Filename))
            {
                using (IsolatedStorageFileStream isoStream = isoStore.OpenFile(Filename, FileMode.Open))
                {
                    var deserializer = new XmlSerializer(typeof(Messages));

                    messages = deserializer.Deserialize(isoStream) as Messages;
                }
            }
            else
            {
                messages = new Messages();
            }

            return messages;
        }
    }
}
