/*
 * Exercises the settings, secret-handling, cipher-key and assembly-lookup helpers through xUnit
 * tests. The first test builds an XML settings tree from WinForms controls, writes it under the
 * current user's registry and reads it back as a new document. Three small lookup helpers then
 * find values in that document, tolerating a value and a sub-key that share one name. The other
 * tests pin down the on/off checkbox strings, how SecretData copies its bytes, DPAPI round trips
 * with entropy, key-size fitting and padding, enum name repair, and DLL lookup in folders and in a
 * fake GAC. Tests that touch the registry, environment or disk restore them in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Xml;
using jp.dip.cynomex.Common;
using Microsoft.Win32;
using Xunit;

public class SettingsAndSecurityTests
{
    // Mono gives a registry value and a sub-key of the same name as two elements.
    static IEnumerable<XmlNode> Named(XmlNode node, string name)
    {
        // Names are compared ignoring case, and more than one match is expected, so callers choose
        // between the matches.
        return node.ChildNodes.Cast<XmlNode>().Where(n => string.Equals(n.Name, name, StringComparison.OrdinalIgnoreCase));
    }

    static string Child(XmlNode node, string name)
    {
        // Single throws when no match, or more than one match, holds a text child, so a lost or
        // duplicated value fails the test.
        return Named(node, name).SelectMany(n => n.ChildNodes.Cast<XmlNode>()).Single(n => n.NodeType == XmlNodeType.Text).Value;
    }

    static XmlNode Node(XmlNode node, string name)
    {
        // Picks the same-named element that has element children, which is the sub-key form;
        // Single fails if neither or both forms hold elements.
        return Named(node, name).Single(n => n.ChildNodes.Cast<XmlNode>().Any(c => c.NodeType == XmlNodeType.Element));
    }

    [Fact]
    public void SettingsGoFromControlsThroughXmlToTheRegistryAndBack()
    {
        // Test key under HKEY_CURRENT_USER; the finally block removes the whole tree even when an
        // assertion fails midway.
        string basePath = @"Software\jp.dip.cynomex.Common.Tests";
        try
        {
            var doc = new XmlDocument();
            XmlElement root = doc.CreateElement("setting");
            RegistryAndXML.AppendChild(doc, ref root, "Flag", new CheckBox { Checked = false });
            // Markup characters in a plain value must survive the trip as text, as the registry
            // check further down confirms.
            RegistryAndXML.AppendChild(doc, ref root, "Name", "a<b>");
            var menu = new ToolStripMenuItem();
            menu.DropDownItems.Add(new ToolStripMenuItem("x"));
            menu.DropDownItems.Add(new ToolStripMenuItem("y") { Checked = true });
            // The menu is stored as the index of its checked drop-down item: y sits at index 1, so
            // "1" is expected below.
            RegistryAndXML.AppendChild(doc, ref root, "Menu", menu);
            // Eleven entries make child names zero-padded to two digits, list00 through list10,
            // while the single ListBox item below gets plain box0.
            root.AppendChild(RegistryAndXML.CreateXMLFromList("list", Enumerable.Range(0, 11).Select(i => "v" + i).ToList(), doc, false));
            var box = new ListBox();
            box.Items.Add("p");
            root.AppendChild(RegistryAndXML.CreateXMLFromList("box", box, doc, false));
            var checkedList = new CheckedListBox();
            checkedList.Items.Add("a");
            checkedList.Items.Add("b", true);
            // With the flag true, each item also gets a child named by the last argument that
            // holds on or off, so checks0 carries c=off and checks1 carries c=on.
            root.AppendChild(RegistryAndXML.CreateXMLFromCheckedList("checks", checkedList, doc, true, "c"));
            doc.AppendChild(root);

            // Reading back under the same base path and root name builds a fresh document, so the
            // asserts see only what reached the registry.
            RegistryAndXML.SettingSaveToRegistry(root, basePath);
            XmlDocument back = RegistryAndXML.GetSettingFromRegistry(basePath, "setting");
            XmlNode top = back.DocumentElement;
            Assert.False(RegistryAndXML.StringToBoolForCheckBox(Child(top, "Flag")));
            Assert.Equal("a<b>", Child(top, "Name"));
            Assert.Equal("1", Child(top, "Menu"));
            Assert.Equal("v10", Child(Node(top, "list"), "list10"));
            Assert.Equal("v0", Child(Node(top, "list"), "list00"));
            Assert.Equal("p", Child(Node(top, "box"), "box0"));
            XmlNode checks = Node(top, "checks");
            Assert.Equal("a", Child(checks, "checks0"));
            Assert.Equal("b", Child(checks, "checks1"));
            Assert.Equal("off", Child(Node(checks, "checks0"), "c"));
            Assert.Equal("on", Child(Node(checks, "checks1"), "c"));

            // The raw registry value is read as well, showing that the text was stored unescaped.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(basePath + @"\setting"))
            {
                Assert.Equal("a<b>", RegistryAndXML.GetRegValue(key, "Name"));
            }
            RegistryAndXML.DeleteRegistry(basePath, "setting");
            // After deletion the read returns null rather than an empty document.
            Assert.Null(RegistryAndXML.GetSettingFromRegistry(basePath, "setting"));
        }
        finally
        {
            // false stops an exception when the key is already gone, as it is once the delete
            // above has run.
            Registry.CurrentUser.DeleteSubKeyTree(basePath, false);
        }
    }

    [Fact]
    public void CheckBoxValuesAreOnAndOff()
    {
        Assert.Equal("on", RegistryAndXML.BoolToStringForCheckBox(true));
        Assert.Equal("off", RegistryAndXML.BoolToStringForCheckBox(false));
        // An empty string reads as checked.
        Assert.True(RegistryAndXML.StringToBoolForCheckBox(""));
        var doc = new XmlDocument();
        XmlElement root = doc.CreateElement("r");
        // The last argument chooses between escaping the value as text (false) and parsing it as
        // markup (true), as the expected OuterXml shows.
        RegistryAndXML.AppendChild(doc, ref root, "t", "<x/>", false);
        RegistryAndXML.AppendChild(doc, ref root, "m", "<x/>", true);
        Assert.Equal("<r><t>&lt;x/&gt;</t><m><x /></m></r>", root.OuterXml);
    }

    [Fact]
    public void SecretIsKeptApartFromCallerArrays()
    {
        byte[] original = { 1, 2, 3 };
        var secret = new SecretData(original);
        // Changing the caller's array after construction leaves the secret unchanged, so the
        // constructor keeps its own copy.
        original[0] = 9;
        Assert.Equal(3, secret.Length());
        byte[] copy = secret.Secret;
        Assert.Equal(new byte[] { 1, 2, 3 }, copy);
        // The Secret getter hands out a copy, so wiping it with MemInit leaves GetSecret
        // unchanged.
        CommonFunction.MemInit(ref copy);
        Assert.Equal(new byte[] { 1, 2, 3 }, secret.GetSecret());

        // Two hex digits per byte; BitConverter prints upper case whatever case the input used.
        secret.SetSecretHex("0a0b");
        Assert.Equal("0A-0B", BitConverter.ToString(secret.Secret));
        // Null is accepted and reads back as null, and a default instance reports length 0.
        secret.Secret = null;
        Assert.Null(secret.Secret);
        Assert.Equal(0, new SecretData().Length());
    }

    [Fact]
    public void DpapiStringsEntropyAndSecureStrings()
    {
        string protectedText = CommonFunction.StringToDPAPI("pass word", "salt");
        Assert.NotEqual("", protectedText);
        Assert.Equal("pass word", CommonFunction.StringFromDPAPI(protectedText, "salt"));
        // Unprotecting with a different entropy, or from text that is not Base64, yields an empty
        // string instead of throwing.
        Assert.Equal("", CommonFunction.StringFromDPAPI(protectedText, "other"));
        Assert.Equal("", CommonFunction.StringFromDPAPI("not base64!", "salt"));
        // Empty plain text yields an empty result rather than a protected blob.
        Assert.Equal("", CommonFunction.StringToDPAPI("", "salt"));
        // The byte-array entropy overloads round-trip the same way.
        Assert.Equal("x", CommonFunction.StringFromDPAPI(CommonFunction.StringToDPAPI("x", new byte[] { 1 }), new byte[] { 1 }));

        Assert.Equal(16, CommonFunction.CreateEntropy(16).Length);
        // Two calls give different random bytes; a size of zero returns null.
        Assert.NotEqual(CommonFunction.CreateEntropy(16), CommonFunction.CreateEntropy(16));
        Assert.Null(CommonFunction.CreateEntropy(0));

        SecureString secure = null;
        string password = "pw";
        // Both arguments are passed by ref: a non-empty password fills a SecureString of the same
        // length, and an empty one leaves the reference null.
        CommonFunction.SetSecurePassword(ref secure, ref password);
        Assert.Equal(2, secure.Length);
        password = "";
        CommonFunction.SetSecurePassword(ref secure, ref password);
        Assert.Null(secure);
    }

    [Theory]
    [InlineData(20, KeySizeCalculateConditionType.equal, 24)]
    [InlineData(20, KeySizeCalculateConditionType.lessThan, 20)]
    [InlineData(32, KeySizeCalculateConditionType.equal, 32)]
    [InlineData(40, KeySizeCalculateConditionType.moreThan, 40)]
    [InlineData(40, KeySizeCalculateConditionType.equal, 32)]
    public void KeySizesAreFitted(int length, KeySizeCalculateConditionType mode, int expected)
    {
        Assert.Equal(expected, CipherSupport.CalculateKeySize(length, new[] { 16, 24, 32 }, mode));
    }

    [Fact]
    public void KeysArePaddedAndAlgorithmNamesFixed()
    {
        byte[] key = { 1, 2, 3, 4, 5 };
        // A 5-byte key fitted to 16 is followed by 11 zero bytes.
        Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }.Concat(new byte[11]), CipherSupport.GetKeyByteHako(key, new[] { 16, 24, 32 }, KeySizeCalculateConditionType.equal));
        // GetKeyHako cuts the key to the requested length, returns the same array when the length
        // already matches, and returns null for an empty key.
        Assert.Equal(new byte[] { 1, 2 }, CipherSupport.GetKeyHako(key, 2));
        Assert.Same(key, CipherSupport.GetKeyHako(key, 5));
        Assert.Null(CipherSupport.GetKeyHako(new byte[0], 4));
        // Lengths round up to a multiple of the block size: 5 bytes give 8 and 10 bytes give 16; a
        // block size of 0 returns null.
        Assert.Equal(8, CipherSupport.GetKeyReguByteHako(key, 8).Length);
        Assert.Equal(16, CipherSupport.GetKeyReguByteHako(new byte[10], 8).Length);
        Assert.Null(CipherSupport.GetKeyReguByteHako(key, 0));
        // Bit ranges expand to byte lengths: 128 to 256 in steps of 64 gives 16, 24, 32. The fixed
        // sizes 192 and 64 come back sorted as 8, 24, and an empty array gives null.
        Assert.Equal(new[] { 16, 24, 32 }, CipherSupport.CalculateKeySize(new[] { new KeySizes(128, 256, 64) }));
        Assert.Equal(new[] { 8, 24 }, CipherSupport.CalculateKeySize(new[] { new KeySizes(192, 192, 0), new KeySizes(64, 64, 0) }));
        Assert.Null(CipherSupport.CalculateKeySize(new KeySizes[0]));

        // Any casing maps to the enum's own spelling, unknown names come back upper-cased and null
        // passes through; PasswordModeAlgorithmCode falls back to none for unknown or null names.
        Assert.Equal("GHash3", CipherSupport.FixEnumName("ghash3"));
        Assert.Equal("SHA512t", CipherSupport.FixEnumName("sha512t"));
        Assert.Equal("Fnv", CipherSupport.FixEnumName("FNV"));
        Assert.Equal("UNKNOWN", CipherSupport.FixEnumName("unknown"));
        Assert.Equal(PasswordAlgorithmType.PBKDF2, CipherSupport.PasswordModeAlgorithmCode("pbkdf2"));
        Assert.Equal(PasswordAlgorithmType.none, CipherSupport.PasswordModeAlgorithmCode("md5"));
        Assert.Null(CipherSupport.FixEnumName(null));
        Assert.Equal(PasswordAlgorithmType.none, CipherSupport.PasswordModeAlgorithmCode(null));
    }

    [Fact]
    public void DllIsFoundInFoldersThenInTheGac()
    {
        // Unique temp tree: first/sub holds a DLL so that sub-folder search is tested, empty holds
        // nothing, second holds a lower-case file name, and gac copies the GAC_MSIL layout.
        string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        string withDll = Path.Combine(root, "first", "sub");
        string empty = Path.Combine(root, "empty");
        string second = Path.Combine(root, "second");
        string gac = Path.Combine(root, "Microsoft.NET", "assembly", "GAC_MSIL", "jp.dip.cynomex.Common", "v4.0_1.0.0.0__null");
        string oldRoot = Environment.GetEnvironmentVariable("systemroot");
        try
        {
            foreach (string dir in new[] { withDll, empty, second, gac })
            {
                Directory.CreateDirectory(dir);
            }
            File.WriteAllText(Path.Combine(withDll, "My.Lib.DLL"), "");
            File.WriteAllText(Path.Combine(second, "my.lib.dll"), "");
            File.Copy(typeof(GACload).Assembly.Location, Path.Combine(gac, "jp.dip.cynomex.Common.dll"));
            // systemroot is pointed at the temp tree so the GAC search uses the fake layout; the
            // old value is restored in finally.
            Environment.SetEnvironmentVariable("systemroot", root);

            // The null entry is skipped, names match ignoring case, sub-folders are searched, and
            // the earlier folder wins over second.
            Assert.Equal(Path.Combine(withDll, "My.Lib.DLL"), GACload.GACPathWithDirectoryPath("my.lib", new[] { null, Path.Combine(root, "first"), empty, second }));
            Environment.SetEnvironmentVariable("JP_DIP_CYNOMEX_TEST_DIR", second);
            Assert.Equal(Path.Combine(second, "my.lib.dll"), GACload.GACPathWithEnvironment("My.Lib", "JP_DIP_CYNOMEX_TEST_DIR"));
            // my.lib is absent from the fake GAC, so the plain GAC lookup returns null.
            Assert.Null(GACload.GACPath("my.lib"));
            // The name is not in the given folder, so the lookup falls back to the fake GAC copy.
            Assert.Equal(Path.Combine(gac, "jp.dip.cynomex.Common.dll"), GACload.GACPathWithDirectoryPath("jp.dip.cynomex.Common", new[] { empty }));
            // The assembly loaded from the fake GAC has the same identity as the running one, and
            // an unknown name gives null.
            Assert.Equal(typeof(GACload).Assembly.FullName, GACload.GACPathLoadAssembly("jp.dip.cynomex.Common").FullName);
            Assert.Null(GACload.GACPathLoadAssembly("no.such.assembly"));
        }
        finally
        {
            Environment.SetEnvironmentVariable("systemroot", oldRoot);
            Environment.SetEnvironmentVariable("JP_DIP_CYNOMEX_TEST_DIR", null);
            // The recursive delete removes the whole temp tree, including the copied DLL.
            Directory.Delete(root, true);
        }
    }
}
