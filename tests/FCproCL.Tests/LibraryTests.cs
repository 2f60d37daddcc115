/*
 * Exercises JobsManager the way a caller would, against the conversion server that the shared
 * "Server" fixture starts. Each test builds a manager with a unique temporary folder that holds
 * the source files, the outputs and the log. The tests then drive the public cycle: queue files
 * with AddFiles, Start, poll GetJobsCount until the queue drains, then Stop. After that they check
 * the files written, JobError and the log text, calling FlushLog first wherever the line they
 * check may still be buffered.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using FCProConvert;
using Xunit;

namespace FCproCL.Tests
{
    /// <summary>
    /// FCProConvert's JobsManager as its callers use it, against the stand-in server.
    /// </summary>
    [Collection("Server")]
    public class LibraryTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for every test, so each test gets its own folder, and Dispose
        /// removes it with everything in it.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "fcpro-lib-" + Guid.NewGuid().ToString("N"));
        readonly string url;
        readonly JobsManager manager;

        public LibraryTests(Server server)
        {
            url = server.Url;
            Directory.CreateDirectory(dir);
            manager = new JobsManager(url, "admin", "secret", 10, 2);
            // Keeping the log inside dir means Dispose deletes it too, and no test can see another
            // test's log.
            manager.LOGFilepath = Path.Combine(dir, "log.txt");
        }

        string Write(string name, string text)
        {
            string f = Path.Combine(dir, name);
            File.WriteAllText(f, text);
            return f;
        }

        /// <summary>
        /// An absent log file reads as empty, so assertions on the log still work before the first
        /// write and after ClearLog.
        /// </summary>
        string Log
        {
            get { return File.Exists(manager.LOGFilepath) ? File.ReadAllText(manager.LOGFilepath) : ""; }
        }

        [Fact]
        public void WorkersConvertQueuedFilesOncePerNameWhateverItsCase()
        {
            string a = Write("a.txt", "first");
            // Three paths go in but two jobs come out: the uppercased copy of a's full path counts
            // as the same name as a.
            manager.AddFiles(new[] { a, a.ToUpperInvariant(), Write("b.txt", "second") }, Path.Combine(dir, "out"), false);
            Assert.Equal(2, manager.GetJobsCount());
            manager.Start();
            // This waits at most 600 × 100 ms = 60 s and stops early once the queue is empty.
            for (int i = 0; i < 600 && manager.GetJobsCount() > 0; i++)
                Thread.Sleep(100);
            manager.Stop();
            // Each output takes its source's base name with a .pdf extension, in the out folder
            // passed to AddFiles.
            Assert.True(File.Exists(Path.Combine(dir, "out", "a.pdf")));
            Assert.True(File.Exists(Path.Combine(dir, "out", "b.pdf")));
            Assert.Equal(JobError.SUCCESS, manager.JobError);
        }

        [Fact]
        public void FailedJobsLeaveTheQueue()
        {
            // A source file removed before its upload ran.
            manager.AddFiles(new[] { Path.Combine(dir, "gone.txt") }, dir, false);
            manager.Start();
            for (int i = 0; i < 300 && manager.GetJobsCount() > 0; i++)
                Thread.Sleep(100);
            // A failed job is dropped rather than kept in the queue, and the failure shows up in
            // JobError instead.
            Assert.Equal(0, manager.GetJobsCount());
            Assert.NotEqual(JobError.SUCCESS, manager.JobError);

            // A server that cannot be reached: the upload and then the status call fail.
            JobsManager offline = new JobsManager("http://127.0.0.1:1/FileConverterProSOAP", "admin", "secret", 10, 1);
            offline.LOGFilepath = manager.LOGFilepath;
            // A source whose job failed is expected in ErrorFolder under its own file name.
            offline.ErrorFolder = Path.Combine(dir, "err");
            offline.AddFiles(new[] { Write("a.txt", "a") }, dir, false);
            offline.Start();
            for (int i = 0; i < 300 && offline.GetJobsCount() > 0; i++)
                Thread.Sleep(100);
            Assert.Equal(0, offline.GetJobsCount());
            Assert.True(File.Exists(Path.Combine(dir, "err", "a.txt")));
        }

        [Fact]
        public void CancelsEmptyTheQueue()
        {
            string a = Write("a.txt", "a");
            manager.AddFiles(new[] { a }, dir, false);
            manager.CancelJobs();
            Assert.Equal(0, manager.GetJobsCount());
            // No FlushLog comes before this read, so the "Cancelled: <path>" line has to reach the
            // file through CancelJobs itself.
            Assert.Contains("Cancelled: " + a, Log);

            // The log is cleared so that the earlier Cancelled line cannot satisfy the check
            // below.
            manager.ClearLog();
            manager.AddFiles(new[] { a }, dir, false);
            manager.CancelTimeoutJobs();
            Assert.Equal(0, manager.GetJobsCount());
            // CancelTimeoutJobs empties the queue just as well, but it logs no Cancelled line.
            Assert.DoesNotContain("Cancelled", Log);
        }

        [Fact]
        public void LogIsWrittenAsCsvOrPlainTextAndCleared()
        {
            manager.LogAsCsv = false;
            manager.AddLogLine("plain");
            manager.FlushLog();
            // Plain format is a bracketed yyyy/MM/dd HH:mm:ss stamp, CRLF, the text, CRLF, then a
            // blank line; the anchors allow nothing else in the file.
            Assert.Matches("^\\[\\d{4}/\\d\\d/\\d\\d \\d\\d:\\d\\d:\\d\\d\\]\r\nplain\r\n\r\n$", Log);
            manager.ClearLog();
            manager.LogAsCsv = true;
            manager.AddLogLine("csv");
            manager.FlushLog();
            // CSV format puts the stamp and the text in two quoted fields, separated by a
            // semicolon and ended by CRLF.
            Assert.Matches("^\"\\[\\d{4}/\\d\\d/\\d\\d \\d\\d:\\d\\d:\\d\\d\\]\";\"csv\"\r\n$", Log);
            manager.ClearLog();
            Assert.Equal("", Log);
        }

        [Fact]
        public void ProfilesAndTheirExtensionsComeFromTheServer()
        {
            // Profiles come back in the server's order, and ToString gives each profile's name.
            Assert.Equal(new[] { "Text", "Image" }, manager.GetProfiles().Select(p => p.ToString()));
            // The profile name is matched without regard to case: "IMAGE" finds the extensions of
            // "Image".
            Assert.Contains("png", manager.GetExtensions("IMAGE"));
            Assert.Empty(manager.GetExtensions("Nonesuch"));

            // The URL can change after construction; an unreachable server then gives an empty
            // list and a logged connection message, not an exception.
            manager.URL = "http://127.0.0.1:1/FileConverterProSOAP";
            Assert.Empty(manager.GetProfiles());
            manager.FlushLog();
            Assert.Contains("Cannot connect to the conversion server", Log);
        }

        [Fact]
        public void ConnectionTestAndServerDetails()
        {
            Assert.True(manager.TestConnection(url, "admin", "secret"));
            Assert.False(manager.TestConnection(url, "", "secret"));
            Assert.False(manager.TestConnection("https://127.0.0.1:1/FileConverterProSOAP", "admin", "secret"));
            // JobError reflects the last call, which is the failed https connection.
            Assert.Equal(JobError.ERR_CONNECT, manager.JobError);
            manager.FlushLog();
            // The empty user name from the second call was logged too, but it only shows up after
            // FlushLog.
            Assert.Contains("Invalid user name", Log);

            string version = "";
            // The starting value −1 lets the assertion prove that GetServerVersion actually wrote
            // average through its ref parameter.
            int pages = 0, average = -1;
            manager.GetServerVersion(ref version, ref pages, ref average);
            Assert.StartsWith("ConvertServer stand-in", version);
            Assert.InRange(pages, 1, 100000);
            Assert.True(average >= 0);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }
    }
}
