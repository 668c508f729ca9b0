/*
 * Builds a raw disc image file from a directory on the server through the SDK. The constructor
 * first authorizes the SDK with a time-dependent code; on failure it sets a UID path derived from
 * the communication server's path and retries. It then keeps the SDK instance and defaults to UDF.
 * Callers set ImagePath, and optionally VolumeName, FileSystems and MediaType, then call
 * CreateImage. CreateImage mounts a volume on an image device, adds the source directory and
 * writes the image.
 */
using System;
using System.Text;
using System.IO;
using PoINT.AVSDK;
using PoINT.AVSDK.Base;
using PoINT.AVSDK.IO;

namespace Publisher.Web
{
    public class ImageBuilder
    {
        //Structures
        public class Authorization
        {
            /// <summary>
            /// Number of entries in ad, and the length of the array GetByteArray returns.
            /// </summary>
            private const uint AUTHORIZATION_DATA_LENGTH = 8;
            private uint[] ad;

            //Die Daten werden über eine Exklusiv-Oder-Verknüpfung (XOR)
            //mit der aktuellen UTC-Minutenzahl verschlüsselt.
            public Authorization()
            {
                ad = new uint[] { 0, 0, 0, 0, 0, 0, 0, 0 };
                ENCODE_AUTHORIZATION_DATA();
            }

            private void ENCODE_AUTHORIZATION_DATA()
            {
                // The minute is read once, so every entry is XORed with the same value even if the
                // clock ticks during the loop.
                byte byMinutes = (byte)DateTime.UtcNow.Minute;
                for (uint i = 0; i < AUTHORIZATION_DATA_LENGTH; i++)
                {
                    ad[i] ^= byMinutes;
                }
            }

            /// <summary>
            /// Each uint is cast to byte, which keeps only its low 8 bits; the result has one byte
            /// per entry.
            /// </summary>
            public byte[] GetByteArray()
            {
                byte[] data = new byte[AUTHORIZATION_DATA_LENGTH];
                for (int i = 0; i < ad.Length; i++)
                {
                    data[i] = (byte)ad[i];
                }
                return data;
            }

            public override string ToString()
            {
                StringBuilder builder = new StringBuilder();

                // Each value becomes one char, so the string has one character per entry.
                foreach (uint value in ad)
                {
                    char character = (char)value;
                    builder.AppendFormat(character.ToString());
                }

                return builder.ToString();
            }
        }

        //Mitglieder
        private string m_imagePath;
        private string m_volumeName;
        private AvSDK m_avsdk;

        private FileSystems m_fileSystems;
        private MediaItem m_mediaItem;

        //Konstruktoren
        public ImageBuilder()
        {
            // Authorization runs before GetInstance. Its result is not checked here, and its
            // failures are only logged.
            AuthorizeAvSDK();

            m_avsdk = AvSDK.GetInstance();
            m_fileSystems = FileSystems.UDF;
        }

        void AVSDK_MessageReceived(object sender, AvMessageEventArgs e)
        {
            StringBuilder builder = new StringBuilder();
            // Joins the text of every message in the event with " - " and writes one console line.
            foreach (avMsgItem message in e.Messages)
            {
                if (builder.Length > 0)
                {
                    builder.AppendFormat(" - ");
                }
                builder.AppendFormat(message.lpStr);
            }
            Console.WriteLine(builder.ToString());
        }

