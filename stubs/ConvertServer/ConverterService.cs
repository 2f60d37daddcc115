// Stand-in for the conversion server: the service itself (see Program.cs).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Threading;
using FCProConvert.ServiceReference1;

namespace ConvertServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    class ConverterService : IFileConverterProService2
    {
        const int Queued = 2, Converting = 3, Done = 4, Failed = 6, Cancelled = 8;
        const int LinesPerPage = 50;
        const int PageAllowance = 100000;

        class Job
        {
            public string Format, Profile, Label;
            public byte[] Data, Pdf;
            public int Status, Pages;
        }

        readonly List<EngineSettings> profiles = new List<EngineSettings>();
        readonly Dictionary<string, Job> jobs = new Dictionary<string, Job>();
        readonly Queue<Job> queue = new Queue<Job>();
        int pagesConverted;
        double secondsTaken;

        public ConverterService(string profilesFile)
        {
            foreach (string line in File.ReadAllLines(profilesFile))
            {
                int colon = line.IndexOf(':');
                if (line.StartsWith("#") || colon < 0)
                    continue;
                profiles.Add(new EngineSettings
                {
                    SettingsName = line.Substring(0, colon).Trim(),
                    InputFormats = line.Substring(colon + 1).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                });
            }
            Thread worker = new Thread(Work);
            worker.IsBackground = true;
            worker.Start();
        }

        public string GetServerVersion()
        {
            return "ConvertServer stand-in " + GetType().Assembly.GetName().Version;
        }

        public int GetAvailablePages()
        {
            lock (jobs)
                return PageAllowance - pagesConverted;
        }

        public int GetAvgSecPerPage()
        {
            lock (jobs)
                return pagesConverted == 0 ? 0 : (int)Math.Round(secondsTaken / pagesConverted);
        }

        public EngineSettings[] GetSettingsCollection()
        {
            return profiles.ToArray();
        }

        public JobResult UploadJobEx3(string inputFormat, string settingsName, int maxPages, string options, string jobLabel, byte[] data)
        {
            Job job = new Job { Format = inputFormat, Profile = settingsName, Label = jobLabel, Data = data, Status = Queued };
            job.Pages = Math.Min(CountPages(job), maxPages);
            string guid = Guid.NewGuid().ToString();
            lock (jobs)
            {
                jobs[guid] = job;
                queue.Enqueue(job);
                Monitor.Pulse(jobs);
            }
            return new JobResult { JobGuid = guid, JobLabel = jobLabel, PageCount = job.Pages, Status = Queued, CreationDate = DateTime.Now };
        }

        /// <summary>
        /// 0 for a job it does not know.
        /// </summary>
        public int GetStatus(string jobGuid)
        {
            Job job;
            lock (jobs)
                return jobs.TryGetValue(jobGuid ?? "", out job) ? job.Status : 0;
        }

        public byte[] DownloadResult(string jobGuid, int fileIndex, bool removeJob)
        {
            Job job;
            lock (jobs)
            {
                if (!jobs.TryGetValue(jobGuid ?? "", out job) || job.Status != Done || fileIndex != 0)
                    return null;
                if (removeJob)
                    jobs.Remove(jobGuid);
            }
            return job.Pdf;
        }

        public void CancelJob(string jobGuid)
        {
            Job job;
            lock (jobs)
            {
                if (jobs.TryGetValue(jobGuid ?? "", out job) && job.Status < Done)
                    job.Status = Cancelled;
            }
        }

        static bool IsText(Job job)
        {
            return job.Format == "TXT" || job.Format == "CSV" || job.Format == "LOG";
        }

        static int CountPages(Job job)
        {
            if (job.Data.Length == 0)
                return 0;
            if (!IsText(job))
                return 1;
            return (TextLines(job).Length + LinesPerPage - 1) / LinesPerPage;
        }

        static string[] TextLines(Job job)
        {
            return Encoding.UTF8.GetString(job.Data).TrimEnd('\r', '\n').Replace("\r\n", "\n").Split('\n');
        }

        void Work()
        {
            while (true)
            {
                Job job;
                lock (jobs)
                {
                    while (queue.Count == 0)
                        Monitor.Wait(jobs);
                    job = queue.Dequeue();
                    if (job.Status == Cancelled)
                        continue;
                    job.Status = Converting;
                }
                Stopwatch watch = Stopwatch.StartNew();
                byte[] pdf = Convert(job);
                lock (jobs)
                {
                    if (job.Status == Cancelled)
                        continue;
                    job.Pdf = pdf;
                    job.Status = pdf == null ? Failed : Done;
                    if (pdf != null)
                    {
                        pagesConverted += job.Pages;
                        secondsTaken += watch.Elapsed.TotalSeconds;
                    }
                }
            }
        }

        /// <summary>
        /// Null when the profile (the first one if none is named) does not take the format.
        /// </summary>
        byte[] Convert(Job job)
        {
            EngineSettings profile = string.IsNullOrEmpty(job.Profile) ? profiles.FirstOrDefault()
                : profiles.FirstOrDefault(p => string.Equals(p.SettingsName, job.Profile, StringComparison.OrdinalIgnoreCase));
            if (profile == null || !profile.InputFormats.Any(f => string.Equals(f, job.Format, StringComparison.OrdinalIgnoreCase)))
                return null;
            string[] lines = IsText(job) ? TextLines(job)
                : new[] { job.Label + "." + job.Format.ToLowerInvariant(), "Format: " + job.Format, "Size: " + job.Data.Length + " bytes" };
            List<string[]> pages = new List<string[]>();
            for (int i = 0; i < job.Pages; i++)
                pages.Add(lines.Skip(i * LinesPerPage).Take(LinesPerPage).ToArray());
            return Pdf.Write(pages);
        }
    }
}
