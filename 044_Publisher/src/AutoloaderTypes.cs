using System;
using System.Xml.Serialization;

[Serializable]
[System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.42")]
[XmlType(Namespace = "www.vendor.example")]
public enum AutoloaderTypes
{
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
    LSK_Shuttle,
    Pelbevan_RobotChamp7,
    Pelbevan_Samurai2,
    Pelbevan_Samurai4,
    Pelbevan_Samurai8,
    Trace_APS,
    Trace_PW4,
    Trace_PS4,
    Torlafen_DP_II,
    Torlafen_DP_PRO,
    Torlafen_DP_XR,
    Torlafen_DP_4100,
    LSK_Delta7PC,
    Trace_PW2,
    Trace_PS2,
    LSK_Alpha,
    Rimage_Manual,
    Rimage_2000i,
    AllProSol_Apollo,
    CopyPro_MiniMax,
    Pelbevan_WP55T,
    Pelbevan_WP55B,
    Pelbevan_Sprinter,
    Torlafen_DP_XRP,
    Torlafen_DP_PRO_XI,
    LSK_OmegaPro,
    ADR_Cyclone,
}
