/*
 * xUnit tests for the HTTP parsing helpers in CommonFunction. They cover request lines and URLs
 * split into parts and rebuilt, stream-type and target detection from whole requests, header and
 * body splitting on strings, bytes and streams, query strings, multipart form data, and the format
 * checks for XML, JSON and BSON. Most facts feed a literal message and assert the parts or the
 * exact text that comes back.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using jp.dip.cynomex.Common;
using Xunit;

public class RequestParsingTests
{
    [Fact]
    public void RequestLineIsParsedAndRebuilt()
    {
        HttpRequestLineMeta meta;
        // An absolute URL yields method, scheme, user, password, host, port, path, query and
        // protocol. ToString puts the same line back together.
        CommonFunction.SeparateRequestLineAndHttpType("GET http://user:pw@example.com:8080/a/b?x=1 HTTP/1.1", out meta);
        Assert.Equal(new[] { "GET", "http", "user", "pw", "example.com", "/a/b", "x=1", "HTTP/1.1" },
            new[] { meta.Method, meta.Scheme, meta.UserName, meta.Password, meta.rHost, meta.Path, meta.QueryString, meta.Protocol });
        Assert.Equal(8080, meta.rPort);
        Assert.Equal(HttpStreamType.HTTP, meta.HttpType);
        Assert.Equal("GET http://user:pw@example.com:8080/a/b?x=1 HTTP/1.1", meta.ToString());
        CommonFunction.SeparateRequestLineAndHttpType("GET http://127.0.0.1/ HTTP/1.0", out meta);
        Assert.Equal("http://127.0.0.1/", meta.URL);
        // When the host is a literal IP address, IPEndPoint is filled with it and the port, here
        // the default 80.
        Assert.Equal(new IPEndPoint(IPAddress.Loopback, 80), meta.IPEndPoint);
    }

    [Fact]
    public void PortFallsBackToDefaultPortThenToMethod()
    {
        string method = "", scheme = "", user = "", pass = "", host = "", path = "", qs = "", protocol = "";
        ushort port = 0;
        // A CONNECT target without a port falls back to 443.
        CommonFunction.SeparateRequestLine("CONNECT a.b HTTP/1.1", ref method, ref scheme, ref user, ref pass, ref host, ref port, ref path, ref qs, ref protocol);
        Assert.Equal(443, port);
        HttpRequestLineMeta meta;
        // An origin-form line has no port, so the port passed in is used. ToString keeps the line
        // in origin form.
        CommonFunction.SeparateRequestLineAndHttpType("GET /x HTTP/1.1", out meta, 8081);
        Assert.Equal(8081, meta.rPort);
        Assert.Equal("GET /x HTTP/1.1", meta.ToString());
    }

    [Theory]
    [InlineData("GET /chat HTTP/1.1\r\nHost: example.com:8080\r\nUpgrade: websocket\r\nConnection: Upgrade\r\n\r\n", HttpStreamType.WebSocket, "example.com", 8080)]
    [InlineData("GET / HTTP/1.1\r\nHost: h\r\nConnection: Upgrade, HTTP2-Settings\r\nConnection: Upgrade\r\nUpgrade: h2c\r\n\r\n", HttpStreamType.HTTP2, "h", 80)]
    [InlineData("GET / HTTP/1.1\r\nHost: h\r\nConnection: Upgrade\r\nUpgrade: foo\r\n\r\n", HttpStreamType.UnknownHTTP, "h", 80)]
    [InlineData("PROPFIND /d HTTP/1.1\r\nHost: h:81\r\n\r\n", HttpStreamType.WebDAV, "h", 81)]
    [InlineData("CONNECT a.b:8443 HTTP/1.1\r\nHost: other:1\r\n\r\n", HttpStreamType.CONNECT, "a.b", 8443)]
    [InlineData("GET / HTTP/1.1\r\nHost: [::1]:8080\r\n\r\nbody", HttpStreamType.HTTP, "[::1]", 8080)]
    public void WholeRequestGivesStreamTypeAndHost(string request, HttpStreamType type, string host, int port)
    {
        HttpRequestLineMeta meta;
        CommonFunction.SeparateRequestLineAndHttpTypeWithRequest(request, null, null, out meta);
        Assert.Equal(type, meta.HttpType);
        Assert.Equal(host, meta.rHost);
        Assert.Equal(port, meta.rPort);
        Assert.Equal("HTTP/1.1", meta.Protocol);
    }

    [Fact]
    public void ExistHeaderMatchesTrimmedValueIgnoringCase()
    {
        // The name is matched without regard to case, and the value must equal the whole trimmed
        // value, also ignoring case. A null value matches any value.
        Assert.True(CommonFunction.ExistHeader("upgrade", "websocket", "Upgrade: WebSocket\r\n"));
        Assert.True(CommonFunction.ExistHeader("UPGRADE", null, "Upgrade: x\r\n"));
        Assert.False(CommonFunction.ExistHeader("upgrade", "web", "Upgrade: websocket\r\n"));
        Assert.False(CommonFunction.ExistHeader("connection", "upgrade", "Upgrade: websocket\r\n"));
    }

    [Theory]
    [InlineData("GET /x.cgi/a/1/b/2 HTTP/1.1", "/x.cgi", "a=1&b=2")]
    [InlineData("GET /x.cgi/a/1/b HTTP/1.1", "/x.cgi", "a=1&b=")]
    [InlineData("GET /x.cgi/a/1;sid=ZZ/c/3 HTTP/1.1", "/x.cgi", "a=1")]
    [InlineData("GET /y.php/a/1 HTTP/1.1", "/y.php/a/1", "")]
    public void ExtensionPathBecomesQueryString(string line, string path, string query)
    {
        HttpRequestLineMeta meta;
        CommonFunction.SeparateRequestLineAndHttpType(line, new[] { ".cgi" }, new[] { ";sid=" }, out meta);
        Assert.Equal(path, meta.Path);
        Assert.Equal(query, meta.QueryString);
    }

    [Fact]
    public void UrlAndQueryStringAreSplit()
    {
        string scheme = "", user = "", pass = "", host = "", path = "";
        ushort port = 0;
        Dictionary<string, List<string>> qs = null;
        // https without a port gives 443. With the true flag, "a" and "A" share one list in the
        // dictionary, and a name without '=' gets "".
        CommonFunction.SeparateUrl("https://h/p?a=1&A=2&b", ref scheme, ref user, ref pass, ref host, ref port, ref path, ref qs, true);
        Assert.Equal(443, port);
        Assert.Equal("/p", path);
        Assert.Equal(new[] { "1", "2" }, qs["a"]);
        Assert.Equal(new[] { "" }, qs["b"]);

        string name = "", value = "";
        // With true, '&' ends the pair: the name is "a" with an empty value and the rest is
        // returned. With false, only '=' splits, so the name is "a&b".
        Assert.Equal("b=c", CommonFunction.SplitNameAndValue("a&b=c", ref name, ref value, true));
        Assert.Equal("a|", name + "|" + value);
        Assert.Equal("", CommonFunction.SplitNameAndValue("a&b=c", ref name, ref value, false));
        Assert.Equal("a&b|c", name + "|" + value);
        // With the case flag false, "x" and "X" stay apart, and "x" holds only its own value.
        Assert.Equal(new[] { "1" }, CommonFunction.SplitQueryString("x:1;X:2", ":", ";", false, false)["x"]);
    }

    [Theory]
    [InlineData("http://[::1]/p", "[::1]", 80)]
    [InlineData("http://[::1]:8080/p", "[::1]", 8080)]
    [InlineData("http://h:99999/p", "h", 80)]
    [InlineData("ftp://h/p", "h", 0)]
    public void HostAndPortAreSplit(string url, string expectedHost, int expectedPort)
    {
        string scheme = "", user = "", pass = "", host = "", path = "", qs = "";
        ushort port = 0;
        CommonFunction.SeparateUrl(url, ref scheme, ref user, ref pass, ref host, ref port, ref path, ref qs);
        Assert.Equal(expectedHost, host);
        Assert.Equal(expectedPort, port);
    }

    [Fact]
    public void MyBunkatsuSplitsAtFirstSeparator()
    {
        string head = "keep", foot = "keep";
        // Empty input leaves head and foot untouched.
        CommonFunction.myBunkatsu("", ":", ref head, ref foot, true);
        Assert.Equal("keep|keep", head + "|" + foot);
        // Without the separator and with false, all of the text goes to foot and head becomes "".
        CommonFunction.myBunkatsu("a", ":", ref head, ref foot, false);
        Assert.Equal("|a", head + "|" + foot);
        // The split is at the first separator only, and both halves are trimmed of the given
        // characters.
        CommonFunction.myBunkatsu(" a : b : c ", ":", ref head, ref foot, true, CommonFunction.NeedLessCharHako(null));
        Assert.Equal("a|b : c", head + "|" + foot);
    }

    [Fact]
    public void HeadersAndStatusLinesAreRead()
    {
        string msg = "HTTP/1.1 404 Not Found\r\nX-A: 1\r\nx-a: 2\r\nLong: a\r\n b\r\n\r\nBody: no";
        // The status line is skipped and parsing stops at the blank line. Headers differing only
        // in case share one list, values keep their leading space, and a folded line is joined: "
        // a" then "b" gives " ab".
        Dictionary<string, List<string>> dic = CommonFunction.SeparateHeader(msg, true);
        string key = "X-A";
        Assert.True(CommonFunction.DictionaryContainsNoIgnore(dic, ref key));
        Assert.Equal(new[] { " 1", " 2" }, dic[key]);
        Assert.Equal(new[] { " ab" }, dic["Long"]);
        Assert.False(dic.ContainsKey("Body"));
        Assert.Equal(" 1", CommonFunction.GetHeaderValue(msg, "x-a"));
        Assert.Null(CommonFunction.GetHeaderValue(msg, "Body"));
        Assert.Equal(msg.Substring(0, msg.IndexOf("Body")), CommonFunction.GetHeader(msg));
        // The code comes from the first line's status field. Text starting with a blank line, or
        // without a numeric status, gives -1.
        Assert.Equal(404, CommonFunction.StatusCode(msg));
        Assert.Equal(-1, CommonFunction.StatusCode("\r\nHTTP/1.1 OK\r\n"));
        // The attribute is returned only when the header's first value equals the given type, so
        // an attachment header gives null.
        Assert.Equal("a.txt", CommonFunction.GetHeaderAttribute("Content-Disposition: form-data; name=\"f\"; filename=\"a.txt\"", "Content-Disposition", "form-data", "filename"));
        Assert.Null(CommonFunction.GetHeaderAttribute("Content-Disposition: attachment; filename=a", "Content-Disposition", "form-data", "filename"));
    }

    [Fact]
    public void MessageIsSplitIntoHeaderAndBody()
    {
        string header, body;
        CommonFunction.SeparateHeaderBody("A: 1\r\n\r\nbody", out header, out body);
        // The header part keeps the blank line that ends it. When nothing follows that line the
        // body is null, not "".
        Assert.Equal("A: 1\r\n\r\n|body", header + "|" + body);
        CommonFunction.SeparateHeaderBody("A: 1\n\n", out header, out body);
        Assert.Equal("A: 1\n\n", header);
        Assert.Null(body);

        byte[] hb, bb;
        CommonFunction.SeparateHeaderBody(Encoding.ASCII.GetBytes("\r\nGET / HTTP/1.1\r\nA: 1\r\n\r\nxyz\r\n\r\n"), out hb, out bb);
        // The byte version keeps the leading CRLF in the header and splits only at the first blank
        // line after the headers. Later blank lines stay in the body.
        Assert.Equal("\r\nGET / HTTP/1.1\r\nA: 1\r\n\r\n", Encoding.ASCII.GetString(hb));
        Assert.Equal("xyz\r\n\r\n", Encoding.ASCII.GetString(bb));

        int len;
        // Returns where the blank-line terminator starts, and its length: CRLF CRLF at index 1 is
        // 4 long. From index 2 the "\n\r\n" mix is not matched, so the next hit is "\n\n" at 6.
        Assert.Equal(1, CommonFunction.IndexOfSpaceLine("a\r\n\r\nb\n\nc", 0, out len));
        Assert.Equal(4, len);
        Assert.Equal(6, CommonFunction.IndexOfSpaceLine("a\r\n\r\nb\n\nc", 2, out len));
        Assert.Equal(-1, CommonFunction.IndexOfChars("abc", 3, new[] { "c" }, out len));
    }

    [Fact]
    public void StreamReadsSkipLeadingBlankLines()
    {
        Stream s = new MemoryStream(Encoding.ASCII.GetBytes("\n\r\nGET / HTTP/1.1\r\nHost: a\r\n\r\nBODY"));
        byte[] hako;
        // Leading "\n" and "\r\n" lines are skipped, and the header is read through its blank
        // line. The result is false because the stream has more, and true once a read reaches the
        // end.
        Assert.False(CommonFunction.ReadHeaderFromStreamIgnoreSpaceLine(ref s, out hako));
        Assert.Equal("GET / HTTP/1.1\r\nHost: a\r\n\r\n", Encoding.ASCII.GetString(hako));
        Assert.True(CommonFunction.ReadLineFromStream(ref s, out hako));
        Assert.Equal("BODY", Encoding.ASCII.GetString(hako));

        s = new MemoryStream(Encoding.ASCII.GetBytes("\nX\nY"));
        Assert.False(CommonFunction.ReadLineFromStreamIgnoreSpaceLine(ref s, out hako));
        // The blank first line is skipped, and the line returned keeps its "\n".
        Assert.Equal("X\n", Encoding.ASCII.GetString(hako));

        s = new MemoryStream(Encoding.ASCII.GetBytes("A: 1\nB: 2\n\nrest"));
        Assert.False(CommonFunction.ReadHeaderFromStream(ref s, out hako));
        Assert.Equal("A: 1\nB: 2\n\n", Encoding.ASCII.GetString(hako));

        s = new MemoryStream(Encoding.ASCII.GetBytes("ab;cd"));
        // The mark byte is included in what is read. The final piece, which has no mark, reports
        // the end of the stream.
        Assert.False(CommonFunction.ReadToMarkFromStream(ref s, (byte)';', out hako));
        Assert.Equal("ab;", Encoding.ASCII.GetString(hako));
        Assert.True(CommonFunction.ReadToMarkFromStream(ref s, (byte)';', out hako));
        Assert.Equal("cd", Encoding.ASCII.GetString(hako));
    }

    const string MultipartBody = "--XyZ\r\nContent-Disposition: form-data; name=\"a\"\r\n\r\n1\r\n--XyZ\r\nContent-Disposition: form-data; name=\"f\"; filename=\"t.txt\"\r\n\r\nhello\r\n--XyZ--\r\n";

    [Fact]
    public void MultipartFormDataIsSplit()
    {
        string boundary;
        // The boundary is taken from the Content-Type header. A Content-Type that only appears
        // after the blank line is ignored.
        Assert.True(CommonFunction.IsMime("POST / HTTP/1.1\r\nContent-Type: multipart/form-data; boundary=XyZ\r\n\r\n" + MultipartBody, out boundary));
        Assert.Equal("XyZ", boundary);
        Assert.False(CommonFunction.IsMime("POST / HTTP/1.1\r\n\r\nContent-Type: multipart/form-data; boundary=XyZ\r\n", out boundary));

        // Parts come back without boundaries or the CRLF before each boundary, and the closing
        // "--" ends the list. An unknown boundary gives null.
        string[] parts = CommonFunction.SplitMIMEnoURLEncoded(MultipartBody, "XyZ");
        Assert.Equal(2, parts.Length);
        string name, file;
        // Reads name and filename from a part's Content-Disposition. A missing filename stays
        // null.
        CommonFunction.GetHeaderAttributeForMIMEPartHeader(parts[1], out name, out file);
        Assert.Equal("f|t.txt", name + "|" + file);
        CommonFunction.GetHeaderAttributeForMIMEPartHeader(parts[0], out name, out file);
        Assert.Equal("a", name);
        Assert.Null(file);

        // The byte version returns each part URL-encoded, so decoding gives back the part text.
        string[] encoded = CommonFunction.SplitMIME(Encoding.ASCII.GetBytes(MultipartBody), "XyZ");
        Assert.Equal("Content-Disposition: form-data; name=\"f\"; filename=\"t.txt\"\r\n\r\nhello", HttpUtility.UrlDecode(encoded[1]));
        Assert.Null(CommonFunction.SplitMIMEnoURLEncoded(MultipartBody, "other"));
    }

    [Fact]
    public void MultipartBoundaryMayHoldEncodedCharacters()
    {
        byte[] body = Encoding.ASCII.GetBytes("xx------=_Part_0_1.2\r\nContent-Disposition: form-data; name=\"a\"\r\n\r\nx y\r\n------=_Part_0_1.2--\r\n");
        // Offset and count skip the leading "xx". A boundary holding '=' and '.' still matches,
        // and the space in "x y" survives the encoding.
        string[] parts = CommonFunction.SplitMIME(body, 2, body.Length - 2, "----=_Part_0_1.2");
        Assert.Single(parts);
        Assert.Equal("Content-Disposition: form-data; name=\"a\"\r\n\r\nx y", HttpUtility.UrlDecode(parts[0]));
    }

    [Fact]
    public void BodyFormatsAreDetected()
    {
        // A +xml suffix counts as XML, and parameters after the JSON type are allowed.
        Assert.True(CommonFunction.IsContentTypeXml("Content-Type: application/atom+xml"));
        Assert.False(CommonFunction.IsContentTypeXml("Content-Type: text/html"));
        Assert.True(CommonFunction.IsContentTypeJson("Content-Type: application/json; charset=utf-8"));
        bool encoded;
        // Surrounding whitespace is ignored, and '<' marks XML. A URL-encoded '[' or '{' is
        // decoded first and sets the encoded flag. "{abc" is not JSON, so it gives none.
        Assert.Equal(StringType.XML, CommonFunction.CalculateStringFormat(" <a/> ", Encoding.UTF8, out encoded));
        Assert.False(encoded);
        Assert.Equal(StringType.JSON, CommonFunction.CalculateStringFormat("%5B1%5D", Encoding.UTF8, out encoded));
        Assert.True(encoded);
        Assert.Equal(StringType.JSON, CommonFunction.CalculateStringFormat("  %7B%22a%22%3A1%7D", Encoding.UTF8, out encoded));
        Assert.True(encoded);
        Assert.Equal(StringType.none, CommonFunction.CalculateStringFormat("{abc", Encoding.UTF8, out encoded));
    }

    [Fact]
    public void BsonNeedsItsOwnLengthAndTerminator()
    {
        // The first four bytes are a little-endian length that must equal the array length, and
        // the last byte must be 0. That makes 5 the smallest valid document and rules out 4 bytes,
        // a length of 6, or a final 1.
        Assert.True(CommonFunction.IsBSON(new byte[] { 5, 0, 0, 0, 0 }));
        Assert.True(CommonFunction.IsBSON(new byte[] { 12, 0, 0, 0, 0x10, 0x61, 0, 1, 0, 0, 0, 0 }));
        Assert.False(CommonFunction.IsBSON(new byte[] { 4, 0, 0, 0 }));
        Assert.False(CommonFunction.IsBSON(new byte[] { 6, 0, 0, 0, 0 }));
        Assert.False(CommonFunction.IsBSON(new byte[] { 5, 0, 0, 0, 1 }));
        // The string form is URL-decoded first, while raw control characters are not accepted.
        Assert.True(CommonFunction.IsBSON("%05%00%00%00%00"));
        Assert.False(CommonFunction.IsBSON("\u0005\0\0\0\0"));
    }

    [Theory]
    [InlineData("{\"a\":1}", 0, 7)]
    [InlineData("xx {\"a\":[1,2]} yy", 3, 11)]
    [InlineData("xx {\"a\":[1,\"}\"]} yy", 3, 13)]
    [InlineData("x [\"\\\"]\", {}] {", 2, 11)]
    [InlineData("xx {\"a\":1", 3, -1)]
    [InlineData("no json", -1, -1)]
    public void JsonZoneCoversTheWholeJson(string text, long start, long length)
    {
        long s = 0, l = -1;
        CommonFunction.JsonZone(text.ToCharArray(), ref s, ref l);
        Assert.Equal(start, s);
        Assert.Equal(length, l);
        if (0 < l)
        {
            string json = text.Substring((int)s, (int)l);
            // A JSON that was found must end with the closer matching its first character.
            Assert.Equal(json.Substring(0, 1) == "{" ? "}" : "]", json.Substring(json.Length - 1));
        }
    }
}
