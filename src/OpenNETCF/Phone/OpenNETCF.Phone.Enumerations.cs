namespace OpenNETCF.Phone
{
    // CallLog enumerations
    /// <summary>
    /// Specifies the type of call in the CallLog class
    /// </summary>
    public enum CallType
    {
        /// <summary>
        /// All
        /// </summary>
        All = 3,
        /// <summary>
        /// Missed call
        /// </summary>
        Missed = 0,
        /// <summary>
        /// Incoming call
        /// </summary>
        Incoming = 1,
        /// <summary>
        /// Outgoing call
        /// </summary>
        Outgoing = 2
    }

    /// <summary>
    /// The directions to seek within the CallLog
    /// </summary>
    public enum CallLogSeek
    {
        /// <summary>
        /// Seek to the beginning (newest) record in the CallLog
        /// </summary>
        Beginning = 0x00000002,
        /// <summary>
        /// Seek to the end (oldest) record in the CallLog
        /// </summary>
        End = 0x00000004
    }

    /// <summary>
    /// Numbering scheme of a phone number; values must match the native codes, so do not renumber.
    /// </summary>
    public enum AddressType
    {
        Unknown = 0x0,
        International = 0x1,
        National = 0x2,
        NetworkSpecific = 0x3,
        Subscriber = 0x4,
        Alphanumeric = 0x5,
        Abbreviated = 0x6
    }

    /// <summary>
    /// Whether the caller's number was presented; Blocked means it was withheld, Unavailable that
    /// none was received.
    /// </summary>
    public enum CallerIDType
    {
       Unavailable = 0,    
       Blocked	   = 1,    
       Available   = 2   
    }

}
