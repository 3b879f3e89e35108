// Stand-in for EO.Pdf / EO.Base (EO.Pdf HTML to PDF renderer). The renderer itself is not rebuilt:
// HtmlToPdf.ConvertUrl writes no file and returns null, which the callers treat as "no PDF was produced".
// The options, page and content types only hold what the callers set on them.
using System;
using System.Collections.ObjectModel;
using System.Drawing;

namespace EO.Base
{
    public class ExceptionEventArgs : EventArgs
    {
        public ExceptionEventArgs(Exception errorException)
        {
            ErrorException = errorException;
        }

        public Exception ErrorException { get; }
    }

    public static class Runtime
    {
        public static event EventHandler<ExceptionEventArgs> Exception;

        public static string WorkerProcess { get; private set; }

        public static void InitWorkerProcessExecutable(string fileName)
        {
            WorkerProcess = fileName;
        }
    }
}

namespace EO.Pdf
{
    using EO.Pdf.Contents;

    public static class Runtime
    {
        /// <summary>Takes the licence text as given; the stand-in checks nothing.</summary>
        public static void AddLicense(string license)
        {
        }
    }

    public static class PdfPageSizes
    {
        /// <summary>A4 in inches, the unit the renderer measures pages in.</summary>
        public static readonly SizeF A4 = new SizeF(8.27f, 11.69f);
    }

    public enum HtmlToPdfAutoFitMode
    {
        None,
        ShrinkToFit,
        ScaleToFit
    }

    public class PdfContentCollection : Collection<PdfContent>
    {
    }

    public class PdfPage
    {
        public RectangleF CropBox { get; set; }

        public PdfContentCollection Contents { get; } = new PdfContentCollection();
    }

    public class PdfPageEventArgs : EventArgs
    {
        public PdfPageEventArgs(PdfPage page)
        {
            Page = page;
        }

        public PdfPage Page { get; }
    }

    public delegate void PdfPageEventHandler(object sender, PdfPageEventArgs e);

    public class HtmlToPdfOptions
    {
        public string HeaderHtmlFormat { get; set; }

        public string FooterHtmlFormat { get; set; }

        public float HeaderHtmlPosition { get; set; }

        public float FooterHtmlPosition { get; set; }

        public SizeF PageSize { get; set; } = PdfPageSizes.A4;

        public RectangleF OutputArea { get; set; }

        public HtmlToPdfAutoFitMode AutoFitX { get; set; }

        public PdfPageEventHandler AfterRenderPage { get; set; }
    }

    public class HtmlToPdfResult
    {
    }

    public static class HtmlToPdf
    {
        /// <summary>The renderer is not part of the stand-in: no PDF is written and null is returned.</summary>
        public static HtmlToPdfResult ConvertUrl(string url, string pdfFileName, HtmlToPdfOptions options)
        {
            return null;
        }
    }
}

namespace EO.Pdf.Drawing
{
    public class PdfFont
    {
        public PdfFont(string name, float size, FontStyle style)
        {
            Name = name;
            Size = size;
            Style = style;
        }

        public string Name { get; }

        public float Size { get; }

        public FontStyle Style { get; }
    }
}

namespace EO.Pdf.Contents
{
    using EO.Pdf.Drawing;

    public abstract class PdfContent
    {
    }

    public class PdfMatrix
    {
        public float OffsetX { get; private set; }

        public float OffsetY { get; private set; }

        public float Angle { get; private set; }

        public float ScaleX { get; private set; } = 1f;

        public float ScaleY { get; private set; } = 1f;

        public void Translate(float x, float y)
        {
            OffsetX += x;
            OffsetY += y;
        }

        public void Rotate(float angle)
        {
            Angle += angle;
        }

        public void Scale(float x, float y)
        {
            ScaleX *= x;
            ScaleY *= y;
        }
    }

    public class PdfTextContent : PdfContent
    {
        public PdfTextContent(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }

    public class PdfTextLayer : PdfContent
    {
        public PdfFont Font { get; set; }

        public Color NonStrokingColor { get; set; }

        public Color StrokingColor { get; set; }

        public PdfContentCollection Contents { get; } = new PdfContentCollection();

        public PdfMatrix GfxMatrix { get; } = new PdfMatrix();
    }
}
