// Stand-in for Spire.PDF's PdfStandardsConverter, which no package registry here serves.
// It keeps only the two members that ZensaZa calls and converts the file to PDF/A-3b with Ghostscript (gs).
using System.Diagnostics;
using System.IO;

namespace Spire.Pdf.Conversion
{
    public class PdfStandardsConverter
    {
        private readonly string source;

        public PdfStandardsConverter(string path)
        {
            source = LocalPath(path);
        }

        public void ToPdfA3B(string newPath)
        {
            var start = new ProcessStartInfo(Path.DirectorySeparatorChar == '\\' ? "gswin64c" : "gs")
            {
                Arguments = "-dPDFA=3 -dBATCH -dNOPAUSE -dQUIET -dPDFACompatibilityPolicy=1 -sColorConversionStrategy=RGB -sDEVICE=pdfwrite"
                    + " \"-sOutputFile=" + LocalPath(newPath) + "\" \"" + source + "\"",
                UseShellExecute = false,
                CreateNoWindow = true,
            };
            using (var gs = Process.Start(start))
            {
                gs.WaitForExit();
            }
        }

        // The caller builds Windows paths; Ghostscript gets them with this system's separator.
        private static string LocalPath(string path)
        {
            return path.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
        }
    }
}