        private static bool AuthorizeAvSDK()
        {
            bool success = true;
            try
            {
                Authorization auth = new Authorization();
                string uidPath = GetUIDPath();

                // The first attempt runs without a UID path. Only if it fails is the path set and
                // authorization retried, with the same data.
                if (!AvCommon.AvAuthorize(auth.GetByteArray()))
                {
                    avErr err = 0;
                    if (AvCommon.AvSetUidPath(IntPtr.Zero, ref err, uidPath))
                    {
                        success = AvCommon.AvAuthorize(auth.GetByteArray());
                    }
                    else if (err != avErr.AVE_NO_ERROR && err != avErr.AVE_INTERNAL)
                    {
                        success = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception, for example from the remote GetServerPath call, is logged, and
                // success keeps its initial true.
                Reporting.WriteLogEntry("ImageBuilder", "Failed to authorize avsdk. {0}", ex.Message);
            }
            return success;
        }

        private static string GetUIDPath()
        {
            CommunicationManager communicationManager = CommunicationManager.GetInstance();
            string uidPath = communicationManager.GetServerPath();
            // Uses a sibling folder of the server path: D:\Srv\bin\Server.exe gives D:\Srv\bin,
            // and then D:\Srv\bin\CDserver.
            uidPath = Path.GetDirectoryName((uidPath));
            uidPath = Path.Combine(uidPath, "CDserver");
            return uidPath;
        }

        //Methoden
        public void CreateImage(string filePathOnServer)
        {
            if (string.IsNullOrEmpty(filePathOnServer))
            {
                throw new ArgumentNullException("filePathOnServer");
            }
            // ImagePath must be set before this call; the exception names the field rather than a
            // parameter.
            if (string.IsNullOrEmpty(m_imagePath))
            {
                throw new ArgumentNullException("m_imagePath");
            }
            
            DataVolumeOptions dataVolumeOptions = new DataVolumeOptions(avVolFormat.avVF_GENDATA);

            dataVolumeOptions.FileSystems = MapFileSystems(m_fileSystems);
            if (!string.IsNullOrEmpty(m_volumeName))
            {
                dataVolumeOptions.VolumeId = m_volumeName;
            }

            ImageOptions imageOptions = new ImageOptions();
            imageOptions.Type = avImageType.avIT_Raw;
            imageOptions.BlockSize = UInt32.MaxValue;

            // Without a MediaType the image is set up for CD-R; with one, the item's SDK media
            // type and capacity are used.
            if (m_mediaItem == null)
            {
                imageOptions.MediaType = avMediaType.avMT_CdR;
                imageOptions.Capacity = UInt32.MaxValue;
            }
            else
            {
                imageOptions.MediaType = m_mediaItem.AvMediaType;
                imageOptions.Capacity = m_mediaItem.Capacity;
            }

            // The image file is created at ImagePath, and the volume is given that file's folder.
            // The using blocks dispose the volume before the device.
            using (Device device = new Device(m_imagePath, imageOptions))
            using (Volume rootVolume = new Volume(dataVolumeOptions, Path.GetDirectoryName(m_imagePath)))
            {
                rootVolume.Mount(device);
                try
                {
                    AvDirectory image = new AvDirectory(true);
                    image.SourcePath = filePathOnServer;
                    rootVolume.Add(image);
                    rootVolume.WriteDisc(true);
                }
                finally
                {
                    // Unmount runs even if adding or writing throws, and before the volume and
                    // device are disposed.
                    rootVolume.Unmount();
                }
            }
        }

        /// <summary>
        /// Tests each flag separately, so ISO9660_1 | UDF gives AV_VOFS_ISO | AV_VOFS_UDF. With no
        /// recognised flag set, the result falls back to UDF alone.
        /// </summary>
        private static avFileSystems MapFileSystems(FileSystems fileSystems)
        {
            avFileSystems avFS = 0;
            if ((fileSystems & FileSystems.ISO9660_1) > 0)
            {
                avFS |= avFileSystems.AV_VOFS_ISO;
            }
            if ((fileSystems & FileSystems.ISO9660_2) > 0)
            {
                avFS |= avFileSystems.AV_VOFS_JOLIET;
            }
            if ((fileSystems & FileSystems.UDF) > 0)
            {
                avFS |= avFileSystems.AV_VOFS_UDF;
            }
            if (avFS == 0)
            {
                avFS = avFileSystems.AV_VOFS_UDF;
            }
            return avFS;
        }

        //Eigenschaften
        public string ImagePath
        {
            get { return m_imagePath; }
            set { m_imagePath = value; }
        }

        public string VolumeName
        {
            get { return m_volumeName; }
            set { m_volumeName = value; }
        }

        public FileSystems FileSystems
        {
            get { return m_fileSystems; }
            set { m_fileSystems = value; }
        }

        public MediaItem MediaType
        {
            get { return m_mediaItem; }
            set { m_mediaItem = value; }
        }
    }
}
