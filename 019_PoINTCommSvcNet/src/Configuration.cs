/*
 * Wraps two natively allocated configuration records and a list of file extensions behind
 * read-only properties. The constructor allocates both records through CommonInit. Other code in
 * the assembly fills them through the pointers that GetConfigInfo and GetConfigInfoEx hand out,
 * and ExtractExtensions appends extensions parsed from an XML table. Getters convert raw fields on
 * each read: nonzero flags become true, counts pass through, zero-terminated buffers become
 * strings and the autoloader code is mapped to the public enum. Dispose or the finalizer returns
 * the memory through CommonExit, after which both record pointers are null.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace PoINT.CommSvc.Net
{
	public partial class Configuration : IDisposable
	{
		/// <summary>
		/// Primary record holding drive counts, capability flags and the autoloader code. It is
		/// allocated in CommonInit and freed in CommonExit, so it is null only before the one or
		/// after the other.
		/// </summary>
		unsafe private ConfigInfo_t* m_pConfigInfo;
        /// <summary>
        /// Second record, holding the zero-terminated text buffers read by Name, Company,
        /// Description, Comment and ImageDirectory. It has the same lifetime as m_pConfigInfo.
        /// </summary>
        unsafe private ConfigInfoEx_t* m_pConfigInfoEx;
        /// <summary>
        /// Managed list filled by ExtractExtensions and replaced by Copy. CommonExit does not touch
        /// it, so Extensions still answers after Dispose.
        /// </summary>
        private List<string> m_pExtensionList;

		public unsafe Configuration()
		{
			m_pConfigInfo = null;
            m_pConfigInfoEx = null;

            // After this call both record pointers are non-null, which every getter except
            // Extensions relies on.
            CommonInit();
		}

		/// <summary>
		/// Runs only when Dispose was not called, since Dispose suppresses finalization. It frees
		/// the native records of instances that were never disposed.
		/// </summary>
		~Configuration()
		{
            Dispose(false);
		}

		/// <summary>
		/// Both records start zeroed and the extension list empty, until a query fills them.
		/// </summary>
		unsafe private void CommonInit()
		{
			m_pConfigInfo = (ConfigInfo_t*)Module1.@new(sizeof(ConfigInfo_t));
            m_pConfigInfoEx = (ConfigInfoEx_t*)Module1.@new(sizeof(ConfigInfoEx_t));
            m_pExtensionList = new List<string>();
		}

		/// <summary>
		/// Frees each record through Module1.delete and nulls its pointer, so a later call finds
		/// null and does nothing; this is what lets Dispose(bool) call it more than once.
		/// </summary>
		unsafe private void CommonExit()
		{
			if (m_pConfigInfo != null)
            {
                Module1.delete(m_pConfigInfo);
				m_pConfigInfo = null;
            }
            if (m_pConfigInfoEx != null)
            {
                Module1.delete(m_pConfigInfoEx);
                m_pConfigInfoEx = null;
            }
		}

        public ushort NumberOfDrives
        {
            get
            {
                unsafe
                {
                    // If number_of_drives is a wider type, the cast to ushort keeps only its low
                    // 16 bits.
                    return (ushort)m_pConfigInfo->number_of_drives;
                }
            }
        }

        public ushort NumberOfPrinters
        {
            get
            {
                unsafe
                {
                    // Collapses the presence flag to a count of zero or one: printer_present 0
                    // gives 0, and any nonzero value such as 2 gives 1.
                    return (ushort)((ushort)m_pConfigInfo->printer_present == 0 ? 0 : 1);
                }
            }
        }

        public bool IsAdvancedVerificationSupported
        {
            get
            {
                unsafe
                {
                    // Flags in the record are integers, and as with every bool getter here, any
                    // nonzero value reads as true.
                    return m_pConfigInfo->advanced_verify == 0 ? false : true;
                }
            }
        }

        public bool IsPrintingSupported
        {
            get
            {
                unsafe
                {
                    return m_pConfigInfo->printer_present == 0 ? false : true;
                }
            }
        }

        public bool IsPrintBeforeSupported
        {
            get
            {
                unsafe
                {
                    return m_pConfigInfo->double_sided_print == 0 ? false : true;
                }
            }
        }

        public bool IsPrintAlignSupported
        {
            get
            {
                unsafe
                {
                    return m_pConfigInfo->support_print_align == 0 ? false : true;
                }
            }
        }

        public ushort NumberOfCD_Recorders
        {
            get
            {
                unsafe
                {
                    // Each per-media recorder count is returned as stored, with no check against
                    // NumberOfDrives or the other counts.
                    return m_pConfigInfo->no_of_cd_r_drives;
                }
            }
        }

        public ushort NumberOfDVD_Minus_R_Recorders
        {
            get
            {
                unsafe
                {
                    return m_pConfigInfo->no_of_dvd_minus_r_drives;
                }
            }
        }

        public ushort NumberOfDVD_Plus_R_Recorders
        {
            get
            {
                unsafe
                {
                    return m_pConfigInfo->no_of_dvd_plus_r_drives;
                }
            }
        }

        public ushort NumberOfDVD_Minus_Plus_R_Recorders
        {
            get
            {
                unsafe
                {
                    return m_pConfigInfo->no_of_dvd_minus_plus_r_drives;
                }
            }
        }

        public ushort NumberOfDVD_Minus_Plus_R_DL_Recorders
        {
            get
            {
                unsafe
                {
                    return m_pConfigInfo->no_of_dvd_minus_plus_r_dl_drives;
                }
            }
        }

        public ushort NumberOfDVD_Minus_R_DL_Recorders
        {
            get
            {
                unsafe
                {
                    return m_pConfigInfo->no_of_dvd_minus_r_dl_drives;
                }
            }
        }

        public ushort NumberOfDVD_Plus_R_DL_Recorders
        {
            get
            {
                unsafe
                {
                    return m_pConfigInfo->no_of_dvd_plus_r_dl_drives;
                }
            }
        }

        public ushort NumberOfBD_Recorders
        {
            get
            {
                unsafe
                {
                    return m_pConfigInfo->no_of_bd_drives;
                }
            }
        }

        public ushort NumberOfBDRam_Recorders
        {
            get
            {
                unsafe
                {
                    return m_pConfigInfo->no_of_bd_ram_drives;
                }
            }
        }

        public ushort NumberOfHDDVD_Recorders
        {
            get
            {
                unsafe
                {
                    return m_pConfigInfo->no_of_hddvd_drives;
                }
            }
        }

        public AutoloaderType AutoloaderType
        {
            get
            {
                unsafe
                {
                    // The raw code is cast to eAlType and translated on every read, so a code the
                    // mapping does not list comes back as Unknown.
                    return MapAlTypeToAutoloaderType((eAlType)m_pConfigInfo->alType);
                }
            }
        }

        public string[] Extensions
        {
            get
            {
                // ToArray returns a fresh array, so callers cannot add to or reorder the internal
                // list through it.
                return m_pExtensionList.ToArray();
            }
        }

        public string Name
        {
            get
            {
                unsafe
                {
                    // The string constructor reads from the first element up to the first zero
                    // terminator, so a buffer whose first element is zero yields an empty string.
                    // Company, Description, Comment and ImageDirectory read their buffers the same
                    // way.
                    return new string(&m_pConfigInfoEx->serverName[0]);
                }
            }
        }

        public string Company
        {
            get
            {
                unsafe
                {
                    return new string(&m_pConfigInfoEx->company[0]);
                }
            }
        }

        public string Description
        {
            get
            {
                unsafe
                {
                    return new string(&m_pConfigInfoEx->desc[0]);
                }
            }
        }

        public string Comment
        {
            get
            {
                unsafe
                {
                    return new string(&m_pConfigInfoEx->comment[0]);
                }
            }
        }
        public bool DefectManagement
        {
            get
            {
                unsafe
                {
                    return m_pConfigInfo->defect_management == 0 ? false : true;
                }
            }
        }

        public string ImageDirectory
        {
            get
            {
                unsafe
                {
                    return new string(&m_pConfigInfoEx->imagepath[0]);
                }
            }
        }
        /// <summary>
        /// Takes over the values of both records and the extension list; this instance keeps its
        /// own memory, so pointers handed out earlier stay valid.
        /// </summary>
        public unsafe void Copy(Configuration configuration)
        {
            // The null check runs before any write, so a null argument leaves this instance
            // unchanged.
            if (configuration == null)
                throw new ArgumentNullException("configuration");

            *m_pConfigInfo = *configuration.m_pConfigInfo;
            *m_pConfigInfoEx = *configuration.m_pConfigInfoEx;
            // A new list is built from the source's items, so later ExtractExtensions calls on
            // either instance do not show up in the other.
            m_pExtensionList = new List<string>(configuration.m_pExtensionList);
        }

        /// <summary>
        /// Returns the owned pointer itself so query code can fill the record in place. The caller
        /// must not free it, and it becomes null after Dispose.
        /// </summary>
        unsafe internal  ConfigInfo_t* GetConfigInfo()
        {
            return m_pConfigInfo;
        }

        /// <summary>
        /// Same contract as GetConfigInfo, for the text record.
        /// </summary>
        unsafe internal  ConfigInfoEx_t* GetConfigInfoEx()
        {
            return m_pConfigInfoEx;
        }

        /// <summary>
        /// Appends the non-empty Extension values found in an XML command-line table. Null or empty
        /// input adds nothing, and calling again adds to the existing entries, duplicates included.
        /// </summary>
        internal void ExtractExtensions(string commandLineTable)
        {
            if (!string.IsNullOrEmpty(commandLineTable))
            {
                XmlDocument commandLineTableXml = new XmlDocument();
                if (commandLineTableXml != null)
                {
                    try
                    {
                        // With XmlResolver set to null, the parser loads no external DTDs or
                        // entities that the text refers to.
                        commandLineTableXml.XmlResolver = null;
                        commandLineTableXml.LoadXml(commandLineTable);
                        XmlNamespaceManager nsmgr = new XmlNamespaceManager(commandLineTableXml.NameTable);
                        // The XPath needs a prefix bound to the table's namespace. Elements in the
                        // document must use this namespace URI, or the query matches nothing.
                        nsmgr.AddNamespace("cl", "http://tempuri.org/CmdlineTab.xsd");
                        // Example: a table with three Entry elements whose Extension texts are
                        // "iso", "" and "bin" adds two items, "iso" and "bin", in document order.
                        XmlNodeList entryList = commandLineTableXml.SelectNodes("/cl:CmdlineTable/cl:Entry/cl:Extension", nsmgr);
                        for (int i = 0; i < entryList.Count; i++)
                        {
                            XmlNode entry = entryList[i];
                            if (entry != null && !string.IsNullOrEmpty(entry.InnerText))
                            {
                                m_pExtensionList.Add(entry.InnerText);
                            }
                        }
                    }
                    catch (System.Xml.XmlException)
                    {

                    }
                }

            }
        }

        /// <summary>
        /// Translates the native autoloader code to the public enum. Codes absent from the switch
        /// keep the initial Unknown value, so an unlisted code yields Unknown instead of throwing.
        /// </summary>
        static AutoloaderType MapAlTypeToAutoloaderType(eAlType alType)
        {
            AutoloaderType autoType = AutoloaderType.Unknown;

            switch (alType)
            {
                case 0: autoType = AutoloaderType.Unknown; break;
                case eAlType.AlDelta3: autoType = AutoloaderType.LSK_Delta3; break;
                case eAlType.AlDelta5: autoType = AutoloaderType.LSK_Delta5; break;
                case eAlType.AlDelta7: autoType = AutoloaderType.LSK_Delta7; break;
                case eAlType.AlDiscJet3: autoType = AutoloaderType.LSK_DiscJet3; break;
                case eAlType.AlDiscJet4: autoType = AutoloaderType.LSK_DiscJet4; break;
                case eAlType.AlDiscJet7: autoType = AutoloaderType.LSK_DiscJet7; break;
                case eAlType.AlEagleBus: autoType = AutoloaderType.LSK_EagleBus; break;
                case eAlType.AlGamma2: autoType = AutoloaderType.LSK_Gamma2; break;
                case eAlType.AlGamma4: autoType = AutoloaderType.LSK_Gamma4; break;
                case eAlType.AlGamma8: autoType = AutoloaderType.LSK_Gamma8; break;
                case eAlType.AlShuttle: autoType = AutoloaderType.LSK_Shuttle; break;
                case eAlType.AlRobot7: autoType = AutoloaderType.Pelbevan_RobotChamp7; break;
                case eAlType.AlSam2: autoType = AutoloaderType.Pelbevan_Samurai2; break;
                case eAlType.AlSam4: autoType = AutoloaderType.Pelbevan_Samurai4; break;
                case eAlType.AlSam8: autoType = AutoloaderType.Pelbevan_Samurai8; break;
                case eAlType.AlAPS2: autoType = AutoloaderType.Trace_APS; break;
                case eAlType.AlPW4: autoType = AutoloaderType.Trace_PW4; break;
                case eAlType.AlPS4: autoType = AutoloaderType.Trace_PS4; break;
                case eAlType.AlDP_II: autoType = AutoloaderType.Primera_DP_II; break;
                case eAlType.AlDP_Pro: autoType = AutoloaderType.Primera_DP_PRO; break;
                case eAlType.AlDP_XR: autoType = AutoloaderType.Primera_DP_XR; break;
                case eAlType.AlDelta7PC: autoType = AutoloaderType.LSK_Delta7PC; break;
                case eAlType.AlPW2: autoType = AutoloaderType.Trace_PW2; break;
                case eAlType.AlPS2: autoType = AutoloaderType.Trace_PS2; break;
                case eAlType.AlAlpha: autoType = AutoloaderType.LSK_Alpha; break;
                case eAlType.AlOmegaPro: autoType = AutoloaderType.LSK_OmegaPro; break;
                case eAlType.AlManual: autoType = AutoloaderType.Rimage_Manual; break;
                case eAlType.Al2000i: autoType = AutoloaderType.Rimage_2000i; break;
                case eAlType.AlYOKOHAMA: autoType = AutoloaderType.AllProSol_Apollo; break;
                case eAlType.AlADR_Cyclone: autoType = AutoloaderType.ADR_Cyclone; break;
                case eAlType.AlCopyPro_MiniMax: autoType = AutoloaderType.CopyPro_MiniMax; break;
                case eAlType.AlWP55T: autoType = AutoloaderType.Pelbevan_WP55T; break;
                case eAlType.AlWP55B: autoType = AutoloaderType.Pelbevan_WP55B; break;
                case eAlType.AlWP3100: autoType = AutoloaderType.Pelbevan_WP3100; break;
                case eAlType.AlNP4XR: autoType = AutoloaderType.Primera_DP_XRP; break;
                case eAlType.AlNP4PRO: autoType = AutoloaderType.Primera_DP_PRO_XI; break;
                case eAlType.AlNP4400: autoType = AutoloaderType.Primera_DP_4100; break;
            }

            return autoType;
        }
        /// <summary>
        /// With disposing true, CommonExit runs twice, and its null checks make the second call a
        /// no-op. With false, from the finalizer, it runs once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
                CommonExit();
			}
			// Release unmanaged resources
            CommonExit();

		}

        /// <summary>
        /// SuppressFinalize follows the release so the finalizer does not run Dispose(false) again
        /// for this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
	}
}
