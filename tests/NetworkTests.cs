/*
 * xUnit tests for the TLS side of the library. HttpsProxyStream tells TLS from plain HTTP by the
 * first byte, and SSLConnection maps protocol names and runs server and client handshakes over a
 * loopback TCP pair. The address helpers resolve names, recognise local and multicast addresses
 * and describe sockets. TestCertificate is a class fixture, made once for all tests here and
 * disposed after them; its certificate serves the server side of each handshake.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using jp.dip.cynomex.Common;
using Xunit;

public class NetworkTests : IClassFixture<TestCertificate>
{
    readonly X509Certificate2 certificate;

    public NetworkTests(TestCertificate cert)
    {
        certificate = cert.Certificate;
    }

    [Theory]
    [InlineData(new byte[] { 0x16, 0x03, 0x01 }, true)]
    [InlineData(new byte[] { 0x47, 0x45, 0x54 }, false)]
    public void FirstByteTellsTlsFromHttpAndIsReplayed(byte[] data, bool ssl)
    {
        // The first byte is read at construction to set IsSSL. 0x16 is the TLS handshake record
        // type, while "GET" starts plain HTTP.
        var stream = new HttpsProxyStream(new MemoryStream(data));
        Assert.Equal(ssl, stream.IsSSL);
        // The peeked byte is replayed first, so a caller sees the whole stream from its start.
        Assert.Equal(data[0], stream.ReadByte());
        byte[] rest = new byte[8];
        Assert.Equal(data.Length - 1, stream.Read(rest, 0, rest.Length));
        Assert.Equal(data.Skip(1), rest.Take(data.Length - 1));
        Assert.Equal(-1, stream.ReadByte());
    }

    [Fact]
    public void ListedBytesCanMeanPlainHttp()
    {
        // With HttpFalseByteArray and false, bytes that start an HTTP request mean plain HTTP. Any
        // other first byte, such as 0x16, means TLS.
        Assert.False(new HttpsProxyStream(new MemoryStream(Encoding.ASCII.GetBytes("GET /")), HttpsProxyStream.HttpFalseByteArray, false).IsSSL);
        Assert.True(new HttpsProxyStream(new MemoryStream(new byte[] { 0x16 }), HttpsProxyStream.HttpFalseByteArray, false).IsSSL);
        var empty = new HttpsProxyStream(new MemoryStream());
        // An empty stream is taken as plain and reads 0 bytes.
        Assert.False(empty.IsSSL);
        Assert.Equal(0, empty.Read(new byte[4], 0, 4));
    }

    [Fact]
    public void ProtocolNamesAreResolved()
    {
        Assert.Equal(SslProtocols.Tls12, SSLConnection.GetSslProtocols("TLS12"));
        // Name matching ignores case. A name that is too short or not known maps to
        // SslProtocols.Default.
        Assert.Equal(SslProtocols.Default, SSLConnection.GetSslProtocols("t"));
        Assert.Equal(SslProtocols.Default, SSLConnection.GetSslProtocols("tls99"));
        Assert.Equal("TLSv1.2", SSLConnection.GetSSLProtocolName(SslProtocols.Tls12));
        // A single flag gets its display name, while a mix of flags falls back to the lower-cased
        // flag names joined by commas.
        Assert.Equal("tls, tls11", SSLConnection.GetSSLProtocolName(SslProtocols.Tls | SslProtocols.Tls11));
    }

    [Theory]
    [InlineData("localhost")]
    [InlineData(null)]
    public void ServerAndClientShakeHands(string host)
    {
        string serverError, clientError;
        Stream server, client;
        Handshake(certificate, host, out server, out serverError, out client, out clientError);
        Assert.Equal("", serverError);
        Assert.Equal("", clientError);
        client.Write(new byte[] { 42 }, 0, 1);
        client.Flush();
        // One byte written by the client and read by the server shows both ends now talk over the
        // negotiated streams. A null host is accepted the same way as "localhost".
        Assert.Equal(42, server.ReadByte());
    }

    [Fact]
    public void ClientRefusesCertificateForAnotherHost()
    {
        string serverError, clientError;
        Stream server, client;
        Handshake(certificate, "other.invalid", out server, out serverError, out client, out clientError);
        // The client error names the certificate policy error and includes the certificate
        // subject. On failure the stream passed by ref stays the raw NetworkStream.
        Assert.StartsWith("Certificate error: RemoteCertificateNameMismatch", clientError);
        Assert.Contains("CN=localhost", clientError);
        Assert.IsType<NetworkStream>(client);
    }

    static void Handshake(X509Certificate cert, string host, out Stream server, out string serverError, out Stream client, out string clientError)
    {
        // Port 0 lets the system pick a free loopback port. The listener is stopped once the
        // single connection is accepted.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var tcp = new TcpClient();
        tcp.Connect((IPEndPoint)listener.LocalEndpoint);
        TcpClient accepted = listener.AcceptTcpClient();
        listener.Stop();
        Stream serverStream = accepted.GetStream();
        // The server handshake runs on its own task, because each side blocks until the other
        // answers. Run in sequence, the two calls would wait for each other forever.
        var serverTask = Task.Run(() =>
        {
            string msg = "", sslMsg = null;
            string error = new SSLConnection().SSLConnect(ref serverStream, cert, true, false, null, false, SslProtocols.Tls12, ref msg, ref sslMsg);
            return error;
        });
        client = tcp.GetStream();
        string cmsg = "", csslMsg = null;
        // On success, SSLConnect replaces the stream it gets by ref with the encrypted one, and an
        // empty string means no error.
        clientError = new SSLConnection().SSLConnect(ref client, null, false, false, host, false, SslProtocols.Tls12, ref cmsg, ref csslMsg);
        if (clientError != "")
        {
            // After a client failure the socket is closed, so the server handshake fails too and
            // its task ends, instead of leaving Result waiting.
            tcp.Close();
        }
        serverError = serverTask.Result;
        server = serverStream;
    }

    [Fact]
    public void AddressesAndSocketsAreDescribed()
    {
        Assert.Equal(new IPEndPoint(IPAddress.Loopback, 80), CommonFunction.GetIPEndpoint("127.0.0.1", 80));
        Assert.Equal(new IPEndPoint(IPAddress.Any, 5), CommonFunction.GetIPEndpoint("0.0.0.0", 5));
        // A name that cannot be resolved falls back to the any-address endpoint with the given
        // port.
        Assert.Equal(new IPEndPoint(IPAddress.Any, 6), CommonFunction.GetIPEndpoint("no-such-host.invalid", 6));
        Assert.Equal(IPAddress.IPv6Loopback, CommonFunction.GetIPAddressSingle("::1"));
        Assert.Contains(IPAddress.Loopback, CommonFunction.GetIPAddress("localhost"));
        Assert.Null(CommonFunction.GetIPAddress(""));
        Assert.Contains(IPAddress.Loopback, CommonFunction.GetMyIPAddress());
        // Any loopback address counts as local, not just the first one. A string that is not an
        // address gives false.
        Assert.True(CommonFunction.IsMyIPAddress("127.0.0.2"));
        Assert.False(CommonFunction.IsMyIPAddress("203.0.113.9"));
        Assert.False(CommonFunction.IsMyIPAddress("not an address"));
        // International host names are turned into their ASCII form, either as a string or as the
        // ASCII bytes of that form.
        Assert.Equal("xn--bcher-kva.example", CommonFunction.HostNameString2String("bücher.example"));
        Assert.Equal(Encoding.ASCII.GetBytes("xn--bcher-kva.example"), CommonFunction.HostNameString2Byte("bücher.example"));
        // The name is trimmed, lower-cased and ended with a dot. Blank input gives "".
        Assert.Equal("example.com.", CommonFunction.AddDotHostameToFQDN(" Example.COM "));
        Assert.Equal("", CommonFunction.AddDotHostameToFQDN("  "));

        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        using (var client = new TcpClient())
        {
            client.Connect((IPEndPoint)listener.LocalEndpoint);
            using (TcpClient server = listener.AcceptTcpClient())
            {
                int clientPort = ((IPEndPoint)client.Client.LocalEndPoint).Port;
                int serverPort = ((IPEndPoint)listener.LocalEndpoint).Port;
                string expected = "127.0.0.1:" + clientPort + " -> 127.0.0.1:" + serverPort;
                // The text has the form "local:port -> remote:port" from the client's side. For
                // the accepted socket, true flips it so both sockets give the same string.
                Assert.Equal(expected, CommonFunction.GetSocketString(client));
                Assert.Equal(expected, CommonFunction.GetSocketString(server, true));
                // A non-empty local name replaces the local address while the port stays.
                Assert.Equal("me:" + clientPort + " -> 127.0.0.1:" + serverPort, CommonFunction.GetSocketString(client, "me", "", false));
            }
        }
        listener.Stop();
    }

    [Theory]
    [InlineData("224.0.0.0", true)]
    [InlineData("239.255.255.255", true)]
    [InlineData("223.255.255.255", false)]
    [InlineData("240.0.0.0", false)]
    [InlineData("ff02::1", true)]
    [InlineData("fe80::1", false)]
    [InlineData("x", false)]
    public void MulticastIsTheWholeRange(string address, bool multicast)
    {
        Assert.Equal(multicast, CommonFunction.IsMulticastAddress(address));
    }
}

/// <summary>
/// A self-signed certificate for localhost, made once with openssl and trusted by Mono while the
/// network tests run.
/// </summary>
public sealed class TestCertificate : IDisposable
{
    public X509Certificate2 Certificate;
    /// <summary>
    /// A fresh, uniquely named temp directory holds the key, the PEM and the PFX files.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Path of the copy placed in the Mono trust store, which Dispose must remove again.
    /// </summary>
    readonly string trusted;

    public TestCertificate()
    {
        Directory.CreateDirectory(dir);
        // Makes an RSA key and a self-signed certificate for CN=localhost, valid for two days,
        // with no passphrase on the key.
        OpenSsl("req -x509 -newkey rsa:2048 -nodes -subj /CN=localhost -days 2 -keyout key.pem -out cert.pem");
        OpenSsl("pkcs12 -export -in cert.pem -inkey key.pem -out cert.pfx -passout pass:pw -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1");
        // The certificate goes into the user trust store under its subject hash with ".0", so the
        // client side accepts the server.
        string trustDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config/.mono/new-certs/Trust");
        Directory.CreateDirectory(trustDir);
        trusted = Path.Combine(trustDir, OpenSsl("x509 -hash -noout -in cert.pem").Trim() + ".0");
        File.Copy(Path.Combine(dir, "cert.pem"), trusted, true);
        // The PFX bundles key and certificate, so the server side can present the certificate with
        // its private key.
        Certificate = new X509Certificate2(Path.Combine(dir, "cert.pfx"), "pw");
    }

    string OpenSsl(string arguments)
    {
        var process = CommonFunction.SetProcessStartInfo("openssl", arguments, dir);
        // openssl gets no input. Both outputs are read to the end before waiting, and any non-zero
        // exit fails the fixture.
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        process.StandardError.ReadToEnd();
        process.WaitForExit();
        Assert.Equal(0, process.ExitCode);
        return output;
    }

    public void Dispose()
    {
        File.Delete(trusted);
        Directory.Delete(dir, true);
    }
}
