using System.IO;
using System.Text;
using Xunit;

namespace FCproCL.Tests
{
    [Collection("Server")]
    public class ConvertTests : Harness
    {
        public ConvertTests(Server server)
        {
            Set("Url", server.Url);
        }

        static string PdfText(string pdf)
        {
            Assert.True(File.Exists(pdf), pdf + " missing");
            // ISO-8859-1 maps each byte to one character, so the text operands in the PDF appear
            // in the string as written.
            string s = Encoding.GetEncoding("iso-8859-1").GetString(File.ReadAllBytes(pdf));
            Assert.StartsWith("%PDF-", s);
            return s;
        }

        [Fact]
        public void SourceFileBecomesPdfBesideIt()
        {
            // The server drops the trailing newline, which leaves one line and therefore one page.
            string src = Write("report.txt", "Quarterly report\n");
            Assert.Equal(0, Run("/src=" + src));
            Assert.Contains("(Quarterly report)", PdfText(Path.Combine(Dir, "report.pdf")));
            Assert.Contains("File converted: " + src + " --> " + Path.Combine(Dir, "report.pdf"), Log);
        }

        [Fact]
        public void NamedProfileConvertsIntoDstAndDeleteRemovesSource()
        {
            // The server never reads the contents of a file that is not text. It writes a name
            // line, a format line and a size line instead, and the format line shows the extension
            // in upper case.
            string src = Write("photo.png", "not really a png");
            string dst = Path.Combine(Dir, "pdfs");
            // The lower-case profile name still matches Image, because the server compares names
            // ignoring case.
            Assert.Equal(0, Run("/src=" + src, "/dst=" + dst, "/profile=image", "/delete"));
            Assert.Contains("(Format: PNG)", PdfText(Path.Combine(dst, "photo.pdf")));
            Assert.False(File.Exists(src));
        }

        [Fact]
        public void UnknownProfileLogsTwoLinesAndUsesTheFirst()
        {
            string src = Write("a.txt", "text");
            // Nonesuch is not on the server. The run still succeeds: it logs two lines and falls
            // back to Text, the first profile.
            Assert.Equal(0, Run("/src=" + src, "/profile=Nonesuch"));
            Assert.Contains("The profile given is not offered by the server", Log);
            Assert.Contains("Text is used instead of Nonesuch", Log);
            Assert.Contains("(text)", PdfText(Path.Combine(Dir, "a.pdf")));
        }

        [Fact]
        public void InputFolderConvertsTakenExtensionsAndSubfolderMirrorsTree()
        {
            Write("in/a.txt", "a");
            Write("in/skip.doc", "b");
            Write("in/sub/deeper/c.txt", "c");
            string output = Path.Combine(Dir, "out"), before = Directory.GetCurrentDirectory();
            // /in and /out are relative, so they resolve against Dir. The finally block restores
            // the directory even when Run throws.
            Directory.SetCurrentDirectory(Dir);
            try { Assert.Equal(0, Run("/in=in", "/out=out", "/subfolder")); }
            finally { Directory.SetCurrentDirectory(before); }
            PdfText(Path.Combine(output, "a.pdf"));
            PdfText(Path.Combine(output, "sub", "deeper", "c.pdf"));
            // skip.doc is not taken by the Text profile, so only the two .txt files are converted.
            // The nested one keeps its sub/deeper path because of /subfolder.
            Assert.Equal(2, Directory.GetFiles(output, "*", SearchOption.AllDirectories).Length);
            Assert.True(File.Exists(Path.Combine(Dir, "in", "skip.doc")));
        }

        [Fact]
        public void FailedFileMovesToErrorFolderOrIsDeletedWithoutOne()
        {
            // An empty file gives zero pages on the server, which the client reports as error code
            // -101.
            string empty = Write("empty.txt", "");
            string err = Path.Combine(Dir, "err");
            Assert.NotEqual(0, Run("/src=" + empty, "/err=" + err));
            Assert.True(File.Exists(Path.Combine(err, "empty.txt")));
            Assert.Contains("The server found no page in the file >> Error code: -101", Log);

            empty = Write("empty2.txt", "");
            // Without /err, a failed source is deleted and the log says so.
            Assert.NotEqual(0, Run("/src=" + empty));
            Assert.False(File.Exists(empty));
            Assert.Contains(empty + " (source file deleted)", Log);
        }

        [Fact]
        public void SettingsChecksEndWithTheirCodes()
        {
            string src = Write("a.txt", "a");
            // Folders under /proc cannot be created, so both the output and the error checks fail
            // before any upload.
            Assert.Equal(-8, Run("/in=" + Dir, "/out=/proc/no/out"));
            Assert.Equal(-9, Run("/src=" + src, "/err=/proc/no/err"));
            // A file whose extension no profile takes is not an error; the exit code stays 0.
            Assert.Equal(0, Run("/src=" + Write("b.doc", "b")));
            Assert.Contains("No file with an extension that the profile takes was given", Log);
            Set("Url", "https://127.0.0.1:1/FileConverterProSOAP");
            Assert.Equal(-7, Run("/src=" + src));
            // The same code comes back even when /dst is given.
            Assert.Equal(-7, Run("/src=" + src, "/dst=/"));
        }

        [Fact]
        public void ShowProfileWritesUrlAndProfilesBesideTheLog()
        {
            // The settings are saved first, because the started process reads only the file.
            Call("Save", SettingsFile);
            using (var p = Start("/showProfile"))
            {
                string f = Path.Combine(Dir, "~profiles.txt");
                // The loop waits up to 600 × 100 ms, about 60 seconds, for the file to appear.
                for (int i = 0; i < 600 && !File.Exists(f); i++)
                    System.Threading.Thread.Sleep(100);
                // The file holds the URL followed by one profile name per line, each ending in
                // CRLF.
                Assert.Equal(Config.GetType().GetProperty("Url").GetValue(Config) + "\r\nText\r\nImage\r\n", File.ReadAllText(f));
                // The process is killed once the check is done instead of waiting for it to exit.
                p.Kill();
            }
        }
    }
}
