namespace FCProConvert
{
    /// <summary>
    /// Outcome of the conversion jobs; FCpro-CL returns it as its exit code (0 is success). The
    /// numbers follow the codes written to the log beside them.
    /// </summary>
    public enum JobError
    {
        SUCCESS = 0,
        ERR_CONNECT = -100,
        ERR_UPLOAD = -101,
        ERR_TIMEOUT_UPLOAD = -102,
        ERR_TIMEOUT_DOWNLOAD = -103,
        ERR_TIMEOUT = -104,
        ERR_DOWNLOAD = -105,
        ERR_SERVER_ERROR = -106,
        ERR_SERVER_EXPIRED = -107,
        ERR_SERVER_CANCELED = -108,
        ERROR_FILE_CONVERT = -109,
        ERR_UNKNOWN = -110
    }
}
