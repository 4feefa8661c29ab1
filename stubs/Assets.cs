// Stand-ins for two Unity assets the scripts use: the ProceduralImage package (rounded-corner
// modifiers) and SmartDLL's SmartPrinter (prints text by writing it into a PDF).
using System;
using System.Diagnostics;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using UnityEngine;

namespace UnityEngine.UI.ProceduralImage
{
    /// <summary>Names the modifier in the ProceduralImage inspector.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ModifierID : Attribute
    {
        public ModifierID(string name) { }
    }

    /// <summary>Gives the corner radii (x top-left, y top-right, z bottom-right, w bottom-left) of an image.</summary>
    public abstract class ProceduralImageModifier : MonoBehaviour
    {
        protected Graphic _Graphic => GetComponent<Graphic>();
        public abstract Vector4 CalculateRadius(Rect imageRect);
    }
}

namespace SmartDLL
{
    public class SmartPrinter
    {
        /// <summary>
        /// Writes the text into a PDF under Application.dataPath, with the header image on top when
        /// headerDirectory names one, and hands it to the system's print service.
        /// </summary>
        public void PrintDocument(string text, string headerDirectory)
        {
            string path = Path.Combine(Application.dataPath, "PrintDocument.pdf");
            using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                var document = new Document(PageSize.A6);
                PdfWriter writer = PdfWriter.GetInstance(document, stream);
                document.Open();
                writer.PageEmpty = false; // empty text prints an empty page
                if (!string.IsNullOrEmpty(headerDirectory) && File.Exists(headerDirectory))
                    document.Add(iTextSharp.text.Image.GetInstance(headerDirectory));
                document.Add(new Paragraph(text, FontFactory.GetFont(FontFactory.COURIER, 9)));
                document.Close();
            }
            using (var print = new Process())
            {
                print.StartInfo.UseShellExecute = true;
                print.StartInfo.FileName = path;
                print.StartInfo.Verb = Environment.OSVersion.Platform == PlatformID.Win32NT ? "Print" : "";
                print.Start();
            }
        }
    }
}
