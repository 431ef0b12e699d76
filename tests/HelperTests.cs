/*
 * xUnit facts pinning the behaviour of the CommonFunction helpers and of the MThreadList lock
 * through their observable results: text, hex and URL encodings, string and number helpers, byte
 * buffers and memory streams, CSV, time spans and Unix times, file appends, log targets and child
 * processes. Each fact runs on its own and shares no state with the others. The only exceptions
 * are the temporary file and the swapped Console.Error, and both are restored in finally blocks.
 * The event-log check needs an Application log that the test user may write to.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using jp.dip.cynomex.Common;
using Xunit;

public class HelperTests
{
    /// <summary>
    /// Subclass whose read path, SelectMain2, can be held open or made to throw. This lets the test
    /// watch how MThreadList orders a reader against a writer.
    /// </summary>
    sealed class BlockingList : MThreadList
    {
        /// <summary>
        /// Set by a reader once it is inside SelectMain2, so the test knows the read lock is held.
        /// </summary>
        public readonly ManualResetEventSlim Reading = new ManualResetEventSlim();
        /// <summary>
        /// Starts set so reads pass straight through. Resetting it parks every reader inside
        /// SelectMain2 until it is set again.
        /// </summary>
        public readonly ManualResetEventSlim Release = new ManualResetEventSlim(true);
        /// <summary>
        /// When true, every read throws after passing the gate, to check that a failing reader
        /// still lets writers in.
        /// </summary>
        public bool Fail;

        public BlockingList()
        {
            List = new List<object>();
        }

        protected override void Add(int mode, object obj)
        {
            List.Add(obj);
        }

        protected override object SelectMain2(int mode, object obj)
        {
            Reading.Set();
            Release.Wait();
            if (Fail)
            {
                throw new InvalidOperationException();
            }
            return List.Count;
        }
    }

    [Fact]
    public void WritersWaitForRunningReaders()
    {
        var list = new BlockingList();
        // Mode 2 goes to Add and returns null, while mode 0 goes to SelectMain2 and returns the
        // count. The counts of 0 here and 1 after the later add show that the mode 1 call empties
        // the list.
        Assert.Null(list.Select(2, "a"));
        Assert.Equal(1, list.Select(0, null));
        list.Select(1, null);
        Assert.Equal(0, list.Select(-1, null));

        list.Release.Reset();
        list.Reading.Reset();
        Task<object> reader = Task.Run(() => list.Select(0, null));
        // Waits until the reader really holds the read side before the writer starts. Without
        // this, the writer could win the race and the check below would prove nothing.
        Assert.True(list.Reading.Wait(5000));
        Task<object> writer = Task.Run(() => list.Select(2, "b"));
        // The writer must still be blocked after 300 ms while the reader is parked inside
        // SelectMain2.
        Assert.False(writer.Wait(300));
        list.Release.Set();
        // The reader sees 0 because the add of "b" could not run before it finished. Only
        // afterwards does the count become 1.
        Assert.Equal(0, reader.Result);
        Assert.True(writer.Wait(5000));
        Assert.Equal(1, list.Select(0, null));

        list.Fail = true;
        Assert.Throws<InvalidOperationException>(() => list.Select(0, null));
        // After a read throws, a writer must still get in within five seconds, so the read side is
        // given up even when SelectMain2 fails.
        Assert.True(Task.Run(() => list.Select(2, "c")).Wait(5000));
    }

    [Fact]
    public void RegexFilterCanBeInverted()
    {
        // With flags (true, false, true), the dot is matched literally and case is ignored:
        // "xA.By" matches but "axb" does not.
        PrivateRegexEx literal = PrivateRegexEx.Create("a.b", true, false, true);
        Assert.True(literal.IsMatch("xA.By"));
        Assert.False(literal.IsMatch("axb"));
        // With flags (false, true, false), the result is inverted, the dot crosses the newline and
        // case counts. Only that mix gives false for "a\nb" and true for "A\nb".
        PrivateRegexEx inverted = PrivateRegexEx.Create("^a.b$", false, true, false);
        Assert.False(inverted.IsMatch("a\nb"));
        Assert.True(inverted.IsMatch("A\nb"));
        // An empty pattern gives null instead of a filter, and an invalid pattern raises
        // ArgumentException.
        Assert.Null(PrivateRegexEx.Create("", false, true, true));
        Assert.Throws<ArgumentException>(() => PrivateRegexEx.Create("(", false, true, true));
    }

    [Fact]
    public void Encodings()
    {
        // Prefixes such as "\x", "%", dashes and spaces are skipped between pairs. A final single
        // digit becomes a high nibble, so "ABC" gives 0xAB, 0xC0.
        Assert.Equal(new byte[] { 0x0A, 0x0B, 0xFF }, CommonFunction.GetByteArrayFromHexString("\\x0A-0b %ff"));
        Assert.Equal(new byte[] { 0xAB, 0xC0 }, CommonFunction.GetByteArrayFromHexString("ABC"));
        Assert.Null(CommonFunction.GetByteArrayFromHexString(" - "));
        Assert.Throws<FormatException>(() => CommonFunction.GetByteArrayFromHexString("zz"));

        // Each nibble is written as a letter counted from the base character, 'a' by default. So
        // 0x1F gives 'b' then 'p', and 0x00 gives "aa".
        Assert.Equal("bpaa", CommonFunction.Base16ExEncode(new byte[] { 0x1F, 0x00 }));
        Assert.Equal("BPAA", CommonFunction.Base16ExEncode(new byte[] { 0x1F, 0x00 }, 'A'));
        // Characters outside the letter range, like '-', ' ' and '!', are skipped on decode. A
        // lone letter fills only the high nibble, so "b" gives 0x10.
        Assert.Equal(new byte[] { 0x1F, 0x00 }, CommonFunction.Base16ExDecode("b-p a!a"));
        Assert.Equal(new byte[] { 0x10 }, CommonFunction.Base16ExDecode("b"));
        Assert.Equal(new byte[] { 0x1F }, CommonFunction.Base16ExDecode("BP", 'A'));

        // Space, '=', '&', CR, LF, tab and '+' are escaped, but '%' itself is left alone. The
        // trailing "%" therefore comes out unchanged.
        string encoded = CommonFunction.EasyURLEncode("a b=c&d\r\n\t+%");
        Assert.Equal("a%20b%3dc%26d%0d%0a%09%2b%", encoded);
        // The second argument picks the one escape that is decoded, and only one pass is made.
        // That is why "%2520" turns into "%20" and not into a space.
        Assert.Equal("a b%3dc%26d%0d%0a%09%2b%", CommonFunction.EasyURLDecode(encoded, ' '));
        Assert.Equal("a=b", CommonFunction.EasyURLDecode("a%3Db", '='));
        Assert.Equal("%20", CommonFunction.EasyURLDecode("%2520", ' '));
        Assert.Equal("<v>&lt;&amp;&gt;</v>", CommonFunction.CreateXMLElement("v", "<&>"));
        // Quotes are doubled, and '%', '_' and the escape string get the escape prefix.
        // Backslashes are doubled as well, even when '!' is the escape.
        Assert.Equal(@"it''s 5\%\_\\", CommonFunction.SQLEscape(@"it's 5%_\", true, @"\"));
        Assert.Equal(@"5!%!_!!\\", CommonFunction.SQLEscape(@"5%_!\", true, "!"));
        // With the flag false and no escape string, a backslash is passed through untouched.
        Assert.Equal(@"a\b", CommonFunction.SQLEscape(@"a\b", false, null));
    }

    [Fact]
    public void TextHelpers()
    {
        // Lists the enum names joined by commas, leaving out those in the second argument. A
        // trailing comma in that list is accepted.
        Assert.Equal("none,JSON", CommonFunction.GetListBroadcastOption(typeof(StringType), "XML"));
        Assert.Equal("Months,Days,Hours,Minutes,Seconds,MilliSeconds", CommonFunction.GetListBroadcastOption(typeof(TimeEnum), "Years,"));
        // With these settings, the seven names wrap after every third one, and each new line
        // starts with a tab. The next call separates three names with a comma and two tabs on one
        // line.
        Assert.Equal("Years,\tMonths,\tDays\n\tHours,\tMinutes,\tSeconds\n\tMilliSeconds", CommonFunction.GetListBroadcastOption2(typeof(TimeEnum), null, "\t", 2, 0));
        Assert.Equal("none,\t\tJSON,\t\tXML", CommonFunction.GetListBroadcastOption2(typeof(StringType), "", "", 5, 1));
        Assert.True(CommonFunction.IsStringNull(null));
        Assert.False(CommonFunction.IsStringNull(" "));
        Assert.Equal("bcde", CommonFunction.SubStringEx("abcdef", 2, 2, 1));
        Assert.Equal("c", CommonFunction.SubStringEx("abcdef", 1, 3, -1));
        // A null start gives just the new part, and an empty addition leaves the string without a
        // trailing separator.
        Assert.Equal("a,b", CommonFunction.AddStrimgDerimita(CommonFunction.AddStrimgDerimita(null, "a", ","), "b", ","));
        Assert.Equal("a", CommonFunction.AddStrimgDerimita("a", "", ","));
        // A field index past the end gives "". A string with no separator is returned whole
        // whatever the index.
        Assert.Equal("b", CommonFunction.mySplit("a,b", ",", 1));
        Assert.Equal("", CommonFunction.mySplit("a,b", ",", 2));
        Assert.Equal("ab", CommonFunction.mySplit("ab", ",", 2));
        Assert.Equal("a", CommonFunction.myTrim("xax", new[] { 'x' }));
        Assert.Equal(" a ", CommonFunction.myTrim(" a ", null));
        // The default whitespace set (space, CR, LF, tab) comes first, and the given characters
        // follow it.
        Assert.Equal(new[] { ' ', '\r', '\n', '\t', 'x' }, CommonFunction.NeedLessCharHako(new[] { 'x' }));
        // Commas already in the input are dropped and the digits are regrouped in threes.
        Assert.Equal("1,234,567", CommonFunction.AddCannma("1234,567"));
        Assert.Equal("123", CommonFunction.AddCannma("123"));
        // Short input is padded on the left with the fill character, and long input keeps only its
        // rightmost characters.
        Assert.Equal("0012", CommonFunction.StringRight("12", 4, '0'));
        Assert.Equal("345", CommonFunction.StringRight("12345", 3, ' '));
        // The index is where the search starts, so 2 skips the first "X" and replaces only the
        // second one.
        Assert.Equal("aXb-c", CommonFunction.ReplaceOnce("aXbXc", "X", "-", 2));
        Assert.Equal("a-bXc", CommonFunction.ReplaceOnce("aXbXc", "X", "-", 0));

        uint codePoint;
        // Returns how many chars the code point used: 2 for a surrogate pair and 1 otherwise. A
        // high surrogate with nothing after it gives -1.
        Assert.Equal(2, CommonFunction.CreateCodePointFromCharArray("\U0001F600".ToCharArray(), 0, out codePoint));
        Assert.Equal(0x1F600u, codePoint);
        Assert.Equal(1, CommonFunction.CreateCodePointFromCharArray("あ".ToCharArray(), 0, out codePoint));
        Assert.Equal(-1, CommonFunction.CreateCodePointFromCharArray(new[] { '\uD83D' }, 0, out codePoint));
        Assert.Equal("\U0001F600", new string(CommonFunction.CreateCharFromCodePoint(0x1F600)));
        Assert.Equal("あ", new string(CommonFunction.CreateCharFromCodePoint(0x3042)));

        Assert.Equal("亜慰x", CommonFunction.HiraToYanky("あいx"));
        Assert.Equal("あいx", CommonFunction.YankyToHira("亜慰x"));
        // Each from/to pair is applied to the whole string in turn, so earlier results are
        // replaced again. 'a'→'b' gives "bbc", then 'b'→'c' gives "ccc", then 'c'→'a' gives "aaa".
        Assert.Equal("aaa", CommonFunction.Yanky2Hira("abc", "abc", "bca"));
        Assert.Equal(Encoding.Default, CommonFunction.GetDefaultEncoding());
    }

    [Fact]
    public void NumbersAndBuffers()
    {
        Assert.Equal(7, CommonFunction.String2Int32("x", 7));
        Assert.Equal(-3, CommonFunction.String2Int32("-3", 7));
        // The default wins over any value at or below it, including unparsable negatives. So "3"
        // and "-1" give 5, while "9" is kept.
        Assert.Equal(5u, CommonFunction.IsSetNum("3", 5));
        Assert.Equal(9u, CommonFunction.IsSetNum("9", 5));
        Assert.Equal(5u, CommonFunction.IsSetNum("-1", 5));
        // Unlike IsSetNum, only zero falls back to the default here, so "3" stays 3 although it is
        // below 5.
        Assert.Equal(5u, CommonFunction.IsSetNum2("0", 5));
        Assert.Equal(3u, CommonFunction.IsSetNum2("3", 5));

        byte[] target = new byte[4];
        // Copies two bytes, starting at source index 1, into the target at index 2. The return
        // value is the number of bytes copied; in the next call the last argument caps it at 1.
        Assert.Equal(2, CommonFunction.CopyByteArray(new byte[] { 1, 2, 3 }, 1, 2, target, 2, 5));
        Assert.Equal(new byte[] { 0, 0, 2, 3 }, target);
        Assert.Equal(1, CommonFunction.CopyByteArray(new byte[] { 1, 2, 3 }, 0, 3, target, 0, 1));
        Assert.Equal(new byte[3], CommonFunction.MemAlloc(3));
        Assert.Equal(6, CommonFunction.MemInit(ref target));
        Assert.Equal(new byte[4], target);
        byte[] none = null;
        Assert.Equal(0, CommonFunction.MemInit(ref none));
        // An empty array is treated the same as null.
        Assert.Null(CommonFunction.ByteArrayIsNull(new byte[0]));

        var mem = new MemoryStream();
        mem.Write(new byte[] { 1, 2, 3, 4, 5 }, 0, 5);
        byte[] buffer = new byte[4];
        // Reads start at the front of the stream, not at its write position. Taken bytes are used
        // up, so only 4 and 5 remain for the next call, and after those null and 0 come back.
        Assert.Equal(3, CommonFunction.MemoryStreamToByteArray(ref mem, buffer, 1, 3));
        Assert.Equal(new byte[] { 0, 1, 2, 3 }, buffer);
        Assert.Equal(new byte[] { 4, 5 }, CommonFunction.MemoryStreamToAllByteArray(ref mem));
        Assert.Null(CommonFunction.MemoryStreamToAllByteArray(ref mem));
        Assert.Equal(0, CommonFunction.MemoryStreamToByteArray(ref mem, buffer, 0, 4));
    }

    [Fact]
    public void Csv()
    {
        // Fields are trimmed, and repeats ("a " after "a") are dropped. A single empty field is
        // kept, but input holding only empty fields gives null.
        Assert.Equal(new[] { "a", "b", "" }, CommonFunction.CreateListStringFromCSV(" a, b,,a , "));
        Assert.Null(CommonFunction.CreateListStringFromCSV(",,"));
        Assert.Null(CommonFunction.CreateListStringFromCSV(""));
        Assert.Equal("\"a\"\"b\"", CommonFunction.EscapeCSV("a\"b"));
        // A CRLF or a lone LF becomes a bare CR, which forces quoting. Embedded quotes are doubled
        // and a comma also forces quoting.
        Assert.Equal("\"a\rb\rc\"", CommonFunction.EscapeCSV("a\r\nb\nc"));
        Assert.Equal("\"a,b\"", CommonFunction.EscapeCSV("a,b"));
        Assert.Equal("ab", CommonFunction.EscapeCSV("ab"));
    }

    [Fact]
    public void Time()
    {
        var from = new DateTime(2026, 1, 1, 0, 0, 0);
        // Spans are cut toward zero in the asked unit, so 119 minutes is 1 hour and minus 90
        // minutes is -1 hour.
        Assert.Equal(1, CommonFunction.IntervalTime(from, from.AddMinutes(119), TimeEnum.Hours));
        Assert.Equal(-1, CommonFunction.IntervalTime(from, from.AddMinutes(-90), TimeEnum.Hours));
        Assert.Equal(90, CommonFunction.IntervalTime(from, from.AddMinutes(90), TimeEnum.Minutes));
        Assert.Equal(2, CommonFunction.IntervalTime(from, from.AddHours(50), TimeEnum.Days));
        Assert.Equal(1500, CommonFunction.IntervalTime(from, from.AddSeconds(1.5), TimeEnum.MilliSeconds));
        Assert.Equal(3, CommonFunction.IntervalTime(from, from.AddSeconds(3.9), TimeEnum.Seconds));
        Assert.Equal(0, CommonFunction.IntervalTime(from, from.AddYears(3), TimeEnum.Years));
        // The flag true formats the time in UTC and false in local time, both as "yyyy/MM/dd
        // HH:mm:ss".
        Assert.Equal("1970/01/01 00:00:00", CommonFunction.UnixTimeToDateString(0, true));
        Assert.Equal("2001/09/09 01:46:40", CommonFunction.UnixTimeToDateString(1000000000, true));
        Assert.Equal(CommonFunction.DateString(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(60).ToLocalTime()), CommonFunction.UnixTimeToDateString(60, false));
        // A value too large to turn into a date gives an empty string instead of an exception.
        Assert.Equal("", CommonFunction.UnixTimeToDateString(ulong.MaxValue, true));
        Assert.Equal("2026/03/04 05:06:07", CommonFunction.DateString(new DateTime(2026, 3, 4, 5, 6, 7)));
    }

    [Fact]
    public void FilesAndLogs()
    {
        string file = Path.GetTempFileName();
        try
        {
            object gate = new object();
            // A new temp file is empty, and an empty or missing file reads as null.
            Assert.Null(CommonFunction.File2AllByteArray(file));
            CommonFunction.AppendFileFromString(gate, file, "ab");
            // The count limits the write to the first two bytes, giving "abcd" overall. The shared
            // gate object serialises the appends.
            CommonFunction.AppendFileFromByteArray(gate, file, new byte[] { 0x63, 0x64, 0x65 }, 2);
            Assert.Equal(Encoding.ASCII.GetBytes("abcd"), CommonFunction.File2AllByteArray(file));
            Assert.Null(CommonFunction.File2AllByteArray(file + ".missing"));
            // Appending under a directory that does not exist must not throw.
            CommonFunction.AppendFileFromString(gate, Path.Combine(file + ".missing", "x"), "ignored");
        }
        finally
        {
            File.Delete(file);
        }

        var error = new StringWriter();
        TextWriter oldError = Console.Error;
        Console.SetError(error);
        try
        {
            // Mode 0 writes the message and a newline to standard error, and mode 2 writes nothing
            // there. Console.Error is swapped so the text can be captured.
            CommonFunction.WriteLog("svc", "to stderr", 0, EventLogEntryType.Information, 1);
            CommonFunction.WriteLog("svc", "nowhere", 2, EventLogEntryType.Information, 1);
        }
        finally
        {
            Console.SetError(oldError);
        }
        Assert.Equal("to stderr" + Environment.NewLine, error.ToString());

        string message = "event " + Guid.NewGuid();
        // Mode 1 writes to the Application event log under the given source and entry type. A
        // fresh GUID makes the message unique, so Single finds exactly this entry.
        CommonFunction.WriteLog("jp.dip.cynomex.Common.Tests", message, 1, EventLogEntryType.Warning, 7);
        EventLogEntry entry = new EventLog("Application").Entries.Cast<EventLogEntry>().Single(e => e.Message == message);
        Assert.Equal(EventLogEntryType.Warning, entry.EntryType);
        Assert.Equal("jp.dip.cynomex.Common.Tests", entry.Source);
    }

    [Fact]
    public void ChildProcessRunsWithRedirectedStreams()
    {
        // The temp path ends in '/', but pwd prints the directory without it, so the slash is
        // trimmed for the comparison.
        string dir = Path.GetTempPath().TrimEnd('/');
        // The returned process is already started in the given directory, with stdin, stdout and
        // stderr redirected.
        Process process = CommonFunction.SetProcessStartInfo("sh", "-c \"pwd; cat; echo err >&2\"", dir);
        process.StandardInput.Write("hi");
        // Closing stdin ends cat's input, so the shell exits and the reads below reach their end.
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        Assert.Equal("err", process.StandardError.ReadToEnd().Trim());
        process.WaitForExit();
        Assert.Equal(dir + "\nhi", output);
        // A program that cannot be started makes SetProcessStartInfo throw.
        Assert.ThrowsAny<Exception>(() => CommonFunction.SetProcessStartInfo("no-such-program-here", null, null));
    }
}
