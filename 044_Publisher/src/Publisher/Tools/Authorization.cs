/*
 * Produces eight authorization values that depend on the current UTC minute at construction,
 * exposed either as bytes or as a string.
 */
using System;
using System.Text;

namespace Publisher.Tools
{
    public class Authorization
    {
        private const uint AUTHORIZATION_DATA_LENGTH = 0x8;

        private uint[] ad;

        public Authorization()
        {
            ad = new uint[8];
            ad[0] = 0x00;
            ad[1] = 0x00;
            ad[2] = 0x00;
            ad[3] = 0x00;
            ad[4] = 0x00;
            ad[5] = 0x00;
            ad[6] = 0x00;
            ad[7] = 0x00;

            ENCODE_AUTHORIZATION_DATA();
        }

        /// <summary>
        /// XORs each of the eight values with the UTC minute (0 to 59), so instances built in
        /// different minutes differ; the values stay fixed afterwards.
        /// </summary>
        private void ENCODE_AUTHORIZATION_DATA()
        {
            byte minutes = (byte)DateTime.UtcNow.Minute;

            uint i;
            for (i = 0; i < AUTHORIZATION_DATA_LENGTH; i++)
                ad[i] = ad[i] ^ minutes;
        }

        /// <summary>
        /// Each uint is truncated to its low byte; ad has exactly AUTHORIZATION_DATA_LENGTH
        /// elements, so the lengths match.
        /// </summary>
        public byte[] GetByteArray()
        {
            byte[] bb = new byte[AUTHORIZATION_DATA_LENGTH];
            for (int i = 0; i < ad.Length; i++)
                bb[i] = (byte)ad[i];
            return bb;
        }

        /// <summary>
        /// Each value becomes one char by a direct cast, giving eight characters.
        /// </summary>
        public override string ToString()
        {
            StringBuilder b = new StringBuilder();
            foreach (uint i in ad)
            {
                char c = (char)i;
                b.Append(c);
            }

            return b.ToString();
        }
    }
}
