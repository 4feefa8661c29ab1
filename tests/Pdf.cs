using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using iTextSharp.text.pdf;

/// <summary>The PDFs the program writes: which ones, their page size and the text they show.</summary>
static class Pdf
{
    public static string[] In(string folder) => Directory.GetFiles(folder, "*.pdf");

    public static (string text, float width, float height) Read(string path)
    {
        var reader = new PdfReader(path);
        string content = string.Concat(Enumerable.Range(1, reader.NumberOfPages).Select(p => Encoding.Latin1.GetString(reader.GetPageContent(p))));
        string text = string.Join("\n", Regex.Matches(content, @"\((.*?)\)\s*Tj").Select(m => m.Groups[1].Value));
        return (text, reader.GetPageSize(1).Width, reader.GetPageSize(1).Height);
    }
}
