// Stand-in for one call of the phone's call log (OpenNETCF.Phone.CallLogEntry), one line of
// CallLog.txt (see CallLog).
using System;

namespace OpenNETCF.Phone
{
    public class CallLogEntry
    {
        private readonly CallType callType;
        private readonly string number;
        private readonly string name;
        private readonly string nameType;
        private readonly DateTime startTime;
        private readonly DateTime endTime;

        internal CallLogEntry(CallType callType, string number, string name, string nameType, DateTime startTime, DateTime endTime)
        {
            this.callType = callType;
            this.number = number;
            this.name = name;
            this.nameType = nameType;
            this.startTime = startTime;
            this.endTime = endTime;
        }

        public CallType CallType { get { return callType; } }
        public string Number { get { return number; } }
        public string Name { get { return name; } }
        public string NameType { get { return nameType; } }
        public DateTime StartTime { get { return startTime; } }
        public DateTime EndTime { get { return endTime; } }
    }
}
