/*
 * xUnit facts for CommonMailFunction and MailAddressGroup. They build System.Net.Mail messages and
 * check encoded subjects, dot-stuffed bodies, MIME encoded words and gathered addresses.
 * DecodeWords reverses the encoded words, so each check compares the decoded text with the input
 * instead of fixed encodings. The address test reads one list from a temp file that is deleted in
 * finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Net.Mime;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using jp.dip.cynomex.Common;
using Xunit;

public class MailTests
{
    /// <summary>
    /// Concatenates the payloads of all UTF-8 encoded words and drops the spaces between them. B
    /// words are base64-decoded. For Q words, '=' is turned into '%' and the result is URL-decoded.
    /// </summary>
    static string DecodeWords(string words)
    {
        return string.Concat(Regex.Matches(words, @"=\?utf-8\?([BQ])\?([^?]*)\?=").Cast<Match>().Select(m =>
            m.Groups[1].Value == "B"
                ? Encoding.UTF8.GetString(Convert.FromBase64String(m.Groups[2].Value))
                : HttpUtility.UrlDecode(m.Groups[2].Value.Replace("=", "%"), Encoding.UTF8)));
    }

    [Fact]
    public void MessageGetsEncodedSubjectAndDotStuffedBody()
    {
        var message = new MailMessage();
        string subject = "件名のテストです、長めの件名を折り返します";
        // The empty return signals success. The leading space and trailing CRLF are gone after
        // decoding, so the subject is trimmed before it is encoded.
        Assert.Equal("", CommonMailFunction.SetMailMessage(message, " " + subject + "\r\n", Encoding.UTF8, "本文\n.dot\n", Encoding.UTF8, 2));
        string[] words = message.Subject.Split(' ');
        // The long subject must be folded into several B words, and each of them must be a whole
        // encoded word.
        Assert.True(1 < words.Length);
        Assert.All(words, w => Assert.Matches(@"^=\?utf-8\?B\?[A-Za-z0-9+/=]+\?=$", w));
        Assert.Equal(subject, DecodeWords(message.Subject));
        AlternateView view = message.AlternateViews.Single();
        // The body goes into a single alternate view sent as 7bit. The line ".dot" is dot-stuffed
        // to "..dot".
        Assert.Equal(TransferEncoding.SevenBit, view.TransferEncoding);
        Assert.Equal("本文\n..dot\n", new StreamReader(view.ContentStream, Encoding.UTF8).ReadToEnd());

        message = new MailMessage();
        // A pure ASCII subject and body are left plain, with ASCII subject encoding and a us-ascii
        // charset.
        CommonMailFunction.SetMailMessage(message, "plain", Encoding.UTF8, "ascii body", Encoding.UTF8, 2);
        Assert.Equal("plain", message.Subject);
        Assert.Equal(Encoding.ASCII, message.SubjectEncoding);
        Assert.Equal("us-ascii", message.AlternateViews[0].ContentType.CharSet);

        message = new MailMessage();
        // Without the last argument, subject and body are set as given, with no encoding and no
        // alternate view checked.
        CommonMailFunction.SetMailMessage(message, subject, Encoding.UTF8, "本文", Encoding.UTF8);
        Assert.Equal(subject, message.Subject);
        Assert.Equal("本文", message.Body);
    }

    [Fact]
    public void WordsAreMadeInTheAskedMode()
    {
        // The third argument picks B (true) or Q (false). The UTF-8 bytes of "あ" are E3 81 82.
        Assert.Equal("=?utf-8?B?44GC?=", CommonMailFunction.CreateMIMEString("あ", "utf-8", true, false));
        Assert.Equal("=?utf-8?Q?=E3=81=82?=", CommonMailFunction.CreateMIMEString("あ", "utf-8", false, false));
        // ASCII text is not encoded and only loses its CR and LF. The fourth argument true forces
        // encoding anyway.
        Assert.Equal("abc", CommonMailFunction.CreateMIMEString("a\r\nbc", "utf-8", true, false));
        Assert.Equal("=?utf-8?B?YWJj?=", CommonMailFunction.CreateMIMEString("abc", "utf-8", true, true));
        Assert.Equal("abc", CommonMailFunction.CreateMIMEStringWrap("abc", "utf-8", true));

        string text = "あいうえおかきくけこ";
        // With a length of 38, ten three-byte characters need several Q words. Each word holds
        // only whole "=XX" triples, and the round trip shows no character is split across words.
        string wrapped = CommonMailFunction.CreateMIMEStringWrap(text, "utf-8", false, 38);
        string[] words = wrapped.Split(' ');
        Assert.True(1 < words.Length);
        Assert.All(words, w => Assert.Matches(@"^=\?utf-8\?Q\?(=[0-9A-F]{2})+\?=$", w));
        Assert.Equal(text, DecodeWords(wrapped));
    }

    [Fact]
    public void TextHelpersForMail()
    {
        // A dot starting the text or following an LF is doubled. Line endings are kept.
        Assert.Equal("..a\nb\n..\r\n", CommonMailFunction.ReplaceDot(".a\nb\n.\r\n"));
        Assert.True(CommonMailFunction.IsAscii("abc !"));
        Assert.False(CommonMailFunction.IsAscii("abcé"));
        Assert.Equal("ab", CommonMailFunction.SplitCrLf("a\r\nb"));
        Assert.Equal(new[] { "abcd", "efgh", "ij" }, CommonMailFunction.SepalateStringMaxLen("abcdefghij", 4));
        // Pieces are at most the given length, but a surrogate pair is never split. So "a" cannot
        // join the emoji and stands alone.
        Assert.Equal(new[] { "a", "\U0001F600", "b" }, CommonMailFunction.SepalateStringMaxLen("a\U0001F600b", 2));
        // Empty input still yields one empty piece.
        Assert.Equal(new[] { "" }, CommonMailFunction.SepalateStringMaxLen("", 2));
    }

    [Fact]
    public void AddressesAreGatheredAndCopiedIntoAMessage()
    {
        string file = Path.GetTempFileName();
        try
        {
            File.WriteAllText(file, "c@x.example,\r\nD <d@x.example>");
            var group = new MailAddressGroup();
            // Empty entries and entries that are not addresses are skipped, and a display name is
            // kept with its address.
            group.SetToAddress("a@x.example, B <b@x.example>,,bad");
            group.SetCcAddressFromFile(file);
            group.SetBccAddress("e@x.example");
            group.SetReplyToAddress("r1@x.example,r2@x.example");
            group.SetFromAddress("f@x.example");
            // A bad From address does not replace the valid one set before it.
            group.SetFromAddress("bad");
            group.SetSenderAddress("s@x.example");

            var message = new MailMessage();
            message.To.Add("a@x.example");
            // Applying the group twice, after one To address is already present, still leaves two
            // distinct To entries, so addresses already on the message are not added again.
            group.SetMailAddressToMailMessage(message);
            group.SetMailAddressToMailMessage(message);
            Assert.Equal(new[] { "a@x.example", "b@x.example" }, message.To.Select(a => a.Address));
            Assert.Equal("B", message.To[1].DisplayName);
            Assert.Equal(new[] { "c@x.example", "d@x.example" }, message.CC.Select(a => a.Address));
            Assert.Equal("e@x.example", message.Bcc.Single().Address);
#pragma warning disable 618
            // The obsolete single ReplyTo property shows the first reply-to address.
            Assert.Equal("r1@x.example", message.ReplyTo.Address);
#pragma warning restore 618
            Assert.Equal("f@x.example", message.From.Address);
            Assert.Equal("s@x.example", message.Sender.Address);
            // An empty string gives null, not an exception.
            Assert.Null(MailAddressGroup.GetMailAddress(""));
        }
        finally
        {
            File.Delete(file);
        }
    }
}
