/*
 * Lists autoloader models by name, each with a fixed integer value. The first block is numbered
 * implicitly from Unknown = 0, and the later entries carry explicit values.
 */
namespace PoINT.Net.Enums
{
    public enum AutoloaderType
    {
        Unknown,
        LSK_Delta3,
        LSK_Delta5,
        LSK_Delta7,
        LSK_DiscJet3,
        LSK_DiscJet4,
        LSK_DiscJet7,
        LSK_EagleBus,
        LSK_Gamma2,
        LSK_Gamma4,
        LSK_Gamma8,
        LSK_OmegaPro,
        LSK_Shuttle,
        Pelbevan_RobotChamp7,
        Pelbevan_Samurai2,
        Pelbevan_Samurai4,
        Pelbevan_Samurai8,
        Trace_APS,
        Trace_PW4,
        Trace_PS4,
        Primera_DP_II,
        Primera_DP_PRO,
        Primera_DP_XR,
        LSK_Delta7PC,
        Trace_PW2,
        Trace_PS2,
        /// <summary>
        /// This member is 26 because it takes its value from its position, so adding a member above
        /// it would renumber it and every implicit member after it.
        /// </summary>
        LSK_Alpha,
        /// <summary>
        /// From here on each value is set explicitly, so new members placed before this one do not
        /// change these numbers.
        /// </summary>
        Rimage_Manual = 100,
        Rimage_2000i = 101,    
        AllProSol_Apollo = 200,
        CopyPro_MiniMax = 220,
        ADR_Cyclone = 221,
        Pelbevan_WP55T = 300,
        Pelbevan_WP55B = 301,
        Pelbevan_WP3100 = 302,
        Primera_DP_XRP = 403,
        Primera_DP_PRO_XI = 405,
        Primera_DP_4100 = 406,
    }
}
