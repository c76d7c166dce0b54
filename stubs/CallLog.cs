// Stand-in for the phone's call log (OpenNETCF.Phone.CallLog), read from the tab-separated UTF-8
// file CallLog.txt in the program folder, newest call first. The first line names the columns:
// CallType, Number, Name, NameType, StartTime, EndTime (CallType Missed, Incoming or Outgoing;
// times as yyyy-MM-dd HH:mm:ss). A missing file is an empty log. Like the phone's log it is live:
// the file is read again whenever it has changed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace OpenNETCF.Phone
{
    public class CallLog : IDisposable
    {
        private List<CallLogEntry> entries = new List<CallLogEntry>();
        private DateTime readTime = DateTime.MinValue;

        private static string FileName
        {
            get { return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "CallLog.txt"); }
        }

        private List<CallLogEntry> Entries
        {
            get
            {
                DateTime writeTime = File.Exists(FileName) ? File.GetLastWriteTimeUtc(FileName) : DateTime.MinValue;
                if (writeTime != readTime)
                {
                    entries = Read();
                    readTime = writeTime;
                }
                return entries;
            }
        }

        private static List<CallLogEntry> Read()
        {
            List<CallLogEntry> log = new List<CallLogEntry>();
            if (!File.Exists(FileName))
                return log;
            string[] lines = File.ReadAllLines(FileName, Encoding.UTF8);
            if (lines.Length == 0)
                return log;
            List<string> header = new List<string>(lines[0].Split('\t'));
            for (int i = 1; i < lines.Length; i++)
            {
                if (lines[i].Length == 0)
                    continue;
                string[] values = lines[i].Split('\t');
                Func<string, string> field = delegate(string name)
                {
                    int column = header.IndexOf(name);
                    return (column >= 0 && column < values.Length) ? values[column] : "";
                };
                log.Add(new CallLogEntry(
                    (CallType)Enum.Parse(typeof(CallType), field("CallType"), true),
                    field("Number"), field("Name"), field("NameType"),
                    DateTime.ParseExact(field("StartTime"), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                    DateTime.ParseExact(field("EndTime"), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)));
            }
            return log;
        }

        public int GetCount()
        {
            return Entries.Count;
        }

        /// <summary>
        /// Index 0 is the newest call.
        /// </summary>
        public CallLogEntry this[int index]
        {
            get { return Entries[index]; }
        }

        /// <summary>
        /// The newest call, or null for an empty log.
        /// </summary>
        public CallLogEntry LastCall
        {
            get { return Entries.Count > 0 ? Entries[0] : null; }
        }

        /// <summary>
        /// Start time, in ticks, of the newest missed call; 0 without one.
        /// </summary>
        public long LastMissedCallTime
        {
            get
            {
                foreach (CallLogEntry entry in Entries)
                {
                    if (entry.CallType == CallType.Missed)
                        return entry.StartTime.Ticks;
                }
                return 0;
            }
        }

        public void Dispose()
        {
        }
    }
}
