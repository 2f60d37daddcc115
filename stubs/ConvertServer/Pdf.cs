// Stand-in for the conversion server: a plain PDF writer (A4 pages of Helvetica text lines).
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ConvertServer
{
    static class Pdf
    {
        public static byte[] Write(List<string[]> pages)
        {
            // Objects: 1 catalog, 2 page tree, 3 font, then a page and its content for each page.
            List<string> objects = new List<string>();
            objects.Add("<< /Type /Catalog /Pages 2 0 R >>");
            StringBuilder kids = new StringBuilder();
            for (int i = 0; i < pages.Count; i++)
                kids.Append(4 + 2 * i).Append(" 0 R ");
            objects.Add("<< /Type /Pages /Kids [" + kids + "] /Count " + pages.Count + " >>");
            objects.Add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
            for (int i = 0; i < pages.Count; i++)
            {
                StringBuilder content = new StringBuilder("BT /F1 10 Tf 14 TL 50 800 Td\n");
                foreach (string line in pages[i])
                    content.Append('(').Append(Escape(line)).Append(") '\n");
                content.Append("ET");
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (5 + 2 * i) + " 0 R >>");
                objects.Add("<< /Length " + Latin1.GetByteCount(content.ToString()) + " >>\nstream\n" + content + "\nendstream");
            }

            MemoryStream pdf = new MemoryStream();
            Append(pdf, "%PDF-1.4\n");
            List<long> offsets = new List<long>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Length);
                Append(pdf, (i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
            }
            long xref = pdf.Length;
            StringBuilder table = new StringBuilder("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
            foreach (long offset in offsets)
                table.Append(offset.ToString("0000000000")).Append(" 00000 n \n");
            table.Append("trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            Append(pdf, table.ToString());
            return pdf.ToArray();
        }

        static readonly Encoding Latin1 = Encoding.GetEncoding("iso-8859-1");

        static void Append(MemoryStream stream, string text)
        {
            byte[] bytes = Latin1.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        static string Escape(string line)
        {
            return line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)").Replace("\t", "    ");
        }
    }
}
