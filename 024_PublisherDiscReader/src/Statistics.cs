/*
 * Keeps copy results per medium and sums them on demand. Each status report goes to UpdateStatus,
 * which stores its counters in a record keyed by the medium number. Those values replace any
 * earlier ones for that medium, and the disc is marked bad when the reported status is a failure
 * state. The public getters walk all records and add them up. UpdateStatus and the summing getters
 * lock the Statistics instance, so a sum never interleaves with an update. Reset empties the
 * records.
 */
using System.Collections.Generic;

namespace Publisher.DiscReader
{
    public class Statistics : IStatistics
    {
        /// <summary>
        /// Last counters reported for one medium; later reports overwrite these values rather than
        /// accumulate them.
        /// </summary>
        private class MediumValues
        {
            private uint numberOfBadDirs;
            private uint numberOfGoodDirs;
            private uint numberOfBadFiles;
            private uint numberOfGoodFiles;
            private uint totalNumberOfTracks;
            private uint numberOfGoodTracks;
            private uint numberOfBadTracks;
            /// <summary>
            /// Reflects only the status of the latest report for this medium.
            /// </summary>
            private bool bDiscBad;

            public uint NumberOfBadDirs
            {
                get { return numberOfBadDirs; }
                set { numberOfBadDirs = value; }
            }

            public uint NumberOfGoodDirs
            {
                get { return numberOfGoodDirs; }
                set { numberOfGoodDirs = value; }
            }

            public uint NumberOfBadFiles
            {
                get { return numberOfBadFiles; }
                set { numberOfBadFiles = value; }
            }

            public uint NumberOfGoodFiles
            {
                get { return numberOfGoodFiles; }
                set { numberOfGoodFiles = value; }
            }

            public uint TotalNumberOfTracks
            {
                get { return totalNumberOfTracks; }
                set { totalNumberOfTracks = value; }
            }

            public uint NumberOfBadTracks
            {
                get { return numberOfBadTracks; }
                set { numberOfBadTracks = value; }
            }

            public uint NumberOfGoodTracks
            {
                get { return numberOfGoodTracks; }
                set { numberOfGoodTracks = value; }
            }

            public bool IsDiscBad
            {
                get { return bDiscBad; }
                set { bDiscBad = value; }
            }
        }

        /// <summary>
        /// Keyed by medium number: one entry per medium that has reported and has not been removed
        /// by a no-disc load report.
        /// </summary>
        private Dictionary<uint, MediumValues> statistics;

        internal Statistics()
        {
            statistics = new Dictionary<uint, MediumValues>();
            this.Reset();
        }

        internal void Reset()
        {
            // Empties all per-medium records, so every total returns to zero.
            statistics.Clear();
        }

        /// <summary>
        /// Takes the same instance lock as the summing getters.
        /// </summary>
        internal void UpdateStatus(NativeMethods.alcCopyStat copyStatus)
        {
            lock (this)
            {
                // Derived from this report alone. A medium first reported as FileBad and later as
                // DiscGood ends up not bad, because the later report overwrites the flag.
                bool isDiscBad = false;

                // The failure states that mark a disc bad include DirGoodCreationError and
                // LoadBad, as well as the error, bad file, bad directory, bad track and bad disc
                // states.
                if (copyStatus.Status == NativeMethods.alcCopyStatus.alcJS_DiscBad ||
                    copyStatus.Status == NativeMethods.alcCopyStatus.alcJS_DirBad ||
                    copyStatus.Status == NativeMethods.alcCopyStatus.alcJS_DirBadCreationError ||
                    copyStatus.Status == NativeMethods.alcCopyStatus.alcJS_DirGoodCreationError ||
                    copyStatus.Status == NativeMethods.alcCopyStatus.alcJS_Error ||
                    copyStatus.Status == NativeMethods.alcCopyStatus.alcJS_DirBad ||
                    copyStatus.Status == NativeMethods.alcCopyStatus.alcJS_FileBad ||
                    copyStatus.Status == NativeMethods.alcCopyStatus.alcJS_FileBadCreationError ||
                    copyStatus.Status == NativeMethods.alcCopyStatus.alcJS_TrackBad ||
                    copyStatus.Status == NativeMethods.alcCopyStatus.alcJS_LoadBad)
                {
                    isDiscBad = true;
                }

                if (statistics.ContainsKey(copyStatus.MediaNo))
                {
                    // A no-disc load report drops the medium's record, so the medium no longer
                    // counts toward any total or NumberOfMedia.
                    if (copyStatus.Status == NativeMethods.alcCopyStatus.alcJS_LoadNoDisc)
                    {
                        statistics.Remove(copyStatus.MediaNo);
                    }
                    else
                    {
                        // Counters are assigned, not added: a medium reported first with 5 good
                        // files and then with 7 contributes 7.
                        statistics[copyStatus.MediaNo].NumberOfBadDirs = copyStatus.NoOfBadDirsCopied;
                        statistics[copyStatus.MediaNo].NumberOfGoodDirs = copyStatus.NoOfGoodDirsCopied;
                        statistics[copyStatus.MediaNo].NumberOfBadFiles = copyStatus.NoOfBadFilesCopied;
                        statistics[copyStatus.MediaNo].NumberOfGoodFiles = copyStatus.NoOfGoodFilesCopied;
                        statistics[copyStatus.MediaNo].TotalNumberOfTracks = copyStatus.TotalNoOfTracks;
                        statistics[copyStatus.MediaNo].NumberOfBadTracks = copyStatus.NoOfBadTracks;
                        statistics[copyStatus.MediaNo].NumberOfGoodTracks = copyStatus.NoOfGoodTracks;
                        statistics[copyStatus.MediaNo].IsDiscBad = isDiscBad;
                    }
                }
                else
                {
                    // The first report for a medium number creates its record; this branch runs
                    // for any status, including a no-disc load report.
                    MediumValues mv = new MediumValues();

                    mv.NumberOfBadDirs = copyStatus.NoOfBadDirsCopied;
                    mv.NumberOfGoodDirs = copyStatus.NoOfGoodDirsCopied;
                    mv.NumberOfBadFiles = copyStatus.NoOfBadFilesCopied;
                    mv.NumberOfGoodFiles = copyStatus.NoOfGoodFilesCopied;
                    mv.TotalNumberOfTracks = copyStatus.TotalNoOfTracks;
                    mv.NumberOfBadTracks = copyStatus.NoOfBadTracks;
                    mv.NumberOfGoodTracks = copyStatus.NoOfGoodTracks;
                    mv.IsDiscBad = isDiscBad;

                    statistics.Add(copyStatus.MediaNo, mv);
                }
            }
        }

