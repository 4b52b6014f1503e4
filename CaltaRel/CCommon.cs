/*
 * Converts strings to bytes and back with Encoding.Default, so both directions must share that
 * encoding.
 */
namespace CaltaRel
{
    public class CCommon
    {
        public static byte[] StringToByteArr(string str)
        {
            return System.Text.Encoding.Default.GetBytes(str);
        }

        public static string ByteArrToString(byte[] data)
        {
            return System.Text.Encoding.Default.GetString(data);
        }
    }
}
