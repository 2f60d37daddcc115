/*
 * Carries one input file through a remote conversion service in two steps, each run on its own
 * background thread. The upload step sends the file's bytes and keeps the job GUID the service
 * returns. The download step uses that GUID to fetch the result and writes it as a PDF into the
 * output folder, so Upload has to finish before Download starts. Both steps share the endTime
 * deadline and the cancelling flag. Results are reported through Status, through log lines and
 * error codes sent to the manager, and through cancelled, which each step sets at its end if
 * cancelling was requested.
 */
using System;
using System.Threading;
using FCProConvert.Properties;
using FCProConvert.ServiceReference1;
using System.IO;
using NETCommon;
using System.ServiceModel;
using NETCommon.Shell;

namespace FCProConvert
{
    class FileJob
    {
        /// <summary>
        /// Supplies the service client, credentials, profile, log and error-file handling.
        /// AddLogLine copes with a null manager, but both workers call it directly, so a job that
        /// runs needs one.
        /// </summary>
        JobsManager manager;
        /// <summary>
        /// Set from outside to ask for a stop. The workers check it before doing work and at their
        /// exits, and copy it into cancelled when they end.
        /// </summary>
        bool cancelling;
        bool cancelled;
        bool isBusy;
        jobStatus status;
        bool toDelete;
        Thread workingThread;
        /// <summary>
        /// The reply from the upload. The download's error path reads its JobGuid for the log line.
        /// </summary>
        JobResult result;
        byte[] downdata;

        string outputFolder = "";
        string errFolder = "";
        string fileName = "";
        string destName = "";
        string id = "";
        string error = "";
        /// <summary>
        /// The absolute deadline for the whole job. Each worker turns the time left into a WCF
        /// binding timeout, so it must be set before either worker starts.
        /// </summary>
        DateTime endTime = new DateTime();

        /// <summary>
        /// Because queued is the first member, it is the status of a new job. The workers here only
        /// assign uploaded, downloaded and error.
        /// </summary>
        public enum jobStatus
        {
            queued,
            uploading,
            uploaded,
            downloading,
            downloaded,
            deleting,
            error,
            timeout
        }

        /// <summary>
        /// Sends the line to the manager's log. It is dropped when there is no manager.
        /// </summary>
        void AddLogLine(string logLine)
        {
            if(manager != null)
                manager.AddLogLine(logLine);
        }

        public bool Cancelling
        {
            get { return cancelling; }
            set { cancelling = value; }
        }

        public bool Cancelled
        {
            get { return cancelled; }
            set { cancelled = value; }
        }

        public bool IsBusy
        {
            get { return isBusy; }
            set { isBusy = value; }
        }

        public jobStatus Status
        {
            get { return status; }
            set { status = value; }
        }

        public string FileName
        {
            get { return fileName; }
        }

        public string DestName
        {
            get { return destName; }
        }

        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        public bool ToDelete
        {
            get { return toDelete; }
            set { toDelete = value; }
        }

        public string Error
        {
            get { return error; }
            set { error = value; }
        }

        public DateTime EndTime
        {
            get { return endTime; }
            set { endTime = value; }
        }
   
        /// <summary>
        /// Only stores the arguments. id stays empty until an upload succeeds.
        /// </summary>
        public FileJob(string fileName, bool toDelete, JobsManager manager, string outputFolder, string errFolder)
        {
            this.fileName = fileName;
            this.toDelete = toDelete;
            this.manager = manager;
            this.outputFolder = outputFolder;
            this.errFolder = errFolder;
        }

        public Thread WorkingThread
        {
            get { return workingThread; }
            set { workingThread = value; }
        }

        public void Upload()
        {
            // The lock keeps the creation and start of the thread from interleaving with a
            // concurrent Download on the same job. IsBackground keeps the thread from holding the
            // process open.
            lock (this)
            {
                workingThread = new Thread(new ThreadStart(UploadWork));
                workingThread.IsBackground = true;
                workingThread.Name = "Upload";
                workingThread.Start();
            }
        }

        public void Download()
        {
            lock (this)
            {
                workingThread = new Thread(new ThreadStart(DownloadWork));
                workingThread.IsBackground = true;
                workingThread.Name = "Download";
                workingThread.Start();
            }
        }

