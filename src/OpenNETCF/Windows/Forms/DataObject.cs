/*
 * Stores objects keyed by format name in a Hashtable. GetData gives null for an unknown format,
 * while SetData uses Add, so setting a format that is already present throws.
 */
using System.Collections;

namespace OpenNETCF.Windows.Forms
{
    public class DataObject : IDataObject
    {
        private Hashtable m_data;
        public DataObject()
        {
            m_data = new Hashtable();
        }

        public DataObject(string format, object data) : this() {
            m_data.Add(format, data);
        }

        public object GetData(string format)
        {
            try
            {
                return m_data[format];
            }
            catch
            {
                return null;
            }
        }

        public bool GetDataPresent(string format)
        {
            return m_data.ContainsKey(format);
        }

        public void SetData(string format, object data)
        {
            m_data.Add(format, data);
        }
    }
}
