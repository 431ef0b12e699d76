using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.Security;
using Microsoft.VisualBasic;

namespace jp.dip.cynomex.Common
{
    /// <summary>
    /// よく使う関数類です。
    /// </summary>
    public class CommonFunction
    {

        #region Encoding関係

        /// <summary>
        /// システム初期エンコードを取得
        /// </summary>
        /// <returns></returns>
        public static Encoding GetDefaultEncoding()
        {
            // Returns the runtime's default encoding: the system ANSI code page on .NET Framework
            // and UTF-8 on newer runtimes. AppendFileFromString converts text through this method,
            // while EasyURLDecode and the DPAPI wrappers read Encoding.Default directly; both
            // paths agree only because they read the same property.
            return Encoding.Default;
        }

        #endregion

        #region 文字列処理

        /// <summary>
        /// enumクラスからコンマ区切りのstringを作ります
        /// </summary>
        /// <param name="iEnum">作りたいenumを入れる</param>
        /// <param name="ExceptionStr">除外したいパターンが有れば入れる</param>
        /// <returns></returns>
        public static string GetListBroadcastOption(Type iEnum, string ExceptionStr)
        {
            // Enum.GetNames lists names sorted by the binary value of each constant, so that is
            // the output order. For an enum with Red, Green, Blue and ExceptionStr "Green", the
            // joined text "Red,Green,Blue" is wrapped as ",Red,Green,Blue,", becomes ",Red,Blue,"
            // and ends as "Red,Blue".
            string hako = string.Join(",", Enum.GetNames(iEnum));
            // Only one pattern is applied. A pattern that holds a comma, such as "Red,Green",
            // removes only that adjacent pair in that order. A null or empty ExceptionStr skips
            // the exclusion altogether.
            if (!IsStringNull(ExceptionStr))
            {
                // The exclusion removes whole names only, so it does not cut part of a longer
                // name; commas around the pattern are trimmed before it is wrapped, and empty
                // entries left behind are dropped on the next line.
                hako = ("," + hako + ",").Replace("," + ExceptionStr.Trim(',') + ",", ",");
            }
            // If every name was excluded, the result is an empty string, and
            // GetListBroadcastOption2 checks for that before formatting.
            return string.Join(",", hako.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>
        /// 列挙体のメンバー名からコンマ区切りのstringを作ります	
        /// </summary>
        /// <param name="iEnum">作りたい列挙体を入れる</param>
        /// <param name="ExceptionStr">除外したいパターンが有れば入れる</param>
        /// <param name="Header">改行後に入れるタブ文字列を入れる</param>
        /// <param name="kosu">改行の間隔を数値で入れる</param>
        /// <returns>成形後のコンマ区切りstringを返す</returns>
        public static string GetListBroadcastOption2(Type iEnum, string ExceptionStr, string Header, int kosu, int tabMode)
        {
            string mozi = "";
            mozi = GetListBroadcastOption(iEnum, ExceptionStr);
            if (!IsStringNull(mozi))
            {
                string[] hako = mozi.Split(new char[] { ',' });
                // mozikosu counts the separators written on the current row. It starts at -1 so
                // the first row gets no Header, and it returns to 0 after each line break so every
                // later row begins with Header.
                int mozikosu = -1;
                int Nagasa = hako.Length;
                mozi = "";
                for (int i = 0; i < Nagasa; i++)
                {
                    if (mozikosu == 0)
                    {
                        mozi += Header;
                    }
                    if (mozikosu == -1)
                    {
                        mozikosu = 0;
                    }
                    mozi += hako[i];
                    if (i + 1 < Nagasa)
                    {
                        // A row ends once kosu separators have been written, so each row holds
                        // kosu + 1 names. With kosu 2, names A to E and Header "H", the result is
                        // "A,\tB,\tC\nHD,\tE"; the name before a line break gets no comma. A kosu
                        // of 0 or less puts one name on each row.
                        if (mozikosu < kosu)
                        {
                            mozi += ",\t";
                            // Only tabMode 1 adds the second tab, and only after names shorter
                            // than 7 characters; any other tabMode always writes a single tab.
                            if (hako[i].Length < 7 && tabMode == 1)
                            {
                                mozi += "\t";
                            }
                            mozikosu++;
                        }
                        else
                        {
                            mozi += "\n";
                            mozikosu = 0;
                        }
                    }
                }
            }
            // When nothing is left after the exclusion, the empty text from GetListBroadcastOption
            // is returned as it is.
            return mozi;
        }

        /// <summary>
        /// NULL文字or長さ0が入ってたらtrueを返してくれます
        /// </summary>
        /// <param name="iStr"></param>
        /// <returns></returns>
        public static bool IsStringNull(string iStr)
        {
            // Null and the empty string both give true; a string of spaces or other white space
            // counts as non-empty. Many methods here use this test to decide whether to work on an
            // input or leave their out and ref values as they were.
            bool ansBool = false;
            if (iStr == null)
            {
                ansBool = true;
            }
            else
            {
                if (iStr == string.Empty)
                {
                    ansBool = true;
                }
                else
                {
                    if (iStr.Length == 0)
                    {
                        ansBool = true;
                    }
                }
            }
            return ansBool;
        }

        /// <summary>
        /// 挿入する文字数を指定できるように拡張したsubstring
        /// </summary>
        /// <param name="str">分割する文字</param>
        /// <param name="index">基本となるindex</param>
        /// <param name="len">substringと同様、抜き出したい文字数</param>
        /// <param name="dx">indexは変えずに、抜かす文字数だけ調整してくれる</param>
        /// <returns></returns>
        public static string SubStringEx(string str, int index, int len, int dx)
        {
            string ansStr = str;
            if (!IsStringNull(str))
            {
                // The window [index, index + len) is widened by dx on both sides and clamped to
                // the string. For "abcdefgh" with index 3, len 2 and dx 1, the start is 2 and the
                // end is 6, giving "cdef"; with dx 0 the result is plain "de". A negative dx
                // narrows the window, and if the bounds cross, the min/max ordering below takes
                // the text between them instead of throwing.
                int ndx = Math.Min(Math.Max(0, index - dx), str.Length);
                int ln = Math.Min(index + len + dx, str.Length);

                int ndxB = Math.Max(0, ln);
                int st = Math.Min(ndx, ndxB);
                int ed = Math.Max(ndx, ndxB);

                // Null or empty input skips this block and is returned as it came, so the result
                // can be null.
                ansStr = ansStr.Substring(st, ed - st);

            }
            return ansStr;
        }

        /// <summary>
        /// derimを間に挟んで文字を繋げてくれる + StringBulierが使えない時に
        /// </summary>
        /// <param name="iStr"></param>
        /// <param name="nextStr"></param>
        /// <param name="derim"></param>
        /// <returns></returns>
        public static string AddStrimgDerimita(string iStr, string nextStr, string derim)
        {
            // The delimiter is placed only when both parts are non-empty: ("a", "b", ",") gives
            // "a,b", ("", "b", ",") gives "b", and ("a", null, ",") gives "a". Null parts count as
            // empty, so the result is never null.
            string ansStr = "";
            if (!IsStringNull(iStr))
            {
                ansStr = iStr;
            }
            if (!IsStringNull(nextStr))
            {
                if (!IsStringNull(ansStr))
                {
                    ansStr += derim;
                }
                ansStr += nextStr;
            }
            return ansStr;
        }

        /// <summary>
        /// ソケットアドレスを取得
        /// </summary>
        /// <param name="iHost">設定した"IPアドレス"(0.0.0.0,127.0.0.1,ANY...)が入る</param>
        /// <param name="iPort"></param>
        /// <returns></returns>
        public static IPEndPoint GetIPEndpoint(string iHost, ushort iPort)
        {
            IPAddress address = IPAddress.Any;
            if (!(IsStringNull(iHost) || (iHost == "0.0.0.0")))
            {
                address = GetIPAddressSingle(iHost);
                if (address == null)
                {
                    address = IPAddress.Any;
                }
            }
            return new IPEndPoint(address, iPort);
        }

        /// <summary>
        /// プロトコルの文字列からステータスを見つける。
        /// </summary>
        /// <param name="iStr">"HTTP/1.1 400 Bad request..."的なものを期待。</param>
        /// <returns></returns>
        public static int StatusCode(string iStr)
        {
            // The status is read from the first non-empty line: CR is removed, the text is split
            // on LF, and the second space-separated token is parsed. "HTTP/1.1 400 Bad request"
            // gives 400. A line with fewer than two tokens, or a second token that is not an
            // integer, leaves the result at -1.
            int i = -1;
            string strHako = iStr.Replace("\r", "");
            string[] hako = strHako.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            strHako = hako[0];
            hako = strHako.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
            if (1 < hako.Length)
            {
                strHako = hako[1];
                try
                {
                    i = Int32.Parse(strHako);
                }
                catch
                {
                }
            }
            return i;
        }

        /// <summary>
        /// 大文字小文字を無視してDictionaryのkeyを探し、見つかればkeyNameを実際のkeyに置き換えます。
        /// </summary>
        /// <typeparam name="Type"></typeparam>
        /// <param name="dic"></param>
        /// <param name="keyName"></param>
        /// <returns></returns>
        public static bool DictionaryContainsNoIgnore<Type>(Dictionary<string, Type> dic, ref string keyName)
        {
            // Every key is scanned and compared in lowercase, so the cost grows with the
            // dictionary and the first key met in enumeration order wins. On a hit, keyName is
            // overwritten with the stored spelling, so the caller can index the dictionary with it
            // directly; on a miss, keyName is left as given.
            bool ansBool = false;
            string keyLower = keyName.ToLower();
            foreach (string key in dic.Keys)
            {
                if (key.ToLower() == keyLower)
                {
                    ansBool = true;
                    keyName = key;
                    break;
                }
            }
            return ansBool;
        }

        /// <summary>
        /// ヘッダーを返してくれるDictionaryに仕分けてくれる
        /// </summary>
        /// <param name="str">1行目にアクションみたいなものがあるなら露骨に飛ばしてよいので、trueを入れる</param>
        /// <returns></returns>
        public static Dictionary<string, List<string>> SeparateHeader(string str, bool MusiLine)
        {
            Dictionary<string, List<string>> dic = new Dictionary<string, List<string>>();
            if (!IsStringNull(str))
            {
                // Line endings are normalized first, so CRLF, a bare CR and a bare LF each count
                // as one break before the array overload runs. Null or empty text yields an empty
                // dictionary, never null.
                dic = SeparateHeader(str.Replace("\r\n", "\n").Replace("\r", "\n").Split(new char[] { '\n' }), MusiLine);
            }
            return dic;
        }

        /// <summary>
        /// ヘッダーを返してくれるDictionaryに仕分けてくれる
        /// </summary>
        /// <param name="hako">Stringの配列</param>
        /// <param name="MusiLine">1行目を飛ばすときはtrue</param>
        /// <returns></returns>
        public static Dictionary<string, List<string>> SeparateHeader(string[] hako, bool MusiLine)
        {
            // Builds a multimap of header lines whose names match without regard to case. A header
            // is stored only when the next header line, a blank line or the end of input arrives,
            // so folded continuation lines can be added to its value first.
            Dictionary<string, List<string>> dic = new Dictionary<string, List<string>>();
            // 一行目にRequestLineが有るなら、bodyの文字の有無に関わらず、飛ばすように引数を調整する
            int index = 0;
            string[] mozi;
            string headerStr = "";
            string body = "";
            char[] tabKai = { ' ', '\t' };
            char[] collon = { ':' };

            if (MusiLine)
            {
                index = 1;
            }

            for (int i = index; i < hako.Length; i++)
            {
                // Everything after the first empty element, such as a message body, is left out of
                // the result.
                if (IsStringNull(hako[i]))
                {
                    //Header Section終了はNullで判断する
                    break;
                }
                // The continuation is joined to the value with no separator after its first
                // character is dropped, so "X: a" followed by "  b" gives the value " a b".
                if (hako[i].TrimStart(tabKai).Length != hako[i].Length)
                {
                    //行頭にタブかスペースが有れば、前ヘッダの値の続きとする。
                    if (1 < hako[i].Length)
                    {
                        // The shortened line is written back into the caller's array. A line
                        // holding just one space or tab is appended unchanged.
                        hako[i] = hako[i].Substring(1);
                    }
                    body += hako[i];
                    continue;
                }
                //valueは単複を問わず、ここで格納して前の行の格納を完了する。													
                if (0 < headerStr.Length && 0 < body.Length)
                {
                    // Values stay untrimmed, so the space after the colon remains. A header with
                    // an empty value, such as "X:", is never stored. A later "host" line after
                    // "Host" is added to the list under the first spelling, found through
                    // DictionaryContainsNoIgnore.
                    if (!DictionaryContainsNoIgnore(dic, ref headerStr))
                    {
                        dic.Add(headerStr, new List<string>());
                    }
                    dic[headerStr].Add(body);
                }
                //reset
                headerStr = "";
                body = "";
                // The split is at the first colon only, so colons inside the value are kept:
                // "Host: h:8080" gives the name "Host" and the value " h:8080". A line with no
                // colon, or with nothing before it, leaves the name empty, so continuation lines
                // that follow it are collected but never stored.
                mozi = hako[i].Split(collon, 2);
                //values
                if (1 < mozi.Length)
                {
                    if (0 < mozi[0].Length)
                    {
                        headerStr = mozi[0];
                        body = mozi[1];
                    }
                }
            }
            //values
            if (0 < headerStr.Length && 0 < body.Length)
            {
                // The last header has no following line to trigger storage, so it is flushed here
                // after the loop.
                if (!DictionaryContainsNoIgnore(dic, ref headerStr))
                {
                    dic.Add(headerStr, new List<string>());
                }
                dic[headerStr].Add(body);
            }
            return dic;
        }

        /// <summary>
        /// リクエストラインを分解して返してくれます。
        /// </summary>
        /// <param name="iStr"></param>
        /// <param name="iHttpRequestLineMeta"></param>
        public static void SeparateRequestLineAndHttpTypeWithRequest(string iStr, string[] UrlExtention, string[] SessStr, out HttpRequestLineMeta iHttpRequestLineMeta)
        {
            // Port 0 lets SeparateRequestLine fall back to 443 for CONNECT and 80 for other
            // methods.
            SeparateRequestLineAndHttpTypeWithRequest(iStr, UrlExtention, SessStr, out iHttpRequestLineMeta, 0);
        }

        /// <summary>
        /// リクエストラインを分解して返してくれます。
        /// </summary>
        /// <param name="iStr"></param>
        /// <param name="iHttpRequestLineMeta"></param>
        public static void SeparateRequestLineAndHttpTypeWithRequest(string iStr, string[] UrlExtention, string[] SessStr, out HttpRequestLineMeta iHttpRequestLineMeta, ushort defoPort)
        {
            string header;
            string body;
            // header keeps the blank line that ends it. When the text has no blank line, or
            // nothing follows it, header is the whole input. body is not used further here.
            SeparateHeaderBody(iStr, out header, out body);
            // The whole header is passed on, so the stream type can be told from its Upgrade and
            // Connection headers; the request line is read from its first line only.
            SeparateRequestLineAndHttpType(header, UrlExtention, SessStr, out iHttpRequestLineMeta, defoPort);
            //Connectからだとホスト名とポートが出ないから。
            if (IsStringNull(iHttpRequestLineMeta.rHost))
            {
                // The Host value comes back untrimmed, so space, CR, LF and tab are removed before
                // the host and optional port are split; a bracketed IPv6 host keeps its brackets.
                string mozi = myTrim(GetHeaderValue(header, "host"), NeedLessCharHako(null));
                if (!IsStringNull(mozi))
                {
                    // header is reused as the port buffer. Clearing it first means an absent port
                    // leaves rPort at the default that SeparateRequestLine already set. With the
                    // target "/a" and "Host: h:8080", rHost ends as "h" and rPort moves from 80 to
                    // 8080.
                    header = "";
                    SeparateHostPortIPv6(mozi, ref iHttpRequestLineMeta.rHost, ref header);
                    if (!IsStringNull(header))
                    {
                        try
                        {
                            // SeparateHostPortIPv6 has already emptied ports that are not integers
                            // in 0 to 65535, so this parse normally succeeds. If it throws, rPort
                            // becomes 0 and does not keep the default.
                            iHttpRequestLineMeta.rPort = ushort.Parse(header);
                        }
                        catch
                        {
                            iHttpRequestLineMeta.rPort = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// リクエストラインを分解して返してくれます。
        /// </summary>
        /// <param name="iStr"></param>
        /// <param name="iHttpRequestLineMeta"></param>
        public static void SeparateRequestLineAndHttpType(string iStr, string[] UrlExtention, string[] SessStr, out HttpRequestLineMeta iHttpRequestLineMeta)
        {
            // Port 0 means no caller default, so SeparateRequestLine's CONNECT/80 rule applies.
            SeparateRequestLineAndHttpType(iStr, UrlExtention, SessStr, out iHttpRequestLineMeta, 0);
        }

        /// <summary>
        /// リクエストラインを分解して返してくれます。
        /// </summary>
        /// <param name="iStr"></param>
        /// <param name="iHttpRequestLineMeta"></param>
        public static void SeparateRequestLineAndHttpType(string iStr, string[] UrlExtention, string[] SessStr, out HttpRequestLineMeta iHttpRequestLineMeta, ushort defoPort)
        {
            // A fresh meta object is created on each call, so the out value never carries data
            // from an earlier request. The ref overload fills its fields in place, and Path is
            // then worked on for session markers and URL extensions.
            iHttpRequestLineMeta = new HttpRequestLineMeta();
            SeparateRequestLineAndHttpType(iStr, ref iHttpRequestLineMeta.Method, ref iHttpRequestLineMeta.Scheme, ref iHttpRequestLineMeta.UserName, ref iHttpRequestLineMeta.Password, ref iHttpRequestLineMeta.rHost, ref iHttpRequestLineMeta.rPort, ref iHttpRequestLineMeta.Path, ref iHttpRequestLineMeta.QueryString, ref iHttpRequestLineMeta.Protocol, ref iHttpRequestLineMeta.HttpType, defoPort);

            //pathをSessStr,UrlExtentionに分離
            string url = iHttpRequestLineMeta.Path;
            // If any session marker occurs in the path, the path is cut at the first occurrence of
            // any marker, so "/app/x.aspx;sid=1" with the marker ";sid=" becomes "/app/x.aspx".
            // The cut text lives only in the local url and reaches Path through the extension step
            // below; when no extension matches, Path keeps the marker.
            if (SessStr != null)
            {
                bool mode = false;
                for (int i = 0; i < SessStr.Length; i++)
                {
                    if (-1 < url.IndexOf(SessStr[i]))
                    {
                        mode = true;
                        break;
                    }
                }
                if (mode)
                {
                    string[] tHako = url.Split(SessStr, StringSplitOptions.None);
                    url = tHako[0];
                }
            }

            // Extensions are tried in array order, and the first one found in url wins even if
            // another appears earlier in the path. Path becomes the text up to and including that
            // extension. What follows is turned into name=value pairs and appended after any query
            // string already parsed from the URL, so "/x.aspx/a/1" with query "q=0" ends as Path
            // "/x.aspx" and QueryString "q=0&a=1".
            if (UrlExtention != null)
            {
                for (int i = 0; i < UrlExtention.Length; i++)
                {
                    if (-1 < url.IndexOf(UrlExtention[i]))
                    {
                        // Splitting into at most two parts keeps later copies of the extension
                        // inside the trailing part.
                        string[] tHako = url.Split(new string[] { UrlExtention[i] }, 2, StringSplitOptions.None);
                        iHttpRequestLineMeta.Path = tHako[0] + UrlExtention[i];
                        if (1 < tHako.Length)
                        {
                            url = tHako[1];
                            if (!IsStringNull(url))
                            {
                                tHako = url.TrimStart(new char[] { '/' }).Split(new char[] { '/' });
                                for (int j = 0; j < tHako.Length; j++)
                                {
                                    // The slash after the extension is dropped, then even segments
                                    // are names and odd ones are values. For
                                    // example, "/a/1/b/2" after the extension becomes "a=1&b=2". A
                                    // trailing name with no value ends as "name=".
                                    if (j % 2 == 0)
                                    {
                                        if (0 < iHttpRequestLineMeta.QueryString.Length)
                                        {
                                            iHttpRequestLineMeta.QueryString += "&";
                                        }
                                        iHttpRequestLineMeta.QueryString += tHako[j] + "=";
                                    }
                                    else
                                    {
                                        iHttpRequestLineMeta.QueryString += tHako[j];
                                    }
                                }
                            }
                        }
                        // Only the first matching extension is processed.
                        break;

                    }
                }
            }
        }

        /// <summary>
        /// リクエストラインを分解して返してくれます。
        /// </summary>
        /// <param name="iStr"></param>
        /// <param name="iHttpRequestLineMeta"></param>
        public static void SeparateRequestLineAndHttpType(string iStr, out HttpRequestLineMeta iHttpRequestLineMeta)
        {
            // No extensions or session markers are given, so Path stays as parsed, and port 0
            // keeps the built-in defaults.
            SeparateRequestLineAndHttpType(iStr, null, null, out iHttpRequestLineMeta, 0);
        }

        /// <summary>
        /// リクエストラインを分解して返してくれます。
        /// </summary>
        /// <param name="iStr"></param>
        /// <param name="iHttpRequestLineMeta"></param>
        public static void SeparateRequestLineAndHttpType(string iStr, out HttpRequestLineMeta iHttpRequestLineMeta, ushort defoPort)
        {
            // Same as above, but a nonzero defoPort replaces both 80 and 443 when the URL gives no
            // port.
            SeparateRequestLineAndHttpType(iStr, null, null, out iHttpRequestLineMeta, defoPort);
        }

        /// <summary>
        /// リクエストラインを分解して返してくれます。
        /// </summary>
        /// <param name="iStr"></param>
        /// <param name="Method"></param>
        /// <param name="Scheme"></param>
        /// <param name="UserName"></param>
        /// <param name="Password"></param>
        /// <param name="rHost"></param>
        /// <param name="rPort"></param>
        /// <param name="Path"></param>
        /// <param name="QueryString"></param>
        /// <param name="Protocol"></param>
        public static void SeparateRequestLine(string iStr, ref string Method, ref string Scheme, ref string UserName, ref string Password, ref string rHost, ref ushort rPort, ref string Path, ref string QueryString, ref string Protocol)
        {
            // Port 0 keeps the built-in defaults of 443 for CONNECT and 80 for other methods.
            SeparateRequestLine(iStr, ref Method, ref Scheme, ref UserName, ref Password, ref rHost, ref rPort, ref Path, ref QueryString, ref Protocol, 0);
        }

        /// <summary>
        /// リクエストラインを分解して返してくれます。
        /// </summary>
        /// <param name="iStr"></param>
        /// <param name="Method"></param>
        /// <param name="Scheme"></param>
        /// <param name="UserName"></param>
        /// <param name="Password"></param>
        /// <param name="rHost"></param>
        /// <param name="rPort"></param>
        /// <param name="Path"></param>
        /// <param name="QueryString"></param>
        /// <param name="Protocol"></param>
        public static void SeparateRequestLine(string iStr, ref string Method, ref string Scheme, ref string UserName, ref string Password, ref string rHost, ref ushort rPort, ref string Path, ref string QueryString, ref string Protocol, ushort defoPort)
        {
            // Null or empty input leaves every ref value as the caller passed it.
            if (!IsStringNull(iStr))
            {
                // Only the first line is the request line; any header lines after it are left out.
                string[] hako = iStr.Split(new char[] { '\n' })[0].Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                // Tokens are split on runs of spaces, so a line with doubled spaces still yields
                // three tokens. A line holding only a method sets Method and, when rPort is 0, the
                // default port, and leaves the other refs untouched.
                Method = hako[0];
                if (2 < hako.Length)
                {
                    Protocol = hako[2].Trim(new char[] { '\r', '\n', ' ', '\t' }); // trim protocol line
                }
                if (1 < hako.Length)
                {
                    SeparateUrl(hako[1], ref Scheme, ref UserName, ref Password, ref rHost, ref rPort, ref Path, ref QueryString);
                }
                // rPort is 0 here when the target had no port and its scheme is neither http nor
                // https; this includes origin-form targets like "/a". A nonzero defoPort replaces
                // the method-based default for every method.
                if (rPort == 0)
                {
                    if (defoPort == 0)
                    {
                        if (Method.ToUpper() == "CONNECT")
                        {
                            rPort = 443;
                        }
                        else
                        {
                            rPort = 80;
                        }
                    }
                    else
                    {
                        rPort = defoPort;
                    }
                }
            }
        }

        /// <summary>
        /// リクエストラインを分解して返してくれます。
        /// </summary>
        /// <param name="iStr"></param>
        /// <param name="Method"></param>
        /// <param name="Scheme"></param>
        /// <param name="UserName"></param>
        /// <param name="Password"></param>
        /// <param name="rHost"></param>
        /// <param name="rPort"></param>
        /// <param name="Path"></param>
        /// <param name="QueryString"></param>
        /// <param name="Protocol"></param>
        public static void SeparateRequestLineAndHttpType(string iStr, ref string Method, ref string Scheme, ref string UserName, ref string Password, ref string rHost, ref ushort rPort, ref string Path, ref string QueryString, ref string Protocol, ref HttpStreamType httpStreamType)
        {
            // Port 0 keeps the built-in CONNECT and non-CONNECT defaults.
            SeparateRequestLineAndHttpType(iStr, ref Method, ref Scheme, ref UserName, ref Password, ref rHost, ref rPort, ref Path, ref QueryString, ref Protocol, ref httpStreamType, 0);
        }

        /// <summary>
        /// リクエストラインを分解して返してくれます。
        /// </summary>
        /// <param name="iStr"></param>
        /// <param name="Method"></param>
        /// <param name="Scheme"></param>
        /// <param name="UserName"></param>
        /// <param name="Password"></param>
        /// <param name="rHost"></param>
        /// <param name="rPort"></param>
        /// <param name="Path"></param>
        /// <param name="QueryString"></param>
        /// <param name="Protocol"></param>
        public static void SeparateRequestLineAndHttpType(string iStr, ref string Method, ref string Scheme, ref string UserName, ref string Password, ref string rHost, ref ushort rPort, ref string Path, ref string QueryString, ref string Protocol, ref HttpStreamType httpStreamType, ushort defoPort)
        {
            // iStr is the whole header block, not only the request line. SeparateRequestLine reads
            // just the first line, while the header checks below need the lines after it.
            SeparateRequestLine(iStr, ref Method, ref Scheme, ref UserName, ref Password, ref rHost, ref rPort, ref Path, ref QueryString, ref Protocol, defoPort);
            // Case is ignored, so "connect" is classed like "CONNECT".
            switch (Method.ToUpper())
            {
                case "CONNECT":
                    httpStreamType = HttpStreamType.CONNECT;
                    break;
                // These WebDAV methods are classed as WebDAV without looking at any header.
                case "PROPFIND":
                case "PROPPATCH":
                case "MKCOL":
                case "COPY":
                case "MOVE":
                case "LOCK":
                case "UNLOCK":
                    httpStreamType = HttpStreamType.WebDAV;
                    break;
                default:
                    //Webソケットが、Connection:Upgrade:WebSocketの組み合わせで発生する
                    if (ExistHeader("connection", "upgrade", iStr))
                    {
                        // WebSocket is checked before h2c. A Connection: Upgrade whose Upgrade
                        // value is neither of these is classed UnknownHTTP, and any message
                        // without Connection: Upgrade is plain HTTP.
                        if (ExistHeader("upgrade", "websocket", iStr))
                        {
                            httpStreamType = HttpStreamType.WebSocket;
                        }
                        else if (ExistHeader("upgrade", "h2c", iStr))
                        {
                            httpStreamType = HttpStreamType.HTTP2;
                        }
                        else
                        {
                            httpStreamType = HttpStreamType.UnknownHTTP;
                        }
                    }
                    else
                    {
                        httpStreamType = HttpStreamType.HTTP;
                    }
                    break;
            }
        }

        /// <summary>
        /// ヘッダーと値が一致するか調べる。
        /// </summary>
        /// <param name="iHeaderName"></param>
        /// <param name="iHeaderValue"></param>
        /// <param name="iStr"></param>
        /// <returns></returns>
        public static bool ExistHeader(string iHeaderName, string iHeaderValue, string iStr)
        {
            // Each call parses the whole header text again through SeparateHeader, so several
            // checks on one message parse it several times.
            bool ansBool = false;
            Dictionary<string, List<string>> dic = SeparateHeader(iStr, false);
            string key = iHeaderName;
            List<string> subList;
            if (DictionaryContainsNoIgnore(dic, ref key))
            {
                // An empty expected value turns the call into a test for the header name alone.
                if (IsStringNull(iHeaderValue))
                {
                    ansBool = true;
                }
                else
                {
                    // Every value of a repeated header is tried, and one match is enough.
                    subList = dic[key];
                    key = iHeaderValue.ToLower();
                    for (int i = 0; i < subList.Count; i++)
                    {
                        // The match is exact apart from case and the white space around the
                        // stored value, which keeps the space after the colon.
                        if (key == subList[i].Trim().ToLower())
                        {
                            ansBool = true;
                            break;
                        }
                    }
                }
            }
            return ansBool;
        }

        /// <summary>
        /// URLを分解します
        /// </summary>
        /// <param name="iStr"></param>
        /// <param name="Scheme"></param>
        /// <param name="UserName"></param>
        /// <param name="Password"></param>
        /// <param name="rHost"></param>
        /// <param name="rPort"></param>
        /// <param name="Path"></param>
        /// <param name="QSDictionary"></param>
        /// <param name="iMode"></param>
        public static void SeparateUrl(string iStr, ref string Scheme, ref string UserName, ref string Password, ref string rHost, ref ushort rPort, ref string Path, ref Dictionary<string, List<string>> QSDictionary, bool iMode)
        {
            // The query is split with "=" and "&", with names lowercased and matched without
            // regard to case; iMode is passed on to SplitNameAndValue.
            string qs = "";
            SeparateUrl(iStr, ref Scheme, ref UserName, ref Password, ref rHost, ref rPort, ref Path, ref qs);
            QSDictionary = SplitQueryString(qs, iMode);
        }


        /// <summary>
        /// URLを分解
        /// </summary>
        /// <param name="iStr"></param>
        /// <param name="Scheme"></param>
        /// <param name="UserName"></param>
        /// <param name="Password"></param>
        /// <param name="rHost"></param>
        /// <param name="rPort"></param>
        /// <param name="Path"></param>
        /// <param name="QueryString"></param>
        public static void SeparateUrl(string iStr, ref string Scheme, ref string UserName, ref string Password, ref string rHost, ref ushort rPort, ref string Path, ref string QueryString)
        {
            // Scratch slots: hostagent holds host[:port] once any credentials are removed; strHako
            // first holds the text after the scheme, then the credentials, then the port; ans
            // holds the path and query.
            string hostagent = "";
            string strHako = "";
            string ans = "";
            // 0 marks "no port", so an explicit port of 0 in the URL is handled as if no port were
            // given.
            ushort defPortNum = 0;
            if (!IsStringNull(iStr))
            {
                SeparateSchemeFromURL(iStr, ref Scheme, ref strHako);
                // rHost first receives everything before the first slash, credentials and port
                // included. The SeparateHostPortIPv6 call below narrows it to the bare host.
                SeparateHostFromURL(strHako, ref rHost, ref ans);
                // Cleared so that, when rHost is empty, the credentials check below sees nothing
                // left over from the scheme split.
                strHako = "";
                if (!IsStringNull(rHost))
                {
                    // With no "@", SeparateUserHost leaves the credentials empty and puts the
                    // whole text in hostagent.
                    SeparateUserHost(rHost, ref strHako, ref hostagent);
                }
                // UserName and Password are set only when credentials are present; otherwise they
                // keep the caller's values.
                if (!IsStringNull(strHako))
                {
                    // user:password
                    SeparateHostPort(strHako, ref UserName, ref Password);
                }
                // Path and QueryString are always written here, because SeparateHostFromURL always
                // gives ans a leading slash. A URL without "?" gets an empty QueryString.
                SeparatePathQueryFromURL(ans, ref Path, ref QueryString);
                if (IsStringNull(Path))
                {
                    Path = "/";
                }
                // For origin-form targets hostagent is empty, so rHost and the port slot stay
                // empty; SeparateRequestLineAndHttpTypeWithRequest then fills both from the Host
                // header.
                SeparateHostPortIPv6(hostagent, ref rHost, ref strHako);
                //hostHakoに:xxxxとでるとき
                if (IsStringNull(strHako))
                {
                    rPort = defPortNum;
                }
                else
                {
                    try
                    {
                        // SeparateHostPortIPv6 already cleared ports outside 0 to 65535, so any
                        // port that gets here fits a UInt16.
                        rPort = UInt16.Parse(strHako);
                    }
                    catch
                    {
                        rPort = defPortNum;
                    }
                }
                //ポートが出てない時は、スキーム毎の初期ポートが当てられる。
                if (rPort == defPortNum)
                {
                    if (!IsStringNull(Scheme))
                    {
                        // Case is ignored, and only http and https get defaults here. Other
                        // schemes such as ws keep 0, and SeparateRequestLine gives them a port
                        // later.
                        switch (Scheme.ToLower())
                        {
                            case "http":
                                rPort = 80;
                                break;
                            case "https":
                                rPort = 443;
                                break;
                        }
                    }
                }


            }
        }

        /// <summary>
        /// スキームとそれ以降の文字を分けます
        /// </summary>
        /// <param name="iUrl"></param>
        /// <param name="Scheme"></param>
        /// <param name="ansUrl"></param>
        public static void SeparateSchemeFromURL(string iUrl, ref string Scheme, ref string ansUrl)
        {
            // A target starting with "/" is in origin form: it passes on unchanged, and Scheme
            // keeps whatever the caller passed in. Otherwise the split is at the first "://".
            // Without one, Scheme becomes "" and the whole text, such as "h:443" from CONNECT,
            // passes on as the remainder.
            if (iUrl.StartsWith("/"))
            {
                ansUrl = iUrl;
            }
            else
            {
                myBunkatsu(iUrl, "://", ref Scheme, ref ansUrl, false);
            }
        }

        /// <summary>
        /// ホストの記述と、それ以降の文字を分けます
        /// </summary>
        /// <param name="iUrl"></param>
        /// <param name="rHost"></param>
        /// <param name="ansUrl"></param>
        public static void SeparateHostFromURL(string iUrl, ref string rHost, ref string ansUrl)
        {
            // Everything before the first "/" is the authority; with no slash, the whole text is
            // the authority and the remainder is empty. "h:81/a?b" gives "h:81" and "/a?b", and
            // "/a" gives "" and "/a" once the slash is put back.
            myBunkatsu(iUrl, "/", ref rHost, ref ansUrl, true);
            if (!ansUrl.StartsWith("/"))
            {
                ansUrl = "/" + ansUrl;
            }
        }

        /// <summary>
        /// Pathの記述とQueryを分けます。
        /// </summary>
        /// <param name="iUrl"></param>
        /// <param name="Path"></param>
        /// <param name="Query"></param>
        public static void SeparatePathQueryFromURL(string iUrl, ref string Path, ref string Query)
        {
            // Splits at the first "?"; without one, the whole text is Path and Query becomes "".
            // Any later "?" characters stay in Query.
            myBunkatsu(iUrl, "?", ref Path, ref Query, true);
        }

        /// <summary>
        /// ホスト名の欄にある@で認証情報とホストを分けます
        /// </summary>
        /// <param name="iStr"></param>
        /// <param name="Authenticate"></param>
        /// <param name="rHost"></param>
        public static void SeparateUserHost(string iStr, ref string Authenticate, ref string rHost)
        {
            // Splits at the first "@", so "a@b@h" gives credentials "a" and host text "b@h".
            // Without "@", Authenticate becomes "" and rHost gets the whole text.
            myBunkatsu(iStr, "@", ref Authenticate, ref rHost, false);
        }

        /// <summary>
        /// ホスト名とポート番号も分ける
        /// </summary>
        /// <param name="iStr"></param>
        /// <param name="rHost"></param>
        /// <param name="rPort"></param>
        public static void SeparateHostPort(string iStr, ref string rHost, ref string rPort)
        {
            // Splits at the first ":", so "u:p:q" gives "u" and "p:q". Text with no colon goes
            // wholly into rHost, with rPort "". SeparateUrl uses this for user:password pairs.
            myBunkatsu(iStr, ":", ref rHost, ref rPort, true);
        }

        /// <summary>
        /// IPv6対応版
        /// </summary>
        /// <param name="iStr"></param>
        /// <param name="rHost"></param>
        /// <param name="rPort"></param>
        public static void SeparateHostPortIPv6(string iStr, ref string rHost, ref string rPort)
        {
            // A bracketed IPv6 address with a port is split at the last colon. For example,
            // "[::1]:8080" gives host "[::1]" and port "8080". A bracketed address without a port
            // is the host as a whole, with no port.
            if (iStr.StartsWith("[") && -1 < iStr.IndexOf("]:"))
            {
                // Splitting on every colon and joining back all but the last piece keeps the
                // colons inside the brackets.
                string[] hako = iStr.Split(new char[] { ':' });
                rPort = hako[hako.Length - 1];
                rHost = string.Join(":", hako, 0, hako.Length - 1);
            }
            else if (iStr.StartsWith("["))
            {
                rHost = iStr;
                rPort = "";
            }
            else
            {
                // Unbracketed text splits at the first colon; empty input leaves both refs
                // unchanged.
                myBunkatsu(iStr, ":", ref rHost, ref rPort, true);
            }
            // A port that is not an integer, or that lies outside 0 to 65535 such as "99999", is
            // replaced by "". Callers can therefore parse any non-empty port directly.
            if (!IsStringNull(rPort))
            {
                try
                {
                    int x = int.Parse(rPort);
                    if (x < 0 || 65535 < x)
                    {
                        rPort = "";
                    }
                }
                catch
                {
                    rPort = "";
                }
            }
        }

        /// <summary>
        /// QueryStringを分けてDictionaryで返してくれる
        /// </summary>
        /// <param name="iStr"></param>
        /// <param name="iMode"></param>
        /// <returns></returns>
        public static Dictionary<string, List<string>> SplitQueryString(string iStr, bool iMode)
        {
            // Defaults: "=" goes between name and value, and "&" between pairs.
            return SplitQueryString(iStr, "=", "&", iMode);
        }

        /// <summary>
        /// QueryStringを分けてDictionaryで返してくれる
        /// </summary>
        /// <param name="iStr"></param>
        /// <param name="iMode"></param>
        /// <returns></returns>
        public static Dictionary<string, List<string>> SplitQueryString(string iStr, string nameDerim, string valueDerim, bool iMode)
        {
            // Keys default to being matched without regard to case and lowercased.
            return SplitQueryString(iStr, nameDerim, valueDerim, iMode, true);
        }

        /// <summary>
        /// QueryStringを分けてDictionaryで返してくれる
        /// </summary>
        /// <param name="iStr"></param>
        /// <param name="IgnoreCase">keyに大文字小文字を区別しないようにしたいときはtrueを入れてね</param>
        /// <param name="iMode"></param>
        /// <returns></returns>
        public static Dictionary<string, List<string>> SplitQueryString(string iStr, string nameDerim, string valueDerim, bool iMode, bool IgnoreCase)
        {
            // With IgnoreCase, the dictionary also gets a comparer that ignores case, and names
            // are lowercased before insertion, so the returned keys are lowercase.
            Dictionary<string, List<string>> ansHako = null;
            if (IgnoreCase)
            {
                ansHako = new Dictionary<string, List<string>>(StringComparer.InvariantCultureIgnoreCase);
            }
            else
            {
                ansHako = new Dictionary<string, List<string>>();
            }

            string tmpStr = iStr;
            string name = "";
            string value = "";
            if (!IsStringNull(tmpStr))
            {
                // Each pass takes one pair off the front and continues with what SplitNameAndValue
                // returns, until nothing remains. For "a=1&B=2&a=3" with IgnoreCase, the result is
                // a -> [1, 3] and b -> [2]; repeated names keep their values in order. A pair
                // whose name and value are both empty is skipped, "=x" is stored under the key "",
                // and values are not URL-decoded.
                do
                {
                    tmpStr = SplitNameAndValue(tmpStr, nameDerim, valueDerim, ref name, ref value, iMode);
                    if ((!IsStringNull(name)) || (!IsStringNull(value)))
                    {
                        if (IgnoreCase)
                        {
                            name = name.ToLower();
                        }
                        List<string> subHako;
                        if (ansHako.ContainsKey(name))
                        {
                            subHako = ansHako[name];
                            subHako.Add(value);
                        }
                        else
                        {
                            subHako = new List<string>();
                            subHako.Add(value);
                            ansHako.Add(name, subHako);
                        }
                    }
                } while (!IsStringNull(tmpStr));
            }
            return ansHako;
        }

        /// <summary>
        /// nameとvalueを分ける
        /// </summary>
        /// <param name="iStr"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="iMode"></param>
        /// <returns></returns>
        public static string SplitNameAndValue(string iStr, ref string name, ref string value, bool iMode)
        {
            return SplitNameAndValue(iStr, "=", "&", ref name, ref value, iMode);
        }

        /// <summary>
        /// nameとvalueを分ける
        /// </summary>
        /// <param name="iStr"></param>
        /// <param name="nameDerim"></param>
        /// <param name="valueDerim"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="iMode"></param>
        /// <returns></returns>
        public static string SplitNameAndValue(string iStr, string nameDerim, string valueDerim, ref string name, ref string value, bool iMode)
        {
            string ans = "";
            string subAns = "";
            string Separator = nameDerim;
            name = "";
            value = "";
            //もしiModeがtrueで且つ、iStrにvalueDerimが出てくる位置がnameDerimより前の場合は分切る順番を逆にする
            if (iMode)
            {
                // Without iMode, "flag&a=1" splits at "=" first, giving the name "flag&a" and the
                // value "1". With iMode the "&" comes first, so the pair is the name "flag" with
                // an empty value, and "a=1" is returned for the next pass.
                if ((-1 < iStr.IndexOf(nameDerim)) && (-1 < iStr.IndexOf(valueDerim)) && (iStr.IndexOf(valueDerim) < iStr.IndexOf(nameDerim)))
                {
                    Separator = valueDerim;
                }
            }
            // The usual case: "a=1&b=2" gives the name "a", then the value "1" from "1&b=2", and
            // "b=2" is returned. Splits are at the first separator, so "a=x=y&b" gives the value
            // "x=y". Text without "=" becomes a name with an empty value.
            myBunkatsu(iStr, Separator, ref name, ref subAns, true);
            if (Separator == nameDerim)
            {
                if (!IsStringNull(subAns))
                {
                    myBunkatsu(subAns, valueDerim, ref value, ref ans, true);
                }
            }
            else
            {
                // In the reversed case the whole rest is handed back unchanged, so value stays
                // empty.
                ans = subAns;
            }
            return ans;
        }

        /// <summary>
        /// iStr文字列をSeparatorで分割する。
        /// </summary>
        /// <param name="iStr"></param>
        /// <param name="Separator"></param>
        /// <param name="HeaderStr"></param>
        /// <param name="FooterStr"></param>
        /// <param name="EmptyOption"></param>
        public static void myBunkatsu(string iStr, string Separator, ref string HeaderStr, ref string FooterStr, bool EmptyOption)
        {
            // Passes null for TrimArg, so nothing is trimmed.
            myBunkatsu(iStr, Separator, ref HeaderStr, ref FooterStr, EmptyOption, null);
        }
        public static void myBunkatsu(string iStr, string Separator, ref string HeaderStr, ref string FooterStr, bool EmptyOption, char[] TrimArg)
        {
            // Splits iStr at the first Separator into HeaderStr and FooterStr, so "a:b:c" with ":"
            // gives "a" and "b:c". Null or empty iStr writes neither ref, so callers that need
            // defaults must set them beforehand.
            string tmp = iStr;
            if (!IsStringNull(tmp))
            {
                if (-1 < tmp.IndexOf(Separator))
                {
                    string[] hako = tmp.Split(new string[] { Separator }, 2, StringSplitOptions.None);
                    HeaderStr = hako[0];
                    FooterStr = hako[1];
                }
                else
                {
                    // With no separator, EmptyOption picks the side that takes the whole text.
                    // true puts it in HeaderStr, as in the host, path and name splits. false puts
                    // it in FooterStr, as in the scheme and user@host splits, where a missing
                    // separator means the optional prefix is absent.
                    if (EmptyOption)
                    {
                        HeaderStr = tmp;
                        FooterStr = "";
                    }
                    else
                    {
                        HeaderStr = "";
                        FooterStr = tmp;
                    }
                }
                // A null TrimArg skips trimming, and the only caller in this class passes null.
                HeaderStr = myTrim(HeaderStr, TrimArg);
                FooterStr = myTrim(FooterStr, TrimArg);
            }
        }

        public static string myTrim(string iStr, char[] TrimArgs)
        {
            // A null TrimArgs, or null or empty text, returns the input as given.
            string ans = iStr;
            if (TrimArgs != null)
            {
                if (!IsStringNull(ans))
                {
                    ans = ans.Trim(TrimArgs);
                }
            }
            return ans;
        }

        /// <summary>
        /// TcpClientからソケットのIPとDNS名を返します。
        /// サーバーなら、サーバー側のIPを前に。
        /// クライアントなら、クライアント側のIPを前に
        /// という制御が入れられます。
        /// </summary>
        /// <param name="iTcpClient">TcpClientの実体</param>
        /// <returns></returns>
        public static string GetSocketString(TcpClient iTcpClient)
        {
            // Defaults to the client view, with the local endpoint first.
            return GetSocketString(iTcpClient, false);
        }

        /// <summary>
        /// TcpClientからソケットのIPとDNS名を返します。
        /// サーバーなら、サーバー側のIPを前に。
        /// クライアントなら、クライアント側のIPを前に
        /// という制御が入れられます。
        /// </summary>
        /// <param name="iTcpClient">TcpClientの実体</param>
        /// <param name="IsServer">ソケットを貼ったアプリがServerならtrue、Clientならばfalseをセットする</param>
        /// <returns></returns>
        public static string GetSocketString(TcpClient iTcpClient, bool IsServer)
        {
            // Empty replacement names mean both sides are shown by address.
            return GetSocketString(iTcpClient, "", "", IsServer);
        }

        /// <summary>
        /// TcpClientからソケットのIPとDNS名を返します。
        /// サーバーなら、サーバー側のIPを前に。
        /// クライアントなら、クライアント側のIPを前に
        /// という制御が入れられます。
        /// </summary>
        /// <param name="iTcpClient"></param>
        /// <param name="motoStr">送信もとに、任意のDNS名を置き換えたい場合などに使ってください</param>
        /// <param name="sakiStr">送信先(相手先)に、任意のDNS名を置き換えたい場合などに使ってください</param>
        /// <param name="IsServer"></param>
        /// <returns></returns>
        public static string GetSocketString(TcpClient iTcpClient, string motoStr, string sakiStr, bool IsServer)
        {
            string ansStr = "";
            if (IsServer)
            {
                ansStr = GetSocketString((IPEndPoint)iTcpClient.Client.RemoteEndPoint, motoStr, (IPEndPoint)iTcpClient.Client.LocalEndPoint, sakiStr);
            }
            else
            {
                ansStr = GetSocketString((IPEndPoint)iTcpClient.Client.LocalEndPoint, motoStr, (IPEndPoint)iTcpClient.Client.RemoteEndPoint, sakiStr);
            }
            return ansStr;
        }

        /// <summary>
        /// IPとポート番号から、"xxx.xxx.xxx.xxx:1-65535"と、
        /// ホスト名が入っていればそれも返します
        /// </summary>
        /// <returns></returns>
        private static string GetSocketString(IPEndPoint moto, string motoStr, IPEndPoint saki, string sakiStr)
        {
            return GetSocketString(moto, motoStr) + " -> " + GetSocketString(saki, sakiStr);
        }

        private static string GetSocketString(IPEndPoint obj, string HostName)
        {
            // A host name, when given, replaces only the address; the port always comes from the
            // endpoint. IPv6 addresses are bracketed so the port's colon is clearly separate, as
            // in "[::1]:8080".
            string ans = "";
            if (IsStringNull(HostName))
            {
                ans = obj.Address.ToString();
                if (obj.AddressFamily == AddressFamily.InterNetworkV6)
                {
                    ans = "[" + ans + "]";
                }
            }
            else
            {
                ans = HostName;
            }
            ans = ans + ":" + obj.Port.ToString();
            return ans;
        }

        /// <summary>
        /// マルチキャストかどうかの判定
        /// 224.0.0.0/4 (IPv4)
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsMulticastAddress(string str)
        {
            bool ansBool = false;
            try
            {
                // Any parse failure, null input included, is swallowed and yields false.
                IPAddress ip = IPAddress.Parse(str);
                switch (ip.AddressFamily)
                {
                    case AddressFamily.InterNetwork:
                        {
                            byte[] b = ip.GetAddressBytes();
                            Array.Reverse(b);
                            uint addr = BitConverter.ToUInt32(b, 0);
                            if ((addr >= 0xE0000000) && (addr <= 0xEFFFFFFF))
                            {
                                ansBool = true;
                            }
                            break;
                        }
                    // IPv6 uses the framework's own multicast test; any other address family
                    // returns false.
                    case AddressFamily.InterNetworkV6:
                        {
                            ansBool = ip.IsIPv6Multicast;
                            break;
                        }
                }
            }
            catch
            {
            }
            return ansBool;
        }

        /// <summary>
        /// 自分のIPアドレス一覧を返します(たぶんまだまだ足りてない)
        /// </summary>
        /// <returns></returns>
        public static IPAddress[] GetMyIPAddress()
        {
            IPAddress[] ansIPa = null;
            // The host's own name is resolved through DNS, and an exception from that lookup is
            // not caught here. Loopback addresses are appended afterwards whether or not DNS
            // already returned them, so the array may hold duplicates.
            IPAddress[] ipServerAddress = Dns.GetHostAddresses(Dns.GetHostName());
            List<IPAddress> hako = new List<IPAddress>();
            if (ipServerAddress != null)
            {
                if (0 < ipServerAddress.Length)
                {
                    for (int i = 0; i < ipServerAddress.Length; i++)
                    {
                        hako.Add(ipServerAddress[i]);
                    }
                }
            }
            if (Socket.SupportsIPv4)
            {
                try
                {
                    hako.Add(IPAddress.Loopback);
                }
                catch
                {
                }
            }
            if (Socket.OSSupportsIPv6)
            {
                try
                {
                    hako.Add(IPAddress.IPv6Loopback);
                }
                catch
                {
                }
            }
            // An empty list gives null, not an empty array.
            if (0 < hako.Count)
            {
                ansIPa = hako.ToArray();
            }
            return ansIPa;
        }

        /// <summary>
        /// 与えたIPアドレスが自分のIPアドレスかどうかを判定します
        /// </summary>
        /// <param name="iHost"></param>
        /// <returns></returns>
        public static bool IsMyIPAddress(string iHost)
        {
            bool ansBool = false;
            try
            {
                IPAddress iHostAddr = IPAddress.Parse(iHost);
                if (IPAddress.IsLoopback(iHostAddr))
                {
                    ansBool = true;
                }
                else
                {
                    //自分のLocalIPを獲得
                    IPAddress[] addresses = GetMyIPAddress();
                    // Any exception, including one from the DNS lookup inside GetMyIPAddress, is
                    // caught below, so a failure there makes a non-loopback address report false.
                    for (int i = 0; i < addresses.Length; i++)
                    {
                        if (iHostAddr.Equals(addresses[i]))
                        {
                            ansBool = true;
                            break;
                        }
                    }
                }
            }
            catch { }
            return ansBool;
        }

        /// <summary>
        /// derimで分割して、配列の要素を返す。ただし、要素数外の時は空文字を返す。
        /// </summary>
        /// <param name="iStr"></param>
        /// <param name="Separator"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static string mySplit(string iStr, string Separator, int index)
        {
            // With ",": ("a,b,c", 1) gives "b" and ("a,b,c", 5) gives "". "abc" with any index
            // gives "abc", because text without the separator is returned whole. Empty input
            // returns "".
            string strArg = iStr;
            string[] hako = null;
            if (0 < strArg.Length)
            {
                if (-1 < strArg.IndexOf(Separator))
                {
                    hako = strArg.Split(new string[] { Separator }, StringSplitOptions.None);
                    if (index < hako.Length)
                    {
                        strArg = hako[index];
                    }
                    else
                    {
                        strArg = "";
                    }
                }
            }
            return strArg;
        }

        #region Passwordに関わる処理

        /// <summary>
        /// SecureStringにstringを格納する
        /// </summary>
        /// <param name="iSecureString"></param>
        /// <param name="iStr"></param>
        public static void SetSecurePassword(ref SecureString iSecureString, ref string iStr)
        {
            // iSecureString is cleared first, so empty input gives null. iStr is taken by ref but
            // is neither changed nor wiped, and the new SecureString is left writable for the
            // caller to own and dispose.
            iSecureString = null;
            if (!IsStringNull(iStr))
            {
                char[] hako = iStr.ToCharArray();
                int i = hako.Length;
                iSecureString = new SecureString();
                for (int j = 0; j < i; j++)
                {
                    iSecureString.AppendChar(hako[j]);
                }
            }
        }

        #endregion

        #endregion

        #region プロセス関係

        /// <summary>
        /// ProcessStartInfoの初期設定をします
        /// </summary>
        /// <param name="iProgramName"></param>
        /// <param name="iArguments"></param>
        /// <param name="iWorkingDirectory"></param>
        public static Process SetProcessStartInfo(string iProgramName, string iArguments, string iWorkingDirectory)
        {
            // Despite its name, the method starts the process and returns it already running.
            Process Proc = new Process();
            Proc.StartInfo.CreateNoWindow = false;
            // UseShellExecute has to be false for the three stream redirections to be allowed.
            // With them redirected, the caller owns stdin, stdout and stderr and has to read the
            // output streams, or the child may block once a pipe buffer fills.
            Proc.StartInfo.UseShellExecute = false;
            Proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            Proc.StartInfo.RedirectStandardInput = true;
            Proc.StartInfo.RedirectStandardOutput = true;
            Proc.StartInfo.RedirectStandardError = true;
            Proc.StartInfo.FileName = iProgramName;
            if (!IsStringNull(iWorkingDirectory))
            {
                Proc.StartInfo.WorkingDirectory = iWorkingDirectory;
            }
            if (!IsStringNull(iArguments))
            {
                Proc.StartInfo.Arguments = iArguments;
            }
            // Start throws if the program cannot be started, and nothing here catches it.
            Proc.Start();
            return Proc;
        }

        #endregion

        #region メモリ処理

        /// <summary>
        /// 文字列から拡張16進表記コードを作り、バイト配列にして返してくれます。
        /// </summary>
        /// <param name="iStr"></param>
        /// <returns></returns>
        public static byte[] GetByteArrayFromHexString(string iStr)
        {
            byte[] ansBuffer = null;
            // Separators and prefix characters are removed, so forms like "0x1F 2A", "1f-2a" and
            // "%1F%2A" all come down to plain hex digits. Any other non-hex character stays and
            // makes Convert.ToByte throw, and that exception is not caught.
            String pat = iStr.Replace("\t", "").Replace("\r", "").Replace("\n", "").Replace(" ", "")
                .Replace("-", "").Replace("_", "").Replace(";", "").Replace("x", "").Replace("X", "")
                .Replace("%", "").Replace("=", "").Replace("u", "").Replace("U", "").Replace("\\", "");
            if (!IsStringNull(pat))
            {
                int Nagasa = pat.Length;
                // An odd digit count is padded with a trailing 0, so "ABC" becomes the bytes 0xAB
                // and 0xC0. Text that is empty once stripped returns null.
                if (Nagasa % 2 != 0)
                {
                    pat += "0";
                    Nagasa = pat.Length;
                }
                Nagasa /= 2;
                ansBuffer = new byte[Nagasa];
                for (int i = 0; i < Nagasa; i++)
                {
                    ansBuffer[i] = Convert.ToByte(pat.Substring(2 * i, 2), 16);
                }
            }
            return ansBuffer;
        }

        /// <summary>
        /// ログを書く。
        /// </summary>
        /// <param name="ServiceName"></param>
        /// <param name="Message"></param>
        /// <param name="mode"></param>
        /// <param name="iEventLogEntryType"></param>
        /// <param name="id"></param>
        public static void WriteLog(string ServiceName, string Message, int mode, EventLogEntryType iEventLogEntryType, int id)
        {
            // Mode 0 writes to standard error and mode 1 to the Windows event log with ServiceName
            // as the source; any other mode writes nothing. ServiceName, the entry type and id
            // only matter for mode 1.
            switch (mode)
            {
                case 0:
                    Console.Error.WriteLine(Message);
                    break;
                case 1:
                    EventLog.WriteEntry(ServiceName, Message, iEventLogEntryType, id);
                    break;
            }
        }

        /// <summary>
        /// ファイルを開いて全てのバイトを返してくれる。
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static byte[] File2AllByteArray(string fileName)
        {
            byte[] ansHako = null;
            try
            {
                int c;
                // This constructor asks for read and write access, so a read-only or locked file
                // fails and the method returns null, as it does for a missing file or any other
                // error. An empty file also gives null through ByteArrayIsNull.
                FileStream iFile = new FileStream(fileName, System.IO.FileMode.Open);
                System.IO.MemoryStream iFileStream = new System.IO.MemoryStream();
                // Bytes are copied one at a time into a memory buffer until ReadByte returns -1 at
                // the end of the file.
                while ((c = iFile.ReadByte()) > -1)
                {
                    iFileStream.WriteByte((byte)c);
                }
                iFile.Close();
                iFileStream.Position = 0;
                ansHako = ByteArrayIsNull(iFileStream.ToArray());
                iFileStream.Close();
            }
            catch
            {
            }
            return ansHako;
        }

        /// <summary>
        /// ファイルにログを吐き出す。
        /// </summary>
        /// <param name="LockObj">ロックに使うオブジェクト</param>
        /// <param name="fileName"></param>
        /// <param name="str"></param>
        public static void AppendFileFromString(object LockObj, string fileName, string str)
        {
            // Text is encoded with GetDefaultEncoding, so the bytes that land in the file depend
            // on the platform's default encoding.
            AppendFileFromByteArray(LockObj, fileName, GetDefaultEncoding().GetBytes(str));
        }

        /// <summary>
        /// ファイルにログを吐き出す。
        /// </summary>
        /// <param name="LockObj">ロックに使うオブジェクト</param>
        /// <param name="fileName"></param>
        /// <param name="hako"></param>
        public static void AppendFileFromByteArray(object LockObj, string fileName, byte[] hako)
        {
            // Writes the whole array; a null array throws here, before any lock is taken.
            AppendFileFromByteArray(LockObj, fileName, hako, hako.Length);
        }

        /// <summary>
        /// len分ファイルを書く。
        /// </summary>
        /// <param name="LockObj"></param>
        /// <param name="fileName"></param>
        /// <param name="hako"></param>
        /// <param name="len"></param>
        public static void AppendFileFromByteArray(object LockObj, string fileName, byte[] hako, int len)
        {
            //書き込み禁止
            Monitor.Enter(LockObj);
            // The Monitor is entered before the try, so the Exit in finally always releases a lock
            // that is held. All writers to one file must share the same LockObj, because different
            // objects do not serialize each other. Append mode creates the file if it is missing.
            // Failures, including a len larger than the array, are swallowed, so a failed write is
            // silent.
            try
            {
                FileStream iStream = new FileStream(fileName, System.IO.FileMode.Append, System.IO.FileAccess.Write);
                iStream.Write(hako, 0, len);
                iStream.Flush();
                iStream.Close();
            }
            catch
            {
            }
            finally
            {
                Monitor.Exit(LockObj);
            }
        }

        #endregion

        #region 数値

        /// <summary>
        /// 文字列で入ってきたものを数値で返す。不正な場合は規定値。
        /// </summary>
        /// <param name="iStr"></param>
        /// <param name="defaultInt"></param>
        /// <returns></returns>
        public static int String2Int32(string iStr, int defaultInt)
        {
            // Any parse failure, including null, overflow or text such as "12a", yields
            // defaultInt.
            int ans = defaultInt;
            try
            {
                ans = Int32.Parse(iStr);
            }
            catch
            {
                ans = defaultInt;
            }
            return ans;
        }

        /// <summary>
        /// 文字列で入ってきたものを数値で返す。不正な場合は規定値。
        /// </summary>
        /// <param name="iStr"></param>
        /// <param name="defaultInt"></param>
        /// <returns></returns>
        public static uint IsSetNum(string iStr, uint defaultInt)
        {
            // defaultInt also acts as a floor: with default 10, "5" gives 10, "20" gives 20, and
            // "-1" or "x" give 10.
            uint ans = defaultInt;
            try
            {
                ans = uint.Parse(iStr);
                if (ans < defaultInt)
                {
                    ans = defaultInt;
                }
            }
            catch
            {
                ans = defaultInt;
            }
            return ans;
        }

        /// <summary>
        /// 文字列で入ってきたものを数値で返す。不正な場合は規定値。
        /// </summary>
        /// <param name="iStr"></param>
        /// <param name="defaultInt"></param>
        /// <returns></returns>
        public static uint IsSetNum2(string iStr, uint defaultInt)
        {
            // Unlike IsSetNum, only zero is replaced: with default 10, "0" gives 10, "5" gives 5,
            // and text that does not parse gives 10.
            uint ans = defaultInt;
            try
            {
                ans = uint.Parse(iStr);
                if (ans == 0)
                {
                    ans = defaultInt;
                }
            }
            catch
            {
                ans = defaultInt;
            }
            return ans;
        }

        /// <summary>
        /// バッファーコピーは値渡しなので、コピーした結果ちゃんと挿入できたよというお返事。
        /// </summary>
        /// <param name="sourceBuf"></param>
        /// <param name="sourceLen"></param>
        /// <param name="distBuf"></param>
        /// <param name="distLen"></param>
        public static int CopyByteArray(byte[] sourceBuf, int sourceOffset, int sourceLen, byte[] distBuf, int distOffset, int distLen)
        {
            // Copies min(sourceLen, distLen) bytes and returns that count, so the caller learns
            // how much of the source fit. The caller must make sure each offset plus that count
            // fits its array; otherwise the loop throws IndexOutOfRangeException partway through,
            // after some bytes were copied.
            int Nagasa = sourceLen;
            if (distLen < Nagasa)
            {
                Nagasa = distLen;
            }
            for (int i = 0; i < Nagasa; i++)
            {
                distBuf[distOffset + i] = sourceBuf[sourceOffset + i];
            }
            return Nagasa;
        }

        /// <summary>
        /// バイト配列の初期化
        /// </summary>
        /// <param name="size"></param>
        /// <returns></returns>
        public static byte[] MemAlloc(int size)
        {
            // The new array is already zero, and MemInit's return value is discarded.
            byte[] ansHako = new byte[size];
            MemInit(ref ansHako);
            return ansHako;
        }

        /// <summary>
        /// すべての配列を0にする。配列のサイズは変えない。
        /// 0にする前の値の合計が返る
        /// </summary>
        /// <param name="hako"></param>
        public static int MemInit(ref byte[] hako)
        {
            // Returns the sum of the old byte values before zeroing them, so {1, 2, 255} gives
            // 258. A null array returns 0. The DPAPI string wrappers call this to wipe their
            // entropy bytes after use.
            int ans = 0;
            if (hako != null)
            {
                for (int i = 0; i < hako.Length; i++)
                {
                    ans += hako[i] % 256;
                    hako[i] = 0x00;
                }
            }
            return ans;
        }

        /// <summary>
        /// バイトストリームをすべて返し、ストリームは解放し、再確保
        /// </summary>
        /// <param name="mem"></param>
        /// <returns></returns>
        public static byte[] MemoryStreamToAllByteArray(ref MemoryStream mem)
        {
            // ToArray copies the whole content whatever the Position. The old stream is closed and
            // the caller's reference is replaced with a new empty stream, so any other reference
            // to the old one now sees a closed stream. Empty content gives null.
            byte[] ansHako = ByteArrayIsNull(mem.ToArray());
            mem.Close();
            mem = new MemoryStream();
            return ansHako;
        }

        /// <summary>
        /// bufferにMemoryStreamから取り出した値を格納し、メモリーストリームにはbufferのサイズ以上だったものを書き戻してくれます。
        /// </summary>
        /// <param name="mem"></param>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public static int MemoryStreamToByteArray(ref MemoryStream mem, byte[] buffer, int offset, int count)
        {
            int ans = 0;
            // An empty stream returns 0 and is left in place.
            if (0 < mem.Length)
            {
                // The stream is drained first. With 10 bytes in mem and count 4, buffer gets 4
                // bytes, 4 is returned, and a new stream holds the other 6. The write leaves
                // Position at the end, so later writes land after those bytes.
                byte[] c = MemoryStreamToAllByteArray(ref mem);
                if (c != null)
                {
                    ans = CopyByteArray(c, 0, c.Length, buffer, offset, count);
                    if (ans < c.Length)
                    {
                        mem.Write(c, ans, c.Length - ans);
                    }
                }
            }
            return ans;
        }

        #endregion

        #region CSV

        /// <summary>
        /// CSVファイルを整形した後、string型のListを作成
        /// </summary>
        /// <param name="iStr"></param>
        /// <returns></returns>
        public static List<string> CreateListStringFromCSV(string iStr)
        {
            List<string> ansHako = null;
            if (!IsStringNull(iStr))
            {
                ansHako = new List<string>();
                // Quotes are not interpreted, so a quoted field holding a comma is split. Empty
                // pieces are dropped, each piece is trimmed of space, CR, LF and tab, and
                // duplicates are removed with the first occurrence kept: "a, b,a,,c " gives [a, b,
                // c].
                string[] moziHako = iStr.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < moziHako.Length; i++)
                {
                    moziHako[i] = moziHako[i].Trim(NeedLessCharHako(null));
                    if (!ansHako.Contains(moziHako[i]))
                    {
                        ansHako.Add(moziHako[i]);
                    }
                }
                // An empty list becomes null, but a piece made only of white space is kept as one
                // "" entry, so " , " returns a list holding "".
                if (ansHako.Count == 0)
                {
                    ansHako = null;
                }
            }
            return ansHako;
        }

        /// <summary>
        /// CSV形式用にエスケープします。
        /// </summary>
        /// <param name="iStr"></param>
        /// <returns></returns>
        public static string EscapeCSV(string iStr)
        {
            // Quotes are doubled and every line break becomes a bare CR. The value is wrapped in
            // quotes when one of these changes happened or it holds a comma.
            string ansStr = iStr.Replace("\"", "\"\"").Replace("\r\n", "\r").Replace("\n", "\r");
            // For example, say "hi" becomes "say ""hi""" inside surrounding quotes, a,b becomes
            // "a,b" with quotes, and plain text comes back unchanged.
            if (ansStr != iStr || ansStr.Contains(","))
            {
                ansStr = "\"" + ansStr + "\"";
            }
            return ansStr;
        }

        #endregion

        #region 時刻

        /// <summary>
        /// 引いた時刻の単位を求める
        /// </summary>
        /// <param name="from">FROM</param>
        /// <param name="to">TO</param>
        /// <param name="iType">Day,Hour,Min,Sec,mSecの単位で求めることができる。端数は切り捨て</param>
        /// <returns></returns>
        public static int IntervalTime(DateTime from, DateTime to, TimeEnum iType)
        {
            // The difference is to minus from, so it is negative when to is earlier. The cast
            // truncates toward zero: 90 minutes gives 1 in Hours, and -90 minutes gives -1. An
            // iType not listed returns 0.
            TimeSpan Kabe = to - from;
            int Intarbol = 0;
            switch (iType)
            {
                case TimeEnum.Days:
                    Intarbol = (int)Kabe.TotalDays;
                    break;
                case TimeEnum.Hours:
                    Intarbol = (int)Kabe.TotalHours;
                    break;
                case TimeEnum.Minutes:
                    Intarbol = (int)Kabe.TotalMinutes;
                    break;
                case TimeEnum.Seconds:
                    Intarbol = (int)Kabe.TotalSeconds;
                    break;
                case TimeEnum.MilliSeconds:
                    Intarbol = (int)Kabe.TotalMilliseconds;
                    break;
            }
            return Intarbol;
        }

        /// <summary>
        /// UnixTimeから日時の文字列に変換
        /// </summary>
        /// <param name="i"></param>
        /// <param name="IsUTC"></param>
        /// <returns></returns>
        public static string UnixTimeToDateString(ulong i, bool IsUTC)
        {
            string ansStr = "";
            // 1970/01/01 00:00:00
            DateTime origin = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            try
            {
                // AddSeconds on the UTC origin gives the instant; when IsUTC is false it is moved
                // to the machine's local time zone before formatting. Input 0 with IsUTC gives
                // "1970/01/01 00:00:00". Values past the DateTime range throw, and the catch
                // returns "".
                DateTime dt = origin.AddSeconds(i);
                if (!IsUTC)
                {
                    dt = dt.ToLocalTime();
                }
                ansStr = DateString(dt);
            }
            catch
            { }
            return ansStr;
        }

        /// <summary>
        /// DateTimeオブジェクトを、yyyy/mm/dd hh:nn:ssの文字列に変換します。
        /// </summary>
        /// <param name="dt">日時を格納したDateTimeオブジェクト</param>
        /// <returns>yyyy/mm/dd hh:nn:ssの形式のStringオブジェクト</returns>
        public static string DateString(DateTime dt)
        {
            // Month, day, hour, minute and second are zero-padded to two digits on a 24-hour
            // clock. The year is written as it is, so years below 1000 come out shorter. The
            // DateTime's Kind is not looked at.
            return dt.Year.ToString() + "/" +
                    dt.Month.ToString().PadLeft(2, '0') + "/" +
                    dt.Day.ToString().PadLeft(2, '0') + " " +
                    dt.Hour.ToString().PadLeft(2, '0') + ":" +
                    dt.Minute.ToString().PadLeft(2, '0') + ":" +
                    dt.Second.ToString().PadLeft(2, '0');
        }

        #endregion

        #region IP/ホスト 関連

        /// <summary>
        /// ドメイン名のルートラベルにドットを追加してFQDNにします。
        /// </summary>
        /// <param name="hostname"></param>
        /// <returns></returns>
        public static string AddDotHostameToFQDN(string hostname)
        {
            string ansStr = "";
            if (!IsStringNull(hostname))
            {
                // Lowercases and trims, then adds the root dot unless it is already there: "
                // Host.Test " gives "host.test.". Text made only of white space gives "".
                ansStr = hostname.ToLower().Trim();
                if ((!IsStringNull(ansStr)) && (!ansStr.EndsWith(".")))
                {
                    ansStr += ".";
                }
            }
            return ansStr;
        }

        /// <summary>
        /// ドメインネームの文字列を、バイト配列のACE表記にして返します
        /// </summary>
        /// <param name="iStr"></param>
        /// <returns></returns>
        public static byte[] HostNameString2Byte(string iStr)
        {
            byte[] ansSrings = null;
            try
            {
                // For null input, HostNameString2String returns null, GetBytes throws, and the
                // catch returns null. A name that IdnMapping rejects comes back unchanged and is
                // ASCII-encoded as it is, which turns non-ASCII characters into "?".
                ansSrings = Encoding.ASCII.GetBytes(HostNameString2String(iStr));
            }
            catch { }
            return ansSrings;
        }


        /// <summary>
        ///  ドメインネームの文字列を、文字列のACE表記にして返します
        /// </summary>
        /// <param name="iStr"></param>
        /// <returns></returns>
        public static string HostNameString2String(string iStr)
        {
            string ansSrings = iStr;
            try
            {
                if (!IsStringNull(ansSrings))
                {
                    // IdnMapping turns each Unicode label into its "xn--" Punycode form and leaves
                    // ASCII labels as they are; for example, "bücher.example" becomes
                    // "xn--bcher-kva.example". Names it rejects throw, and the original text is
                    // returned unchanged.
                    System.Globalization.IdnMapping idn = new System.Globalization.IdnMapping();
                    ansSrings = idn.GetAscii(iStr);
                }
            }
            catch { }
            return ansSrings;
        }

        /// <summary>
        /// ある1つのIPの文字列を返します。文字列以外だとnull
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static IPAddress GetIPAddressSingle(string str)
        {
            // Null when nothing resolves; otherwise the first address in the order GetIPAddress
            // returns. For DNS names that is the resolver's order, which may put IPv4 or IPv6
            // first.
            IPAddress ans = null;
            IPAddress[] subans = GetIPAddress(str);
            if (subans != null)
            {
                if (0 < subans.Length)
                {
                    ans = subans[0];
                }
            }
            return ans;
        }

        /// <summary>
        /// ホスト名から探したい文字列のIPを配列で返す
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static IPAddress[] GetIPAddress(string str)
        {
            List<IPAddress> ansHako = new List<IPAddress>();
            if (!IsStringNull(str))
            {
                IPAddress tmpHako;
                // A literal address is returned without DNS. Any other text is converted to its
                // ACE form and resolved; lookup errors are swallowed, so an unknown name ends as
                // null.
                if (IPAddress.TryParse(str, out tmpHako))
                {
                    ansHako.Add(tmpHako);
                }
                else
                {
                    try
                    {
                        IPAddress[] subPackHako = System.Net.Dns.GetHostAddresses(HostNameString2String(str));
                        if (subPackHako != null)
                        {
                            for (int i = 0; i < subPackHako.Length; i++)
                            {
                                ansHako.Add(subPackHako[i]);
                            }
                        }
                    }
                    catch
                    {

                    }
                }

            }
            // An empty result becomes null, so callers test for null and not for length.
            IPAddress[] sHako = null;
            if (ansHako != null)
            {
                if (0 < ansHako.Count)
                {
                    sHako = ansHako.ToArray();
                }
            }
            return sHako;
        }

        #endregion

        #region ContentType: XML/HTML etc. 関連

        #region regex

        /// <summary>
        /// Matches "text/" or "application/" followed, possibly after other characters, by "xml",
        /// ignoring case, so "text/xml", "application/xml" and "application/atom+xml" all match.
        /// The pattern is not anchored, so such a type anywhere in the text counts.
        /// </summary>
        static Regex XmlRegex = new Regex(@"((text)|(application))/([a-z0-9].*?)?xml", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);
        /// <summary>
        /// Same shape for "json", so "application/json" and "application/vnd.api+json" match.
        /// </summary>
        static Regex JsonRegex = new Regex(@"((text)|(application))/([a-z0-9].*?)?json", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);

        #endregion

        #region ContentTypeがXMLの為に

        /// <summary>
        /// ContentType: text/xml; charset=windows-950を主体に格納した文字列を引数に与えてください。
        /// text/xmlが入ってないことも当然有り得ます。<br/>
        /// もし、text/plainが入っていてなおかつcontent-typeのxmlを主張した場合は、content-typeを採用してください。
        /// </summary>
        /// <param name="headerStr"></param>
        /// <returns></returns>
        public static bool IsContentTypeXml(string headerStr)
        {
            // The whole header text is searched, so a match on any line counts; empty text gives
            // false.
            bool ansBool = false;
            if (!IsStringNull(headerStr))
            {
                ansBool = XmlRegex.IsMatch(headerStr);
            }
            return ansBool;
        }

        public static bool IsContentTypeJson(string headerStr)
        {
            // Same rule as IsContentTypeXml, using the JSON pattern.
            bool ansBool = false;
            if (!IsStringNull(headerStr))
            {
                ansBool = JsonRegex.IsMatch(headerStr);
            }
            return ansBool;
        }
        #endregion

        #endregion

        #region 配列

        /// <summary>
        /// 配列がNullか確認してから、Lengthを見て0ならreturnをNullにして帰してくれる
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public static byte[] ByteArrayIsNull(byte[] buffer)
        {
            // Turns an empty array into null so callers need only one null test. null stays null,
            // and a non-empty array is returned as the same instance.
            byte[] ansByte = buffer;
            if (ansByte != null)
            {
                if (ansByte.Length == 0)
                {
                    ansByte = null;
                }
            }
            return ansByte;
        }

        #endregion

        #region httpメッセージ

        /// <summary>
        /// ヘッダーとボディを分割する。
        /// </summary>
        /// <param name="inStr"></param>
        /// <param name="header"></param>
        /// <param name="body"></param>
        public static void SeparateHeaderBody(string inStr, out string header, out string body)
        {
            header = inStr;
            body = null;
            int bingoOutLen;
            int index;
            // IndexOfSpaceLine finds whichever of "\n\n" and "\r\n\r\n" comes first, and its
            // length is added so the blank line stays in header. "A: 1\r\n\r\nxyz" splits into "A:
            // 1\r\n\r\n" and "xyz".
            if (-1 < (index = IndexOfSpaceLine(inStr, 0, out bingoOutLen)))
            {
                index += bingoOutLen;
                if (index < inStr.Length)
                {
                    header = inStr.Substring(0, index);
                    body = inStr.Substring(index);
                }
            }
        }

        /// <summary>
        /// Httpメッセージをヘッダーとボディに分ける
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="header"></param>
        /// <param name="body"></param>
        public static void SeparateHeaderBody(byte[] buffer, out byte[] header, out byte[] body)
        {
            header = null;
            body = null;
            int b = -1; //2つ前の文字
            int c = -1; //1つ前の文字
            MemoryStream HeaderMem = new MemoryStream();
            MemoryStream BodyMem = new MemoryStream();
            // State 0 copies leading CR and LF bytes into the header until the first other byte.
            // State 1 copies header bytes while watching for the blank line. State 2 copies all
            // that is left into the body in one write. b and c hold the two previous header bytes
            // and change only in state 1, so leading blank lines never count as the end.
            int mode = 0; //0=読み込みだしている、1=正常読み込み中 2=本体書き込み中
            for (int i = 0; i < buffer.Length; i++)
            {
                switch (mode)
                {
                    case 0:
                        HeaderMem.WriteByte(buffer[i]);
                        if (!((buffer[i] == 0x0D) || (buffer[i] == 0x0A)))
                        {
                            mode = 1;
                        }
                        break;
                    case 1:
                        HeaderMem.WriteByte(buffer[i]);
                        if (buffer[i] == 0x0A)
                        {
                            // The header ends at an LF preceded by another LF, or by CR LF (b is
                            // LF and c is CR), meaning "\n\n" or "\n\r\n". That last LF is written
                            // to the header. For "GET / HTTP/1.1\r\n\r\nBODY", the header runs
                            // through the second CRLF and the body is "BODY".
                            if (((b == 0x0A) && (c == 0x0D)) || (c == 0x0A))
                            {
                                mode = 2;
                                continue;
                            }
                        }
                        b = c;
                        c = buffer[i];
                        break;
                    // Reached on the byte after the terminator, where i points at the first body
                    // byte, so Nagasa is at least 1. State 3 then ends the loop.
                    case 2:
                        int Nagasa = buffer.Length - i;
                        if (0 < Nagasa)
                        {
                            BodyMem.Write(buffer, i, Nagasa);
                        }
                        mode = 3;
                        break;
                }
                if (mode == 3) { break; }
            }
            // An empty header or body comes back null. A buffer with no blank line puts everything
            // in the header and gives a null body.
            header = CommonFunction.ByteArrayIsNull(HeaderMem.ToArray());
            body = CommonFunction.ByteArrayIsNull(BodyMem.ToArray());
        }

        /// <summary>
        /// 先頭の空行を読み飛ばしてから、空行が出てくるまでに受け取ったストリームを返します。
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="hako"></param>
        /// <returns></returns>
        public static bool ReadHeaderFromStreamIgnoreSpaceLine(ref Stream stream, out byte[] hako)
        {
            // Skips leading blank lines, then appends the rest of the header through its closing
            // blank line; true is returned when the stream ended first. If the stream ends while
            // blank lines are skipped or the first line is read, hako holds just what that read
            // produced, possibly null or a partial line, and nothing more is read.
            MemoryStream mem = new MemoryStream();
            bool isEOF = ReadLineFromStreamIgnoreSpaceLine(ref stream, out hako);
            if (!isEOF)
            {
                hako = CommonFunction.ByteArrayIsNull(hako);
                if (hako != null)
                {
                    mem.Write(hako, 0, hako.Length);
                    // The isEOF from this second read is the one returned, so a header cut off by
                    // the end of the stream returns true with the bytes read so far.
                    isEOF = ReadHeaderFromStream(ref stream, out hako);

                    hako = CommonFunction.ByteArrayIsNull(hako);
                    if (hako != null)
                    {
                        mem.Write(hako, 0, hako.Length);
                    }
                    hako = mem.ToArray();
                }
            }
            return isEOF;
        }

        /// <summary>
        /// 空行が出てくるまでに受け取ったストリームを返します
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="hako"></param>
        /// <returns></returns>
        public static bool ReadHeaderFromStream(ref Stream stream, out byte[] hako)
        {
            // Reads whole lines and appends each one. It stops after the blank line (a lone LF or
            // CR LF), which is kept in the output, after an empty read, or at the end of the
            // stream. A stream that starts with a blank line returns just that line, which is why
            // ReadHeaderFromStreamIgnoreSpaceLine skips such lines first.
            bool isEOF = false;
            hako = null;
            MemoryStream tmp = new MemoryStream();
            bool condition = true;
            while (condition)
            {
                isEOF = ReadLineFromStream(ref stream, out hako);
                if (CommonFunction.ByteArrayIsNull(hako) != null)
                {
                    tmp.Write(hako, 0, hako.Length);
                    // ReadToMarkFromStream ends every line but the last at LF, so a one-byte line
                    // here is a bare LF.
                    if (1 == hako.Length)
                    {
                        condition = false;
                    }
                    else if ((2 == hako.Length) && (hako[0] == 0x0D))
                    {
                        condition = false;
                    }
                }
                else
                {
                    condition = false;
                }
                if (isEOF)
                {
                    condition = false;
                }
            }
            hako = CommonFunction.ByteArrayIsNull(tmp.ToArray());
            tmp.Close();
            return isEOF;
        }

        /// <summary>
        /// 改行だけの文字列まで帰ってこない
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="hako"></param>
        /// <returns></returns>
        public static bool ReadLineFromStreamIgnoreSpaceLine(ref Stream stream, out byte[] hako)
        {
            // Keeps reading lines until one has content. hako[0] is safe because
            // ReadToMarkFromStream returns null, never an empty array. At the end of the stream it
            // returns true with the last read, which may be null or a blank line.
            bool isEOF = true;
            bool isFound = false;
            do
            {
                isEOF = ReadLineFromStream(ref stream, out hako);
                // A lone LF or CRLF is skipped as a leading blank line; any other line holds
                // content.
                if (hako != null && (hako[0] != 0x0A) && !((2 == hako.Length) && (hako[0] == 0x0D)))
                {
                    isFound = true;
                }
            } while (!isEOF && !isFound);
            return isEOF;
        }

        /// <summary>
        /// 1行読み込む
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="hako"></param>
        /// <returns></returns>
        public static bool ReadLineFromStream(ref Stream stream, out byte[] hako)
        {
            // Lines end at LF (0x0A), and the LF, along with any CR before it, stays in the
            // returned bytes.
            return ReadToMarkFromStream(ref stream, 0x0A, out hako);
        }

        /// <summary>
        /// 指定したバイトまで読み込む
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="hako"></param>
        /// <returns></returns>
        public static bool ReadToMarkFromStream(ref Stream stream, byte b, out byte[] hako)
        {
            // Reads one byte at a time, so nothing past the mark is taken from the stream and a
            // following body stays for the next reader. Returns false when the mark was found and
            // true when the stream ended first. For a stream holding "ab\ncd", calls return "ab\n"
            // with false, then "cd" with true, then null with true. On a network stream, ReadByte
            // blocks until data arrives.
            bool isEOF = true;
            hako = null;
            MemoryStream tmp = new MemoryStream();
            int i;
            while ((i = stream.ReadByte()) > -1)
            {
                tmp.WriteByte((byte)i);
                if ((byte)i == b)
                {
                    isEOF = false;
                    break;
                }
            }
            hako = CommonFunction.ByteArrayIsNull(tmp.ToArray());
            tmp.Close();
            return isEOF;
        }


        /// <summary>
        /// ヘッダーだけ返す。
        /// </summary>
        /// <param name="iStr"></param>
        /// <returns></returns>
        public static string GetHeader(string iStr)
        {
            // When no blank line is found, the whole text is returned.
            string ans, sub;
            SeparateHeaderBody(iStr, out ans, out sub);
            return ans;
        }

        /// <summary>
        /// ヘッダーの値を返す(同名ヘッダーが複数ある場合は先頭の値)
        /// </summary>
        /// <param name="iStr"></param>
        /// <param name="hName"></param>
        /// <returns></returns>
        public static string GetHeaderValue(string iStr, string hName)
        {
            // The value is untrimmed, so "Host: h" gives " h" with its leading space, and callers
            // trim as needed. The name matches whatever its case, and a missing header gives null.
            string ans = null;
            Dictionary<string, List<string>> dic = SeparateHeader(iStr, false);
            string key = hName;
            if (DictionaryContainsNoIgnore(dic, ref key))
            {
                ans = dic[key][0];
            }
            return ans;
        }

        /// <summary>
        /// ヘッダーから、nameとfilenameを取る
        /// </summary>
        /// <param name="str"></param>
        /// <param name="strName"></param>
        /// <param name="strFileName"></param>
        public static void GetHeaderAttributeForMIMEPartHeader(string str, out string strName, out string strFileName)
        {
            //param name
            strName = null;
            //header filename
            strFileName = null;

            //param filename
            strName = GetHeaderAttribute(str, "Content-Disposition", "form-data", "name");

            // Both lookups need the "form-data" token, so a Content-Disposition of another type
            // gives null for both. For form-data; name="f"; filename="a.txt", the results are "f"
            // and "a.txt".
            strFileName = GetHeaderAttribute(str, "Content-Disposition", "form-data", "filename");
        }

        /// <summary>
        /// ヘッダー内の属性値(hName:hValue; haName="xxx")を取得
        /// </summary>
        /// <param name="iStr"></param>
        /// <param name="hName"></param>
        /// <param name="hValue"></param>
        /// <param name="haName"></param>
        /// <returns></returns>
        public static string GetHeaderAttribute(string iStr, string hName, string hValue, string haName)
        {
            string ret = null;
            if (!IsStringNull(iStr))
            {
                //headerの中からhName属性の値を取り出す
                string h1 = GetHeaderValue(iStr, hName);
                if (!IsStringNull(h1))
                {
                    // The header value is split on ";". The method looks for the hValue token and
                    // for a part starting with haName, and returns the text after that part's
                    // first "=" once both have been seen.
                    string[] attributeHako = h1.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    h1 = "";
                    bool isTypeFound = false;
                    for (int hi = 0; hi < attributeHako.Length; hi++)
                    {
                        attributeHako[hi] = attributeHako[hi].Trim();
                        if (!IsStringNull(attributeHako[hi]))
                        {
                            // hValue is compared with the lowercased part, so it must be passed in
                            // lowercase; haName is a case-sensitive prefix test. The attribute may
                            // come before or after the type token: it is remembered and used as
                            // soon as the type token has been seen.
                            if (attributeHako[hi].ToLower() == hValue)
                            {
                                isTypeFound = true;
                            }
                            else if (attributeHako[hi].Trim().StartsWith(haName))
                            {
                                h1 = attributeHako[hi].Trim();
                            }
                        }
                        if (isTypeFound && 0 < h1.Length)
                        {
                            attributeHako = h1.Split(new char[] { '=' }, 2, StringSplitOptions.None);
                            if (1 < attributeHako.Length)
                            {
                                h1 = attributeHako[1].Trim();
                                // Empty quoted values give "". Otherwise one leading and one
                                // trailing double quote are removed while the value is longer than
                                // one character, and the result is trimmed; single quotes are
                                // handled only in the empty '' case.
                                if ((h1 == "\"\"") || (h1 == "''"))
                                {
                                    h1 = "";
                                }
                                else
                                {
                                    if ((1 < h1.Length) && h1.StartsWith("\""))
                                    {
                                        h1 = h1.Substring(1);
                                    }
                                    if ((1 < h1.Length) && h1.EndsWith("\""))
                                    {
                                        h1 = h1.Substring(0, h1.Length - 1);
                                    }
                                }
                                h1 = h1.Trim();
                                ret = h1;
                                break;
                            }
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// バイト列からMIME要素を配列にして返す
        /// </summary>
        /// <param name="hako"></param>
        /// <param name="MimeDerim"></param>
        /// <returns></returns>
        public static string[] SplitMIME(byte[] hako, string MimeDerim)
        {
            // Covers the whole array. The bytes are URL-encoded before splitting, so each returned
            // element is URL-encoded text.
            return SplitMIME(hako, 0, hako.Length, MimeDerim);
        }

        /// <summary>
        /// バイト列からMIME要素を配列にして返す
        /// </summary>
        /// <param name="hako"></param>
        /// <param name="MimeDerim"></param>
        /// <returns></returns>
        public static string[] SplitMIME(byte[] hako, int offset, int len, string MimeDerim)
        {
            // Bytes are URL-encoded so binary content can be split as a string without decoding
            // errors. "+" is turned into "%20" so spaces match the boundary, which the string
            // overload encodes the same way.
            return SplitMIME(HttpUtility.UrlEncode(hako, offset, len).Replace("+", "%20"), MimeDerim);
        }

        /// <summary>
        /// 文字列からMIME要素を配列にして返す
        /// </summary>
        /// <param name="urlEncodedStr"></param>
        /// <param name="MimeDerim"></param>
        /// <returns></returns>
        public static string[] SplitMIME(string urlEncodedStr, string MimeDerim)
        {
            // The boundary, "--", CR and LF are URL-encoded the same way as the content, with "+"
            // turned into "%20" for the boundary, so every marker compares as encoded text.
            // Callers decode each returned part themselves.
            return SplitMIMEMain(urlEncodedStr, HttpUtility.UrlEncode(MimeDerim).Replace("+", "%20"), HttpUtility.UrlEncode("--"), HttpUtility.UrlEncode("\r"), HttpUtility.UrlEncode("\n"));
        }

        /// <summary>
        /// URLEncodedしていない、ハコからMIME要素を配列にして返す
        /// </summary>
        /// <param name="NoUrlEncodedStr"></param>
        /// <param name="MimeDerim"></param>
        /// <returns></returns>
        public static string[] SplitMIMEnoURLEncoded(string NoUrlEncodedStr, string MimeDerim)
        {
            // Works on raw text with the literal markers.
            return SplitMIMEMain(NoUrlEncodedStr, MimeDerim, "--", "\r", "\n");
        }

        /// <summary>
        /// hakoのままか、URLEncodeされていようがされていまいが、
        ///相手側が行儀正しく守っている限り、MIMEString通り分割して返します。
        /// </summary>
        /// <param name="urlEncodedStr"></param>
        /// <param name="MimeDerim"></param>
        /// <param name="MimeDerimHeader"></param>
        /// <param name="CrStr"></param>
        /// <param name="LfStr"></param>
        /// <returns></returns>
        private static string[] SplitMIMEMain(string urlEncodedStr, string MimeDerim, string MimeDerimHeader, string CrStr, string LfStr)
        {
            string[] ansHako = null;
            if (!IsStringNull(MimeDerim))
            {
                // Returns null when the boundary or the input is empty, or when the boundary never
                // appears.
                string mimestr = MimeDerim;

                if (!IsStringNull(urlEncodedStr))
                {
                    if (-1 < urlEncodedStr.IndexOf(mimestr))
                    {
                        string hako = urlEncodedStr;
                        // "--" plus the boundary is preferred, with the bare boundary used when
                        // that form is absent. Text before the first marker is cut away, and so is
                        // everything from the closing marker (the marker plus "--") onward.
                        string hakoHeader = MimeDerimHeader + mimestr;
                        //正規のMIMEなら、DerimitaHeader付いてるはずだな
                        if (-1 == hako.IndexOf(hakoHeader))
                        {
                            hakoHeader = mimestr;
                        }
                        //DerimitaHeaderが見つかった位置から探すよ
                        hako = hako.Substring(hako.IndexOf(hakoHeader) + hakoHeader.Length);

                        int iwp;
                        //--Derimita--
                        if (-1 < (iwp = hako.IndexOf(hakoHeader + MimeDerimHeader)))
                        {
                            hako = hako.Substring(0, iwp);
                        }
                        //分解用の文字は、URLEncodeの仕様にあわせて分解
                        ansHako = hako.Split(new string[] { hakoHeader }, StringSplitOptions.None);
                        // Each part loses one leading CR, one leading LF, one trailing LF and one
                        // trailing CR, in that order. With raw markers and boundary "B",
                        // "--B\r\nX\r\n--B\r\nY\r\n--B--" gives ["X", "Y"]. A part's own header
                        // lines and blank line stay in it.
                        for (int i = 0; i < ansHako.Length; i++)
                        {
                            //先頭についているはずのCRLFを掃除
                            if (ansHako[i].StartsWith(CrStr))
                            {
                                ansHako[i] = ansHako[i].Substring(CrStr.Length);
                            }
                            if (ansHako[i].StartsWith(LfStr))
                            {
                                ansHako[i] = ansHako[i].Substring(LfStr.Length);
                            }
                            if (ansHako[i].EndsWith(LfStr))
                            {
                                ansHako[i] = ansHako[i].Substring(0, ansHako[i].Length - LfStr.Length);
                            }
                            if (ansHako[i].EndsWith(CrStr))
                            {
                                ansHako[i] = ansHako[i].Substring(0, ansHako[i].Length - CrStr.Length);
                            }
                        }
                    }
                }
            }
            return ansHako;
        }

        /// <summary>
        /// HTTPメッセージのヘッダーからmultipart/form-dataのboundaryを探します
        /// </summary>
        /// <param name="iStr"></param>
        /// <param name="MimeDerim"></param>
        /// <returns></returns>
        public static bool IsMime(string iStr, out string MimeDerim)
        {
            bool ans = false;
            MimeDerim = "";
            // The text is trimmed and its CRs removed before the blank-line search, so CRLF and LF
            // messages are cut the same way.
            string str = iStr.Trim(new char[] { ' ', '\r', '\n', '\t' });
            str = str.Replace("\r", "");
            // Only the part before the first blank line is searched, so body lines are never read
            // as headers.
            if (-1 < str.IndexOf("\n\n"))
            {
                string[] hakoHako = str.Split(new string[] { "\n\n" }, 2, StringSplitOptions.None);
                str = hakoHako[0];
            }
            string[] hako = str.Split(new char[] { '\n' });
            for (int i = 0; i < hako.Length; i++)
            {
                // Each line is passed to GetHeaderAttribute on its own. For "Content-Type:
                // multipart/form-data; boundary=xyz", MimeDerim becomes "xyz", and the first line
                // that yields a boundary wins.
                str = CommonFunction.GetHeaderAttribute(hako[i], "content-type", "multipart/form-data", "boundary");
                if (!IsStringNull(str))
                {
                    MimeDerim = str;
                    ans = true;
                    break;
                }
            }
            return ans;
        }

        /// <summary>
        /// 指定した複数の文字の内、１番最初に見つかったものを返す。
        /// 該当が無い場合は-1、ある場合は、その文字の位置。
        /// </summary>
        /// <param name="iStr"></param>
        /// <param name="st"></param>
        /// <param name="hako"></param>
        /// <returns></returns>
        public static int IndexOfChars(string iStr,int st,string[] hako,out int BingoLen)
        {
            // Searches from st for each candidate and keeps the earliest position, with BingoLen
            // set to the length of the candidate found there; when two start at the same place,
            // the one listed first wins. For "a\r\n\r\nb" with {"\n\n", "\r\n\r\n"}, only the
            // second occurs, giving 1 and BingoLen 4; "a\n\nb" gives 1 and 2. A start at or past
            // the end returns -1 with BingoLen 0.
            int ret = -1;
            BingoLen = 0;
            if (st < iStr.Length)
            {

                for (int i = 0; i < hako.Length; i++)
                {
                    int subRet = iStr.IndexOf(hako[i], st);
                    if (-1 < subRet)
                    {
                        if (ret == -1)
                        {
                            ret = subRet;
                            BingoLen = hako[i].Length;
                        }
                        var MinRet = Math.Min(ret, subRet);
                        if (MinRet < ret)
                        {
                            ret = MinRet;
                            BingoLen = hako[i].Length;
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// CR/LF or LFのみの空行を見つけて、位置を返してくれる
        /// </summary>
        public static int IndexOfSpaceLine(string iStr,int st,out int BingoLen)
        {
            // Finds the first blank line written either as LF LF or as CR LF CR LF; BingoLen says
            // how many characters it spans.
            return IndexOfChars(iStr, st, new string[] { "\n\n", "\r\n\r\n" }, out BingoLen);
        }
        #endregion

        #region 演算関係

        /// <summary>
        /// 文字列の前後の不必要スペース(全角除く)・CR・LF・タブに、hakoの文字を加えた配列を返す
        /// </summary>
        /// <param name="hako"></param>
        /// <returns></returns>
        public static char[] NeedLessCharHako(char[] hako)
        {
            // A new array is built on each call, so callers may change it freely.
            List<char> ans = new List<char>();
            ans.Add(' ');
            ans.Add('\r');
            ans.Add('\n');
            ans.Add('\t');
            if (hako != null)
            {
                for (int i = 0; i < hako.Length; i++)
                {
                    ans.Add(hako[i]);
                }
            }
            return ans.ToArray();
        }

        #region PasswordをHexeditorとかで閲覧可能にするメソッド

        /// <summary>
        /// 英字の文字列を、バイト配列に戻す。
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static byte[] Base16ExDecode(string str)
        {
            // The default alphabet is the 16 consecutive characters starting at 'a', so 'a' stands
            // for 0 and 'p' for 15.
            return Base16ExDecode(str, 'a');
        }

        /// <summary>
        /// 英字の文字列を、バイト配列に戻す。
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static byte[] Base16ExDecode(string str, char c)
        {
            return Base16ExDecode(str, CreateCharHako(c));
        }

        /// <summary>
        /// 英字の文字列を、バイト配列に戻す。
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static byte[] Base16ExDecode(string str, char[] cHako)
        {
            byte[] ansByte = null;
            if (!IsStringNull(str))
            {
                // An alphabet shorter than 16 falls back to the default 'a' alphabet.
                if ((cHako == null) || (cHako.Length < 16))
                {
                    ansByte = Base16ExDecode(str);
                }
                else
                {
                    char[] hako = str.ToCharArray();
                    MemoryStream mem = new MemoryStream();
                    int data = 0;
                    bool halfMode = false;
                    bool isDecode = false;

                    // Characters not in the alphabet are skipped, so separators may appear
                    // anywhere. Recognized characters are taken in pairs, high digit first, so
                    // with the default alphabet "bc" gives 0x12. An odd last character becomes the
                    // high half of one more byte, so "bcd" gives 0x12 and then 0x30. Empty input
                    // returns null, and text with no recognized characters gives an empty array.
                    for (int i = 0; i < hako.Length; i++)
                    {
                        isDecode = false;
                        for (int j = 0; j < cHako.Length; j++)
                        {
                            if (hako[i] == cHako[j])
                            {
                                data = 16 * data + j;
                                isDecode = true;
                                break;
                            }
                        }
                        if (isDecode)
                        {
                            if (halfMode)
                            {
                                mem.WriteByte((byte)data);
                                data = 0;
                                halfMode = false;
                            }
                            else
                            {
                                halfMode = true;
                            }
                        }

                    }
                    if (halfMode)
                    {
                        mem.WriteByte((byte)(data * 16));
                    }
                    // MemoryStream.ToArray still works after Close, so the bytes are taken after
                    // closing.
                    mem.Close();
                    ansByte = mem.ToArray();
                }
            }
            return ansByte;
        }

        private static char[] CreateCharHako(char c)
        {
            // Fills 16 consecutive code points upward from c; these set the digit values for both
            // encoding and decoding.
            char[] ansHako = new char[16];
            int p = Convert.ToInt32(c);
            for (int i = 0; i < ansHako.Length; i++)
            {
                ansHako[i] = Convert.ToChar(p + i);
            }
            return ansHako;
        }

        /// <summary>
        /// バイト配列を、英字の文字列に置き換える。
        /// </summary>
        /// <param name="hako"></param>
        /// <returns></returns>
        public static string Base16ExEncode(byte[] hako)
        {
            // With the default alphabet 'a' to 'p', byte 0x12 becomes "bc".
            return Base16ExEncode(hako, 'a');
        }

        /// <summary>
        /// バイト配列を、英字の文字列に置き換える。
        /// </summary>
        /// <param name="hako"></param>
        /// <returns></returns>
        public static string Base16ExEncode(byte[] hako, char c)
        {
            return Base16ExEncode(hako, CreateCharHako(c));
        }

        /// <summary>
        /// バイト配列を、英字の文字列に置き換える。
        /// </summary>
        /// <param name="hako"></param>
        /// <returns></returns>
        public static string Base16ExEncode(byte[] hako, char[] cHako)
        {
            string ansStr = "";
            if (hako != null)
            {
                // A null array gives "", and an alphabet shorter than 16 falls back to the default
                // one.
                if ((cHako == null) || (cHako.Length < 16))
                {
                    ansStr = Base16ExEncode(hako);
                }
                else
                {
                    byte iKoma;
                    for (int i = 0; i < hako.Length; i++)
                    {
                        iKoma = hako[i];
                        // Each byte becomes two characters, high nibble first, so the output is
                        // twice as long as the input.
                        ansStr += Char.ToString(cHako[(iKoma >> 4) & 0x0F]);
                        ansStr += Char.ToString(cHako[iKoma & 0x0F]);
                    }
                }
            }
            return ansStr;
        }

        #endregion

        /// <summary>
        /// JSONかXMLが主張してるかと、URLエンコードされていてもこの段階ではURLデコードしません。
        /// </summary>
        /// <param name="sourceStr"></param>
        /// <param name="encoding"></param>
        /// <param name="IsUrlEncoded"></param>
        /// <returns>JSON,XML,none</returns>
        public static StringType CalculateStringFormat(string sourceStr, Encoding encoding, out bool IsUrlEncoded)
        {
            // The decision rests only on the first and last characters after trimming: "{...}" or
            // "[...]" is JSON, "<...>" is XML, and anything else is none. The decoded text is not
            // returned; IsUrlEncoded tells the caller to decode it. "%7B%22a%22%3A1%7D" decodes to
            // {"a":1}, so the result is JSON with IsUrlEncoded true.
            var ansStr = StringType.none;
            IsUrlEncoded = false;
            string tStr = sourceStr;
            if (!IsStringNull(tStr))
            {
                // Text starting with "%" is decoded before trimming. The second check catches
                // encoded text that starts after whitespace, and it decodes the trimmed text.
                if (tStr.StartsWith("%"))
                {
                    tStr = HttpUtility.UrlDecode(sourceStr, encoding);
                    IsUrlEncoded = true;
                }

                tStr = tStr.Trim(NeedLessCharHako(null));

                if (!IsStringNull(tStr))
                {
                    if (tStr.StartsWith("%"))
                    {
                        tStr = HttpUtility.UrlDecode(tStr, encoding);
                        IsUrlEncoded = true;
                    }
                    if ((tStr.StartsWith("{")) && (tStr.EndsWith("}")))
                    {
                        ansStr = StringType.JSON;
                    }
                    else if ((tStr.StartsWith("[")) && (tStr.EndsWith("]")))
                    {
                        ansStr = StringType.JSON;
                    }
                    else if ((tStr.StartsWith("<")) && (tStr.EndsWith(">")))
                    {
                        ansStr = StringType.XML;
                    }
                }
            }
            return ansStr;
        }


        #region URL関係

        /// <summary>
        /// 空文字、=と&などを%xx表現にする。
        /// </summary>
        /// <param name="iStr"></param>
        /// <returns></returns>
        public static string EasyURLEncode(string iStr)
        {
            // Only these seven characters are replaced, with lowercase hex, and "%" itself is left
            // as it is. "a b=c" becomes "a%20b%3dc".
            return iStr.Replace(" ", "%20").Replace("=", "%3d").Replace("&", "%26").Replace("\n", "%0a").Replace("\r", "%0d").Replace("\t", "%09").Replace("+", "%2b");
        }

        /// <summary>
        /// EasyURLEncodeの逆バージョン
        /// </summary>
        /// <param name="iStr"></param>
        /// <param name="c"></param>
        /// <returns></returns>
        public static string EasyURLDecode(string iStr, char c)
        {
            return EasyURLDecode(iStr, c, true);
        }

        /// <summary>
        /// EasyURLEncodeの逆バージョン
        /// 再帰的に値が変わるので時間が掛かるかも
        /// </summary>
        /// <param name="iStr"></param>
        /// <param name="c"></param>
        /// <returns></returns>
        public static string EasyURLDecode(string iStr, char c, bool IsTargerPersentChar)
        {
            string ansStr = iStr;
            string rp = c.ToString();
            // Builds "%XX" from the first byte of c in the default encoding; BitConverter.ToString
            // writes uppercase hex, so '=' gives "%3D". The replacements that follow cover the
            // uppercase and lowercase forms.
            byte[] hako = Encoding.Default.GetBytes(new char[] { c });
            string bRp = @"%" + BitConverter.ToString(new byte[] { hako[0] });
            ansStr = ansStr.Replace(bRp, rp).Replace(bRp.ToLower(), rp).Replace(bRp.ToUpper(), rp);
            // After the chosen character, "%25" is decoded to "%" in a second call made with the
            // flag off, so the recursion goes only one level deep. EasyURLDecode("a%3db%2541",
            // '=') gives "a=b%41".
            if (IsTargerPersentChar)
            {
                ansStr = EasyURLDecode(ansStr, '%', false);
            }
            return ansStr;
        }

        #endregion

        #region SQLEscape

        /// <summary>
        /// SQL要素のエスケープ
        /// </summary>
        /// <param name="iStr"></param>
        /// <param name="IsBSla"></param>
        /// <param name="escapeChar"></param>
        /// <returns></returns>
        public static string SQLEscape(string iStr, bool IsBSla, string escapeChar)
        {
            // With escapeChar "!", "50%_a!" becomes "50!%!_a!!", ready for a LIKE pattern that
            // uses that escape character. Single quotes are doubled first in every case.
            string ansStr = iStr;
            string backSlash = "";
            if (!IsStringNull(ansStr))
            {
                //'はSQL文の開始を意味する文字のため、エスケープ
                ansStr = ansStr.Replace("'", "''");
                //SQL文のLIKE句の特別な処理を意味する文字をエスケープ
                if (!IsStringNull(escapeChar))
                {
                    backSlash = escapeChar.Substring(0, 1);
                    // The escape character itself is doubled before the % and _ prefixes are
                    // added, so the prefixes inserted next are not doubled again. When the escape
                    // character is % or _, it is not doubled here, because the next step already
                    // prefixes it.
                    if (backSlash != "_" && backSlash != "%")
                    {
                        ansStr = ansStr.Replace(backSlash, backSlash + backSlash);
                    }
                    ansStr = ansStr.Replace("%", backSlash + "%").Replace("_", backSlash + "_");
                }
                //制御文字に使われるかどうかは、DBMSによって違いは出る。
                if (IsBSla)
                {
                    // Backslashes are doubled only when they were not already doubled as the
                    // escape character.
                    if (backSlash != "\\")
                    {
                        ansStr = ansStr.Replace(@"\", @"\\");
                    }
                }
            }
            return ansStr;
        }

        #endregion

        #region XMLのタグ作成

        public static string CreateXMLElement(string name, string value)
        {
            // Only the value is HTML-encoded; the element name goes in as given. ("a", "x<y")
            // gives "<a>x&lt;y</a>".
            return "<" + name + ">" + HttpUtility.HtmlEncode(value) + "</" + name + ">";
        }

        /// <summary>
        /// 文字列を指定位置から1回だけ置換する
        /// </summary>
        /// <param name="iStr"></param>
        /// <param name="searchStr"></param>
        /// <param name="replaceStr"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static string ReplaceOnce(string iStr, string searchStr, string replaceStr, int offset)
        {
            string ret = "";
            if (0 < offset)
            {

                ret = iStr.Substring(0, offset);
            }
            // Strings.Replace returns only the text from its 1-based start position onward, so the
            // first offset characters are cut off and put back in front. ("aXbX", "X", "Y", 2)
            // keeps "aX", replaces within "bX", and gives "aXbY".
            return ret + Microsoft.VisualBasic.Strings.Replace(iStr, searchStr, replaceStr, offset + 1, 1, Microsoft.VisualBasic.CompareMethod.Binary);
        }

        #endregion

        #region 文字列処理

        /// <summary>
        /// 3桁ごとにカンマを挿入してくれる
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static string AddCannma(string source)
        {
            string ans = source;
            string c = ",";
            if (!IsStringNull(ans))
            {
                // Existing commas are removed and the characters reversed; a comma goes after
                // every third character except at the end, and the result is reversed back.
                // "1234567" becomes "1,234,567", and "123" stays "123". Every character counts
                // toward the groups, a sign or decimal point included.
                char[] hako = ans.Replace(c, "").ToCharArray();
                Array.Reverse(hako);
                ans = "";
                for (int i = 0; i < hako.Length; i++)
                {
                    ans += hako[i].ToString();
                    if (i % 3 == 2)
                    {
                        if (i + 1 < hako.Length)
                        {
                            ans += c;
                        }
                    }
                }
                hako = ans.ToCharArray();
                Array.Reverse(hako);
                ans = new string(hako);

            }
            return ans;
        }

        /// <summary>
        /// 桁数を指定して、足りない時には左側を
        /// spaceCharで指定したキャラクタで埋めてくれます。
        /// </summary>
        /// <param name="source"></param>
        /// <param name="len"></param>
        /// <param name="spaceChar"></param>
        /// <returns></returns>
        public static string StringRight(string source, int len, char spaceChar)
        {
            // Pads with len copies of spaceChar and keeps the rightmost len characters: ("42", 5,
            // '0') gives "00042", and ("123456", 3, '0') gives "456", cut from the left.
            return Microsoft.VisualBasic.Strings.Right(Microsoft.VisualBasic.Strings.StrDup(len, spaceChar) + source, len);
        }

        #endregion

        #region 特殊文字

        #region char[]や通常のchar型とcodePointの間の処理

        /// <summary>
        /// char[]型のindex位置の文字を、UTF32のcodePointに変換します<br/>
        /// 一文字は単数の場合と、コードポイントが2つの場合が有る。
        /// </summary>
        /// <param name="hako"></param>
        /// <param name="index"></param>
        /// <returns>1=単数であり、且つ、UTF-16のchar型を指している。2=サロゲートペアで構成されている。-1=変換できない</returns>
        public static int CreateCodePointFromCharArray(char[] hako, int index, out uint codePoint)
        {
            // Returns 2 with the combined code point when index starts a high/low surrogate pair.
            // Any other char, including a lone surrogate that has a char after it, returns 1 with
            // its own value. A lone surrogate in the last position returns -1 with codePoint 0.
            codePoint = 0;

            int ans = -1;
            bool isSurrogate = false;
            if (index + 1 < hako.Length)
            {
                if (Char.IsSurrogatePair(hako[index], hako[index + 1]))
                {
                    isSurrogate = true;
                }
            }
            else
            {
                if (Char.IsHighSurrogate(hako[index]))
                {
                    isSurrogate = true;
                }
                else if (Char.IsLowSurrogate(hako[index]))
                {
                    isSurrogate = true;
                }
            }
            //サロゲートなら、変換
            if (isSurrogate)
            {
                if (index + 1 < hako.Length)
                {
                    // The standard UTF-16 rule: (high - 0xD800) * 1024 + (low - 0xDC00) + 0x10000.
                    // For D83D DE00 this is 0x3D * 1024 + 0x200 + 0x10000 = 0x1F600.
                    codePoint = (uint)hako[index] - 0xD800U;
                    codePoint = codePoint * 1024U;
                    codePoint = codePoint + (uint)(hako[index + 1] - 0xDC00U);
                    codePoint = codePoint + 0x10000U;
                    ans = 2;
                }
            }
            else
            {
                codePoint = (uint)hako[index];
                ans = 1;
            }
            return ans;
        }

        /// <summary>
        /// codepointを、char[]型変換します
        /// </summary>
        /// <param name="codepoint"></param>
        /// <returns></returns>
        public static char[] CreateCharFromCodePoint(uint codepoint)
        {
            char[] ansChars = null;

            // Code points above 0xFFFF become a surrogate pair through ConvertFromUtf32, which
            // throws above 0x10FFFF. Smaller values are cast to one char unchecked, so a value in
            // the surrogate range comes back as a lone surrogate.
            if (0xFFFF < codepoint)
            {
                ansChars = Char.ConvertFromUtf32((int)codepoint).ToCharArray();
            }
            else
            {
                ansChars = new char[1];
                ansChars[0] = (char)codepoint;
            }
            return ansChars;
        }

        #endregion

        #endregion

        #region 暗号化


        /// <summary>
        /// ランダム作成
        /// </summary>
        /// <param name="len"></param>
        /// <returns></returns>
        public static byte[] CreateEntropy(int len)
        {
            byte[] hako = null;
            if (0 < len)
            {
                // A len of 0 or less returns null. Otherwise a random 128-character password with
                // at least 3 non-alphanumeric characters, together with a random 8-byte salt,
                // feeds PBKDF2 (Rfc2898DeriveBytes), which produces the len bytes returned.
                string password = Membership.GeneratePassword(128, 3);
                RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
                // hako first holds the salt and is then replaced by the derived bytes.
                hako = new byte[8];
                rng.GetBytes(hako);
                var d = new Rfc2898DeriveBytes(password, hako);
                hako = d.GetBytes(len);
            }
            return hako;
        }

        #region DPAPI Manipulation

        /// <summary>
        /// DPAPIで暗号化された文字列をスクランブルを解除します。
        /// </summary>
        /// <param name="EncrptedBase64Text"></param>
        /// <param name="entropy"></param>
        /// <returns></returns>
        public static string StringFromDPAPI(string EncrptedBase64Text, string entropy)
        {
            // The entropy text becomes bytes through the default encoding, so decryption needs the
            // same entropy string and encoding that StringToDPAPI used. Null or empty entropy
            // means no extra entropy.
            byte[] hako = null;
            if (!IsStringNull(entropy))
            {
                hako = Encoding.Default.GetBytes(entropy);
            }
            string ansStr = StringFromDPAPI(EncrptedBase64Text, hako);
            // Zeroes the entropy bytes after use; a null array is ignored.
            MemInit(ref hako);
            return ansStr;
        }

        /// <summary>
        /// DPAPIで暗号化された文字列をスクランブルを解除します。
        /// </summary>
        /// <param name="EncrptedBase64Text"></param>
        /// <param name="ehako"></param>
        /// <returns></returns>
        public static string StringFromDPAPI(string EncrptedBase64Text, byte[] ehako)
        {
            string ansStr = "";
            if (!IsStringNull(EncrptedBase64Text))
            {
                try
                {
                    byte[] encData = Convert.FromBase64String(EncrptedBase64Text);
                    // CurrentUser scope means only the same Windows user account can decrypt. Bad
                    // Base64, wrong entropy or another user's data throw, and the catch returns
                    // "".
                    ansStr = Encoding.Default.GetString(ProtectedData.Unprotect(encData, ehako, DataProtectionScope.CurrentUser));
                }
                catch
                {
                }
            }
            return ansStr;
        }

        /// <summary>
        /// 文字列をDPAPIで暗号化します
        /// </summary>
        /// <param name="plainText"></param>
        /// <param name="entropy"></param>
        /// <returns></returns>
        public static string StringToDPAPI(string plainText, string entropy)
        {
            byte[] hako = null;
            if (!IsStringNull(entropy))
            {
                hako = Encoding.Default.GetBytes(entropy);
            }
            // The entropy bytes are wiped as in StringFromDPAPI once the call returns.
            string ansStr = StringToDPAPI(plainText, hako);
            MemInit(ref hako);
            return ansStr;
        }

        /// <summary>
        /// 文字列をDPAPIで暗号化します
        /// </summary>
        /// <param name="plainText"></param>
        /// <param name="ehako"></param>
        /// <returns></returns>
        public static string StringToDPAPI(string plainText, byte[] ehako)
        {
            // Returns Base64 text. Empty plain text gives "", and so does any failure, because
            // errors are caught.
            string ansStr = "";
            if (!IsStringNull(plainText))
            {
                try
                {
                    //エンコードして、base64を挟まないと幅が合わんくなる
                    ansStr = Convert.ToBase64String(ProtectedData.Protect(Encoding.Default.GetBytes(plainText), ehako, DataProtectionScope.CurrentUser));
                }
                catch
                {

                }
            }
            return ansStr;
        }
        #endregion
        #endregion

        #region BSON/JSON

        /// <summary>
        /// BSONかどうか判定する。
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsBSON(string str)
        {
            // The text is URL-decoded as UTF-8.
            return IsBSON(str, Encoding.UTF8);
        }

        /// <summary>
        /// BSONかどうか判定する。
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsBSON(string str, Encoding e)
        {
            bool ans = false;
            if (!IsStringNull(str))
            {
                // Only text ending in "%00", the encoded form of BSON's trailing zero byte, is
                // decoded and checked; anything else is false without decoding.
                if (str.EndsWith("%00"))
                {
                    ans = IsBSON(HttpUtility.UrlDecodeToBytes(str, e));
                }
            }
            return ans;
        }

        /// <summary>
        /// BSONかどうか判定する。
        /// </summary>
        /// <param name="hako"></param>
        /// <returns></returns>
        public static bool IsBSON(byte[] hako)
        {
            bool ans = false;
            // At least 5 bytes are required: a 4-byte length plus the trailing zero terminator,
            // which is the empty document.
            if (4 < hako.Length)
            {
                if (hako[hako.Length - 1] == 0)
                {
                    // The first four bytes are read as a little-endian document length on
                    // little-endian hosts, and they must equal the whole buffer size. For example,
                    // bytes 05 00 00 00 00 are the empty document.
                    if ((long)BitConverter.ToUInt32(hako, 0) == hako.Length)
                    {
                        ans = true;
                    }
                }
            }
            return ans;
        }

        /// <summary>
        /// JSONデータの終わりまでを判定する。
        /// </summary>
        /// <param name="cHako"></param>
        /// <param name="startIndex"></param>
        /// <param name="length"></param>
        public static void JsonZone(char[] cHako, ref long startIndex, ref long length)
        {
            // Finds the first JSON object or array in cHako, starting at startIndex and looking at
            // no more than length characters. On return, startIndex holds the opening bracket's
            // index and length the count through its matching closer. length is -1 when the value
            // never closes, and both are -1 when no bracket is found. A null or empty array leaves
            // both unchanged.
            if (cHako != null)
            {
                if (0 < cHako.Length)
                {
                    //文字列を飛ばすフラグ
                    bool isStr = false;
                    bool isRev = false;
                    bool isStart = false;
                    long scoreIndex = 0;
                    // The stack holds the expected closer for each enclosing level, and iHako
                    // holds the current level's, so only that closer ends a level; a closer of the
                    // other kind is ignored.
                    Stack s = new Stack();
                    char iHako = '}';
                    // A negative startIndex counts as 0, and a negative length as "to the end". A
                    // start past the end makes the length negative, so the loop does not run and
                    // both outputs are -1.
                    long idxB = startIndex;
                    if (idxB < 0)
                    {
                        idxB = 0;
                    }
                    long lenB = length;
                    if (lenB < 0)
                    {
                        lenB = cHako.Length - idxB;
                    }
                    if (cHako.Length < idxB)
                    {
                        lenB = cHako.Length - idxB;
                    }

                    bool BraceCloseMode = false;
                    for (long i = idxB; i < idxB + lenB && i < cHako.Length; i++)
                    {
                        // Characters before the first '{' or '[' are skipped, quotes included.
                        if (!isStart)
                        {
                            char StartChar = cHako[i];
                            switch (StartChar)
                            {
                                case '[':
                                    isStart = true;
                                    iHako = ']';
                                    scoreIndex = i;
                                    break;
                                case '{':
                                    isStart = true;
                                    iHako = '}';
                                    scoreIndex = i;
                                    break;
                            }
                        }
                        else
                        {
                            //文字列内の"{}"の対応を無視します
                            if (isStr)
                            {
                                // Inside a string, a backslash skips the character after it, so an
                                // escaped quote does not end the string, and brackets there are
                                // ignored.
                                if (isRev)
                                {
                                    isRev = false;
                                    continue;
                                }
                                else
                                {
                                    char chak = cHako[i];
                                    switch (chak)
                                    {
                                        case '\\':
                                            isRev = true;
                                            break;
                                        case '"':
                                            isStr = false;
                                            break;
                                    }
                                    continue;
                                }
                            }
                            else
                            {
                                char chak = cHako[i];
                                switch (chak)
                                {
                                    case '"':
                                        isStr = true;
                                        break;
                                    case '{':
                                        s.Push(iHako);
                                        iHako = '}';
                                        break;
                                    case '[':
                                        s.Push(iHako);
                                        iHako = ']';
                                        break;
                                    default:
                                        // For example, scanning xx{"a":[1,"}"]}yy from 0 gives
                                        // startIndex 2 and length 13: the '}' inside the string is
                                        // skipped, and the inner ']' pops the expected closer back
                                        // to '}'.
                                        if (cHako[i] == iHako)
                                        {
                                            if (0 < s.Count)
                                            {
                                                iHako = (char)s.Pop();
                                            }
                                            else
                                            {
                                                // Reaching the outermost closer with an empty stack
                                                // ends the scan. lenB becomes the length from the
                                                // opening bracket to that closer, both included.
                                                lenB = i - scoreIndex + 1;

                                                BraceCloseMode = true;
                                            }
                                        }
                                        break;
                                }
                            }
                        }
                        if (BraceCloseMode)
                        {
                            break;
                        }
                    }

                    long iStart = -1;
                    long iEnd = -1;
                    if (isStart)
                    {
                        iStart = scoreIndex;
                        if (BraceCloseMode)
                        {
                            iEnd = lenB;
                        }
                    }
                    startIndex = iStart;
                    length = iEnd;
                }
            }
        }
        #endregion

        #region 清音抹殺君

        /// <summary>
        /// 平仮名を当て字の漢字に変更します
        /// </summary>
        /// <param name="iStr"></param>
        /// <returns></returns>
        public static string HiraToYanky(String iStr)
        {
            // Swaps each character of JISHIRAGANABase for the one at the same position in
            // JISYankyBase.
            return Yanky2Hira(iStr, JISHIRAGANABase, JISYankyBase);
        }

        /// <summary>
        /// 当て字の漢字を平仮名に変更します
        /// </summary>
        /// <param name="iStr"></param>
        /// <returns></returns>
        public static string YankyToHira(String iStr)
        {
            // The same swap in the other direction.
            return Yanky2Hira(iStr, JISYankyBase, JISHIRAGANABase);
        }


        /// <summary>
        /// iStr1の各文字を、iStr2の同じ位置の文字に置き換える
        /// </summary>
        /// <param name="iStr"></param>
        /// <param name="iStr1"></param>
        /// <param name="iStr2"></param>
        /// <returns></returns>
        public static string Yanky2Hira(string iStr, string iStr1, string iStr2)
        {
            // Replacements run one character pair at a time over the whole string, so a character
            // produced by an earlier pair is replaced again if it also appears later in iStr1.
            // Only the first min(length) pairs are used, and a null iStr throws.
            string str = iStr;
            char[] hako1 = iStr1.ToCharArray();
            char[] hako2 = iStr2.ToCharArray();
            int ubLen = Math.Min(hako1.Length, hako2.Length);

            for (int i = 0; i < ubLen; i++)
            {
                str = str.Replace(hako1[i], hako2[i]);
            }
            return str;
        }

        #endregion

        #region 文字管理

        /// <summary>
        /// 文字定数
        /// </summary>
        public static string JISHIRAGANABase = "あいうえおかきくけこさしすせそたちつてとなにぬねのはひふへほまみむめもやゆよらりるれろわをんがぎぐげござじずぜぞだぢづでどばびぶべぼぱぴぷぺぽ";
        /// <summary>
        /// Read by position together with JISHIRAGANABase, so adding or removing a character in
        /// either string shifts every later pair. These tables are public fields that are not
        /// readonly, so assigning a new value changes the result of every later call.
        /// </summary>
        public static string JISYankyBase = "亜慰宇餌悪華鬼苦怪狐沙死酢勢訴駄血津帝斗那尼奴根乃覇卑父屁帆魔魅夢女喪夜遊世羅璃流零露我魚云蛾戯愚外誤座慈頭是憎堕痔尽泥怒婆微撫塀墓波碑腐餅歩";
        public static string JISOOMOJI = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        public static string JISKOMOJI = "abcdefghijklmnopqrstuvwxyz";
        public static string JISNUMERIC = "1234567890";
        public static string JISSYMBOL = "!\"#$%&'()=-~^\\|{[`@*:+;}]_/?>.<, ";
        public static string JISHIRAGANA = "ぁあぃいぅうぇえぉおかがきぎくぐけげこごさざしじすずせぜそぞただちぢっつづてでとどなにぬねのはばぱひびぴふぶぷへべぺほぼぽまみむめもゃやゅゆょよらりるれろゎわゐゑをん";
        public static string JISKATAKANA = "ァアィイゥウェエォオカガキギクグケゲコゴサザシジスズセゼソゾタダチヂッツヅテデトドナニヌネノハバパヒビピフブプヘベペホボポマミムメモャヤュユョヨラリルレロヮワヰヱヲンヴヵヶ";
        public static string JISantiKANJI1 = "　、。，．・：；？！゛゜´｀¨＾￣＿ヽヾゝゞ〃仝々〆〇ー―‐／＼～∥｜…‥‘’\"（）〔〕［］｛｝〈〉《》「」『』【】＋－±×÷＝≠＜＞≦≧∞∴♂♀°′″℃￥＄￠￡％＃＆＊＠§☆★○●◎◇◆□■△▲▽▼※〒→←↑↓〓∈∋⊆⊇⊂⊃∪∩∧∨￢⇒⇔∀∃∠⊥⌒∂∇≡≒≪≫√∽∝∵∫∬Å‰♯♭♪†‡¶◯０１２３４５６７８９ＡＢＣＤＥＦＧＨＩＪＫＬＭＮＯＰＱＲＳＴＵＶＷＸＹＺａｂｃｄｅｆｇｈｉｊｋｌｍｎｏｐｑｒｓｔｕｖｗｘｙｚぁあぃいぅうぇえぉおかがきぎくぐけげこごさざしじすずせぜそぞただちぢっつづてでとどなにぬねのはばぱひびぴふぶぷへべぺほぼぽまみむめもゃやゅゆょよらりるれろゎわゐゑをんァアィイゥウェエォオカガキギクグケゲコゴサザシジスズセゼソゾタダチヂッツヅテデトドナニヌネノハバパヒビピフブプヘベペホボポマミムメモャヤュユョヨラリルレロヮワヰヱヲンヴヵヶΑΒΓΔΕΖΗΘΙΚΛΜΝΞΟΠΡΣΤΥΦΧΨΩαβγδεζηθικλμνξοπρστυφχψωАБВГДЕЁЖЗИЙКЛМНОПРСТУФХЦЧШЩЪЫЬЭЮЯабвгдеёжзийклмнопрстуфхцчшщъыьэюя─│┌┐┘└├┬┤┴┼━┃┏┓┛┗┣┳┫┻╋┠┯┨┷┿┝┰┥┸╂①②③④⑤⑥⑦⑧⑨⑩⑪⑫⑬⑭⑮⑯⑰⑱⑲⑳ⅠⅡⅢⅣⅤⅥⅦⅧⅨⅩ㍉㌔㌢㍍㌘㌧㌃㌶㍑㍗㌍㌦㌣㌫㍊㌻㎜㎝㎞㎎㎏㏄㎡㍻〝〟№㏍℡㊤㊥㊦㊧㊨㈱㈲㈹㍾㍽㍼≒≡∫∮∑√⊥∠∟⊿∵∩∪";
        public static string JISKANJI1 = "亜唖娃阿哀愛挨姶逢葵茜穐悪握渥旭葦芦鯵梓圧斡扱宛姐虻飴絢綾鮎或粟袷安庵按暗案闇鞍杏以伊位依偉囲夷委威尉惟意慰易椅為畏異移維緯胃萎衣謂違遺医井亥域育郁磯一壱溢逸稲茨芋鰯允印咽員因姻引飲淫胤蔭院陰隠韻吋右宇烏羽迂雨卯鵜窺丑碓臼渦嘘唄欝蔚鰻姥厩浦瓜閏噂云運雲荏餌叡営嬰影映曳栄永泳洩瑛盈穎頴英衛詠鋭液疫益駅悦謁越閲榎厭円園堰奄宴延怨掩援沿演炎焔煙燕猿縁艶苑薗遠鉛鴛塩於汚甥凹央奥往応押旺横欧殴王翁襖鴬鴎黄岡沖荻億屋憶臆桶牡乙俺卸恩温穏音下化仮何伽価佳加可嘉夏嫁家寡科暇果架歌河火珂禍禾稼箇花苛茄荷華菓蝦課嘩貨迦過霞蚊俄峨我牙画臥芽蛾賀雅餓駕介会解回塊壊廻快怪悔恢懐戒拐改魁晦械海灰界皆絵芥蟹開階貝凱劾外咳害崖慨概涯碍蓋街該鎧骸浬馨蛙垣柿蛎鈎劃嚇各廓拡撹格核殻獲確穫覚角赫較郭閣隔革学岳楽額顎掛笠樫橿梶鰍潟割喝恰括活渇滑葛褐轄且鰹叶椛樺鞄株兜竃蒲釜鎌噛鴨栢茅萱粥刈苅瓦乾侃冠寒刊勘勧巻喚堪姦完官寛干幹患感慣憾換敢柑桓棺款歓汗漢澗潅環甘監看竿管簡緩缶翰肝艦莞観諌貫還鑑間閑関陥韓館舘丸含岸巌玩癌眼岩翫贋雁頑顔願企伎危喜器基奇嬉寄岐希幾忌揮机旗既期棋棄機帰毅気汽畿祈季稀紀徽規記貴起軌輝飢騎鬼亀偽儀妓宜戯技擬欺犠疑祇義蟻誼議掬菊鞠吉吃喫桔橘詰砧杵黍却客脚虐逆丘久仇休及吸宮弓急救朽求汲泣灸球究窮笈級糾給旧牛去居巨拒拠挙渠虚許距鋸漁禦魚亨享京供侠僑兇競共凶協匡卿叫喬境峡強彊怯恐恭挟教橋況狂狭矯胸脅興蕎郷鏡響饗驚仰凝尭暁業局曲極玉桐粁僅勤均巾錦斤欣欽琴禁禽筋緊芹菌衿襟謹近金吟銀九倶句区狗玖矩苦躯駆駈駒具愚虞喰空偶寓遇隅串櫛釧屑屈掘窟沓靴轡窪熊隈粂栗繰桑鍬勲君薫訓群軍郡卦袈祁係傾刑兄啓圭珪型契形径恵慶慧憩掲携敬景桂渓畦稽系経継繋罫茎荊蛍計詣警軽頚鶏芸迎鯨劇戟撃激隙桁傑欠決潔穴結血訣月件倹倦健兼券剣喧圏堅嫌建憲懸拳捲検権牽犬献研硯絹県肩見謙賢軒遣鍵険顕験鹸元原厳幻弦減源玄現絃舷言諺限乎個古呼固姑孤己庫弧戸故枯湖狐糊袴股胡菰虎誇跨鈷雇顧鼓五互伍午呉吾娯後御悟梧檎瑚碁語誤護醐乞鯉交佼侯候倖光公功効勾厚口向后喉坑垢好孔孝宏工巧巷幸広庚康弘恒慌抗拘控攻昂晃更杭校梗構江洪浩港溝甲皇硬稿糠紅紘絞綱耕考肯肱腔膏航荒行衡講貢購郊酵鉱砿鋼閤降項香高鴻剛劫号合壕拷濠豪轟麹克刻告国穀酷鵠黒獄漉腰甑忽惚骨狛込此頃今困坤墾婚恨懇昏昆根梱混痕紺艮魂些佐叉唆嵯左差査沙瑳砂詐鎖裟坐座挫債催再最哉塞妻宰彩才採栽歳済災采犀砕砦祭斎細菜裁載際剤在材罪財冴坂阪堺榊肴咲崎埼碕鷺作削咋搾昨朔柵窄策索錯桜鮭笹匙冊刷察拶撮擦札殺薩雑皐鯖捌錆鮫皿晒三傘参山惨撒散桟燦珊産算纂蚕讃賛酸餐斬暫残仕仔伺使刺司史嗣四士始姉姿子屍市師志思指支孜斯施旨枝止死氏獅祉私糸紙紫肢脂至視詞詩試誌諮資賜雌飼歯事似侍児字寺慈持時次滋治爾璽痔磁示而耳自蒔辞汐鹿式識鴫竺軸宍雫七叱執失嫉室悉湿漆疾質実蔀篠偲柴芝屡蕊縞舎写射捨赦斜煮社紗者謝車遮蛇邪借勺尺杓灼爵酌釈錫若寂弱惹主取守手朱殊狩珠種腫趣酒首儒受呪寿授樹綬需囚収周宗就州修愁拾洲秀秋終繍習臭舟蒐衆襲讐蹴輯週酋酬集醜什住充十従戎柔汁渋獣縦重銃叔夙宿淑祝縮粛塾熟出術述俊峻春瞬竣舜駿准循旬楯殉淳準潤盾純巡遵醇順処初所暑曙渚庶緒署書薯藷諸助叙女序徐恕鋤除傷償勝匠升召哨商唱嘗奨妾娼宵将小少尚庄床廠彰承抄招掌捷昇昌昭晶松梢樟樵沼消渉湘焼焦照症省硝礁祥称章笑粧紹肖菖蒋蕉衝裳訟証詔詳象賞醤鉦鍾鐘障鞘上丈丞乗冗剰城場壌嬢常情擾条杖浄状畳穣蒸譲醸錠嘱埴飾拭植殖燭織職色触食蝕辱尻伸信侵唇娠寝審心慎振新晋森榛浸深申疹真神秦紳臣芯薪親診身辛進針震人仁刃塵壬尋甚尽腎訊迅陣靭笥諏須酢図厨逗吹垂帥推水炊睡粋翠衰遂酔錐錘随瑞髄崇嵩数枢趨雛据杉椙菅頗雀裾澄摺寸世瀬畝是凄制勢姓征性成政整星晴棲栖正清牲生盛精聖声製西誠誓請逝醒青静斉税脆隻席惜戚斥昔析石積籍績脊責赤跡蹟碩切拙接摂折設窃節説雪絶舌蝉仙先千占宣専尖川戦扇撰栓栴泉浅洗染潜煎煽旋穿箭線繊羨腺舛船薦詮賎践選遷銭銑閃鮮前善漸然全禅繕膳糎噌塑岨措曾曽楚狙疏疎礎祖租粗素組蘇訴阻遡鼠僧創双叢倉喪壮奏爽宋層匝惣想捜掃挿掻操早曹巣槍槽漕燥争痩相窓糟総綜聡草荘葬蒼藻装走送遭鎗霜騒像増憎臓蔵贈造促側則即息捉束測足速俗属賊族続卒袖其揃存孫尊損村遜他多太汰詑唾堕妥惰打柁舵楕陀駄騨体堆対耐岱帯待怠態戴替泰滞胎腿苔袋貸退逮隊黛鯛代台大第醍題鷹滝瀧卓啄宅托択拓沢濯琢託鐸濁諾茸凧蛸只叩但達辰奪脱巽竪辿棚谷狸鱈樽誰丹単嘆坦担探旦歎淡湛炭短端箪綻耽胆蛋誕鍛団壇弾断暖檀段男談値知地弛恥智池痴稚置致蜘遅馳築畜竹筑蓄逐秩窒茶嫡着中仲宙忠抽昼柱注虫衷註酎鋳駐樗瀦猪苧著貯丁兆凋喋寵帖帳庁弔張彫徴懲挑暢朝潮牒町眺聴脹腸蝶調諜超跳銚長頂鳥勅捗直朕沈珍賃鎮陳津墜椎槌追鎚痛通塚栂掴槻佃漬柘辻蔦綴鍔椿潰坪壷嬬紬爪吊釣鶴亭低停偵剃貞呈堤定帝底庭廷弟悌抵挺提梯汀碇禎程締艇訂諦蹄逓邸鄭釘鼎泥摘擢敵滴的笛適鏑溺哲徹撤轍迭鉄典填天展店添纏甜貼転顛点伝殿澱田電兎吐堵塗妬屠徒斗杜渡登菟賭途都鍍砥砺努度土奴怒倒党冬凍刀唐塔塘套宕島嶋悼投搭東桃梼棟盗淘湯涛灯燈当痘祷等答筒糖統到董蕩藤討謄豆踏逃透鐙陶頭騰闘働動同堂導憧撞洞瞳童胴萄道銅峠鴇匿得徳涜特督禿篤毒独読栃橡凸突椴届鳶苫寅酉瀞噸屯惇敦沌豚遁頓呑曇鈍奈那内乍凪薙謎灘捺鍋楢馴縄畷南楠軟難汝二尼弐迩匂賑肉虹廿日乳入如尿韮任妊忍認濡禰祢寧葱猫熱年念捻撚燃粘乃廼之埜嚢悩濃納能脳膿農覗蚤巴把播覇杷波派琶破婆罵芭馬俳廃拝排敗杯盃牌背肺輩配倍培媒梅楳煤狽買売賠陪這蝿秤矧萩伯剥博拍柏泊白箔粕舶薄迫曝漠爆縛莫駁麦函箱硲箸肇筈櫨幡肌畑畠八鉢溌発醗髪伐罰抜筏閥鳩噺塙蛤隼伴判半反叛帆搬斑板氾汎版犯班畔繁般藩販範釆煩頒飯挽晩番盤磐蕃蛮匪卑否妃庇彼悲扉批披斐比泌疲皮碑秘緋罷肥被誹費避非飛樋簸備尾微枇毘琵眉美鼻柊稗匹疋髭彦膝菱肘弼必畢筆逼桧姫媛紐百謬俵彪標氷漂瓢票表評豹廟描病秒苗錨鋲蒜蛭鰭品彬斌浜瀕貧賓頻敏瓶不付埠夫婦富冨布府怖扶敷斧普浮父符腐膚芙譜負賦赴阜附侮撫武舞葡蕪部封楓風葺蕗伏副復幅服福腹複覆淵弗払沸仏物鮒分吻噴墳憤扮焚奮粉糞紛雰文聞丙併兵塀幣平弊柄並蔽閉陛米頁僻壁癖碧別瞥蔑箆偏変片篇編辺返遍便勉娩弁鞭保舗鋪圃捕歩甫補輔穂募墓慕戊暮母簿菩倣俸包呆報奉宝峰峯崩庖抱捧放方朋法泡烹砲縫胞芳萌蓬蜂褒訪豊邦鋒飽鳳鵬乏亡傍剖坊妨帽忘忙房暴望某棒冒紡肪膨謀貌貿鉾防吠頬北僕卜墨撲朴牧睦穆釦勃没殆堀幌奔本翻凡盆摩磨魔麻埋妹昧枚毎哩槙幕膜枕鮪柾鱒桝亦俣又抹末沫迄侭繭麿万慢満漫蔓味未魅巳箕岬密蜜湊蓑稔脈妙粍民眠務夢無牟矛霧鵡椋婿娘冥名命明盟迷銘鳴姪牝滅免棉綿緬面麺摸模茂妄孟毛猛盲網耗蒙儲木黙目杢勿餅尤戻籾貰問悶紋門匁也冶夜爺耶野弥矢厄役約薬訳躍靖柳薮鑓愉愈油癒諭輸唯佑優勇友宥幽悠憂揖有柚湧涌猶猷由祐裕誘遊邑郵雄融夕予余与誉輿預傭幼妖容庸揚揺擁曜楊様洋溶熔用窯羊耀葉蓉要謡踊遥陽養慾抑欲沃浴翌翼淀羅螺裸来莱頼雷洛絡落酪乱卵嵐欄濫藍蘭覧利吏履李梨理璃痢裏裡里離陸律率立葎掠略劉流溜琉留硫粒隆竜龍侶慮旅虜了亮僚両凌寮料梁涼猟療瞭稜糧良諒遼量陵領力緑倫厘林淋燐琳臨輪隣鱗麟瑠塁涙累類令伶例冷励嶺怜玲礼苓鈴隷零霊麗齢暦歴列劣烈裂廉恋憐漣煉簾練聯蓮連錬呂魯櫓炉賂路露労婁廊弄朗楼榔浪漏牢狼篭老聾蝋郎六麓禄肋録論倭和話歪賄脇惑枠鷲亙亘鰐詫藁蕨椀湾碗腕";
        public static string JISKANJI2 = "弌丐丕个丱丶丼丿乂乖乘亂亅豫亊舒弍于亞亟亠亢亰亳亶从仍仄仆仂仗仞仭仟价伉佚估佛佝佗佇佶侈侏侘佻佩佰侑佯來侖儘俔俟俎俘俛俑俚俐俤俥倚倨倔倪倥倅伜俶倡倩倬俾俯們倆偃假會偕偐偈做偖偬偸傀傚傅傴傲僉僊傳僂僖僞僥僭僣僮價僵儉儁儂儖儕儔儚儡儺儷儼儻儿兀兒兌兔兢竸兩兪兮冀冂囘册冉冏冑冓冕冖冤冦冢冩冪冫决冱冲冰况冽凅凉凛几處凩凭凰凵凾刄刋刔刎刧刪刮刳刹剏剄剋剌剞剔剪剴剩剳剿剽劍劔劒剱劈劑辨辧劬劭劼劵勁勍勗勞勣勦飭勠勳勵勸勹匆匈甸匍匐匏匕匚匣匯匱匳匸區卆卅丗卉卍凖卞卩卮夘卻卷厂厖厠厦厥厮厰厶參簒雙叟曼燮叮叨叭叺吁吽呀听吭吼吮吶吩吝呎咏呵咎呟呷呰咒呻咀呶咄咐咆哇咢咸咥咬哄哈咨咫哂咤咾咼哘哥哦唏唔哽哮哭哺哢唹啀啣啌售啜啅啖啗唸唳啝喙喀咯喊喟啻啾喘喞單啼喃喩喇喨嗚嗅嗟嗄嗜嗤嗔嘔嗷嘖嗾嗽嘛嗹噎噐營嘴嘶嘲嘸噫噤嘯噬噪嚆嚀嚊嚠嚔嚏嚥嚮嚶嚴囂嚼囁囃囀囈囎囑囓囗囮囹圀囿圄圉圈國圍圓團圖嗇圜圦圷圸坎圻址坏坩埀垈坡坿垉垓垠垳垤垪垰埃埆埔埒埓堊埖埣堋堙堝塲堡塢塋塰毀塒堽塹墅墹墟墫墺壞墻墸墮壅壓壑壗壙壘壥壜壤壟壯壺壹壻壼壽夂夊夐夛梦夥夬夭夲夸夾竒奕奐奎奚奘奢奠奧奬奩奸妁妝佞侫妣妲姆姨姜妍姙姚娥娟娑娜娉娚婀婬婉娵娶婢婪媚媼媾嫋嫂媽嫣嫗嫦嫩嫖嫺嫻嬌嬋嬖嬲嫐嬪嬶嬾孃孅孀孑孕孚孛孥孩孰孳孵學斈孺宀它宦宸寃寇寉寔寐寤實寢寞寥寫寰寶寳尅將專對尓尠尢尨尸尹屁屆屎屓屐屏孱屬屮乢屶屹岌岑岔妛岫岻岶岼岷峅岾峇峙峩峽峺峭嶌峪崋崕崗嵜崟崛崑崔崢崚崙崘嵌嵒嵎嵋嵬嵳嵶嶇嶄嶂嶢嶝嶬嶮嶽嶐嶷嶼巉巍巓巒巖巛巫已巵帋帚帙帑帛帶帷幄幃幀幎幗幔幟幢幤幇幵并幺麼广庠廁廂廈廐廏廖廣廝廚廛廢廡廨廩廬廱廳廰廴廸廾弃弉彝彜弋弑弖弩弭弸彁彈彌彎弯彑彖彗彙彡彭彳彷徃徂彿徊很徑徇從徙徘徠徨徭徼忖忻忤忸忱忝悳忿怡恠怙怐怩怎怱怛怕怫怦怏怺恚恁恪恷恟恊恆恍恣恃恤恂恬恫恙悁悍惧悃悚悄悛悖悗悒悧悋惡悸惠惓悴忰悽惆悵惘慍愕愆惶惷愀惴惺愃愡惻惱愍愎慇愾愨愧慊愿愼愬愴愽慂慄慳慷慘慙慚慫慴慯慥慱慟慝慓慵憙憖憇憬憔憚憊憑憫憮懌懊應懷懈懃懆憺懋罹懍懦懣懶懺懴懿懽懼懾戀戈戉戍戌戔戛戞戡截戮戰戲戳扁扎扞扣扛扠扨扼抂抉找抒抓抖拔抃抔拗拑抻拏拿拆擔拈拜拌拊拂拇抛拉挌拮拱挧挂挈拯拵捐挾捍搜捏掖掎掀掫捶掣掏掉掟掵捫捩掾揩揀揆揣揉插揶揄搖搴搆搓搦搶攝搗搨搏摧摯摶摎攪撕撓撥撩撈撼據擒擅擇撻擘擂擱擧舉擠擡抬擣擯攬擶擴擲擺攀擽攘攜攅攤攣攫攴攵攷收攸畋效敖敕敍敘敞敝敲數斂斃變斛斟斫斷旃旆旁旄旌旒旛旙无旡旱杲昊昃旻杳昵昶昴昜晏晄晉晁晞晝晤晧晨晟晢晰暃暈暎暉暄暘暝曁暹曉暾暼曄暸曖曚曠昿曦曩曰曵曷朏朖朞朦朧霸朮朿朶杁朸朷杆杞杠杙杣杤枉杰枩杼杪枌枋枦枡枅枷柯枴柬枳柩枸柤柞柝柢柮枹柎柆柧檜栞框栩桀桍栲桎梳栫桙档桷桿梟梏梭梔條梛梃檮梹桴梵梠梺椏梍桾椁棊椈棘椢椦棡椌棍棔棧棕椶椒椄棗棣椥棹棠棯椨椪椚椣椡棆楹楷楜楸楫楔楾楮椹楴椽楙椰楡楞楝榁楪榲榮槐榿槁槓榾槎寨槊槝榻槃榧樮榑榠榜榕榴槞槨樂樛槿權槹槲槧樅榱樞槭樔槫樊樒櫁樣樓橄樌橲樶橸橇橢橙橦橈樸樢檐檍檠檄檢檣檗蘗檻櫃櫂檸檳檬櫞櫑櫟檪櫚櫪櫻欅蘖櫺欒欖鬱欟欸欷盜欹飮歇歃歉歐歙歔歛歟歡歸歹歿殀殄殃殍殘殕殞殤殪殫殯殲殱殳殷殼毆毋毓毟毬毫毳毯麾氈氓气氛氤氣汞汕汢汪沂沍沚沁沛汾汨汳沒沐泄泱泓沽泗泅泝沮沱沾沺泛泯泙泪洟衍洶洫洽洸洙洵洳洒洌浣涓浤浚浹浙涎涕濤涅淹渕渊涵淇淦涸淆淬淞淌淨淒淅淺淙淤淕淪淮渭湮渮渙湲湟渾渣湫渫湶湍渟湃渺湎渤滿渝游溂溪溘滉溷滓溽溯滄溲滔滕溏溥滂溟潁漑灌滬滸滾漿滲漱滯漲滌漾漓滷澆潺潸澁澀潯潛濳潭澂潼潘澎澑濂潦澳澣澡澤澹濆澪濟濕濬濔濘濱濮濛瀉瀋濺瀑瀁瀏濾瀛瀚潴瀝瀘瀟瀰瀾瀲灑灣炙炒炯烱炬炸炳炮烟烋烝烙焉烽焜焙煥煕熈煦煢煌煖煬熏燻熄熕熨熬燗熹熾燒燉燔燎燠燬燧燵燼燹燿爍爐爛爨爭爬爰爲爻爼爿牀牆牋牘牴牾犂犁犇犒犖犢犧犹犲狃狆狄狎狒狢狠狡狹狷倏猗猊猜猖猝猴猯猩猥猾獎獏默獗獪獨獰獸獵獻獺珈玳珎玻珀珥珮珞璢琅瑯琥珸琲琺瑕琿瑟瑙瑁瑜瑩瑰瑣瑪瑶瑾璋璞璧瓊瓏瓔珱瓠瓣瓧瓩瓮瓲瓰瓱瓸瓷甄甃甅甌甎甍甕甓甞甦甬甼畄畍畊畉畛畆畚畩畤畧畫畭畸當疆疇畴疊疉疂疔疚疝疥疣痂疳痃疵疽疸疼疱痍痊痒痙痣痞痾痿痼瘁痰痺痲痳瘋瘍瘉瘟瘧瘠瘡瘢瘤瘴瘰瘻癇癈癆癜癘癡癢癨癩癪癧癬癰癲癶癸發皀皃皈皋皎皖皓皙皚皰皴皸皹皺盂盍盖盒盞盡盥盧盪蘯盻眈眇眄眩眤眞眥眦眛眷眸睇睚睨睫睛睥睿睾睹瞎瞋瞑瞠瞞瞰瞶瞹瞿瞼瞽瞻矇矍矗矚矜矣矮矼砌砒礦砠礪硅碎硴碆硼碚碌碣碵碪碯磑磆磋磔碾碼磅磊磬磧磚磽磴礇礒礑礙礬礫祀祠祗祟祚祕祓祺祿禊禝禧齋禪禮禳禹禺秉秕秧秬秡秣稈稍稘稙稠稟禀稱稻稾稷穃穗穉穡穢穩龝穰穹穽窈窗窕窘窖窩竈窰窶竅竄窿邃竇竊竍竏竕竓站竚竝竡竢竦竭竰笂笏笊笆笳笘笙笞笵笨笶筐筺笄筍笋筌筅筵筥筴筧筰筱筬筮箝箘箟箍箜箚箋箒箏筝箙篋篁篌篏箴篆篝篩簑簔篦篥籠簀簇簓篳篷簗簍篶簣簧簪簟簷簫簽籌籃籔籏籀籐籘籟籤籖籥籬籵粃粐粤粭粢粫粡粨粳粲粱粮粹粽糀糅糂糘糒糜糢鬻糯糲糴糶糺紆紂紜紕紊絅絋紮紲紿紵絆絳絖絎絲絨絮絏絣經綉絛綏絽綛綺綮綣綵緇綽綫總綢綯緜綸綟綰緘緝緤緞緻緲緡縅縊縣縡縒縱縟縉縋縢繆繦縻縵縹繃縷縲縺繧繝繖繞繙繚繹繪繩繼繻纃緕繽辮繿纈纉續纒纐纓纔纖纎纛纜缸缺罅罌罍罎罐网罕罔罘罟罠罨罩罧罸羂羆羃羈羇羌羔羞羝羚羣羯羲羹羮羶羸譱翅翆翊翕翔翡翦翩翳翹飜耆耄耋耒耘耙耜耡耨耿耻聊聆聒聘聚聟聢聨聳聲聰聶聹聽聿肄肆肅肛肓肚肭冐肬胛胥胙胝胄胚胖脉胯胱脛脩脣脯腋隋腆脾腓腑胼腱腮腥腦腴膃膈膊膀膂膠膕膤膣腟膓膩膰膵膾膸膽臀臂膺臉臍臑臙臘臈臚臟臠臧臺臻臾舁舂舅與舊舍舐舖舩舫舸舳艀艙艘艝艚艟艤艢艨艪艫舮艱艷艸艾芍芒芫芟芻芬苡苣苟苒苴苳苺莓范苻苹苞茆苜茉苙茵茴茖茲茱荀茹荐荅茯茫茗茘莅莚莪莟莢莖茣莎莇莊荼莵荳荵莠莉莨菴萓菫菎菽萃菘萋菁菷萇菠菲萍萢萠莽萸蔆菻葭萪萼蕚蒄葷葫蒭葮蒂葩葆萬葯葹萵蓊葢蒹蒿蒟蓙蓍蒻蓚蓐蓁蓆蓖蒡蔡蓿蓴蔗蔘蔬蔟蔕蔔蓼蕀蕣蕘蕈蕁蘂蕋蕕薀薤薈薑薊薨蕭薔薛藪薇薜蕷蕾薐藉薺藏薹藐藕藝藥藜藹蘊蘓蘋藾藺蘆蘢蘚蘰蘿虍乕虔號虧虱蚓蚣蚩蚪蚋蚌蚶蚯蛄蛆蚰蛉蠣蚫蛔蛞蛩蛬蛟蛛蛯蜒蜆蜈蜀蜃蛻蜑蜉蜍蛹蜊蜴蜿蜷蜻蜥蜩蜚蝠蝟蝸蝌蝎蝴蝗蝨蝮蝙蝓蝣蝪蠅螢螟螂螯蟋螽蟀蟐雖螫蟄螳蟇蟆螻蟯蟲蟠蠏蠍蟾蟶蟷蠎蟒蠑蠖蠕蠢蠡蠱蠶蠹蠧蠻衄衂衒衙衞衢衫袁衾袞衵衽袵衲袂袗袒袮袙袢袍袤袰袿袱裃裄裔裘裙裝裹褂裼裴裨裲褄褌褊褓襃褞褥褪褫襁襄褻褶褸襌褝襠襞襦襤襭襪襯襴襷襾覃覈覊覓覘覡覩覦覬覯覲覺覽覿觀觚觜觝觧觴觸訃訖訐訌訛訝訥訶詁詛詒詆詈詼詭詬詢誅誂誄誨誡誑誥誦誚誣諄諍諂諚諫諳諧諤諱謔諠諢諷諞諛謌謇謚諡謖謐謗謠謳鞫謦謫謾謨譁譌譏譎證譖譛譚譫譟譬譯譴譽讀讌讎讒讓讖讙讚谺豁谿豈豌豎豐豕豢豬豸豺貂貉貅貊貍貎貔豼貘戝貭貪貽貲貳貮貶賈賁賤賣賚賽賺賻贄贅贊贇贏贍贐齎贓賍贔贖赧赭赱赳趁趙跂趾趺跏跚跖跌跛跋跪跫跟跣跼踈踉跿踝踞踐踟蹂踵踰踴蹊蹇蹉蹌蹐蹈蹙蹤蹠踪蹣蹕蹶蹲蹼躁躇躅躄躋躊躓躑躔躙躪躡躬躰軆躱躾軅軈軋軛軣軼軻軫軾輊輅輕輒輙輓輜輟輛輌輦輳輻輹轅轂輾轌轉轆轎轗轜轢轣轤辜辟辣辭辯辷迚迥迢迪迯邇迴逅迹迺逑逕逡逍逞逖逋逧逶逵逹迸遏遐遑遒逎遉逾遖遘遞遨遯遶隨遲邂遽邁邀邊邉邏邨邯邱邵郢郤扈郛鄂鄒鄙鄲鄰酊酖酘酣酥酩酳酲醋醉醂醢醫醯醪醵醴醺釀釁釉釋釐釖釟釡釛釼釵釶鈞釿鈔鈬鈕鈑鉞鉗鉅鉉鉤鉈銕鈿鉋鉐銜銖銓銛鉚鋏銹銷鋩錏鋺鍄錮錙錢錚錣錺錵錻鍜鍠鍼鍮鍖鎰鎬鎭鎔鎹鏖鏗鏨鏥鏘鏃鏝鏐鏈鏤鐚鐔鐓鐃鐇鐐鐶鐫鐵鐡鐺鑁鑒鑄鑛鑠鑢鑞鑪鈩鑰鑵鑷鑽鑚鑼鑾钁鑿閂閇閊閔閖閘閙閠閨閧閭閼閻閹閾闊濶闃闍闌闕闔闖關闡闥闢阡阨阮阯陂陌陏陋陷陜陞陝陟陦陲陬隍隘隕隗險隧隱隲隰隴隶隸隹雎雋雉雍襍雜霍雕雹霄霆霈霓霎霑霏霖霙霤霪霰霹霽霾靄靆靈靂靉靜靠靤靦靨勒靫靱靹鞅靼鞁靺鞆鞋鞏鞐鞜鞨鞦鞣鞳鞴韃韆韈韋韜韭齏韲竟韶韵頏頌頸頤頡頷頽顆顏顋顫顯顰顱顴顳颪颯颱颶飄飃飆飩飫餃餉餒餔餘餡餝餞餤餠餬餮餽餾饂饉饅饐饋饑饒饌饕馗馘馥馭馮馼駟駛駝駘駑駭駮駱駲駻駸騁騏騅駢騙騫騷驅驂驀驃騾驕驍驛驗驟驢驥驤驩驫驪骭骰骼髀髏髑髓體髞髟髢髣髦髯髫髮髴髱髷髻鬆鬘鬚鬟鬢鬣鬥鬧鬨鬩鬪鬮鬯鬲魄魃魏魍魎魑魘魴鮓鮃鮑鮖鮗鮟鮠鮨鮴鯀鯊鮹鯆鯏鯑鯒鯣鯢鯤鯔鯡鰺鯲鯱鯰鰕鰔鰉鰓鰌鰆鰈鰒鰊鰄鰮鰛鰥鰤鰡鰰鱇鰲鱆鰾鱚鱠鱧鱶鱸鳧鳬鳰鴉鴈鳫鴃鴆鴪鴦鶯鴣鴟鵄鴕鴒鵁鴿鴾鵆鵈鵝鵞鵤鵑鵐鵙鵲鶉鶇鶫鵯鵺鶚鶤鶩鶲鷄鷁鶻鶸鶺鷆鷏鷂鷙鷓鷸鷦鷭鷯鷽鸚鸛鸞鹵鹹鹽麁麈麋麌麒麕麑麝麥麩麸麪麭靡黌黎黏黐黔黜點黝黠黥黨黯黴黶黷黹黻黼黽鼇鼈皷鼕鼡鼬鼾齊齒齔齣齟齠齡齦齧齬齪齷齲齶龕龜龠堯槇遙瑤凜熙";

        #endregion

        #endregion
    }
}
