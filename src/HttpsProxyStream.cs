/*
 * Wraps a stream and, at construction, reads its first byte to decide IsSSL, then hands that byte
 * back in front of later reads so it is not lost. Writing, seeking, timeouts, async calls and
 * closing go straight to the parent stream. The held byte lives in readByte, which changes from
 * the stored value to -1 on the first read. A value of -2 means nothing was read and turns later
 * reads into zero-length results.
 */
using System;
using System.IO;
using System.Net.Sockets;

namespace jp.dip.cynomex.Common
{
    public class HttpsProxyStream : Stream
    {
        public static byte[] SSL3TrueByteArray = new byte[] { 0x16 };
        public static byte[] SSL2TrueByteArray = new byte[] { 0x16, 0x80 };
        public static byte[] HttpFalseByteArray = new byte[] { 71, 103, 80, 112, 67, 99, 68, 100, 79, 111, 84, 116, 76, 108, 85, 117 };
        private byte[] ConnectWebSocketHako = null;
        private Stream oya;
        public bool IsSSL { get; private set; } = false;
        //ストリームから読んだバイトを保存。-2…何も読んでない、-1…読んだけど、なくなって居る
        private int readByte = -2;
        public HttpsProxyStream(Stream oyaStream)
        {
            // Uses a one-byte set with the same content as SSL3TrueByteArray, with ByteIsSSL true.
            init(oyaStream, new byte[] { 0x16 }, true);
        }
        public HttpsProxyStream(Stream oyaStream, byte[] hako, bool ByteIsSSL)
        {
            init(oyaStream, hako, ByteIsSSL);
        }
        void init(Stream oyaStream, byte[] hako, bool ByteIsSSL)
        {
            ConnectWebSocketHako = hako;
            // IsSSL starts as the opposite of ByteIsSSL, so a first byte outside hako, or no first
            // byte at all, leaves it there.
            IsSSL = !ByteIsSSL;
            oya = oyaStream;
            //ストリームから一文字読む（読めない場合は、-2）
            int ch = -2;
            // The constructor itself consumes one byte from the parent, so construction waits for
            // that read; any exception it throws is swallowed and handled like the end of the
            // stream.
            try
            {
                ch = oya.ReadByte();
            }
            catch
            {
    }
            if ((ch == -1) || (ch == -2))// パケット何か読めん場合
            {
                readByte = -2;
                return;// HTTP確定！ってか何かおかしい値だ・・・
            }
            readByte = ch;// 読んだバイトを保存
            if (ConnectWebSocketHako != null)
            {
                // Only that first byte is compared, against every entry: with hako {0x16, 0x80}, a
                // first byte of 0x80 matches as well.
                for (int i = 0; i < ConnectWebSocketHako.Length; i++)
                {
                    if ((byte)readByte == ConnectWebSocketHako[i])
                    {
                        IsSSL = ByteIsSSL;
                        return;// SSLと確定！
                    }
                }
            }
            // そのバイトは、先頭に特定のバイトがないので、
            // HTTPと確定！
        }
        /// <summary>
        /// On the first call the saved byte goes to buffer[offset] and the parent fills the rest:
        /// with count 4, one byte is copied and the parent is asked for 3 at offset + 1. Later
        /// calls pass straight to the parent. When readByte is -2, nothing is read and 0 is
        /// returned. An exception from the parent also yields 0, even if the saved byte was already
        /// placed in the buffer.
        /// </summary>
        private int ReadMain(byte[] buffer, int offset, int count)
        {
            int resultLen = 0;
            if (readByte > -2)// -2…何も読んでない、-1…読んだけど、なくなって居る、0以上…何か読んだ
            {
                if (readByte > -1)// -1の場合、ちょっと前に読んだバイトがもう残ってないので、倍では、素のストリームに残りを要求する。
                {
                    buffer[offset] = (byte)readByte;
                    readByte = -1;
                    resultLen++;// 一つ読んだ
                }
                if (resultLen < count)
                {
                    try
                    {
                        resultLen += oya.Read(buffer, offset + resultLen, count - resultLen);
                    }
                    catch 
                    {
                        resultLen = 0;
                    }
                }
            }
            return resultLen;
        }
        public override int Read(byte[] buffer, int offset, int count)
        {
            return ReadMain(buffer, offset, count);
        }
        public override int ReadByte()
        {
            byte[] hako = new byte[1];
            int iResult = ReadMain(hako, 0, 1);
            // ReadMain reports the end as 0, which becomes -1 as the Stream contract for ReadByte
            // expects.
            if (iResult == 0)// ストリーム終端
            {
                iResult = -1;
            }
            else
            {
                iResult = hako[0];// 一応、バイトを返す（※全部byte変数にすると、繰り返し処理で困る）
            }
            return iResult;
        }

        #region 親ストリームへの委譲
        public override void Flush()
        {
            oya.Flush();
        }

        public override long Length
        {
            get { return oya.Length; }
        }

        /// <summary>
        /// Position, Length and Seek act on the parent directly and do not count the byte held in
        /// readByte.
        /// </summary>
        public override long Position
        {
            get
            {
                return oya.Position;
            }
            set
            {
                oya.Position = value;
            }
        }

        public override void SetLength(long value)
        {
            oya.SetLength(value);
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return oya.Seek(offset, origin);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            oya.Write(buffer, offset, count);
        }
        public override void WriteByte(byte value)
        {
            oya.WriteByte(value);
        }

        public override object InitializeLifetimeService()
        {
            return oya.InitializeLifetimeService();
        }
        /// <summary>
        /// The hash code, equality and text come from the parent stream, so the wrapper's hash and
        /// ToString are its parent's.
        /// </summary>
        public override int GetHashCode()
        {
            return oya.GetHashCode();
        }
        public override bool Equals(object obj)
        {
            return oya.Equals(obj);
        }
        public override System.Runtime.Remoting.ObjRef CreateObjRef(Type requestedType)
        {
            return oya.CreateObjRef(requestedType);
        }
        public override string ToString()
        {
            return oya.ToString();
        }
        public override void Close()
        {
            oya.Close();
        }
        public override void EndWrite(IAsyncResult asyncResult)
        {
            oya.EndWrite(asyncResult);
        }
        public override int EndRead(IAsyncResult asyncResult)
        {
            return oya.EndRead(asyncResult);
        }
        public override IAsyncResult BeginWrite(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
        {
            return oya.BeginWrite(buffer, offset, count, callback, state);
        }
        /// <summary>
        /// BeginRead goes to the parent directly and skips the held byte, which is returned only
        /// through Read or ReadByte.
        /// </summary>
        public override IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
        {
            return oya.BeginRead(buffer, offset, count, callback, state);
        }

        public override int WriteTimeout
        {
            get { return oya.WriteTimeout; }
            set { oya.WriteTimeout = value; }
        }
        public override int ReadTimeout
        {
            get { return oya.ReadTimeout; }
            set { oya.ReadTimeout = value; }
        }
        public override bool CanTimeout
        {
            get { return oya.CanTimeout; }
        }

        public override bool CanRead
        {
            get { return oya.CanRead; }
        }

        public override bool CanSeek
        {
            get { return oya.CanSeek; }
        }

        public override bool CanWrite
        {
            get { return oya.CanWrite; }
        }
        #endregion
    }
}
