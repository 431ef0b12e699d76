/*
 * Converts settings between an XML tree and registry keys under HKEY_CURRENT_USER. Reading starts
 * in GetSettingFromRegistry, which opens the key and lets GetKeysFromRegistry turn each key into
 * an element. String values become child elements holding text, and subkeys become nested
 * elements. Writing starts in SettingSaveToRegistry, which deletes the existing subtree named
 * after the root and then creates keys for elements and string values for text. The AppendChild
 * and CreateXMLFromList overloads build such XML from checkboxes, menus and lists, storing
 * booleans as "on" or "off". Saving and deleting share one static lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Security.Policy;
using System.Security;
using System.Security.Permissions;
using System.Security.Cryptography;
using System.Resources;
using System.Web;
using System.Net.Mail;
using System.Net.Mime;
using System.Xml;
using System.Windows.Forms;
using Microsoft.Win32;

namespace jp.dip.cynomex.Common
{
    /// <summary>
    /// レジストリと、XMLをつなぎ合わせるためのものたち
    /// </summary>
    public class RegistryAndXML
    {
        /// <summary>
        /// 設定内容は、onかoff↓
        /// </summary>
        public static string regOn = "on";
        public static string regOff = "off";

        /// <summary>
        /// レジストリ保存用のロックオブジェクト
        /// </summary>
        private static object SettingSaveToRegistryLockObject = new object();

        public static bool StringToBoolForCheckBox(string iStr)
        {
            // Anything other than exactly "off", including null, "" and "Off", reads as true.
            bool ret = true;
            if (iStr == regOff)
            {
                ret = false;
            }
            return ret;
        }
        public static string BoolToStringForCheckBox(bool iBool)
        {
            string ret = regOff;
            if (iBool)
            {
                ret = regOn;
            }
            return ret;
        }

        /// <summary>
        /// レジストリから設定値を呼び出す
        /// </summary>
        /// <returns></returns>
        public static string GetRegValue(RegistryKey iKey, string ValueName)
        {
            string ret = "";
            // Values of any kind other than REG_SZ, such as DWORD, yield an empty string.
            if (iKey.GetValueKind(ValueName) == RegistryValueKind.String)
            {
                ret = (string)iKey.GetValue(ValueName);
            }
            return ret;
        }
        /// <summary>
        /// レジストリから設定値
        /// </summary>
        /// <returns></returns>
        public static XmlElement GetKeysFromRegistry(RegistryKey iRegistryKey, XmlDocument iXmlDocument)
        {
            // The element name is the last segment of the key's full path, so
            // "HKEY_CURRENT_USER\Software\App\Setting" gives "Setting". CreateElement throws on
            // names that are not valid in XML.
            string[] strs = iRegistryKey.Name.Split(new char[] { '\\' });
            string name = strs[strs.Length - 1];
            XmlElement xmlElement = iXmlDocument.CreateElement(name);
            //値はインナーテキスト扱い
            //子はその後の子、全部きた後に最後につける。
            foreach (string ValueName in iRegistryKey.GetValueNames())
            {
                // Only REG_SZ values become child elements; values of other kinds are skipped.
                if (iRegistryKey.GetValueKind(ValueName) == RegistryValueKind.String)
                {
                    XmlElement x = iXmlDocument.CreateElement(ValueName);
                    XmlText xx = iXmlDocument.CreateTextNode(GetRegValue(iRegistryKey, ValueName));
                    x.AppendChild(xx);
                    xmlElement.AppendChild(x);
                }
            }
            // Subkeys are appended after all the values and converted recursively. Each opened
            // subkey is closed even if its conversion throws.
            foreach (string SubKeyName in iRegistryKey.GetSubKeyNames())
            {
                RegistryKey key = iRegistryKey.OpenSubKey(SubKeyName);
                try
                {
                    XmlElement x = GetKeysFromRegistry(key, iXmlDocument);
                    xmlElement.AppendChild(x);
                }
                finally
                {
                    key.Close();
                }
            }
            return xmlElement;
        }

        /// <summary>
        /// 設定内容をレジストリから取得
        /// </summary>
        /// <param name="baseRegKeyPath">ソフトウェアパスで起動目的箇所のパス</param>
        /// <param name="RegKeyName">最後の場所＝Settingにしておくと無難</param>
        /// <returns></returns>
        public static XmlDocument GetSettingFromRegistry(string baseRegKeyPath, string RegKeyName)
        {
            XmlDocument xmlDocument = new XmlDocument();
            // No external resources are resolved for this document.
            xmlDocument.XmlResolver = null;
            RegistryKey reg = null;
            try
            {
                // The key is opened read-only. A missing key gives null, which leads to the else
                // branch and a null result.
                reg = Registry.CurrentUser.OpenSubKey(baseRegKeyPath + @"\" + RegKeyName);
            }
            catch
            {
                xmlDocument = null;
                reg = null;
            }
            // The result is therefore null when the key is missing, when opening it throws, or
            // when reading fails.
            if ((xmlDocument != null) && (reg != null))
            {
                try
                {
                    // A failure while reading returns null, not a partial document, and the key
                    // is closed either way.
                    XmlElement xmlElement = RegistryAndXML.GetKeysFromRegistry(reg, xmlDocument);
                    xmlDocument.AppendChild(xmlElement);
                }
                catch
                {
                    xmlDocument = null;
                }
                finally
                {
                    reg.Close();
                }
            }
            else
            {
                xmlDocument = null;
                reg = null;
            }
            return xmlDocument;
        }

        /// <summary>
        /// 設定内容をレジストリから削除
        /// </summary>
        /// <param name="regPath">ソフトウェアパスで起動目的箇所のパス</param>
        /// <param name="KeyName">最後の場所＝Settingにしておくと無難</param>
        public static void DeleteRegistry(string regPath, string KeyName)
        {
            lock (SettingSaveToRegistryLockObject)
            {
                // CreateSubKey creates regPath if it is missing, so a delete can leave an empty
                // parent key behind.
                RegistryKey reg = Registry.CurrentUser.CreateSubKey(regPath);
                DeleteRegistry(reg, KeyName);
                reg.Close();
            }
        }
        /// <summary>
        /// 設定内容をレジストリから削除
        /// </summary>
        /// <param name="iKey"></param>
        /// <param name="KeyName"></param>
        private static void DeleteRegistry(RegistryKey iKey, string KeyName)
        {
            try
            {
                // DeleteSubKeyTree throws when the subkey does not exist. That exception is
                // swallowed, so deleting a missing key does nothing.
                iKey.DeleteSubKeyTree(KeyName);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 設定内容をレジストリに保存　上階層はなんでもいいので、デバッグ時も気をつける！
        /// </summary>
        /// <param name="iXmlNode"></param>
        /// <param name="regPath"></param>
        public static void SettingSaveToRegistry(XmlNode iXmlNode, string regPath)
        {
            // Uses the same lock as DeleteRegistry, so within this process a save and a delete
            // never interleave.
            lock (SettingSaveToRegistryLockObject)
            {
                RegistryKey reg = Registry.CurrentUser.CreateSubKey(regPath);
                try
                {
                    //消さないと、要素数が減った時に、元のやつが残ってしまう。
                    DeleteRegistry(reg, iXmlNode.Name);
                }
                catch
                {
                }
                // Passing an empty KeyName marks the root call, so the children are written with
                // the root's name as their key name.
                RegistryAndXML.SettingSaveToRegistry(iXmlNode, reg, "");
                reg.Close();
            }//内部ロック
        }
        /// <summary>
        /// そうそう、保存するだけ、上階層はなんでもいいので、デバッグ時も気をつける！
        /// </summary>
        /// <param name="iXmlNode"></param>
        /// <param name="iKey"></param>
        /// <param name="KeyName"></param>
        public static void SettingSaveToRegistry(XmlNode iXmlNode, RegistryKey iKey, string KeyName)
        {
            //一番最初の上位を抜かすため。最初だけ
            if (CommonFunction.IsStringNull(KeyName))
            {
                foreach (XmlNode childxmln in iXmlNode.ChildNodes)
                {
                    // Each child receives the root's name, because a node creates the key named
                    // for its parent and writes values named for itself.
                    RegistryAndXML.SettingSaveToRegistry(childxmln, iKey, iXmlNode.Name);
                }
            }
            else
            {
                switch (iXmlNode.NodeType)
                {
                    case XmlNodeType.Element:
                        if (iXmlNode.HasChildNodes)
                        {
                            // Traced: saving
                            // <Setting><Name>abc</Name><Sub><X>1</X></Sub></Setting> under P gives
                            // value Name = "abc" in P\Setting and value X = "1" in P\Setting\Sub.
                            // Reading P\Setting back rebuilds the same XML. Elements with no
                            // children create nothing.
                            RegistryKey regKey = iKey.CreateSubKey(KeyName);
                            foreach (XmlNode childxmln in iXmlNode.ChildNodes)
                            {
                                RegistryAndXML.SettingSaveToRegistry(childxmln, regKey, iXmlNode.Name);
                            }
                            regKey.Close();
                        }
                        break;
                    case XmlNodeType.Text:
                        // A text node writes a REG_SZ value named after its element into the key
                        // of that element's parent. Comments and other node types are ignored.
                        iKey.SetValue(KeyName, iXmlNode.InnerText);
                        break;
                }
            }
        }

        /// <summary>
        /// GetSettingFromRegistryでXMLを作るときにくっつける専用
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="OyaXmlElement"></param>
        /// <param name="iName"></param>
        /// <param name="iCheckBox"></param>
        public static void AppendChild(XmlDocument obj, ref XmlElement OyaXmlElement, string iName, CheckBox iCheckBox)
        {
            // Stores the checkbox state as "on" or "off".
            AppendChild(obj, ref OyaXmlElement, iName, iCheckBox.Checked);
        }
        /// <summary>
        /// GetSettingFromRegistryでXMLを作るときにくっつける専用
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="OyaXmlElement"></param>
        /// <param name="iName"></param>
        /// <param name="iBool"></param>
        public static void AppendChild(XmlDocument obj, ref XmlElement OyaXmlElement, string iName, bool iBool)
        {
            //XMLに保存はonとかで
            string str = RegistryAndXML.regOff;
            if (iBool)
            {
                str = RegistryAndXML.regOn;
            }
            AppendChild(obj, ref OyaXmlElement, iName, str);
        }
        /// <summary>
        /// GetSettingFromRegistryでXMLを作るときにくっつける専用
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="OyaXmlElement"></param>
        /// <param name="iName"></param>
        /// <param name="iValue"></param>
        public static void AppendChild(XmlDocument obj, ref XmlElement OyaXmlElement, string iName, string iValue)
        {
            // Plain-text mode, so markup characters in the value are escaped rather than parsed.
            RegistryAndXML.AppendChild(obj, ref OyaXmlElement, iName, iValue, false);
        }
        /// <summary>
        /// GetSettingFromRegistryでXMLを作るときにくっつける専用
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="OyaXmlElement"></param>
        /// <param name="iName"></param>
        /// <param name="iValue"></param>
        public static void AppendChild(XmlDocument obj, ref XmlElement OyaXmlElement, string iName, ToolStripMenuItem iValue)
        {
            // Stores the index of the first checked drop-down item as a decimal string, and
            // appends nothing when no item is checked. Every drop-down item must be a
            // ToolStripMenuItem, or the cast throws.
            if (0 < iValue.DropDownItems.Count)
            {
                for (int i = 0; i < iValue.DropDownItems.Count; i++)
                {
                    if (((ToolStripMenuItem)iValue.DropDownItems[i]).Checked)
                    {
                        AppendChild(obj, ref OyaXmlElement, iName, i.ToString());
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// GetSettingFromRegistryでXMLを作るときにくっつける専用
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="OyaXmlElement"></param>
        /// <param name="iName"></param>
        /// <param name="iValue"></param>
        /// <param name="IsXML"></param>
        public static void AppendChild(XmlDocument obj, ref XmlElement OyaXmlElement, string iName, string iValue, bool IsXML)
        {
            // Characters 0 and 1 are replaced with the character references "&#x00;" and "&#x01;"
            // in names and inner XML; a literal NUL cannot appear in XML.
            char null1 = (char)0;
            char null2 = (char)1;
            string null1str = new string(null1, 1);
            string null2str = new string(null2, 1);
            XmlElement xmlElement = obj.CreateElement(iName.Replace(null1str, "&#x00;").Replace(null2str, "&#x01;"));

            // The text node is always created but is appended only in plain-text mode.
            XmlNode xmlTextNode = obj.CreateNode(XmlNodeType.Text, "", "");
            if (IsXML)
            {
                // In XML mode the value is parsed as markup, so it must be well-formed, and no
                // text node is appended after it.
                xmlElement.InnerXml = iValue.Replace(null1str, "&#x00;").Replace(null2str, "&#x01;");
            }
            else
            {
                // Setting Value escapes '<' and '&' when the XML is written out.
                xmlTextNode.Value = iValue;
                xmlElement.AppendChild(xmlTextNode);
            }
            OyaXmlElement.AppendChild(xmlElement);
        }

        /// <summary>
        /// List(ArrayListなら上手く直るかも)からXMLを作る
        /// </summary>
        /// <param name="name"></param>
        /// <param name="iList"></param>
        /// <param name="iXmlDocument"></param>
        /// <returns></returns>
        public static XmlElement CreateXMLFromList(string name, IList iList, XmlDocument iXmlDocument, bool IsXML)
        {
            XmlElement ret = iXmlDocument.CreateElement(name);
            // Index suffixes are zero-padded to the digit count of Count, so with 12 items the
            // names run from name00 to name11.
            int keta = iList.Count.ToString().Length;
            for (int i = 0; i < iList.Count; i++)
            {
                AppendChild(iXmlDocument, ref ret, name + i.ToString().PadLeft(keta, '0'), iList[i].ToString(), IsXML);
            }
            return ret;
        }

        /// <summary>
        /// List(ArrayListなら上手く直るかも)からXMLを作る
        /// </summary>
        /// <param name="name"></param>
        /// <param name="iList"></param>
        /// <param name="IsXML"></param>
        /// <returns></returns>
        public static XmlElement CreateXMLFromList(string name, ListBox iList, XmlDocument iXmlDocument, bool IsXML)
        {
            List<string> ilist = new List<string>();
            for (int i = 0; i < iList.Items.Count; i++)
            {
                ilist.Add(iList.Items[i].ToString());
            }
            return CreateXMLFromList(name, ilist, iXmlDocument, IsXML);
        }
        /// <summary>
        /// チェックリスト用のList(ArrayListなら上手く直るかも)からXMLを作る
        /// 値+チェックの文字列　（プログラム的に読みとれるように固める。）
        /// </summary>
        /// <param name="name"></param>
        /// <param name="icListBox"></param>
        /// <param name="IsXML"></param>
        /// <returns></returns>
        public static XmlElement CreateXMLFromCheckedList(string name, CheckedListBox icListBox, XmlDocument iXmlDocument, bool IsXML, string CheckedName)
        {
            XmlElement ret = iXmlDocument.CreateElement(name);
            IList iList = icListBox.Items;
            // One flag per item, set to true below for each index in CheckedIndices.
            bool[] isCheckedHako = new bool[iList.Count];
            for (int i = 0; i < isCheckedHako.Length; i++)
            {
                isCheckedHako[i] = false;
            }
            foreach (int j in icListBox.CheckedIndices)
            {
                isCheckedHako[j] = true;
            }
            int keta = iList.Count.ToString().Length;
            for (int i = 0; i < iList.Count; i++)
            {
                string str = RegistryAndXML.regOff;
                if (isCheckedHako[i])
                {
                    str = RegistryAndXML.regOn;
                }
                // For item "foo", CheckedName "Checked" and a checked box, the value is
                // "foo<Checked>on</Checked>". With IsXML true this parses into text plus a child
                // element. With IsXML false the whole string is stored as escaped text.
                AppendChild(iXmlDocument, ref ret, name + i.ToString().PadLeft(keta, '0'), iList[i].ToString() + "<" + CheckedName + ">" + str + "</" + CheckedName + ">", IsXML);
            }
            return ret;
        }
    }
}
