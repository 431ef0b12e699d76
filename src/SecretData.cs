/*
 * Holds one secret byte array encrypted in memory with ProtectedMemory in SameProcess scope.
 * SetSecret passes any previous buffer to CommonFunction.MemInit, then stores the result of
 * CipherSupport.GetKeyReguByteHako(hako, 16) in protected form, along with the caller's original
 * length. GetSecret decrypts that buffer in place, copies the first _secretSize bytes and encrypts
 * it again. A single per-instance lock guards every read and write of the buffer. Length uses a
 * decrypted copy only to count bytes and then overwrites that copy with random bytes.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace jp.dip.cynomex.Common
{
    /// <summary>
    /// 保護したパスワードを保存するクラス
    /// </summary>
    public sealed class SecretData
    {
        private byte[] _secret;                     //プロセスの暗号化して保管
        /// <summary>
        /// The caller's original length, or 0 when no secret is held. GetSecret uses it to trim the
        /// protected buffer back to the real data.
        /// </summary>
        private uint _secretSize;                   //ちゃんとした大きさ16の倍数に設定されているのでこれで復元
        //シリアライズとかなし.dllで参照

        /// <summary>
        /// 同期化オブジェクト
        /// </summary>
        private object LockObject;

        /// <summary>
        /// パスワードを空にして初期化
        /// </summary>
        public SecretData()
        {
            this.LockObject = new object();
            // A null secret leaves the object empty, so GetSecret returns null and Length returns
            // 0.
            SetSecret(null);
        }

        /// <summary>
        /// パスワードをhakoで初期化
        /// </summary>
        /// <param name="hako"></param>
        public SecretData(byte[] hako)
        {
            this.LockObject = new object();
            SetSecret(hako);
        }

        /// <summary>
        /// 機密データのプロパティのバイト配列コピー
        /// </summary>
        public byte[] Secret
        {
            // Every read returns a new array, so changing it does not affect the stored secret.
            get { return GetSecret(); }
            set { SetSecret(value); }
        }

        /// <summary>
        /// 大きさを取得
        /// </summary>
        /// <returns></returns>
        public int Length()
        {
            int ret = 0;
            byte[] hako;
            hako = GetSecret();
            if (hako != null)
            {
                ret = hako.Length;
                //取り出したコピーは上書きして消しておく
                RandomNumberGenerator.Create().GetNonZeroBytes(hako);
            }
            return ret;
        }

        /// <summary>
        /// byte配列にして取り出す
        /// </summary>
        /// <returns></returns>
        public byte[] GetSecret()
        {
            byte[] ar = null;
            lock (this.LockObject)
            {
                try
                {
                    ar = this._secret;
                    if (ar != null)
                    {
                        try
                        {
                            // Unprotect decrypts _secret in place. Until Protect runs again the
                            // plaintext sits in the field, which is why this happens under the
                            // lock.
                            ProtectedMemory.Unprotect(this._secret, MemoryProtectionScope.SameProcess);
                            // Only _secretSize bytes are copied, so a 20-byte secret held in a
                            // longer protected buffer comes back as 20 bytes.
                            ar = new byte[(int)this._secretSize];
                            Array.Copy(this._secret, 0, ar, 0, ar.Length);
                            ProtectedMemory.Protect(this._secret, MemoryProtectionScope.SameProcess);
                        }
                        catch
                        {
                            //UnprotectでCryptographicExceptionが発生した場合は_secretは書き換わらない
                            // The caller gets a copy, so wiping it leaves the stored secret as it was.
                            ar = (byte[])this._secret.Clone();
                        }
                    }
                    else
                    {
                        ar = null;
                    }
                }
                catch
                {
                }
            }//内部ロック
            return ar;
        }

        /// <summary>
        /// 設定ファイルのパスワードを設定
        /// </summary>
        public void SetSecret(byte[] hako)
        {
            lock (this.LockObject)
            {
                try
                {
                    if (this._secret != null)
                    {
                        // The old buffer goes to MemInit before its reference is replaced.
                        CommonFunction.MemInit(ref _secret);
                    }
                    this._secret = hako;
                    this._secretSize = 0;
                    //大きさも取得できるようにしておこう。
                    if (hako != null)
                    {
                        // The length is recorded before GetKeyReguByteHako changes the buffer, so
                        // reads return only this many bytes.
                        this._secretSize = (uint)hako.Length;
                        try
                        {
                            //サイズを16の倍数に揃えてから保護する
                            this._secret = CipherSupport.GetKeyReguByteHako(hako, 16);
                            // ProtectedMemory.Protect requires a length that is a multiple of 16
                            // and throws otherwise, which sends control to the catch below.
                            ProtectedMemory.Protect(this._secret, MemoryProtectionScope.SameProcess);
                        }
                        catch
                        {
                            // If padding or protection fails, a copy of the caller's array is kept
                            // unprotected with its own length, and GetSecret then hands out copies
                            // of it.
                            this._secret = (byte[])hako.Clone();
                            this._secretSize = (uint)hako.Length;
                        }
                    }
                }
                catch
                {
                }
            }//内部ロック
        }
        /// <summary>
        /// 機密データのプロパティの１６進数の文字列
        /// </summary>
        /// <returns></returns>
        public void SetSecretHex(string iStr)
        {
            // The hex string is decoded, stored through SetSecret, and the temporary array is then
            // passed to MemInit.
            byte[] hako = CommonFunction.GetByteArrayFromHexString(iStr);
            SetSecret(hako);
            CommonFunction.MemInit(ref hako);
        }
    }
}
