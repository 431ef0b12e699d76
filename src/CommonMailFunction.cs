/*
 * Prepares a MailMessage's subject and body for sending, with helpers that test for ASCII, strip
 * line breaks, cut text into pieces and build RFC 2047 encoded words. SetMailMessage resolves a
 * working mode from the running CLR version unless the caller passes a positive mode. It then
 * either hands subject and body to MailMessage along with their encodings, or encodes the subject
 * itself through CreateMIMEStringWrap. That method cuts the text with SepalateStringMaxLen and
 * encodes each piece with CreateMIMEString. In the older modes the body goes out as a 7-bit
 * text/plain alternate view, and in modes 1 and 2 ReplaceDot first doubles any dot that starts a
 * line.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Policy;
using System.Security;
using System.Security.Permissions;
using System.Security.Cryptography;
using System.Text;
using System.Runtime.InteropServices;
using System.Resources;
using System.Web;
using System.Net.Mail;
using System.Text.RegularExpressions;
using System.Net.Mime;
using System.Windows.Forms;
using Microsoft.Win32;

namespace jp.dip.cynomex.Common
{
    /// <summary>
    /// メール必要処理
    /// </summary>
    public class CommonMailFunction
    {
        /// <summary>
        /// IsAscii(str)かどうかを判定するのに、使用
        /// </summary>
        public static Regex IsAsciiRegex = new Regex(@"^[0-9a-z\\(){}<>\[\]!""'#$%&\-+/_=^~*,.`@]+$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

        /// <summary>
        /// 1行あたりの最大長
        /// </summary>
        public const int LenPerLine = 76;

        /// <summary>
        /// SMTPはドットの1 行のみの場合に対応しないため、文字列考慮せずにドットで始まる行はドットを追加する。
        /// 3.2 SMTP のデフォルトの動作
        /// </summary>
        /// <param name="iStr"></param>
        /// <returns></returns>
        public static string ReplaceDot(string iStr)
        {
            // Splits on '\n' only, so a line ending in "\r\n" keeps its '\r', and the Join below
            // restores the text with only the added dots changed; "a\n.b" becomes "a\n..b".
            string[] strs = iStr.Split(new char[] { '\n' });
            for (int i = 0, j = strs.Length; i < j; i++)
            {
                // Empty lines are skipped so that Substring(0, 1) is never called on a zero-length
                // string.
                if (0 < strs[i].Length)
                {
                    if (strs[i].Substring(0, 1) == ".")
                    {
                        strs[i] = "." + strs[i];
                    }
                }
            }
            return String.Join("\n", strs);
        }

        public static bool IsNet45OrNewer()
        {
            // Class "ReflectionContext" exists from .NET 4.5 onwards.
            return Type.GetType("System.Reflection.ReflectionContext", false) != null;
        }
        /// <summary>
        /// 文字列がASCII文字だけで構成されているかどうかを判定します。
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsAscii(string str)
        {
            bool ret = false;
            // Encoding.ASCII turns every character above 0x7F into '?', so the round trip differs
            // exactly when such a character is present; "aé" comes back as "a?" and the result is
            // false.
            byte[] hako = Encoding.ASCII.GetBytes(str);
            if (str == Encoding.ASCII.GetString(hako))
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// 改行コードを削除する。
        /// </summary>
        /// <param name="iStr"></param>
        /// <returns></returns>
        public static string SplitCrLf(string iStr)
        {
            string ret = iStr;
            // When CommonFunction.IsStringNull reports true, the input is returned as it came in.
            if (!CommonFunction.IsStringNull(iStr))
            {
                // Every CR and LF is removed without inserting a space, so "a\r\nb" becomes "ab".
                ret = ret.Replace("\r", "").Replace("\n", "");
            }
            return ret;
        }

        /// <summary>
        /// 単純に文字数で切る
        /// </summary>
        /// <param name="iStr"></param>
        /// <param name="maxLen"></param>
        /// <returns>切ったやつを返す</returns>
        public static List<string> SepalateStringMaxLen(string iStr, int maxLen)
        {
            // Cuts the text into chunks of maxLen UTF-16 units, never ending a chunk on a high
            // surrogate, so a surrogate pair is never split.
            List<string> strlist = new List<string>();
            char[] ibuff = iStr.ToCharArray();
            int pos = 0;
            // Because this is a do-while loop, an empty input still yields a list holding one
            // empty string.
            do
            {
                string buffstr;
                // The test is strict, so when exactly maxLen units remain, the else branch takes
                // them. Length 10 with maxLen 4 gives chunks of 4, 4 and 2.
                if (pos + maxLen < ibuff.Length)
                {
                    int readLen = maxLen;
                    char[] buff = new char[readLen];
                    Array.Copy(ibuff, pos, buff, 0, readLen);
                    pos += readLen;
                    // A trailing high surrogate is dropped from this chunk and pos steps back one
                    // unit, so the next chunk starts with the whole pair. With maxLen 4 and a high
                    // surrogate at index 3, the chunk holds 3 units and the next one starts at
                    // index 3.
                    if (Char.IsHighSurrogate(buff[readLen - 1]))
                    {
                        readLen--;
                        pos--;
                    }
                    buffstr = new string(buff, 0, readLen);
                }
                else
                {
                    int readLen = ibuff.Length - pos;
                    buffstr = new string(ibuff, pos, readLen);
                    pos += readLen;
                }
                strlist.Add(buffstr);
            } while (pos < ibuff.Length);
            return strlist;
        }

        /// <summary>
        /// メールメッセージのセッティング
        /// </summary>
        /// <param name="mailMessage"></param>
        /// <param name="subject"></param>
        /// <param name="subjectEncoding"></param>
        /// <param name="mailBody"></param>
        /// <param name="mailBodyEncoding"></param>
        /// <returns></returns>
        public static string SetMailMessage(MailMessage mailMessage, string subject, Encoding subjectEncoding, string mailBody, Encoding mailBodyEncoding)
        {
            // Mode 0 asks SetMailMessage to choose the mode from the runtime version.
            return SetMailMessage(mailMessage, subject, subjectEncoding, mailBody, mailBodyEncoding, 0);
        }
        /// <summary>
        /// メールメッセージのセッティング
        /// </summary>
        /// <param name="mailMessage"></param>
        /// <param name="subject"></param>
        /// <param name="subjectEncoding"></param>
        /// <param name="mailBody"></param>
        /// <param name="mailBodyEncoding"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        public static string SetMailMessage(MailMessage mailMessage, string subject, Encoding subjectEncoding, string mailBody, Encoding mailBodyEncoding, int mode)
        {
            string ret = "";

            // Positive modes are used as given. Only -1 and 0 are resolved from the runtime
            // version below.
            int mode2 = mode;

            if (-1 <= mode && mode <= 0)
            {
                // The first two characters of a version string such as "v4.0.30319" pick the mode:
                // "v2" gives 1, and "v4" gives 2, or 4 on 4.5 or later (3 when mode is -1). Any
                // other prefix gives 4.
                switch (RuntimeEnvironment.GetSystemVersion().ToLower().Substring(0, 2))
                {
                    case "v2":
                        mode2 = 1;
                        break;
                    case "v4":
                        mode2 = 2;
                        if (IsNet45OrNewer())
                        {
                            mode2 = 4;
                            if (mode == -1)
                            {
                                mode2 = 3;
                            }
                        }
                        break;
                    default:
                        mode2 = 4;
                        break;
                }
            }
            // The subject is trimmed and its line breaks removed before any mode runs. A mode2
            // outside 1 to 4, such as -2 or 5, matches no case in either switch, so neither
            // subject nor body is set.
            string strSubj = SplitCrLf(subject.Trim());

            //MIME-Version含めて76バイト制限SJIS原文76-20=56byte、余裕をみて38byte
            int maxLenMailSubject = LenPerLine;
            //一番確実
            maxLenMailSubject = 38;

            switch (mode2)
            {
                case 1:
                case 2:
                    // 文字コードUSASCIIで作ったものを使った場合のみ、引数なしのものを使える。
                    if (IsAscii(strSubj))
                    {
                        // Only mode 2 sets SubjectEncoding to ASCII for an ASCII subject; mode 1
                        // leaves the message's existing setting.
                        if (mode2 == 2)
                        {
                            mailMessage.SubjectEncoding = Encoding.ASCII;
                        }
                        mailMessage.Subject = strSubj;
                    }
                    else
                    {
                        // A non-ASCII subject becomes space-separated encoded words in the
                        // caller's charset, each built within 38 characters, so MailMessage
                        // receives text that is already encoded.
                        strSubj = CreateMIMEStringWrap(strSubj, subjectEncoding.WebName, true, maxLenMailSubject);

                        mailMessage.Subject = strSubj;
                    }
                    break;
                case 3:
                    //文字コードUSASCIIで作ったものを使った場合のみ、引数なしのものを使える。
                    if (IsAscii(strSubj))
                    {
                        mailMessage.SubjectEncoding = Encoding.ASCII;
                        mailMessage.Subject = strSubj;
                    }
                    else
                    {
                        strSubj = CreateMIMEStringWrap(strSubj, subjectEncoding.WebName, true, maxLenMailSubject);
                        // With IsForce true, the whole wrapped string, encoded words and spaces
                        // included, is encoded once more as a single encoded word.
                        strSubj = CreateMIMEString(strSubj, subjectEncoding.WebName, true, true);
                        mailMessage.Subject = strSubj;
                    }
                    break;
                case 4:
                    // In mode 4 MailMessage does the header encoding itself, using
                    // subjectEncoding.
                    mailMessage.SubjectEncoding = subjectEncoding;
                    mailMessage.Subject = strSubj;
                    break;
            }
            AlternateView view;
            // enc starts as the caller's body encoding. Modes 1 to 3 switch it to ASCII only when
            // the whole body is ASCII.
            Encoding enc = mailBodyEncoding;
            switch (mode2)
            {
                case 1:
                case 2:
                    // Only modes 1 and 2 double the dots at the start of lines; mode 3 sends the
                    // body unchanged.
                    mailBody = ReplaceDot(mailBody);
                    if (IsAscii(mailBody))
                    {
                        enc = Encoding.ASCII;
                    }
                    view = AlternateView.CreateAlternateViewFromString(mailBody, enc, "text/plain");
                    // SevenBit makes the view go out without Base64 or quoted-printable, in the
                    // charset chosen above.
                    view.TransferEncoding = TransferEncoding.SevenBit;
                    mailMessage.AlternateViews.Add(view);
                    break;
                case 3:
                    if (IsAscii(mailBody))
                    {
                        enc = Encoding.ASCII;
                    }
                    view = AlternateView.CreateAlternateViewFromString(mailBody, enc, "text/plain");
                    view.TransferEncoding = TransferEncoding.SevenBit;
                    mailMessage.AlternateViews.Add(view);
                    break;
                case 4:
                    // Mode 4 sets Body directly and adds no alternate view.
                    mailMessage.BodyEncoding = enc;
                    mailMessage.Body = mailBody;
                    break;
            }

            // The result is always an empty string; the work is done on mailMessage.
            return ret;
        }

        /// <summary>
        /// 76バイトになるように調整しながらMIME形式の文字列を作りそれを改行で区切り1つにして戻す
        /// </summary>
        /// <param name="iStr"></param>
        /// <param name="iCharSet"></param>
        /// <param name="EncodeMode"></param>
        /// <returns></returns>
        public static string CreateMIMEStringWrap(string iStr, string iCharSet, bool EncodeMode)
        {
            // Uses the 76-character line length as the limit.
            return CreateMIMEStringWrap(iStr, iCharSet, EncodeMode, LenPerLine);
        }
        /// <summary>
        /// 76バイトになるように調整しながらMIME形式の文字列を作りそれを改行で区切り1つにして戻す
        /// </summary>
        /// <param name="iStr"></param>
        /// <param name="iCharSet"></param>
        /// <param name="EncodeMode"></param>
        /// <returns></returns>
        public static string CreateMIMEStringWrap(string iStr, string iCharSet, bool EncodeMode, int maxLen)
        {
            string ret = iStr;
            // A string that CommonFunction.IsStringNull accepts is returned unchanged.
            if (!CommonFunction.IsStringNull(ret))
            {
                int MAX_LEN = maxLen;
                bool isForce = true;
                // ASCII input is cut at 76 and passed with isForce false, so chunks matching
                // IsAsciiRegex stay plain. Space is not in that regex, so "hello world" is still
                // encoded.
                if (IsAscii(ret))
                {
                    //Asciiなら76バイト制限なし、強制的にする必要なし。
                    MAX_LEN = LenPerLine;
                    isForce = false;
                }
                else
                {
                    // Subtracts the fixed wrapper length. For "iso-2022-jp" that is 2 + 11 + 5 =
                    // 18, so a limit of 38 leaves 20.
                    MAX_LEN -= ("=?" + iCharSet + "?B??=").Length;
                    if (0 < MAX_LEN)
                    {
                        if (EncodeMode)
                        {
                            // Base64 writes 4 characters for every 3 bytes, so 20 characters of
                            // room allow 15. The limit counts characters, and one character may
                            // encode to several bytes.
                            MAX_LEN = MAX_LEN * 3 / 4;
                        }
                        else
                        {
                            // Q mode writes a byte as "=XX", three characters, so 20 characters of
                            // room allow 6.
                            MAX_LEN = MAX_LEN / 3;
                        }
                    }
                }
                List<string> strlist = SepalateStringMaxLen(ret, MAX_LEN);

                for (int i = 0; i < strlist.Count; i++)
                {
                    strlist[i] = CreateMIMEString(strlist[i], iCharSet, EncodeMode, isForce);
                }
                // The encoded words are joined with single spaces, and RFC 2047 decoders drop the
                // whitespace between adjacent encoded words.
                ret = String.Join(" ", strlist.ToArray());
            }
            return ret;
        }
        /// <summary>
        /// XからMIME形式に直す(すでに変換されてたらそのまま返す)XはデフォルトはUTF-8
        /// </summary>
        /// <param name="iStr"></param>
        /// <param name="iCharSet"></param>
        /// <param name="EncodeMode">trueはBase64モード</param>
        /// <param name="IsForce">文字列チェックを省くか</param>
        /// <returns></returns>
        public static string CreateMIMEString(string iStr, string iCharSet, bool EncodeMode, bool IsForce)
        {
            //Asciiフィルタ
            string ret = iStr;
            if (!CommonFunction.IsStringNull(ret))
            {
                //改行削る
                ret = SplitCrLf(iStr);
                //正規表現でチェック
                if (IsForce || (!IsAsciiRegex.IsMatch(ret)))
                {
                    Encoding enc;
                    // Encoding.GetEncoding throws for a charset name it does not know.
                    enc = Encoding.GetEncoding(iCharSet);
                    if (EncodeMode)
                    {
                        // In UTF-8, "あ" is the bytes E3 81 82, which give "44GC", so the result
                        // becomes "=?utf-8?B?44GC?=".
                        ret = "B" + "?" + System.Convert.ToBase64String(enc.GetBytes(ret));
                    }
                    else
                    {
                        // URL encoding is used for Q mode, with '%' swapped for '=' and the hex
                        // digits upper-cased; a space comes out as '_' and '_' itself as "=5F".
                        ret = HttpUtility.UrlEncode(ret, enc).Replace("_", "%5F").Replace("+", "_");
                        // Traced: "a b_c" becomes "a+b_c" from UrlEncode, then "a+b%5Fc", then
                        // "a_b%5Fc", and finally "a_b=5Fc".
                        ret = "Q" + "?" + Regex.Replace(ret, "%..", m => m.Value.ToUpper()).Replace("%", "=");
                    }
                    // Wraps the result as =?charset?B?…?= or =?charset?Q?…?=.
                    ret = "=?" + iCharSet + "?" + ret + "?=";
                }
            }
            return ret;
        }
    }
}
