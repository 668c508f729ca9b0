/*
 * Builds and serves the lists of recording-speed choices for CD, DVD, BD and HD DVD. Each table is
 * seeded with fixed values on first use and converted in place by the matching Get…ForFactor
 * helper. Each public Get… method first makes sure the tables exist. It then turns an index into a
 * factor, a rate and a resource-formatted text. An index one past the last table entry yields a
 * fixed maximum entry with factor 255, and any index beyond that returns false, so a caller can
 * enumerate from 0 until false.
 */
using System;

namespace Publisher.Tools
{
    internal class SpeedManager
    {
        #region Fields

        #region Constant Fields

        // MaxSpeed enumerations
        private const int MAX_CDSPEEDS = 16;
        private const int MAX_DVDSPEEDS = 8;
        private const int MAX_BDSPEEDS = 8;
        private const int MAX_HDDVDSPEEDS = 8;

        #endregion Constant Fields

        #region Static Fields

        /// <summary>
        /// Count of converted CD entries. Zero means the table is not built yet, which is the guard
        /// Initialize checks; the count also bounds the valid indexes in GetCDSpeed.
        /// </summary>
        private static uint m_numCDSpeeds;
        /// <summary>
        /// Holds converted rates, not seed values: Initialize overwrites each seed in place with
        /// its GetCDSpeedForFactor result.
        /// </summary>
        private static uint[] m_CDSpeeds;

        private static uint m_numDVDSpeeds;
        private static uint[] m_DVDSpeeds;

        private static uint m_numBDSpeeds;
        private static uint[] m_BDSpeeds;

        private static uint m_numHDDVDSpeeds;
        private static uint[] m_HDDVDSpeeds;

        #endregion Static Fields

        #endregion Fields

        #region Constructors

        private SpeedManager()
        {
        }

        #endregion Constructors

        #region Methods

        #region Static Methods

        /// <summary>
        /// Builds each table lazily and only once, each guarded by its own count being zero, so
        /// every public getter can call it first. The seeds are copied into a zero-filled array,
        /// and the loop converts entries until it meets the first zero slot or the end, counting
        /// them. The CD table ends with 13 entries, DVD and HD DVD with 8 each, and BD with 2.
        /// </summary>
        private static void Initialize()
        {
            if (SpeedManager.m_numCDSpeeds == 0)
            {
                uint[] speeds = {
					1,  2,  4,  6,  8,
					12, 16, 20, 24, 32,
					40, 48, 52
				};
                SpeedManager.m_CDSpeeds = new uint[SpeedManager.MAX_CDSPEEDS];
                speeds.CopyTo(SpeedManager.m_CDSpeeds, 0);

                for (int i = 0; i < SpeedManager.MAX_CDSPEEDS; ++i)
                {
                    if (SpeedManager.m_CDSpeeds[i] == 0) { break; }

                    // Widened to ulong so that the multiplication inside the helper is done in 64
                    // bits.
                    ulong v = SpeedManager.m_CDSpeeds[i];
                    SpeedManager.m_CDSpeeds[i] = SpeedManager.GetCDSpeedForFactor(v);
                    ++SpeedManager.m_numCDSpeeds;
                }
            }
            if (SpeedManager.m_numDVDSpeeds == 00)
            {
                uint[] speeds = { 91, 182, 220, 364, 546, 728, 1089, 1448 };
                SpeedManager.m_DVDSpeeds = new uint[(int)SpeedManager.MAX_DVDSPEEDS];
                speeds.CopyTo(SpeedManager.m_DVDSpeeds, 0);

                for (int i = 0; i < SpeedManager.MAX_DVDSPEEDS; ++i)
                {
                    if (SpeedManager.m_DVDSpeeds[i] == 0) { break; }

                    ulong v = SpeedManager.m_DVDSpeeds[i];
                    SpeedManager.m_DVDSpeeds[i] = SpeedManager.GetDVDSpeedForFactor(v);
                    ++SpeedManager.m_numDVDSpeeds;
                }
            }
            if (SpeedManager.m_numBDSpeeds == 00)
            {
                uint[] speeds = { 293, 586 };
                SpeedManager.m_BDSpeeds = new uint[(int)SpeedManager.MAX_BDSPEEDS];
                speeds.CopyTo(SpeedManager.m_BDSpeeds, 0);

                for (int i = 0; i < SpeedManager.MAX_BDSPEEDS; ++i)
                {
                    if (SpeedManager.m_BDSpeeds[i] == 0) { break; }

                    ulong v = SpeedManager.m_BDSpeeds[i];
                    SpeedManager.m_BDSpeeds[i] = SpeedManager.GetBDSpeedForFactor(v);
                    ++SpeedManager.m_numBDSpeeds;
                }
            }
            // The HD DVD table is built from the same seeds as DVD and is read by GetHDDVDSpeed.
            if (SpeedManager.m_numHDDVDSpeeds == 00)
            {
                uint[] speeds = { 91, 182, 220, 364, 546, 728, 1089, 1448 };
                SpeedManager.m_HDDVDSpeeds = new uint[(int)SpeedManager.MAX_HDDVDSPEEDS];
                speeds.CopyTo(SpeedManager.m_HDDVDSpeeds, 0);

                for (int i = 0; i < SpeedManager.MAX_HDDVDSPEEDS; ++i)
                {
                    if (SpeedManager.m_HDDVDSpeeds[i] == 0) { break; }

                    ulong v = SpeedManager.m_HDDVDSpeeds[i];
                    SpeedManager.m_HDDVDSpeeds[i] = SpeedManager.GetHDDVDSpeedForFactor(v);
                    ++SpeedManager.m_numHDDVDSpeeds;
                }
            }
        }

