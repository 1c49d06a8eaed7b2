namespace WelbeBex.Xplat
{
    /// <summary>
    /// ISO 8601 text forms for dates. The forms without a time zone are written and read in UTC.
    /// </summary>
    public enum JSONDateFormat
    {
        ISO8601,
        ISO8601WithMilliseconds,
        ISO8601WithTimeZone,
        ISO8601WithMillisecondsAndTimeZone,
    }
}
