/*
 * Prints how one raw HTTP request, read whole from the file named by the only argument, is parsed:
 * the rebuilt request line, method, URL, stream type, target host and port, and then every header
 * with its values joined by commas.
 */
using System;
using System.Collections.Generic;
using System.IO;
using jp.dip.cynomex.Common;

namespace RequestInfo
{
    /// <summary>
    /// Reads a raw HTTP request from the file named on the command line and prints its parse.
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: mono RequestInfo.exe <request file>");
                // Exit code 2 means a wrong argument count; a normal run returns 0.
                return 2;
            }
            string request = File.ReadAllText(args[0]);
            HttpRequestLineMeta meta;
            CommonFunction.SeparateRequestLineAndHttpTypeWithRequest(request, null, null, out meta);
            Console.WriteLine("Request line: " + meta);
            Console.WriteLine("Method:       " + meta.Method);
            Console.WriteLine("URL:          " + meta.URL);
            Console.WriteLine("Stream type:  " + meta.HttpType);
            Console.WriteLine("Host:         " + meta.rHost + " port " + meta.rPort);
            // GetHeader cuts the request at its first blank line. With the true flag, names
            // differing only in case share one entry, so repeated headers print on one line.
            foreach (KeyValuePair<string, List<string>> header in CommonFunction.SeparateHeader(CommonFunction.GetHeader(request), true))
            {
                Console.WriteLine("Header " + header.Key + ":" + string.Join(",", header.Value));
            }
            return 0;
        }
    }
}
