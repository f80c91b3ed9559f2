namespace ZensaZa
{
    /// <summary>
    /// Application settings made once at start, before the first form: visual styles, text
    /// rendering and the font resolver that PDFsharp needs before any report or card is drawn.
    /// </summary>
    internal static class ApplicationConfiguration
    {
        public static void Initialize()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (PdfSharp.Fonts.GlobalFontSettings.FontResolver == null)
            {
                PdfSharp.Fonts.GlobalFontSettings.FontResolver = new PdfSharp.Snippets.Font.FailsafeFontResolver();
            }
        }
    }
}
