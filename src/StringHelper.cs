using System;
using System.Globalization;
using System.Text;

/// <summary>
/// Protocol strings (zero-terminated UTF-8 byte arrays) to and from C# strings, the cleaning of
/// names, and the texts for dates, countdowns and big numbers.
/// Times are seconds since 1970-01-01 by the server's clock. Shown as a date, a time gets the local
/// time delta added, unless utcTime is set; a countdown's end time is a local time (the server's
/// clock with the local delta added), unless utcTime is set.
/// </summary>
public static class StringHelper
{
    private static readonly DateTime s_Epoch = new DateTime(1970, 1, 1);

    /// <summary>The text of a zero-terminated UTF-8 byte array (the bytes up to the first 0).</summary>
    public static string BytesToString(byte[] bytes)
    {
        if (bytes == null)
        {
            return string.Empty;
        }
        int length = Array.IndexOf(bytes, (byte)0);
        if (length < 0)
        {
            length = bytes.Length;
        }
        return Encoding.UTF8.GetString(bytes, 0, length);
    }

    public static string UTF8BytesToString(ref byte[] bytes)
    {
        return BytesToString(bytes);
    }

    /// <summary>The text as UTF-8 with a terminating 0.</summary>
    public static byte[] StringToUTF8Bytes(string text)
    {
        byte[] utf8 = Encoding.UTF8.GetBytes(text == null ? string.Empty : text);
        byte[] bytes = new byte[utf8.Length + 1];
        Array.Copy(utf8, bytes, utf8.Length);
        return bytes;
    }

    /// <summary>
    /// Writes the text as UTF-8 with a terminating 0 into the buffer, cut to fit it (at a whole
    /// character); the rest of the buffer is cleared. A missing buffer is made to fit.
    /// </summary>
    public static void StringToUTF8Bytes(string text, ref byte[] buffer)
    {
        byte[] bytes = StringToUTF8Bytes(text);
        if (buffer == null || buffer.Length == 0)
        {
            buffer = bytes;
            return;
        }
        int length = Math.Min(bytes.Length - 1, buffer.Length - 1);
        // Do not cut a character in two: step back over UTF-8 continuation bytes.
        while (length > 0 && length < bytes.Length - 1 && (bytes[length] & 0xC0) == 0x80)
        {
            length--;
        }
        Array.Clear(buffer, 0, buffer.Length);
        Array.Copy(bytes, buffer, length);
    }

    /// <summary>
    /// Copies the zero-terminated string in src into dst, with its terminating 0. A dst that is
    /// missing or too short is replaced by one that fits.
    /// </summary>
    public static void strcpy(ref byte[] dst, ref byte[] src)
    {
        if (src == null)
        {
            if (dst != null)
            {
                Array.Clear(dst, 0, dst.Length);
            }
            return;
        }
        int length = Array.IndexOf(src, (byte)0);
        if (length < 0)
        {
            length = src.Length;
        }
        if (dst == null || dst.Length < length + 1)
        {
            dst = new byte[length + 1];
        }
        Array.Clear(dst, 0, dst.Length);
        Array.Copy(src, dst, length);
    }

    /// <summary>
    /// The text without what a label cannot show: control characters and characters outside the
    /// basic plane (emoji). Null gives an empty string.
    /// </summary>
    public static string ValidString(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }
        StringBuilder sb = new StringBuilder(text.Length);
        foreach (char c in text)
        {
            if (!char.IsControl(c) && !char.IsSurrogate(c))
            {
                sb.Append(c);
            }
        }
        return sb.ToString();
    }

    /// <summary>A name as typed, made fit to send: what ValidString drops, and every space.</summary>
    public static string FilterString(string text)
    {
        string valid = ValidString(text);
        StringBuilder sb = new StringBuilder(valid.Length);
        foreach (char c in valid)
        {
            if (!char.IsWhiteSpace(c))
            {
                sb.Append(c);
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// The date of a time as year, month and day joined by the separator, e.g. "2016/03/05";
    /// with the local time delta added unless utcTime is set.
    /// </summary>
    public static string GetFormatDate(double time, string separator = "/", bool utcTime = false)
    {
        DateTime date = ToDateTime(time, utcTime);
        return date.Year.ToString("D4") + separator + date.Month.ToString("D2") + separator + date.Day.ToString("D2");
    }

    /// <summary>The local date and time of a time, e.g. "2016-03-05 21:07".</summary>
    public static string GetFormatSendTimeString2(ulong time)
    {
        DateTime date = ToDateTime(time, false);
        return GetFormatDate(time, "-", false) + " " + date.Hour.ToString("D2") + ":" + date.Minute.ToString("D2");
    }

    /// <summary>
    /// The time left until an end time, as GetLeftTimeString gives it; 00:00:00 once it has passed.
    /// The end time is a local time unless utcTime is set.
    /// </summary>
    public static string GetFormatEndTime(ulong endTime, bool utcTime = false)
    {
        ulong now = utcTime ? ServerSec() : ServerLocalSec();
        ulong left = endTime > now ? endTime - now : 0;
        return GetLeftTimeString((uint)Math.Min(left, uint.MaxValue));
    }

    /// <summary>Seconds as hours:minutes:seconds, e.g. 3725 gives "01:02:05"; hours go past 24.</summary>
    public static string GetLeftTimeString(uint seconds)
    {
        uint hours = seconds / 3600;
        uint minutes = seconds % 3600 / 60;
        uint secs = seconds % 60;
        return hours.ToString("D2") + ":" + minutes.ToString("D2") + ":" + secs.ToString("D2");
    }

    /// <summary>
    /// A big number shortened with 万 (ten thousand) or 亿 (a hundred million) and one decimal
    /// cut, not rounded: 9999 stays "9999", 12345 gives "1.2万", 300000000 gives "3亿".
    /// </summary>
    public static string convertBigNum(long num)
    {
        long size = Math.Abs(num);
        if (size < 10000)
        {
            return num.ToString(CultureInfo.InvariantCulture);
        }
        long unit = size < 100000000 ? 10000 : 100000000;
        string unitName = size < 100000000 ? "万" : "亿";
        decimal value = Math.Truncate((decimal)num * 10 / unit) / 10;
        return value.ToString("0.#", CultureInfo.InvariantCulture) + unitName;
    }

    private static DateTime ToDateTime(double time, bool utcTime)
    {
        DateTime date = s_Epoch.AddSeconds(time);
        if (!utcTime)
        {
            date = date.AddSeconds(LocalTimeDelta());
        }
        return date;
    }

    // The server's clock, in seconds since 1970.
    private static ulong ServerSec()
    {
        return HeartBeat.Instance.CurrentServerSec;
    }

    // The server's clock with the local time delta added.
    private static ulong ServerLocalSec()
    {
        return HeartBeat.Instance.CurrentServerLocalSec;
    }

    // Seconds between the local time zone and UTC.
    private static long LocalTimeDelta()
    {
        return HeartBeat.Instance.GetLocalTimeDelta();
    }
}