        /// <summary>
        /// Runs on the Upload thread. It ends with status uploaded on success or error on a
        /// reported failure.
        /// </summary>
        private void UploadWork()
        {
            String endPointError;
            FileConverterProService2Client client = manager.GetService(manager.URL, manager.UserName, manager.Password, out endPointError);

            // Without a client, nothing is sent. The source file is moved to the error location
            // and the method returns before the try/finally.
            if (client == null)
            {
                AddLogLine(Resources.ERR_CONNECTION + " - " + FileName + " >> " + Resources.CODE_ERROR_MSG + ": " + ((int)JobError.ERR_CONNECT).ToString());
                manager.FlushLog();
                manager.jobError = JobError.ERR_CONNECT;

                manager.MoveErrorFile(fileName);
                status = jobStatus.error;
                return;
            }

            try
            {
                // The format is the extension without its dot, in upper case: "report.docx" gives
                // "DOCX", and a file with no extension gives "".
                String inputFormat = Path.GetExtension(fileName).TrimStart(new char[]{'.'}).ToUpper();
                byte[] data = File.ReadAllBytes(fileName);
                String nodename = Path.GetFileNameWithoutExtension(fileName);

                try
                {
                    if (!cancelling)
                    {
                        // If the deadline is 10 minutes away, the send may take up to 10 minutes.
                        client.Endpoint.Binding.SendTimeout = endTime - DateTime.Now;
                        result = client.UploadJobEx3(inputFormat, manager.Profile, manager.MaxPages, "", nodename, data);
                        // An empty or null GUID means the service did not create a job, so there
                        // is nothing to cancel on the server.
                        if (result.JobGuid == null || result.JobGuid.Length <= 0)
                        {
                            status = jobStatus.error;
                            manager.JobError = JobError.ERR_UPLOAD;
                            AddLogLine(Resources.ERR_PRC_FILE + ": " + fileName + " >> " + Resources.ERR_UPLOAD + " >> " + Resources.CODE_ERROR_MSG + ": " + ((int)JobError.ERR_UPLOAD).ToString());
                            manager.MoveErrorFile(fileName);

                            if (client != null)
                                client.Close();

                            if (cancelling)
                                cancelled = true;
                            return;
                        }
                        else if (result.PageCount <= 0)
                        {
                            status = jobStatus.error;
                            manager.JobError = JobError.ERR_UPLOAD;
                            AddLogLine(Resources.ERR_PRC_FILE + ": " + fileName + " >> " + Resources.ERR_UPLOAD_PG0 + " >> " + Resources.CODE_ERROR_MSG + ": " + ((int)JobError.ERR_UPLOAD).ToString());
                            if (result.JobGuid != null && result.JobGuid.Length > 0)
                                client.CancelJob(result.JobGuid);
                            manager.MoveErrorFile(fileName);

                            if (client != null)
                                client.Close();

                            if (cancelling)
                                cancelled = true;
                            manager.FlushLog();
                            return;
                        }
                        this.id = result.JobGuid;
                    }
                }
                catch
                {
                    status = jobStatus.error;
                    manager.JobError = JobError.ERR_TIMEOUT_UPLOAD;
                    AddLogLine(Resources.ERR_PRC_FILE + ": " + fileName + " >> " + Resources.ERR_UPLOAD + " >> " + Resources.ERR_TIMEOUT + " (" + manager.TimeOut.ToString() + " min.) >> " + Resources.CODE_ERROR_MSG + ": " + ((int)JobError.ERR_TIMEOUT_UPLOAD).ToString());
                    if (id != null && id.Length > 0)
                        client.CancelJob(id);
                    manager.MoveErrorFile(fileName);

                    if (client != null)
                        client.Abort();

                    if (cancelling)
                        cancelled = true;
                    manager.FlushLog();
                    return;
                }

                // The thread reference is cleared once the upload has succeeded.
                workingThread = null;

                status = jobStatus.uploaded;
            }
            catch (ThreadAbortException)
            {
                Thread.ResetAbort();
            }
            catch (Exception ex)
            {
                status = jobStatus.error;
                manager.JobError = JobError.ERR_UPLOAD;
                AddLogLine(Resources.ERR_PRC_FILE + ": " + fileName + " >> " + Resources.ERR_UPLOAD + " >> " + Utils.GetExceptionMessage(ex) + " >> " + Resources.CODE_ERROR_MSG + ": " + ((int)JobError.ERR_UPLOAD).ToString());
                manager.MoveErrorFile(fileName);
            }
            finally
            {
                // This also runs after the early returns above. A faulted channel is aborted,
                // because Close on it would throw.
                if (client != null)
                    if (client.State == CommunicationState.Faulted)
                        client.Abort();
                    else
                        client.Close();
            }

            // Reached only by paths that did not return early.
            if (cancelling)
            cancelled = true;
            manager.FlushLog();
        }