        /// <summary>
        /// Sums are read under the lock used by UpdateStatus, so enumerating never overlaps an
        /// update from the copy thread.
        /// </summary>
        public int NumberOfGoodDirs
        {
            get
            {
                int numberOfGoodDirs = 0;
                lock (this)
                foreach (MediumValues mv in statistics.Values)
                {
                    // The uint is cast to int; unless checked arithmetic is enabled, a value above
                    // int.MaxValue wraps to a negative number, and the running sum can overflow
                    // the same way.
                    numberOfGoodDirs += (int)mv.NumberOfGoodDirs;
                }
                return numberOfGoodDirs;
            }
        }

        public int NumberOfBadDirs
        {
            get
            {
                int numberOfBadDirs = 0;
                lock (this)
                foreach (MediumValues mv in statistics.Values)
                {
                    numberOfBadDirs += (int)mv.NumberOfBadDirs;
                }
                return numberOfBadDirs;
            }
        }

        public int NumberOfGoodFiles
        {
            get
            {
                int numberOfGoodFiles = 0;
                lock (this)
                foreach (MediumValues mv in statistics.Values)
                {
                    // Example: if media 1 and 2 last reported 5 and 3 good files, this returns 8.
                    numberOfGoodFiles += (int)mv.NumberOfGoodFiles;
                }
                return numberOfGoodFiles;
            }
        }

        public int NumberOfBadFiles
        {
            get
            {
                int numberOfBadFiles = 0;
                lock (this)
                foreach (MediumValues mv in statistics.Values)
                {
                    // These sums ignore IsDiscBad, so bad files on every medium are included
                    // whatever that disc's flag says.
                    numberOfBadFiles += (int)mv.NumberOfBadFiles;
                }
                return numberOfBadFiles;
            }
        }

        public int NumberOfBadDiscs
        {
            get
            {
                int numberOfBadDiscs = 0;
                lock (this)
                foreach (MediumValues mv in statistics.Values)
                {
                    // Counts media, not failures: a medium with several bad reports counts once,
                    // and only if its latest report was a failure state.
                    if (mv.IsDiscBad)
                    {
                        numberOfBadDiscs++;
                    }
                }
                return numberOfBadDiscs;
            }
        }

        public int TotalNumberOfTracks
        {
            get
            {
                int totalNumberOfTracks = 0;
                lock (this)
                foreach (MediumValues mv in statistics.Values)
                {
                    // Sums the track totals of every medium still held, whether those tracks were
                    // good or bad.
                    totalNumberOfTracks += (int)mv.TotalNumberOfTracks;
                }
                return totalNumberOfTracks;
            }
        }

        public int NumberOfGoodTracks
        {
            get
            {
                int numberOfGoodTracks = 0;
                lock (this)
                foreach (MediumValues mv in statistics.Values)
                {
                    numberOfGoodTracks += (int)mv.NumberOfGoodTracks;
                }
                return numberOfGoodTracks;
            }
        }

        public int NumberOfBadTracks
        {
            get
            {
                int numberOfBadTracks = 0;
                lock (this)
                foreach (MediumValues mv in statistics.Values)
                {
                    numberOfBadTracks += (int)mv.NumberOfBadTracks;
                }
                return numberOfBadTracks;
            }
        }

        public int NumberOfMedia
        {
            get
            {
                // Counts records, so each distinct medium number counts once however many reports
                // it sent; this getter does not take the lock.
                return statistics.Count;
            }
        }
    }
}
