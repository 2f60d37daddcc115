// Stand-in for the conversion server, which cannot be had here (a document renderer is not
// rebuilt). It hosts the project's own service contract over basicHttpBinding so that FCpro-CL
// can run end to end: it keeps the jobs it receives, converts them in the background (a text
// file's text, or for other formats a page that names the file) into plain PDFs, and reports
// status, pages and timings from its own state.
// Start: mono ConvertServer.exe [port]   (listens on http://127.0.0.1:port/FileConverterProSOAP)
using System;
using System.ServiceModel;
using System.Threading;
using FCProConvert.ServiceReference1;

namespace ConvertServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            string url = "http://127.0.0.1:" + (args.Length > 0 ? args[0] : "8007") + "/FileConverterProSOAP";
            BasicHttpBinding binding = new BasicHttpBinding();
            binding.MaxReceivedMessageSize = int.MaxValue;
            binding.MaxBufferSize = int.MaxValue;
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            ServiceHost host = new ServiceHost(new ConverterService(AppDomain.CurrentDomain.BaseDirectory + "profiles.txt"));
            host.AddServiceEndpoint(typeof(IFileConverterProService2), binding, url);
            host.Open();
            Console.WriteLine("Listening on " + url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