        /// <summary>
        /// Runs on the Download thread and relies on id set by a successful upload.
        /// </summary>
        private void DownloadWork()
        {
            String endPointError;
            FileConverterProService2Client client = manager.GetService(manager.URL, manager.UserName, manager.Password, out endPointError);

            // Unlike the upload, a connection failure here leaves the source file where it is.
            if (client == null)
            {
                status = jobStatus.error;
                manager.JobError = JobError.ERR_CONNECT;
                AddLogLine(Resources.ERR_CONNECTION + " (" + endPointError + ") - " + FileName + " >> " + Resources.CODE_ERROR_MSG + ": " + ((int)JobError.ERR_CONNECT).ToString());
                manager.FlushLog();
                return;
            }

            try
            {
                try
                {
                    DateTime time = DateTime.Now;

                    // Once the deadline has passed, the server job is cancelled. The throw then
                    // sends control to the generic error handler below.
                    if (endTime <= time)
                    {
                        if(id != null)
                            client.CancelJob(id);
                        
                        throw new Exception(Resources.ERR_TIMEOUT + " (" + manager.TimeOut.ToString() + " min.)");
                    }

                    // The receive timeout is the time left until the deadline.
                    client.Endpoint.Binding.ReceiveTimeout = endTime - time;
                    downdata = client.DownloadResult(id, 0, true);
                    
                    // When cancelling, the source file stays in place. Otherwise it is moved to
                    // the error location.
                    if (downdata == null)
                    {
                        status = jobStatus.error;
                        manager.JobError = JobError.ERR_DOWNLOAD;
                        AddLogLine(Resources.ERR_PRC_FILE + ": " + fileName + " >> " + Resources.ERR_DOWNLOAD + " >> " + Resources.CODE_ERROR_MSG + ": " + ((int)JobError.ERR_DOWNLOAD).ToString());

                        if (client != null)
                            client.Close();

                        if (cancelling)
                            cancelled = true;
                        else
                            manager.MoveErrorFile(fileName);
                        manager.FlushLog();

                        return;
                    }

                    // A cancel that arrives after the data came back skips the write, but the
                    // status still becomes downloaded.
                    if (!cancelling)
                    {
                        String nodename = Path.GetFileNameWithoutExtension(fileName);
                        try
                        {
                            // CreateDirectory does nothing if the folder exists. Other failures
                            // are swallowed, so they show up at WriteAllBytes.
                            Directory.CreateDirectory(this.outputFolder);
                        }
                        catch { }

                        // The output keeps the source's base name: "C:\in\report.docx" becomes
                        // report.pdf in outputFolder.
                        destName = Path.Combine(this.outputFolder, nodename + ".pdf");
                        destName = NETCommon.Shell.FileName.GetUniquePath(destName);
                        File.WriteAllBytes(destName, downdata);
                    }
                }
                catch(Exception ex)
                {
                    status = jobStatus.error;
                    error = Resources.ERR_DOWNLOAD;

                    String exMsg = Utils.GetExceptionMessage(ex);
                    AddLogLine(Resources.ERR_PRC_FILE + ": " + fileName + " >> " + Resources.ERR_DOWNLOAD + " >> " + result.JobGuid + "-> " + exMsg + " >> " + Resources.CODE_ERROR_MSG + ": " + ((int)JobError.ERR_DOWNLOAD).ToString());

                    if (client != null)
                        client.Close();

                    if (cancelling)
                        cancelled = true;
                    manager.FlushLog();

                    return;
                }

                // downdata is kept in the field after the write.
                status = jobStatus.downloaded;
                manager.FlushLog();
            }
            catch (ThreadAbortException)
            {
                Thread.ResetAbort();
            }
            catch
            {
            }
            finally
            {
                if (client != null)
                    if (client.State == CommunicationState.Faulted)
                        client.Abort();
                    else
                        client.Close();
            }


            // Any path that did not return early records the cancel here.
            if (cancelling)
                cancelled = true;
        }

    }
}
