/*
 * Holds the From, Sender, Reply-To, To, Cc and Bcc addresses and copies them onto a MailMessage.
 * Addresses arrive as comma-separated strings or files. Every setter goes through SetMailAddresses
 * and SetMailAddress, which parse each entry with GetMailAddress and silently drop any entry that
 * fails to parse. SetMailAddressToMailMessage merges the recipient lists into the message without
 * adding duplicates, and assigns From, Sender and the first reply-to address. The fields are
 * public, so callers may also fill them directly.
 */
using System;
using System.Runtime.CompilerServices;
using System.Security.Policy;
using System.Security;
using System.Security.Permissions;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System.Resources;
using System.Web;
using System.Net.Mail;
using System.Net.Mime;
using System.Windows.Forms;
using Microsoft.Win32;

namespace jp.dip.cynomex.Common
{
    /// <summary>
    /// メールアドレスデータ管理保存クラス
    /// </summary>
    public class MailAddressGroup
    {
        #region　メールアドレスデータ構造
        /// <summary>
        /// Stays null until a string that parses is set.
        /// </summary>
        public MailAddress FromAddress;
        public MailAddress SenderAddress;
        public MailAddressCollection ReplyToAddresses;
        public MailAddressCollection ToAddresses;
        public MailAddressCollection CcAddresses;
        public MailAddressCollection BccAddresses;
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MailAddressGroup()
        {
            FromAddress = null;
            SenderAddress = null;
            ToAddresses = new MailAddressCollection();
            CcAddresses = new MailAddressCollection();
            BccAddresses = new MailAddressCollection();
            ReplyToAddresses = new MailAddressCollection();
        }

        /// <summary>
        /// メールアドレス入力
        /// </summary>
        /// <param name="message"></param>
        public void SetMailAddressToMailMessage(MailMessage message)
        {
            // To
            MailListCopy(ToAddresses, message.To);

            // Cc
            MailListCopy(CcAddresses, message.CC);

            // Bcc
            MailListCopy(BccAddresses, message.Bcc);

            // ReplyTo
            if (0 < ReplyToAddresses.Count)
            {
                // MailMessage.ReplyTo holds one address, so only the first entry is used and any
                // later ones are ignored.
                message.ReplyTo = ReplyToAddresses[0];
            }


            // From、Sender
            message.From = FromAddress;
            // Sender, like From on the line before, is assigned even when null, which clears any
            // value the message already had.
            message.Sender = SenderAddress;
        }


        /// <summary>
        /// コピー
        /// </summary>
        /// <param name="source"></param>
        /// <param name="dist"></param>
        public static void MailListCopy(MailAddressCollection source, MailAddressCollection dist)
        {
            // Appends only addresses that dist does not already contain, using MailAddress's own
            // equality. A duplicate inside source is therefore added once.
            foreach (MailAddress address in source)
            {
                if (!dist.Contains(address))
                {
                    dist.Add(address);
                }
            }
        }

        /// <summary>
        /// SenderAddressへセット
        /// </summary>
        /// <param name="str"></param>
        public void SetSenderAddress(string str)
        {
            // An entry that fails to parse leaves SenderAddress as it was; it does not clear it.
            SetMailAddress(str, ref SenderAddress);
        }
        /// <summary>
        /// FromAddressへセット
        /// </summary>
        /// <param name="str"></param>
        public void SetFromAddress(string str)
        {
            SetMailAddress(str, ref FromAddress);
        }

        /// <summary>
        /// ReplyToAddressesへセット
        /// </summary>
        /// <param name="str"></param>
        public void SetReplyToAddress(string str)
        {
            // Appends to the existing list; earlier entries are kept.
            SetMailAddresses(str, ref ReplyToAddresses);
        }
        /// <summary>
        /// ReplyToAddressesへセット
        /// </summary>
        /// <param name="str"></param>
        public void SetReplyToAddressFromFile(string str)
        {
            SetMailAddressesFromFile(str, ref ReplyToAddresses);
        }

        /// <summary>
        /// BccAddressesへセット
        /// </summary>
        /// <param name="str"></param>
        public void SetBccAddress(string str)
        {
            SetMailAddresses(str, ref BccAddresses);
        }

        /// <summary>
        /// BccAddressesへセット
        /// </summary>
        /// <param name="str"></param>
        public void SetBccAddressFromFile(string str)
        {
            SetMailAddressesFromFile(str, ref BccAddresses);
        }

        /// <summary>
        /// CcAddressesへセット
        /// </summary>
        /// <param name="str"></param>
        public void SetCcAddress(string str)
        {
            SetMailAddresses(str, ref CcAddresses);
        }

        /// <summary>
        /// CcAddressesへセット
        /// </summary>
        /// <param name="str"></param>
        public void SetCcAddressFromFile(string str)
        {
            SetMailAddressesFromFile(str, ref CcAddresses);
        }

        /// <summary>
        /// ToAddressesへセット
        /// </summary>
        /// <param name="str"></param>
        public void SetToAddress(string str)
        {
            SetMailAddresses(str, ref ToAddresses);
        }

        /// <summary>
        /// ToAddressesへセット
        /// </summary>
        /// <param name="str"></param>
        public void SetToAddressFromFile(string str)
        {
            SetMailAddressesFromFile(str, ref ToAddresses);
        }


        /// <summary>
        /// ファイルからメールアドレスをセットする
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="addresses"></param>
        private void SetMailAddressesFromFile(string fileName, ref MailAddressCollection addresses)
        {
            // The file is read whole in the system default encoding and then treated as one
            // comma-separated string.
            StreamReader sr = new StreamReader(fileName, Encoding.Default);
            string str = sr.ReadToEnd();
            sr.Close();
            SetMailAddresses(str, ref addresses);
        }

        /// <summary>
        /// 文字列からメールアドレスをセットする
        /// </summary>
        /// <param name="str"></param>
        /// <param name="addresses"></param>
        private void SetMailAddresses(string str, ref MailAddressCollection addresses)
        {
            string[] strs = str.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            SetMailAddresses(strs, ref addresses);
        }

        /// <summary>
        /// 配列からメールアドレスをセットする(より分解された状態でくる)
        /// </summary>
        /// <param name="str"></param>
        /// <param name="addresses"></param>
        private void SetMailAddresses(string[] str, ref MailAddressCollection addresses)
        {
            for (int i = 0; i < str.Length; i++)
            {
                // Reset on each pass, so a failed parse adds nothing instead of repeating the
                // previous address.
                MailAddress mailAddress = null;
                SetMailAddress(str[i], ref mailAddress);
                if (mailAddress != null)
                {
                    addresses.Add(mailAddress);
                }
            }
        }

        /// <summary>
        /// メールアドレスをセットする
        /// </summary>
        /// <param name="str">文字列</param>
        /// <param name="address">メールアドレス受けアドレス</param>
        private void SetMailAddress(string str, ref MailAddress address)
        {
            MailAddress addr = GetMailAddress(str);
            if (addr != null)
            {
                address = addr;
            }
        }

        /// <summary>
        /// メールアドレスを取得する
        /// </summary>
        /// <param name="str">文字列</param>
        /// <returns>失敗の場合はnull</returns>
        public static MailAddress GetMailAddress(string str)
        {
            MailAddress address = null;
            try
            {
                // The MailAddress constructor throws on null, empty or malformed input, and the
                // catch turns every failure into null.
                address = new MailAddress(str);
            }
            catch
            {
                address = null;
            }
            return address;
        }
    }
}
