/*
 * Extends Regex so that a match test can be inverted through IsMatchBool, and builds instances
 * with Create from either literal text or a pattern.
 */
using System;
using System.Runtime.CompilerServices;
using System.Security.Policy;
using System.Security;
using System.Security.Permissions;
using System.Security.Cryptography;
using System.Resources;
using System.Web;
using System.Net.Mail;
using System.Text.RegularExpressions;
using System.Net.Mime;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Xml.XPath;

namespace jp.dip.cynomex.Common
{
    public class PrivateRegexEx : Regex
    {
        public bool IsMatchBool = true;

        public PrivateRegexEx()
        {
        }

        public PrivateRegexEx(string str, RegexOptions regexOptions)
            : base(str, regexOptions )
        {
        }
        public PrivateRegexEx(string str)
            : base(str)
        {
        }
        public PrivateRegexEx(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
        /// <summary>
        /// IsMatchBoolで反転することが可能。オーバーライド
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public bool IsMatch(string str)
        {
            // This hides Regex.IsMatch rather than overriding it, so the inversion applies only
            // when the call is made through a PrivateRegexEx reference. With IsMatchBool false, a
            // string that does not match returns true.
            return base.IsMatch(str) == IsMatchBool;
        }

        /// <summary>
        /// ファクトリメソッド
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static PrivateRegexEx Create(string str, bool iIsIgnoreCase, bool iIsRegex, bool iIsMatchBool)
        {
            PrivateRegexEx ret = null;
            // When CommonFunction.IsStringNull accepts str, Create returns null, so callers must
            // handle a null result.
            if (!CommonFunction.IsStringNull(str))
            {
                try
                {
                    // Escaping makes literal text match itself only, so "a.b" no longer matches
                    // "axb".
                    if (!iIsRegex)
                    {
                        str = Regex.Escape(str);
                    }
                    // Singleline is always set, and IgnoreCase is added only on request.
                    RegexOptions flg = RegexOptions.Singleline;
                    if (iIsIgnoreCase)
                    {
                        flg = (RegexOptions.IgnoreCase | RegexOptions.Singleline);
                    }
                    ret = new PrivateRegexEx(str, flg);
                    ret.IsMatchBool = iIsMatchBool;
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            return ret;
        }
    }
}