        /// <summary>
        /// An idx below the count selects a table entry, and an idx equal to the count selects the
        /// maximum entry. Larger values return false and leave the ref outputs untouched. A
        /// negative idx passes the comparison, because int and uint are compared as long, and the
        /// array access then throws IndexOutOfRangeException.
        /// </summary>
        public static bool GetCDSpeed(int idx, ref uint speedFactor, ref uint speed, ref string text)
        {
            SpeedManager.Initialize();
            bool bRetVal = false;
            if (idx < SpeedManager.m_numCDSpeeds)
            {
                // Reverses GetCDSpeedForFactor. For seed 1 the table holds 177, which gives
                // (177000 + 999) / 2352 = 75 and a factor of 75 / 75 = 1. For seed 52 the table
                // holds 9173, which gives 3900 and a factor of 52.
                uint s = (uint)(((SpeedManager.m_CDSpeeds[idx] * 1000) + 999) / 2352);
                uint v = s / 75;

                speed = s;
                speedFactor = v;

                text = string.Format(Publisher.Properties.Resources.IDS_CD_SPEED, v, s);
                bRetVal = true;
            }
            else if (idx == SpeedManager.m_numCDSpeeds)
            {
                uint v = 255;
                // Maximum entry: 255 * 75 * 2352 / 1000 = 44982.
                uint s = (uint)((v * 75 * 2352) / 1000);

                speed = s;
                speedFactor = v;

                text = Publisher.Properties.Resources.IDS_MAXIMUM_SPEED;
                bRetVal = true;
            }
            return bRetVal;
        }

        public static bool GetDvdSpeed(int idx, ref uint speedFactor, ref uint speed, ref string text)
        {
            SpeedManager.Initialize();
            bool bRetVal = false;
            if (idx < SpeedManager.m_numDVDSpeeds)
            {
                // Seed 220 is stored as 3380. (3380000 + 999) / 2048 gives 1650, 1650 / 75 gives
                // 22, and 22 * 10 / 9 gives 24, so the factor is in tenths. Seed 91 gives 683,
                // then 9, then 10.
                uint s = (uint)(((SpeedManager.m_DVDSpeeds[idx] * 1000) + 999) / 2048);
                uint v = s / 75;
                v = (v * 10) / 9;
                speed = s;
                speedFactor = v;
                // A nonzero tenths digit selects the format with a fractional part, so 24 is
                // passed as 2 and 4 with rate 1650. A factor of 10 is passed as 1 with rate 683.
                uint m = v % 10;
                if (m != 0)
                {
                    text = string.Format(Publisher.Properties.Resources.IDS_DVD_SPEED_EX, (v / 10), m, s);
                }
                else
                {
                    text = string.Format(Publisher.Properties.Resources.IDS_DVD_SPEED, (v / 10), s);
                }

                bRetVal = true;
            }
            else if (idx == SpeedManager.m_numDVDSpeeds)
            {
                uint v = 255;
                // The maximum entry for DVD, BD and HD DVD is computed the same way: 255 * 75 *
                // 2048 / 1000 = 39168.
                uint s = (uint)((v * 75 * 2048) / 1000);

                speed = s;
                speedFactor = v;

                text = Publisher.Properties.Resources.IDS_MAXIMUM_SPEED;
                bRetVal = true;
            }
            return bRetVal;
        }

