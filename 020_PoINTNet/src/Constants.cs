namespace PoINT.Net
{
    /// <summary>
    /// Constants used in this namespace.
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// Lower limit for a 63 minutes CD-R/-RW media capacity.
        /// </summary>
        public const uint PP_CAPACITY_CD_63_MIN = 63 * 60 * 75;

        /// <summary>
        /// Lower limit for a 74 minutes CD-R/-RW media capacity.
        /// </summary>
        public const uint PP_CAPACITY_CD_74_MIN = 74 * 60 * 75;

        /// <summary>
        /// Lower limit for the special 900 MB CDs.
        /// </summary>
        public const uint PP_CAPACITY_CD_80_MIN = 80 * 60 * 75 - 1;

        /// <summary>
        /// Lower limit for a 80/90 minutes CD-R/-RW media capacity.
        /// </summary>
        public const uint PP_CAPACITY_CD_80PLUS_MIN = 80 * 60 * 75;

        /// <summary>
        /// Limit for a CD-580 CDs.
        /// All media capacity values from 80 minutes up to this limit are CD-580.
        /// </summary>
        public const uint PP_CAPACITY_CD_LIMIT = 2 * 80 * 60 * 75;

        /// <summary>
        /// Capacity of a single layer DVD-R/-RW media with 4.7GB.
        /// </summary>
        public const uint PP_CAPACITY_DVD_MINUS_4_7_GB = 2298496u;

        /// <summary>
        /// Capacity of a dual layer DVD-R media with 8.5GB.
        /// </summary>
        public const uint PP_CAPACITY_DVD_MINUS_8_5_GB = 4171712u;

        /// <summary>
        /// Capacity of a single layer DVD+R/+RW media with 4.7GB.
        /// </summary>
        public const uint PP_CAPACITY_DVD_PLUS_4_7_GB = 2295104u;

        /// <summary>
        /// Capacity of a dual layer DVD+R media with 8.5GB.
        /// </summary>
        public const uint PP_CAPACITY_DVD_PLUS_8_5_GB = 4173824u;


        /// <summary>
        /// Capacity of a 25GB BD media without spare area.
        /// </summary>
        public const uint PP_CAPACITY_BD_25_GB_NO_SPARE = 12219392u;

        /// <summary>
        /// Capacity of a 25GB BD media with recommended spare area.
        /// </summary>
        public const uint PP_CAPACITY_BD_25_GB_REC_SPARE = 11826176u;

        /// <summary>
        /// Capacity of a 50GB BD media without spare area.
        /// </summary>
        public const uint PP_CAPACITY_BD_50_GB_NO_SPARE = 24438784u;

        /// <summary>
        /// Capacity of a 50GB BD media with recommended spare area.
        /// </summary>
        public const uint PP_CAPACITY_BD_50_GB_REC_SPARE = 23652352u;
    }
}
