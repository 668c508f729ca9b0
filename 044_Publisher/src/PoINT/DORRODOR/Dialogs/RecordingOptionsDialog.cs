using System;
using System.Windows.Forms;

using PoINT.DORRODOR.Net;
using PoINT.DORRODOR.Tools;
using Publisher.Controls;
using Publisher.Dialogs;

namespace PoINT.DORRODOR.Dialogs
{
    /// <summary>
    /// Shows the job options of a job that a job panel is putting together, for the production
    /// unit and the medium selected in the panel's recording options.
    /// </summary>
    internal static class RecordingOptionsDialog
    {
        public static DialogResult ShowDialog(Job job, IProductionUnit productionUnit, MediaItem mediaItem)
        {
            return ShowDialog(job, productionUnit, mediaItem, false);
        }

        /// <summary>
        /// The settings are written into the job when the dialog is closed with OK.
        /// </summary>
        /// <param name="job">The job to be modified</param>
        /// <param name="productionUnit">The selected unit; null for the image recorder</param>
        /// <param name="mediaItem">The selected medium; null leaves the job's medium as it is</param>
        /// <param name="audio">true for an audio CD job, which only CD media suit</param>
        public static DialogResult ShowDialog(Job job, IProductionUnit productionUnit, MediaItem mediaItem, bool audio)
        {
            if (job == null)
            {
                throw new ArgumentNullException("job");
            }

            // The dialog offers the recording speeds of the job's medium, so the job gets the
            // medium selected in the panel first.
            if (mediaItem != null)
            {
                job.MediaType = RecordingOptionsPanel.GetMediaType(mediaItem, (productionUnit != null) ? productionUnit.Device : null);
            }

            using (JobOptionsDialog dialog = new JobOptionsDialog(job, productionUnit, audio))
            {
                return dialog.ShowDialog();
            }
        }
    }
}
