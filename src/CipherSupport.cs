/*
 * Fits key byte arrays to lengths a cipher accepts and maps algorithm names to enum members. The
 * KeySizes overload turns bit ranges into a sorted list of byte lengths, and the int overload
 * picks one length from such a list. GetKeyByteHako and GetKeyReguByteHako then produce a key of
 * that length through GetKeyHako, which truncates or extends by copying. PasswordModeAlgorithmCode
 * uses FixEnumName to restore a member's spelling before parsing.
 */
using System;
using System.Collections.Generic;

namespace jp.dip.cynomex.Common
{
    public class CipherSupport
    {
        /// <summary>
        /// ByteLenHako must be non-empty and ascending, since its last entry is taken as the
        /// largest. Below that maximum, the first entry not smaller than KeyLen decides: lessThan
        /// keeps KeyLen, and any other mode rounds up to that entry. At or above the maximum,
        /// moreThan keeps KeyLen and any other mode caps at the maximum. With {16, 24, 32}, KeyLen
        /// 20 gives 24 (20 under lessThan), and KeyLen 40 gives 32 (40 under moreThan).
        /// </summary>
        public static int CalculateKeySize(int KeyLen, int[] ByteLenHako, KeySizeCalculateConditionType mode)
        {
            int KeySize = KeyLen;
            if (KeyLen < ByteLenHako[ByteLenHako.Length - 1])
            {
                for (int i = 0; i < ByteLenHako.Length; i++)
                {
                    if (KeyLen <= ByteLenHako[i])
                    {
                        if (mode == KeySizeCalculateConditionType.lessThan)
                        {
                            KeySize = KeyLen;
                        }
                        else
                        {
                            KeySize = ByteLenHako[i];
                        }
                        break;
                    }
                }
            }
            else if (mode == KeySizeCalculateConditionType.moreThan)
            {
                KeySize = KeyLen;
            }
            else
            {
                KeySize = ByteLenHako[ByteLenHako.Length - 1];
            }
            return KeySize;
        }
        public static byte[] GetKeyByteHako(byte[] key, int[] ByteLenHako, KeySizeCalculateConditionType mode)
        {
            int KeyLen = 0;
            // A null key is sized as length 0, yet GetKeyHako still returns null for it.
            if (key != null)
            {
                KeyLen = key.Length;
            }
            KeyLen = CalculateKeySize(KeyLen, ByteLenHako, mode);
            return GetKeyHako(key, KeyLen);// 調整した後の鍵の長さの配列を得る
        }
        /// <summary>
        /// Returns the same array, not a copy, when its length already equals ByteLen. Otherwise a
        /// non-empty array and a positive ByteLen give a new MemAlloc array holding the first
        /// min(length, ByteLen) bytes. For example, 20 bytes to 24 copies all 20 and leaves the
        /// rest as allocated, while 20 to 16 keeps the first 16. Any other input gives null.
        /// </summary>
        public static byte[] GetKeyHako(byte[] hako, int ByteLen)
        {
            byte[] result = null;
            if (hako != null)
            {
                if (hako.Length == ByteLen)
                {
                    return hako;
                }
                else if ((hako.Length != 0) && (ByteLen > 0))
                {
                    int oyaLen = hako.Length;
                    result = CommonFunction.MemAlloc(ByteLen);
                    if (ByteLen < oyaLen)
                    {
                        oyaLen = ByteLen;
                    }
                    for (int i = 0; i < oyaLen; i++)
                    {
                        result[i] = hako[i];
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Null input or a size of 0 gives null, and a length already a multiple of size, including
        /// 0, returns the input itself. Otherwise the length rounds up: 20 bytes with size 8 gives
        /// (20 / 8 + 1) * 8 = 24, and GetKeyHako extends the array.
        /// </summary>
        public static byte[] GetKeyReguByteHako(byte[] hako, uint size)
        {
            byte[] result = null;
            if ((hako != null)&&(size>0))
            {
                if ((hako.Length%size)==0)
                {
                    return hako;
                }
                int len = ((int)(hako.Length / size) + 1) * (int)size;
                result = GetKeyHako(hako, len);
            }
            return result;
        }
        /// <summary>
        /// A range with MinSize below MaxSize and a positive SkipSize is stepped through in full,
        /// so 128 to 256 by 64 yields 16, 24 and 32. Any other entry adds MinSize / 8 only. The
        /// list is sorted ascending, as the int overload needs, duplicates are kept, and an empty
        /// result becomes null rather than an empty array.
        /// </summary>
        public static int[] CalculateKeySize(System.Security.Cryptography.KeySizes[] iHako)
        {
            int[] result = null;
            List<int> hako = new List<int>();
            foreach (System.Security.Cryptography.KeySizes iKeyType in iHako)
            {
                if ((iKeyType.MinSize < iKeyType.MaxSize) && (iKeyType.SkipSize > 0))
                {
                    for (int i = iKeyType.MinSize; i <= iKeyType.MaxSize; i += iKeyType.SkipSize)
                    {
                        hako.Add(i / 8);
                    }
                }
                else
                {
                    hako.Add(iKeyType.MinSize / 8);
                }
            }
            hako.Sort();
            if (hako.Count > 0)
            {
                result = hako.ToArray();
            }
            return result;
        }
        /// <summary>
        /// Unknown or null names map to none rather than throwing.
        /// </summary>
        public static PasswordAlgorithmType PasswordModeAlgorithmCode(string iStr)
        {
            // Enum.IsDefined and Enum.Parse match case-sensitively, so the name must first take
            // the member's spelling. A name missing from FixEnumName's list stays upper-cased and
            // matches only a member spelled that way.
            string name = FixEnumName(iStr);
            PasswordAlgorithmType result = PasswordAlgorithmType.none;
            Type enumType = typeof(PasswordAlgorithmType);
            if (!CommonFunction.IsStringNull(name) && Enum.IsDefined(enumType, name))
            {
                result = (PasswordAlgorithmType)Enum.Parse(enumType, name);
            }
            return result;
        }
        /// <summary>
        /// Upper-cases the input and then restores the listed spelling, so a case-insensitive name
        /// matches its enum member. Names not in the list come back upper-cased, and null comes back
        /// null.
        /// </summary>
        public static string FixEnumName(string iStr)
        {
            string result = iStr?.ToUpper();
            if (!CommonFunction.IsStringNull(result))
            {
                string Hako = "MACTripleDES,Rijndael,TripleDES,PkZip,Zeros,Adler32,APHash,BkdrHash,"
                    + "Cksum,Dha256,DjbHash,ElfHash,Fcs16,Fcs32,Fletcher8,Fletcher16,Fletcher32,Fnv,"
                    + "Fnv_32_0,Fnv_64_0,Fnv_32_1,Fnv_64_1,Fnv_32_1a,Fnv_64_1a,GHash,Keccak,Shake"
                    + ",Gost3411,Skein,SHA512t,GHash3,GHash5,GostHash,Has160,Haval,Haval_128_3,Haval_128_4"
                    + ",Haval_128_5,Haval_160_3,Haval_160_4,Haval_160_5,Haval_192_3,Haval_192_4,Haval_192_5"
                    + ",Haval_224_3,Haval_224_4,Haval_224_5,Haval_256_3,Haval_256_4,Haval_256_5,JenkinsHash"
                    + ",JSHash,Panama,Pjw32,RSHash,SdbmHash,Snefru2,Snefru2_128_4,Snefru2_256_4,Snefru2_128_8"
                    + ",Snefru2_256_8,Sum8,Sum16,Sum24,Sum32,Sum64,SumBsd,SumSysV,Tiger128,Tiger160,Tiger192"
                    + ",Tiger2_128,Tiger2_160,Tiger2_192,Whirlpool,Xor8,Xum32,StrangeCRC,BinHex,OpenPgpCfb"
                    + ",ZeroPadding"
                    +",BC_AESFast,BC_AESLight,BC_Blowfish,BC_Camellia,BC_CamelliaLight,BC_Rijndael,BC_Serpent"
                    +",BC_Tnepres,BC_Twofish,BC_Threefish,BC_Noekeon,BC_Salsa20,BC_XSalsa20,BC_VMPCKsa3"
                    +",BouncyCastleRandom,CryptoRandom,MersenneTwister,RanrotB,MotherOfAll,XorShift,Well,Random";
                // Commas at both ends let IndexOf match whole entries only, so FNV is found as its
                // own entry and not inside FNV_32_0.
                string enumHako = "," + Hako + ",";
                enumHako = enumHako.ToUpper();
                int idx = enumHako.IndexOf("," + result + ",");
                if (idx > -1)
                {
                    string[] hako = Hako.Split(',');
                    for (int i = 0; i < hako.Length; i++)
                    {
                        if (result == hako[i].ToUpper())
                        {
                            result = hako[i];
                            break;
                        }
                    }
                }
            }
            return result;
        }
    }
}
