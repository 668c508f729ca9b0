/*
 * xUnit tests that load a job list through a reader from Factory.CreateReader and check what it
 * parses. One test reads a sample list resolved from the working directory and checks three jobs
 * with advanced, raw and command-line print settings. The other writes a temporary list with a
 * rejected line and expects an exception, one logged error naming that line, and an empty job
 * list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using dllsdk;
using PoINT.DORRODOR.Net;
using PoINT.Tools.Logging;
using Publisher.SDK;
using Xunit;

namespace dllsdk.Tests
{
    public class JobListTests
    {
        [Fact]
        public void SampleJobListGivesItsJobs()
        {
            string list = Path.GetFullPath("SampleJobList.txt");
            // Expected paths are built from this folder, because relative names in the list are
            // asserted to come back joined to the list's own directory.
            string folder = Path.GetDirectoryName(list);
            using (ISdkReader reader = Factory.CreateReader("en"))
            {
                reader.LoadFile(list, "localhost");

                Assert.Equal(3, reader.JobList.Count);
                Job label = reader.JobList[0];
                Assert.Equal(JobType.Sdk, label.Type);
                Assert.Equal(Path.Combine(folder, "sample.iso"), label.ImageFile);
                Assert.Equal(2, label.NumberOfCopies);
                // Each job keeps the path of the list file it was read from.
                Assert.Equal(list, label.PjlFilePath);
                Assert.Equal(PrintType.Advanced, label.PrintJob.Type);
                Assert.Equal(Path.Combine(folder, "label.btw"), label.PrintJob.LabelData.File);
                Assert.Equal(Path.Combine(folder, "label.dat"), label.PrintJob.LabelData.Data.File);
                // A label with no computer given yields an empty string, not null.
                Assert.Equal("", label.PrintJob.LabelData.Computer);
                Assert.False(label.PrintJob.LabelData.IsOdbc);
                Assert.Equal(100, label.PrintJob.SerialNumber);
                Assert.True(label.PrintJob.EnableRotation);
                Assert.False(label.PrintJob.EnablePrintBefore);

                Job raw = reader.JobList[1];
                Assert.Equal(1, raw.NumberOfCopies);
                Assert.Equal(PrintType.Raw, raw.PrintJob.Type);
                Assert.Equal(Path.Combine(folder, "archive.prn"), raw.PrintJob.RawData.File);
                Assert.Equal(1, raw.PrintJob.SerialNumber);
                Assert.True(raw.PrintJob.EnablePrintBefore);

                Job commandLine = reader.JobList[2];
                Assert.Equal(3, commandLine.NumberOfCopies);
                Assert.Equal(PrintType.CommandLine, commandLine.PrintJob.Type);
                Assert.Equal("lpr -P discprinter notes.prn", commandLine.PrintJob.CommandLine);
                // Loading the file alone does not mark the reader completed.
                Assert.False(reader.HasCompleted);
            }
        }

        [Fact]
        public void LineTheFormatDoesNotAllowIsTheReadersError()
        {
            string list = Path.GetTempFileName();
            File.WriteAllText(list, "JOB \"a.iso\"\nNUMBEROFCOPIES 1\nCOPIES 2\n");
            List<string> log = new List<string>();
            using (ISdkReader reader = Factory.CreateReader("en"))
            {
                // Keeps only error entries, taking their first argument as the message text.
                reader.LogEntryGenerated += delegate(object sender, SdkLogEventArgs args)
                {
                    if (args.LogType == LogType.Error)
                        log.Add((string)args.Arguments[0]);
                };

                SdkException ex = Assert.Throws<SdkException>(() => reader.LoadFile(list, "localhost"));
                Assert.Equal(SdkErrorCode.InvalidArguments, ex.ErrorCode);
                Assert.Equal(String.Format("Job list \"{0}\", line 3: \"COPIES 2\" is not allowed", list), Assert.Single(log));
                // A failed load leaves no partly read jobs behind.
                Assert.Empty(reader.JobList);
            }
        }
    }
}
