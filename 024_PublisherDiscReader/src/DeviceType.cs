namespace Publisher.DiscReader
{
    /// <summary>
    /// Supported loader models; Unknown when no model is recognized.
    /// </summary>
    public enum DeviceType
    {
        Unknown,
        Primera_DPII,			/* Primera Bravo II */
        Primera_DPPro,		/* Primera Bravo Pro */
        Primera_DPXR,			/* Pelbevan CD Publisher 600R */
        Primera_DPXRP,		/* Pelbevan CD Publisher 600RP */
        Pelbevan_WP55B,			/* Pelbevan WavePort WP55B */
        Pelbevan_WP55T,			/* Pelbevan WavePort WP55T */
        Pelbevan_DiscSprinter,    /* Pelbevan DiscSprinter */
    };
}
