/*
 * Compares two byte arrays by value: returns false once lengths or any byte differ, true only when
 * every position matches; a null argument throws.
 */
using System;

namespace Quatezo.Saml.Binding
{
    internal class ByteArrays
    {
        public static Boolean AreEqual(byte[] buffer, byte[] other)
        {
            if (buffer.Length != other.Length)
            {
                return false;
            }

            for (int index = 0; index < buffer.Length; index++)
            {
                if (buffer[index] != other[index])
                {
                    return false;
                }
            }

            return true;
        }
    }
}
