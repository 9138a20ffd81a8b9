// Stand-in for the TDR library's read buffer (tsf4g_tdr_csharp): reads numbers in network byte
// order (big-endian) from a byte array, moving its position forward; reading past the end fails
// with TDR_ERR_SHORT_BUF_FOR_READ and reads nothing.
namespace tsf4g_tdr_csharp
{
    public class TdrReadBuf
    {
        private byte[] mBuf;
        private int mPosition;
        private int mLength;

        public TdrReadBuf(byte[] buf, int length)
        {
            mBuf = buf;
            mLength = length < buf.Length ? length : buf.Length;
        }

        public TdrReadBuf(byte[] buf) : this(buf, buf.Length)
        {
        }

        /// <summary>Bytes already read.</summary>
        public int getUsedSize()
        {
            return mPosition;
        }

        /// <summary>Bytes not yet read.</summary>
        public int getLeftSize()
        {
            return mLength - mPosition;
        }

        /// <summary>Reads a 32-bit number at pos without moving the position.</summary>
        public TdrError.ErrorType readUInt32(ref uint dest, uint pos)
        {
            ulong value = 0;
            TdrError.ErrorType result = Peek(4, (int)pos, ref value);
            if (result == TdrError.ErrorType.TDR_NO_ERROR)
            {
                dest = (uint)value;
            }
            return result;
        }

        public TdrError.ErrorType readUInt8(ref byte dest)
        {
            ulong value = 0;
            TdrError.ErrorType result = Read(1, ref value);
            dest = (byte)value;
            return result;
        }

        public TdrError.ErrorType readUInt16(ref ushort dest)
        {
            ulong value = 0;
            TdrError.ErrorType result = Read(2, ref value);
            dest = (ushort)value;
            return result;
        }

        public TdrError.ErrorType readUInt32(ref uint dest)
        {
            ulong value = 0;
            TdrError.ErrorType result = Read(4, ref value);
            dest = (uint)value;
            return result;
        }

        public TdrError.ErrorType readInt32(ref int dest)
        {
            ulong value = 0;
            TdrError.ErrorType result = Read(4, ref value);
            dest = (int)(uint)value;
            return result;
        }

        public TdrError.ErrorType readUInt64(ref ulong dest)
        {
            ulong value = 0;
            TdrError.ErrorType result = Read(8, ref value);
            dest = value;
            return result;
        }

        private TdrError.ErrorType Read(int size, ref ulong value)
        {
            TdrError.ErrorType result = Peek(size, mPosition, ref value);
            if (result == TdrError.ErrorType.TDR_NO_ERROR)
            {
                mPosition += size;
            }
            return result;
        }

        private TdrError.ErrorType Peek(int size, int pos, ref ulong value)
        {
            if (pos < 0 || pos + size > mLength)
            {
                return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
            }
            ulong v = 0;
            for (int i = 0; i < size; i++)
            {
                v = (v << 8) | mBuf[pos + i];
            }
            value = v;
            return TdrError.ErrorType.TDR_NO_ERROR;
        }
    }
}
