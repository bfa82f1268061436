/*
 * Wraps a byte array and hands back that same array, unchanged, from ToBytes.
 */
namespace LuaFramework
{
    /// <summary>
    /// 字节缓冲，供Lua读写文件
    /// </summary>
    public class ByteBuffer
    {
        byte[] m_Data;

        public ByteBuffer(byte[] data)
        {
            m_Data = data;
        }

        public byte[] ToBytes()
        {
            return m_Data;
        }
    }
}
