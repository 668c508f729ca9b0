namespace PoINT.DORRODOR.Tools
{
    using System;
    using System.IO;
    using System.Drawing;
    using PoINT.LabelEditor;
    using PoINT.LabelEditor.Core;
    using PoINT.DORRODOR.Net;
    using Publisher.Tools;

    /// <summary>
    /// Represents a print label.
    /// </summary>
    internal class PrintLabelInfo
    {
        #region Member Variables
        string _labelPath;
        const string BARTENDER_EXTENSION = ".btw";
        const string RAW_EXTENSION = ".prn";
        ILabel _label = null;
        #endregion

        /// <summary>
        /// Defalut Constructor.
        /// </summary>
        /// <param name="labelPath"></param>
        public PrintLabelInfo(string labelPath)
        {
            _labelPath = labelPath;
            LoadLabel();
        }

        /// <summary>
        /// Gets the preview image for the label.
        /// </summary>
        public Image Preview
        {
            get
            {
                Image preview = null;
                if (_label != null)
                {
                    if (_label.PrintPreview != null)
                    {
                        preview = _label.PrintPreview.Preview;
                    }
                }
                return preview;
            }
        }

        /// <summary>
        /// Gets the description for the label.
        /// </summary>
        public string Description
        {
            get
            {
                string description = null;

                if (_label != null)
                {
                    description = _label.Description;
                }

                return description;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the label
        /// is a raw file.
        /// </summary>
        public bool IsRawFile
        {
            get
            {
                bool isRaw = false;
                if (!string.IsNullOrEmpty(_labelPath))
                {
                    isRaw = string.Compare(Path.GetExtension(_labelPath), RAW_EXTENSION, true) == 0;
                }
                return isRaw;
            }
        }

        /// <summary>
        /// Gets a value indicating whether a label is advanced. An advanced
        /// label uses a proprietary markup language to describe its layout.
        /// </summary>
        public bool IsAdvancedFile
        {
            get
            {
                return this.IsLabelEditorFile || this.IsBartenderFile;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the label was a Label Editor 
        /// label.
        /// </summary>
        public bool IsLabelEditorFile
        {
            get
            {
                return (_label != null);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the label is a Bartender label.
        /// </summary>
        private bool IsBartenderFile
        {
            get
            {
                bool isBartender = false;
                if (!string.IsNullOrEmpty(_labelPath))
                {
                    isBartender = string.Compare(Path.GetExtension(_labelPath),
                        BARTENDER_EXTENSION, true) == 0;
                }
                return isBartender;
            }
        }

        /// <summary>
        /// Returns a value indicating whether the label was a command line label.
        /// A label is defined to be a command line label if its extension is one of
        /// the print extensions supported by the device.
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public bool IsCommandLineFile(Device device)
        {
            bool isCommandLine = false;
            if (device != null)
            {
                if (!string.IsNullOrEmpty(_labelPath))
                {
                    string[] extensions = device.SupportedPrintExtensions;
                    string labelExtension = Path.GetExtension(_labelPath);

                    if (!string.IsNullOrEmpty(labelExtension))
                    {
                        if (extensions == null)
                        {
                            Reporting.WriteDebugLogMessage(global::PoINT.Tools.Logging.LogType.Warning, "The list of supported extensions for device '{0}' is invalid.", device.Name);
                        }
                        else
                        {
                            NormalizeExtensions(extensions);
                            foreach (string extension in extensions)
                            {
                                if (string.Compare(labelExtension, extension, true) == 0)
                                {
                                    isCommandLine = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return isCommandLine;
        }

        /// <summary>
        /// Some extensions might not have points as prefixes.
        /// </summary>
        /// <param name="supportedExtensions"></param>
        private static void NormalizeExtensions(string[] supportedExtensions)
        {
            for (int i = 0; i < supportedExtensions.Length; i++)
            {
                if (!supportedExtensions[i].StartsWith("."))
                {
                    supportedExtensions[i] = "." + supportedExtensions[i];
                }
            }
        }

        /// <summary>
        /// Takes care of loading of the label.
        /// </summary>
        private void LoadLabel()
        {
            _label = null;
            if (!string.IsNullOrEmpty(_labelPath))
            {
                try
                {
                    _label = BasicOperations.LoadLabelInterfaceFromDisc(_labelPath);
                }
                catch { }
            }
        }
    }
}
