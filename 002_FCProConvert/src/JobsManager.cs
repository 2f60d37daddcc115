/*
 * Runs a pool of worker threads that send local files through a remote conversion service reached
 * over WCF, and logs the result for each file. Callers add files with AddFiles, which stores one
 * FileJob per lowercased path in a shared dictionary. Start then launches the workers and one
 * cancel thread. Each worker claims a job through NextJob and uses its own service client to take
 * the job through upload, status polling and download. It then removes the job and flushes the
 * buffered log. Stop, CancelJobs and CancelTimeoutJobs flag the jobs and queue their ids, and the
 * cancel thread sends those ids to the service one at a time. The log buffer, job dictionary and
 * cancel queue are each locked on the collection itself whenever items are added or removed.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Reflection;
using System.IO;
using System.Diagnostics;
using System.Globalization;
using NETCommon.Shell;
using FCProConvert.Properties;
using FCProConvert.ServiceReference1;
using System.ServiceModel.Security;
using System.ServiceModel;

namespace FCProConvert
{
    public class JobsManager
    {
        private string url = "";
        private string userName = "";
        private string password= "";
        private string profile = "";
        private int maxPages = 100;
        /// <summary>
        /// Timeout in minutes. It sets each job's deadline in Work and the WCF send and receive
        /// timeouts in GetService and InitClient.
        /// </summary>
        private int timeOut = 100;
        private string errorFolder = "";
        /// <summary>
        /// Last error code seen by any worker thread, GetService or TestConnection. Every thread
        /// writes to this one field, so it holds whichever error was recorded most recently.
        /// </summary>
        internal JobError jobError;
        /// <summary>
        /// Cached result of the last GetErrorCount call; ClearErrors resets it to zero.
        /// </summary>
        private int errorCount = 0;
        /// <summary>
        /// Log path set by the caller. When it is empty, GetLogFilePath falls back to the
        /// per-application default.
        /// </summary>
        internal string logFilepath = "";
        private bool logAsCsv = true;

        /// <summary>
        /// Pending and active jobs, keyed by the lowercased file path. Adding the same file again
        /// with different casing is skipped.
        /// </summary>
        private Dictionary<string, FileJob> jobs = new Dictionary<string, FileJob>();
        /// <summary>
        /// Buffered log entries that AddLogLine produces and FlushLog or FlushLogCSV write out.
        /// </summary>
        private List<string> logLines = new List<string>();
        /// <summary>
        /// FIFO of job ids waiting to be cancelled on the server. Only CancelFCJobs drains it.
        /// </summary>
        private List<string> idsToCancel = new List<string>();
        private Thread[] threads;
        /// <summary>
        /// Set only while CancelTimeoutJobs runs. Combined with cancelling, it makes NextJob hand
        /// out no jobs.
        /// </summary>
        private bool timeouting = false;
        /// <summary>
        /// Signature of CancelledChanged: true when a cancel or stop begins, false when CancelJobs
        /// finishes.
        /// </summary>
        public delegate void CancelledChangedDelegate(bool cancelled);
        public string URL { get { return url; } set { url = value; } }
        public string UserName { get { return userName; } set { userName = value; } }
        public string Password { get { return password; } set { password = value; } }
        public string Profile { get { return profile; } set { profile = value; } }
        public int MaxPages { get { return maxPages; } set { maxPages = value; } }
        public int TimeOut { get { return timeOut; } set { timeOut = value; } }
        public string ErrorFolder { get { return errorFolder; } set { errorFolder = value; } }
        public JobError JobError { get { return jobError; } set { jobError = value; } }

        /// <summary>
        /// The getter returns the resolved path, which is the default under CommonApplicationData
        /// when nothing was set. The setter stores the raw value.
        /// </summary>
        public string LOGFilepath
        {
            get { return GetLogFilePath(); }
            set { logFilepath = value; }
        }

        public bool LogAsCsv { get { return logAsCsv; } set { logAsCsv = value; } }
 
        
        

        /// <summary>
        /// Creates the worker threads but does not start them; Start does that. Each worker runs
        /// Work and is a background thread, so it does not keep the process alive. With numThreads
        /// set to 0, no worker exists and only the cancel thread runs after Start.
        /// </summary>
        public JobsManager(string url, string userName, string password, int timeout, int numThreads)
        {
            URL = url;
            UserName = userName;
            Password = password;
            TimeOut = timeout;
            threads = new Thread[numThreads];
            for (int i = 0; i < numThreads; i++)
            {
                threads[i] = new Thread(Work);
                threads[i].IsBackground = true;
                threads[i].Name = "main " + i;
            }
        }

        /// <summary>
        /// Maps an error code to its resource message. The three timeout codes share one message.
        /// Any code not listed, including ERR_UNKNOWN, returns the text "ERR_UNKNOWN" rather than a
        /// resource string.
        /// </summary>
        public string JobErrorMessage(JobError jobErrorID)
        {
            if (jobErrorID == JobError.SUCCESS) return Resources.SUCCESS_FILE;
            if (jobErrorID == JobError.ERR_CONNECT) return Resources.ERR_CONNECTION;
            if (jobErrorID == JobError.ERR_UPLOAD) return Resources.ERR_UPLOAD;
            if (jobErrorID == JobError.ERR_TIMEOUT_UPLOAD) return Resources.ERR_TIMEOUT;
            if (jobErrorID == JobError.ERR_TIMEOUT_DOWNLOAD) return Resources.ERR_TIMEOUT;
            if (jobErrorID == JobError.ERR_TIMEOUT) return Resources.ERR_TIMEOUT;
            if (jobErrorID == JobError.ERR_SERVER_ERROR) return Resources.ERR_SERVER_ERROR;
            if (jobErrorID == JobError.ERR_SERVER_EXPIRED) return Resources.ERR_SERVER_EXPIRED;
            if (jobErrorID == JobError.ERR_SERVER_CANCELED) return Resources.ERR_SERVER_CANCELED;

            return JobError.ERR_UNKNOWN.ToString();
        }

        /// <summary>
        /// Opens a short-lived client to read the server version, available pages and average
        /// seconds per page. The ref values are reset first, so a failed connection leaves them
        /// empty or 0 and the error is logged and flushed. An exception from the three service
        /// calls is not caught here and reaches the caller.
        /// </summary>
        public void GetServerVersion(ref string serverVersion, ref int availablePages, ref int avgSec)
        {
            string outError = "";
            serverVersion = "";
            availablePages = 0;
            avgSec = 0;
            FileConverterProService2Client client = GetService(url, userName, password, out outError);
            if (client == null)
            {
                AddLogLine(Resources.ERR_CONNECTION + ": " + outError);
                FlushLog();
                return;
            }
            serverVersion = client.GetServerVersion();
            availablePages = client.GetAvailablePages();
            avgSec = client.GetAvgSecPerPage();
            client.Close();
        }

        /// <summary>
        /// Body of each worker thread, which loops for as long as the process lives. It opens one
        /// service client per thread; if that fails, the thread logs, sets ERR_CONNECT and exits
        /// for good. Each pass claims a job and runs up to three phases: upload, polling the status
        /// until the server is done, and download. A final status check follows, then the job is
        /// removed from the dictionary whatever the outcome, and the log is flushed.
        /// </summary>
        private void Work()
        {
            string outError = "";
            FileConverterProService2Client client = GetService(url, userName, password, out outError);
            if (client == null)
            {
                jobError = JobError.ERR_CONNECT;
                AddLogLine(Resources.ERR_CONNECTION + ": " + outError);
                FlushLog();
                return; 
            }
            while (true)
            {
                FileJob job = null;
                try
                {
                    // NextJob marks the returned job IsBusy under the jobs lock, so two workers
                    // never get the same job.
                    job = NextJob();
                    if (job != null)
                    {
                        //upload
                        
                            if (job.Status == FileJob.jobStatus.queued)
                            {
                                job.Status = FileJob.jobStatus.uploading;
                                try
                                {
                                    // The deadline is set once, before the upload, and is reused
                                    // by the polling and download waits. timeOut therefore limits
                                    // the whole job: with 100, every phase must end within 100
                                    // minutes of this line.
                                    job.EndTime = DateTime.Now + new TimeSpan(0, timeOut, 0);
                                    job.Upload();
                                    //wait upload and 1st validation
                                    while (true)
                                    {
                                        // Polls every 100 ms until FileJob.Upload sets the status
                                        // to uploaded or error, the deadline passes, or a cancel
                                        // starts.
                                        Thread.Sleep(100);
                                        DateTime now = DateTime.Now;
                                        if (now > job.EndTime)
                                        {
                                            jobError = JobError.ERR_TIMEOUT_UPLOAD;
                                            if (job.Id != null && job.Id.Length > 0)
                                            {
                                                client.CancelJob(job.Id);
                                            }
                                            throw new Exception(Resources.ERR_TIMEOUT + " (" + timeOut.ToString() + " min.)  >> " + Resources.CODE_ERROR_MSG + ": " + ((int)JobError.ERR_TIMEOUT_UPLOAD).ToString());
                                        }
                                        // On cancel the wait just stops. The status stays
                                        // uploading, so the later phases, which all require
                                        // !cancelling, are skipped too.
                                        if (cancelling) break;
                                        if (job.Status != FileJob.jobStatus.uploaded)
                                        {
                                            if (job.Status == FileJob.jobStatus.error)
                                            {
                                                jobError = JobError.ERR_SERVER_ERROR;
                                                throw new Exception(Resources.ERR_UPLOAD + " :" + job.FileName);
                                            }
                                            continue;
                                        }
                                        break;
                                    }
                                }
                                catch (Exception e)
                                {
                                    AddLogLine(Resources.ERR_PRC_FILE + ": " + job.FileName + " >> " + e.Message);
                                    job.Status = FileJob.jobStatus.error;
                                    // job.Id stays empty until the upload has succeeded, so a job
                                    // that failed before getting an Id sends no cancel.
                                    if (job.Id.Trim().Length > 0)
                                    {
                                        client.CancelJob(job.Id);
                                    }
                                }
                            }

                            // Polling phase. The code keeps calling GetStatus every 100 ms while
                            // the server reports 2 or 3. Any other value ends the loop and is read
                            // again below.
                            if ((!cancelling) && job.Status == FileJob.jobStatus.uploaded)
                            {
                                while (true)
                                {
                                    int status = 0;
                                    try
                                    {
                                        status = client.GetStatus(job.Id);
                                        // Status 2 and status 3 take the same wait-and-check path.
                                        // They differ only in the code stored in jobError when the
                                        // deadline passes.
                                        if (status == 2)
                                        {
                                            Thread.Sleep(100);

                                            DateTime now = DateTime.Now;
                                            if (now > job.EndTime)
                                            {
                                                jobError = JobError.ERR_TIMEOUT_UPLOAD;
                                                if (job.Id != null)
                                                {
                                                    client.CancelJob(job.Id);
                                                }
                                                throw new Exception(Resources.ERR_TIMEOUT + " (" + timeOut.ToString() + " min.)  >> " + Resources.CODE_ERROR_MSG + ": " + ((int)JobError.ERR_TIMEOUT).ToString());
                                            }
                                            continue;

                                        }
                                        if (status == 3)
                                        {
                                            Thread.Sleep(100);

                                            DateTime now = DateTime.Now;
                                            if (now > job.EndTime)
                                            {
                                                jobError = JobError.ERR_TIMEOUT;
                                                if (job.Id != null)
                                                {
                                                    client.CancelJob(job.Id);
                                                }
                                                throw new Exception(Resources.ERR_TIMEOUT + " (" + timeOut.ToString() + " min.)  >> " + Resources.CODE_ERROR_MSG + ": " + ((int)JobError.ERR_TIMEOUT).ToString());
                                            }
                                            continue;
                                        }
                                        
                                        break;
                                    }
                                    catch (Exception e)
                                    {
                                        AddLogLine(Resources.ERR_PRC_FILE + ": " + job.FileName + " >> " + e.Message);
                                        job.Status = FileJob.jobStatus.error;
                                        break;
                                    }
                                }


                                // Only status 4 starts the download. Any other value skips it, and
                                // the job keeps its uploaded or error status for the checks that
                                // follow.
                                int status1 = client.GetStatus(job.Id);
                                if (status1 == 4)
                                {
                                    job.Status = FileJob.jobStatus.downloading;
                                    try
                                    {
                                        // FileJob.Download runs asynchronously. This loop waits in
                                        // 100 ms steps for downloaded, error or a cancel, and
                                        // throws once the shared deadline has passed.
                                        job.Download();
                                        while (true)
                                        {
                                            Thread.Sleep(100);
                                            if (cancelling || (job.Status == FileJob.jobStatus.downloaded) || (job.Status == FileJob.jobStatus.error))
                                                break;

                                            DateTime now = DateTime.Now;
                                            if (now > job.EndTime)
                                            {
                                                jobError = JobError.ERR_TIMEOUT_DOWNLOAD;
                                                if (job.Id != null)
                                                {
                                                    client.CancelJob(job.Id);
                                                }
                                                throw new Exception(Resources.ERR_TIMEOUT + " (" + timeOut.ToString() + " min.)  >> " + Resources.CODE_ERROR_MSG + ": " + ((int)JobError.ERR_TIMEOUT).ToString());
                                            }
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        AddLogLine(Resources.ERR_PRC_FILE + ": " + job.FileName + " >> " + e.Message);
                                        job.Status = FileJob.jobStatus.error;
                                    }
                                }
                            }

                            // Final server status. Codes 6 and 7 log the error and move the source
                            // file to the error folder, or delete it when none is set. Code 8 only
                            // logs.
                            if (!cancelling)
                            {
                                int status = client.GetStatus(job.Id);
                                if (status == 6)
                                {
                                    jobError = JobError.ERR_SERVER_ERROR;
                                    AddLogLine(Resources.ERR_SERVER_ERROR + ": " + job.FileName + " >> " + Resources.CODE_ERROR_MSG + ": " + ((int)jobError).ToString());
                                    MoveErrorFile(job.FileName);
                                }
                                if (status == 7)
                                {
                                    jobError = JobError.ERR_SERVER_EXPIRED;
                                    AddLogLine(Resources.ERR_SERVER_EXPIRED + ": " + job.FileName + " >> " + Resources.CODE_ERROR_MSG + ": " + ((int)jobError).ToString());
                                    MoveErrorFile(job.FileName);
                                }
                                if (status == 8)
                                {
                                    jobError = JobError.ERR_SERVER_CANCELED;
                                    AddLogLine(Resources.ERR_SERVER_CANCELED + ": " + job.FileName + " >> " + Resources.CODE_ERROR_MSG + ": " + ((int)jobError).ToString());
                                }
                            }

                            // Logs the job's own error text together with the ERROR_FILE_CONVERT
                            // code. This is separate from the server-status lines above, so one
                            // job can produce both.
                            if ((!cancelling) && (job.Status == FileJob.jobStatus.error))
                            {
                                AddLogLine(job.Error + ": " + job.FileName + " >> " + ((int)JobError.ERROR_FILE_CONVERT).ToString());
                            }

                            if ((!cancelling) && (job.Status == FileJob.jobStatus.downloaded))
                            {
                                AddLogLine(Resources.SUCCESS_FILE + " " + job.FileName + " --> " + job.DestName); 
                                // The source file is deleted only after a successful download and
                                // only when the job was added with toDelete. A failed delete is
                                // ignored.
                                if (job.ToDelete)
                                    try
                                    {
                                        File.Delete(job.FileName);
                                    }
                                    catch { }
                            }
                      
                        // The job is removed even when it failed or was cancelled, so a failed
                        // file is not picked up again unless it is re-added.
                        lock (jobs)
                        {
                            jobs.Remove(job.FileName.ToLower());
                        }
                        FlushLog();
                    }
                    else
                    {
                        // Idle back-off when no job is free.
                        Thread.Sleep(500);
                    }
                    
                }
                catch (Exception e)
                {
                    AddLogLine(Resources.PRC_ERRS + ": " + (JobError.ERR_UNKNOWN).ToString() + " >> " + ((int)JobError.ERROR_FILE_CONVERT).ToString() + " >> " + e.Message);
                    FlushLog();
                    jobError = JobError.ERR_UNKNOWN;
                    if (job != null)
                        lock (jobs)
                            jobs.Remove(job.FileName.ToLower());
                }
            }
        }

        /// <summary>
        /// Buffers one entry as "[yyyy/MM/dd HH:mm:ss]\r\n" + line + "\r\n\r\n". LogLineToCSV
        /// relies on that first CRLF to split the stamp from the text. Nothing is written until
        /// FlushLog or FlushLogCSV runs.
        /// </summary>
        public void AddLogLine(string line)
        {
            string prefix = "";
            prefix = "[" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "]\r\n";
            lock (logLines)
                logLines.Add(prefix + line + "\r\n\r\n");
        }

        public int JobsCount()
        {
            int n = 0;
            lock (jobs)
                n = jobs.Count;
            return n;
        }

        /// <summary>
        /// Starts the cancel thread first, then every worker. A second call throws from
        /// Thread.Start because the workers are already started.
        /// </summary>
        public void Start()
        {
            Thread tCancel = new Thread(CancelFCJobs);
            tCancel.IsBackground = true;
            tCancel.Name = "FCCancel";
            tCancel.Start();
            foreach (Thread t in threads)
            {
                t.Start();
            }
        }

        /// <summary>
        /// Background loop that sends queued cancel requests one at a time every 200 ms until Stop
        /// sets stopping and the queue is empty; setting stopped then lets Stop return.
        /// </summary>
        private void CancelFCJobs()
        {
            // The cancel thread uses its own client. If the connection fails, cancelClient stays
            // null, queued ids are never sent, and the loop ends as soon as stopping is set.
            string outError = "";
            CancelClient = GetService(url, userName, password, out outError);
            while (true)
            {
                // Exits only after Stop has set stopping. Until then, CancelJobs and
                // CancelTimeoutJobs can keep adding ids.
                if (stopping && (idsToCancel.Count == 0 || cancelClient == null)) break;
                Thread.Sleep(200);
                if (idsToCancel.Count > 0)
                {
                    if (cancelClient != null)
                    {
                        lock (idsToCancel)
                        {
                            // The id leaves the queue only after CancelJob returns, so ids are
                            // sent in the order they were queued.
                            cancelClient.CancelJob(idsToCancel[0]);
                            idsToCancel.RemoveAt(0);
                        }
                    }
                }
            }
            // Stop waits in a loop for this flag before it returns.
            stopped = true;
        }

        /// <summary>
        /// Deletes the file when no error folder is set. Otherwise it creates the folder and moves
        /// the file to the path FileName.GetUniquePath returns for that file name there. A failed
        /// delete is ignored but still logged as deleted; a failed move is logged with the
        /// exception message.
        /// </summary>
        public void MoveErrorFile(string filePath)
        {
            if ((errorFolder == null) || (errorFolder.Trim().Length == 0)) 
            {
                try
                {
                    File.Delete(filePath);
                }
                catch { }
                AddLogLine(Resources.ERR_PRC_FILE + ": " + filePath + " (" + Resources.ERR_DELETED + ")");
                return;
            }
            try
            {
                Directory.CreateDirectory(errorFolder);
            }
            catch { }
            string destName = Path.Combine(errorFolder, Path.GetFileName(filePath));
            string uniquePath = FileName.GetUniquePath(destName);
            try
            {
                File.Move(filePath, uniquePath);
                AddLogLine(Resources.ERR_MOVED + ": " + filePath + " --> " + uniquePath);
            }
            catch (Exception e)
            {
                AddLogLine(e.Message + " - " + Resources.ERR_MOVED);
            }
        }

        /// <summary>
        /// Writes the buffer as plain text, or through FlushLogCSV when logAsCsv is set. The
        /// entries are joined and the buffer is cleared under the lock, and the file is written
        /// outside it. Lines taken out of the buffer are therefore lost if the log folder does not
        /// exist.
        /// </summary>
        public void FlushLog()
        {
            if (logAsCsv)
            {
                FlushLogCSV();
                return;
            }
            string s = "";
            lock (logLines)
            {
                foreach (string line in logLines)
                {
                    s += line;
                }
                logLines.Clear();
            }
            // Retries every 500 ms until the append succeeds, for example while another process
            // holds the log file; a missing log folder ends the retries and drops the lines.
            while(true)
            {
                try
                {
                    string logFilePath = GetLogFilePath();
                    File.AppendAllText(logFilePath, s);
                }
                catch (DirectoryNotFoundException)
                {
                    break;
                }
                catch 
                {
                    Thread.Sleep(500);
                    continue;
                }
                break;
            }
        }

        /// <summary>
        /// Turns one buffered entry into a CSV row. The text before the first CRLF becomes the
        /// stamp column, and the rest, with every CRLF removed, becomes the message. For example,
        /// "[stamp]\r\nmsg\r\n\r\n" gives "\"[stamp]\";\"msg\"\r\n", using a semicolon as
        /// separator.
        /// </summary>
        private string LogLineToCSV(string line)
        {
            int i = line.IndexOf("\r\n");
            string lineDate = line.Substring(0, i);
            string lineVal = line.Substring(i + 2);
            lineVal = lineVal.Replace("\r\n", "");
            return "\"" + lineDate + "\";\"" + lineVal + "\"\r\n";
        }

        /// <summary>
        /// Same buffering and retry logic as FlushLog, but every entry passes through LogLineToCSV
        /// first.
        /// </summary>
        public void FlushLogCSV()
        {
            string s = "";
            lock (logLines)
            {
                foreach (string line in logLines)
                {
                    s += LogLineToCSV(line);
                }
                logLines.Clear();
            }
            while (true)
            {
                try
                {
                    string logFilePath = GetLogFilePath();
                    File.AppendAllText(logFilePath, s);
                }
                catch (DirectoryNotFoundException)
                {
                    break;
                }
                catch
                {
                    Thread.Sleep(500);
                    continue;
                }
                break;
            }
        }

        /// <summary>
        /// Every job in one call shares the output folder and delete flag, and takes its error
        /// folder from the current ErrorFolder value. Files already queued under the same
        /// lowercased path are skipped.
        /// </summary>
        public void AddFiles(string[] files, string outputFolder, bool toDelete)
        {
            lock (jobs)
            {
                foreach (string fileName in files)
                {
                    if (!jobs.ContainsKey(fileName.ToLower()))
                    {
                        jobs.Add(fileName.ToLower(), new FileJob(fileName, toDelete, this, outputFolder, errorFolder));
                    }
                }
            }
        }

        public bool Cancelling
        {
            get { return cancelling; }
        }

        bool cancelling = false;
        /// <summary>
        /// Raised on the thread that calls Stop or CancelJobs, not on a worker thread.
        /// </summary>
        public event CancelledChangedDelegate CancelledChanged;

        FileConverterProService2Client cancelClient = null;
        public FileConverterProService2Client CancelClient
        {
            set { cancelClient = value; }
        }

        /// <summary>
        /// stopping and stopped form a handshake. Stop sets stopping so the cancel thread can exit
        /// once its queue is empty, then waits for the cancel thread to set stopped.
        /// </summary>
        private bool stopping = false;
        private bool stopped = false;
        /// <summary>
        /// Final shutdown. cancelling is set and never reset, so workers skip the rest of every job
        /// from then on. Each current job is flagged and its id queued for cancelling. Output files
        /// of jobs that had already downloaded are deleted. Stop returns only after the cancel
        /// thread has ended. Exceptions inside are swallowed.
        /// </summary>
        public void Stop()
        {
            cancelling = true;
            if (CancelledChanged != null)
                CancelledChanged(true);


            // Jobs are copied to a list under the lock, so the slow waiting below does not block
            // workers that need to remove jobs.
            List<FileJob> jobList = new List<FileJob>();
            lock (jobs)
            {
                foreach (FileJob job in jobs.Values)
                {
                    jobList.Add(job);
                }
            }
            try
            {
                foreach (FileJob job in jobList)
                {
                    job.Cancelling = true;
                    lock (idsToCancel)
                        idsToCancel.Add(job.Id);
                }
                stopping = true;
                foreach (FileJob job in jobList)
                {
                    // Polls each job every 100 ms and moves on once its Cancelled property reads
                    // false.
                    while (job.Cancelled)
                    {
                        Thread.Sleep(100);
                    }
                }

                foreach (FileJob job in jobList)
                {
                    if (job.Status == FileJob.jobStatus.downloaded)
                    {
                        try
                        {
                            File.Delete(job.DestName);
                        }
                        catch { }
                    }
                }

                while (true)
                {
                    if (stopped) break;
                    Thread.Sleep(100);
                }
            }
            catch { }
            
        }

        /// <summary>
        /// Cancels every current job but leaves the manager usable. It logs each cancel, deletes
        /// the output of jobs that had already downloaded, and clears the dictionary. It then
        /// resets cancelling, raises CancelledChanged(false) and flushes the log. Unlike Stop, it
        /// leaves stopping unset, so the cancel thread keeps running.
        /// </summary>
        public void CancelJobs()
        {
            cancelling = true;
            if(CancelledChanged != null)
                CancelledChanged(true);
         
            
            List<FileJob> jobList = new List<FileJob>();
            lock(jobs)
            {
                foreach (FileJob job in jobs.Values)
                {
                    jobList.Add(job);
                }
            }
            try
            {
                foreach (FileJob job in jobList)
                {
                    job.Cancelling = true;
                    lock (idsToCancel)
                        idsToCancel.Add(job.Id);
                    AddLogLine(Resources.INFO_CANCELED + ": " + job.FileName);
                }
                foreach (FileJob job in jobList)
                {
                    while (job.Cancelled)
                    {
                        Thread.Sleep(100);
                    }
                }

                foreach (FileJob job in jobList)
                {
                    if (job.Status == FileJob.jobStatus.downloaded)
                    {
                        try
                        {
                            File.Delete(job.DestName);
                        }
                        catch { }
                    }
                }

                lock(jobs)
                    jobs.Clear();
            }
            catch { }
            cancelling = false;
            if (CancelledChanged != null)
                CancelledChanged(false);
            FlushLog();

        }

        /// <summary>
        /// Cancels only jobs whose status is timeout. While it runs, timeouting stops NextJob from
        /// handing out work. It raises no CancelledChanged event. At the end it clears the whole
        /// dictionary, not only the timed-out jobs.
        /// </summary>
        public void CancelTimeoutJobs()
        {
            timeouting = true;
            cancelling = true;
            
            List<FileJob> jobList = new List<FileJob>();
            lock(jobs)
            {
                foreach (FileJob job in jobs.Values)
                {
                    if (job.Status == FileJob.jobStatus.timeout)
                        jobList.Add(job);
                }
            }
            try
            {
                foreach (FileJob job in jobList)
                {
                    job.Cancelling = true;
                    lock (idsToCancel)
                        idsToCancel.Add(job.Id);
                    AddLogLine(Resources.INFO_CANCELED + ": " + job.FileName + " >> " + Resources.ERR_TIMEOUT);
                }
                foreach (FileJob job in jobList)
                {
                    while (job.Cancelled)
                    {
                        Thread.Sleep(100);
                    }
                }

                foreach (FileJob job in jobList)
                {
                    if (job.Status == FileJob.jobStatus.downloaded)
                    {
                        try
                        {
                            File.Delete(job.DestName);
                        }
                        catch { }
                    }
                }

                lock(jobs)
                    jobs.Clear();
            }
            catch { }
            cancelling = false;
            timeouting = false;
            FlushLog();

        }

        /// <summary>
        /// Returns the first job in dictionary order that is not busy and not uploading,
        /// downloading, deleting or in error, and claims it by setting IsBusy. Returns null while
        /// CancelTimeoutJobs is running.
        /// </summary>
        private FileJob NextJob()
        {
            if (cancelling && timeouting) return null; 
            lock (jobs)
            {
                foreach (string key in jobs.Keys)
                {
                    FileJob job = jobs[key];
                    if ((!job.IsBusy) && (job.Status != FileJob.jobStatus.uploading)
                        && (job.Status != FileJob.jobStatus.downloading)
                        && (job.Status != FileJob.jobStatus.deleting)
                        && (job.Status != FileJob.jobStatus.error))
                    {
                        job.IsBusy = true;
                        return job;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Builds CommonApplicationData\&lt;entry assembly name&gt;\~jobs.txt and creates the
        /// folder if it is missing. GetJobsCancelFilePath and GetLogFilePath follow the same
        /// pattern with ~jobsCancel.txt and ~log.txt.
        /// </summary>
        public string GetJobsFilePath()
        {
            string name = GetEntryAssemblyName();
            string p = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\" + name + "";
            Directory.CreateDirectory(p);
            p = p + "\\~jobs.txt";
            return p;
        }

        public string GetJobsCancelFilePath()
        {
            string name = GetEntryAssemblyName();
            string p = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\" + name;
            Directory.CreateDirectory(p);
            p = p + "\\~jobsCancel.txt";
            return p;
        }

        /// <summary>
        /// Returns the entry assembly's full name cut at its first comma, which leaves only the
        /// simple name.
        /// </summary>
        internal string GetEntryAssemblyName()
        {
            Assembly ass = Assembly.GetEntryAssembly();
            string name = ass.GetName().ToString();
            int ix = name.IndexOf(',');
            if (ix > 0)
                name = name.Substring(0, ix);
            return name;
        }

        private string GetLogFilePath()
        {
            if ((logFilepath == null) || (logFilepath.Trim().Length == 0))
            {
                string name = GetEntryAssemblyName();
                string p = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\" + name;
                Directory.CreateDirectory(p);
                p = p + "\\~log.txt";
                return p;
            }
            else
                return logFilepath;
        }

        /// <summary>
        /// Truncates the log file and ignores any error. Entries still buffered are not affected.
        /// </summary>
        public void ClearLog()
        {
            try
            {

                File.WriteAllText(GetLogFilePath(), "");
            }
            catch { }
        }

        public void ClearErrors()
        {
            errorCount = 0;

        }

        /// <summary>
        /// Compares against each job's FileName case-insensitively, which matches how AddFiles
        /// builds the keys.
        /// </summary>
        public bool CheckFileExists(string filePath)
        {
            lock (jobs)
            {
                foreach (string key in jobs.Keys)
                {
                    FileJob job = jobs[key];
                    if (job.FileName.ToLower() == filePath.ToLower()) return true;
                }
            }
            return false;
        }

        public int GetJobsCount()
        {
            int n = 0;
            lock (jobs)
            {
                n = jobs.Count;
            }
            return n;
        }

        /// <summary>
        /// Counts jobs that are uploaded or downloading; queued and uploading jobs are not
        /// included.
        /// </summary>
        public int GetUploadCount()
        {
            int n = 0;
            lock (jobs)
            {
                foreach (string key in jobs.Keys)
                {
                    FileJob job = jobs[key];
                    if (job.Status == FileJob.jobStatus.uploaded || job.Status == FileJob.jobStatus.downloading)
                    {
                        n++;
                    }
                }
            }
            return n;
        }


        /// <summary>
        /// Recounts jobs in error on every call and caches the result in errorCount.
        /// </summary>
        public int GetErrorCount()
        {
            int n = 0;
            lock (jobs)
            {

                foreach (string key in jobs.Keys)
                {
                    FileJob job = jobs[key];
                    if (job.Status == FileJob.jobStatus.error)
                    {
                        n++;
                    }
                }
            }

            errorCount = n;
            return errorCount;
        }

        /// <summary>
        /// Tab-separated Id, FileName and ToDelete. FromLine reads the same three fields back.
        /// </summary>
        private string ToLine(FileJob job)
        {
            string separator = "\t";
            string[] arr = new string[] { job.Id, job.FileName, job.ToDelete.ToString() };
            return String.Join(separator, arr);
        }

        /// <summary>
        /// Returns null when the line has fewer than three fields or the flag is not a valid
        /// Boolean. The rebuilt job writes its output into the source file's own folder and keeps
        /// the stored Id.
        /// </summary>
        private FileJob FromLine(string line)
        {
            string jobId = "";
            string fileName = "";
            bool toDelete = false;
            try
            {
                string[] arrLine = line.Split('\t');
                jobId = arrLine[0];
                fileName = arrLine[1];
                toDelete = Boolean.Parse(arrLine[2]);
            }
            catch { return null; }
            FileJob job = new FileJob(fileName, toDelete, this, Path.GetDirectoryName(fileName), errorFolder);
            job.Id = jobId;
            return job;
        }




        /// <summary>
        /// Fetches the server's engine settings through a new client and wraps each one in an
        /// EngineSetts. A failed connection or call is logged and an empty or partial list is
        /// returned. Logged lines stay buffered until the next flush.
        /// </summary>
        public List<EngineSetts> GetProfiles()
        {
            List<EngineSetts> list = new List<EngineSetts>();
            string outError = null;
            FileConverterProService2Client client;
            try
			{	        
                client = GetService(URL, UserName, Password, out outError);
                if (client == null)
                {
                    AddLogLine(Resources.ERR_CONNECTION + ": " + outError + " >> " + ((int)JobError.ERR_CONNECT).ToString());
                    return list;
                }
				EngineSettings[] objs = client.GetSettingsCollection(); 
                foreach(EngineSettings es in objs)
                {
                    EngineSetts engine = new EngineSetts(es);
                    list.Add(engine);
                }
                client.Close();
			}
			catch(Exception e)
			{
				AddLogLine(Resources.ERR_CONNECTION + ": " + e.Message + " >> " + ((int)JobError.ERR_CONNECT).ToString());
            }
            return list;
        }

        /// <summary>
        /// Connects again through GetProfiles on every call and matches the profile name
        /// case-insensitively against each engine's ToString. Returns an empty array when nothing
        /// matches or the connection fails.
        /// </summary>
        public string[] GetExtensions(string profile)
        {
            List<EngineSetts> engines = GetProfiles();
            foreach(EngineSetts engine in engines)
            {
                if (profile.ToLower() == engine.ToString().ToLower())
                    return engine.GetExtensions();
            }
            return new List<string>().ToArray();
        }

        /// <summary>
        /// Checks that URL, user and password are non-empty before trying GetService with those
        /// values rather than the stored ones. An https URL is probed with a real call; an http URL
        /// only builds a client. Failures set ERR_CONNECT and log, but do not flush.
        /// </summary>
        public bool TestConnection(string test_url, string test_userName, string test_password)
        {
            if (string.IsNullOrEmpty(test_url))
            {
                 AddLogLine(Resources.INVALID_URL);
                return false;
            }
            if (string.IsNullOrEmpty(test_userName))
            {
                 AddLogLine(Resources.INVALID_USER);
                return false;
            }
            if (string.IsNullOrEmpty(test_password))
            {
                 AddLogLine(Resources.INVALID_PSW);
                return false;
            }
            FileConverterProService2Client client = null;
            try
            {

                string outError = "";
                client = GetService(test_url, test_userName, test_password, out outError);
                if (client == null)
                {
                    jobError = JobError.ERR_CONNECT;
                    AddLogLine(Resources.ERR_CONNECTION);
                    return false;
                }
                client.Close();
            }
			catch
			{
				jobError = JobError.ERR_CONNECT;
				AddLogLine(Resources.ERR_CONNECTION);
				return false;
            }
            return true;
        }

        
        /// <summary>
        /// For an https URL, builds the SSL binding with credentials and calls GetServerVersion as
        /// a connection probe, so an unreachable server throws here. Any other URL goes to
        /// InitClient, which only configures a client and returns it without contacting the server.
        /// On failure the client is aborted and null is returned. When the result is null, outError
        /// is reset to the plain connection message, replacing the text set in the catch.
        /// </summary>
        internal FileConverterProService2Client GetService(string url, string userName, string password, out string outError)
        {
            outError = "";
            FileConverterProService2Client client = null;
            try
            {
                bool https = false;
                if (url.ToLower().StartsWith("https://"))
                {
                    https = true;
                    if (client == null)
                    {
                        string configurationName = "basicHttpBindingSSL_IFileConverterProService2";
                        if (url.ToLower().IndexOf("https://") < 0)
                        {
                            configurationName = "basicHttpBinding_IFileConverterProService2";
                        }
                        client = new FileConverterProService2Client(configurationName);
                        client.Endpoint.Address = new System.ServiceModel.EndpointAddress(url);
                        // The span is built as (hours, minutes, seconds) from timeOut minutes: 100
                        // gives 1 h 40 min.
                        TimeSpan timeout = new TimeSpan(timeOut/60, timeOut % 60, 0);
                        client.Endpoint.Binding.SendTimeout = timeout;
                        client.Endpoint.Binding.ReceiveTimeout = timeout;
                        client.ClientCredentials.UserName.UserName = userName;
                        client.ClientCredentials.UserName.Password = password;

                        client.GetServerVersion();
                        return client;
                    }
                }
                else //http
                {
                    // https is still false in this branch, so InitClient picks the plain binding
                    // and sets no credentials.
                    client = InitClient(url, userName.Trim(), password.Trim(), https);
                }
            }
            catch (Exception e)
            {
                if (client != null)
                    client.Abort();
                client = null;
                jobError = JobError.ERR_CONNECT;
                outError = Resources.ERR_CONNECTION + ": " + e.Message;
            }

            if (client == null)
            {
                outError = Resources.ERR_CONNECTION;
            }

            return client;
        }

        /// <summary>
        /// Configures a client without calling the service. With https true it uses the SSL binding
        /// and sets the user name and password; with https false it uses the plain binding and
        /// sends no credentials. Any exception during setup is logged with its stack trace and null
        /// is returned.
        /// </summary>
        private FileConverterProService2Client InitClient(string url, string userName, string password, bool https)
        {
            FileConverterProService2Client client;
            try
            {
                string configurationName = "basicHttpBindingSSL_IFileConverterProService2";
                bool addUser = true;
                if (https == false)
                {
                    configurationName = "basicHttpBinding_IFileConverterProService2";
                    addUser = false;
                }
                client = new FileConverterProService2Client(configurationName);
                client.Endpoint.Address = new System.ServiceModel.EndpointAddress(url);
                // Same (hours, minutes, seconds) split of timeOut minutes as in GetService: 100
                // gives 01:40:00.
                TimeSpan timeout = new TimeSpan(timeOut/60, timeOut % 60, 0);
                client.Endpoint.Binding.SendTimeout = timeout;
                client.Endpoint.Binding.ReceiveTimeout = timeout;
                if (addUser)
                {
                    client.ClientCredentials.UserName.UserName = userName;
                    client.ClientCredentials.UserName.Password = password;
                }
            }
            catch (Exception e)
            {
                client = null;
                AddLogLine(Resources.ERR_CONNECTION + ": " + e.Message + " >> " + e.StackTrace);
                 return client;
            }

            return client;
        }
    }
}