        public static bool GetBdSpeed(int idx, ref uint speedFactor, ref uint speed, ref string text)
        {
            SpeedManager.Initialize();
            bool bRetVal = false;
            if (idx < SpeedManager.m_numBDSpeeds)
            {
                // Seed 293 is stored as 4501 and gives rate 2198 and factor 29, passed to the text
                // as 29 / 29 = 1. Seed 586 gives 9001, 4395, 58 and 2.
                uint s = (uint)(((SpeedManager.m_BDSpeeds[idx] * 1000) + 999) / 2048);
                uint v = s / 75;

                speed = s;
                speedFactor = v;

                text = string.Format(Publisher.Properties.Resources.IDS_BD_SPEED,
                     (v / 29), s);
                bRetVal = true;
            }
            else if (idx == SpeedManager.m_numBDSpeeds)
            {
                uint v = 255;
                uint s = (uint)((v * 75 * 2048) / 1000);

                speed = s;
                speedFactor = v;

                text = Publisher.Properties.Resources.IDS_MAXIMUM_SPEED;
                bRetVal = true;
            }
            return bRetVal;
        }

        /// <summary>
        /// Index bounds and values come from the HD DVD table.
        /// </summary>
        public static bool GetHDDVDSpeed(int idx, ref uint speedFactor, ref uint speed, ref string text)
        {
            SpeedManager.Initialize();
            bool bRetVal = false;
            if (idx < SpeedManager.m_numHDDVDSpeeds)
            {
                uint v = 0;
                // Uses float math with rounding instead of the integer +999 pattern. For seed 91
                // the table value is 1398, 1398 * 1000 / 2048 is about 682.62, and Math.Round
                // yields 683.
                float s = (float)SpeedManager.m_HDDVDSpeeds[idx];
                s *= 1000.0f;
                s /= 2048.0f;
                speed = (uint)Math.Round(s);
                // v is derived from the table-based rate just stored in speed.
                v = speed * 40;
                speedFactor = v;

                // The text receives v / 40, which equals speed, together with the unrounded float
                // rate; for seed 91 these are 683 and about 682.62, while speedFactor holds 27320.
                text = string.Format(Publisher.Properties.Resources.IDS_HDDVD_SPEED,
                     (v / 40), s);
                bRetVal = true;
            }
            else if (idx == SpeedManager.m_numHDDVDSpeeds)
            {
                uint v = 255;
                uint s = (uint)((v * 75 * 2048) / 1000);

                speed = s;
                speedFactor = v;

                text = Publisher.Properties.Resources.IDS_MAXIMUM_SPEED;
                bRetVal = true;
            }
            return bRetVal;
        }

        private static uint GetCDSpeedForFactor(ulong speedFactor)
        {
            // Rounds up on the division by 1000: factor 1 gives (176400 + 999) / 1000 = 177.
            return (uint)(((speedFactor * 75 * 2352) + 999) / 1000);
        }

        private static uint GetDVDSpeedForFactor(ulong factor)
        {
            // The division by 10 happens before the round-up. Seed 91 gives 91 * 75 * 2048 / 10 =
            // 1397760, then (1397760 + 999) / 1000 = 1398.
            return (uint)(((factor * 75 * 2048 / 10) + 999) / 1000);
        }

        private static uint GetBDSpeedForFactor(ulong factor)
        {
            // Same arithmetic as the DVD helper; seed 293 gives 4501.
            return (uint)(((factor * 75 * 2048 / 10) + 999) / 1000);
        }

        private static uint GetHDDVDSpeedForFactor(ulong factor)
        {
            // Identical to the DVD helper and fed the same seeds, so the HD DVD table ends up with
            // the same values as the DVD table.
            return (uint)(((factor * 75 * 2048 / 10) + 999) / 1000);
        }

        #endregion Static Methods

        #endregion Methods
    }
}
