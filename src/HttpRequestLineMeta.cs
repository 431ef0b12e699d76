/*
 * Holds the parts of an HTTP request line and rebuilds them as text. URL joins scheme,
 * credentials, host, port, path and query, and ToString puts the method and protocol around it.
 * IPEndPoint is computed from rHost and rPort on every read.
 */
using System;
using System.Net;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;

namespace jp.dip.cynomex.Common
{
    public class HttpRequestLineMeta
    {
        public string Method = "";
        public string Scheme = "";
        public string UserName = "";
        public string Password = "";
        public string rHost = "";
        public ushort rPort = 0;
        public string Path = "";
        public string QueryString = "";
        public string Protocol = "";
        public HttpStreamType HttpType = HttpStreamType.noneHTTP;
        public HttpRequestLineMeta()
        {
        }
        public IPEndPoint IPEndPoint
        {
            get
            {
                return CommonFunction.GetIPEndpoint(rHost, rPort);
            }
        }
        public string URL
        {
            get
            {
                string result = "";
                if (!CommonFunction.IsStringNull(Scheme))//gopher以外の場合
                {
                    result += Scheme + ":";
                }
                else
                {
                    // Replacing a null Scheme with an empty string lets the ToLower calls below
                    // run, so this getter writes to the field.
                    Scheme = "";
                }
                if (!CommonFunction.IsStringNull(rHost))//cacheコマンドではない場合
                {
                    result += "//";
                    // The password is written only when a UserName is present, giving
                    // user:password@ before the host.
                    if (!CommonFunction.IsStringNull(UserName))
                    {
                        result += UserName;
                        if (!CommonFunction.IsStringNull(Password))
                        {
                            result += ":" + Password;
                        }
                        result += "@";
                    }
                    result += rHost;
                    if (rPort > 0)
                    {
                        if ((Scheme.ToLower() != "http") || (rPort != 80))
                        {
                            if ((Scheme.ToLower() != "https") || (rPort != 443))
                            {
                                result += ":" + rPort.ToString();
                            }
                        }
                    }
                }
                // An empty Path becomes / so the URL keeps a path part.
                if (CommonFunction.IsStringNull(Path))
                {
                    result += "/";
                }
                else
                {
                    result += Path;
                }
                if (!CommonFunction.IsStringNull(QueryString))
                {
                    result += "?" + QueryString;
                }
                return result;
            }
        }

        public override string ToString()
        {
            string result = "";
            if (!CommonFunction.IsStringNull(Method))
            {
                result += Method + " ";
            }
            result += URL;
            if (!CommonFunction.IsStringNull(Protocol))
            {
                result += " " + Protocol;
            }
            return result;
        }
    }
}
