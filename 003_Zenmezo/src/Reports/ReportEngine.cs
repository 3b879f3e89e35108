/*
 * Turns a ReportBase into a PDF that is previewed, copied or printed. Print runs initialization
 * and data loading, then XML generation, an XSLT transform to HTML, and EO.Pdf rendering of that
 * HTML into portrait and landscape PDFs. It then opens both PDFs in the external viewer at
 * Paths.SumatraPath, copies one into a user-chosen folder, or prints one silently through that
 * viewer. The EO runtime is registered once per process through a static flag, and a waiting
 * message brackets each Print call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Xsl;
using DevExpress.Mvvm;
using EO.Base;
using EO.Pdf;
using Zenmezo.DataAccess;
using Zenmezo.Properties;
using Singletons;
using log4net;

namespace Zenmezo.Reports {
    public class ReportEngine {
        /// <summary>
        /// Set by RegisterReportEngine after its first attempt, whether or not that attempt threw,
        /// so registration runs at most once per process.
        /// </summary>
        public static bool IsReportEngineRegistered;
        private static readonly ILog Logger;

        /// <summary>
        /// Milliseconds Print waits for the background render of the second orientation before
        /// returning; 500 unless changed.
        /// </summary>
        public static int ThreadTimeout;
        private static int printCounter = 0;
        private const string FilenameHtmlWithExtension = ".html";

        /**
         Folder which all reports should be copied to, additional to printing. It is chosen by the user on first use
         */
        private string _multiPrintDirectory = string.Empty;

        [Localizable(false)]
        public ReportEngine() {
        }

        static ReportEngine() {
            IsReportEngineRegistered = false;
            Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
            ThreadTimeout = 500;
            printCounter = 0;
        }

        /// <summary>
        /// Points EO at the bundled worker executable under WP beside this assembly, unless a
        /// worker path is already set or that directory is missing. It then hooks runtime errors
        /// into the log and adds the license; Print calls it on every run and the flag makes
        /// repeats return at once.
        /// </summary>
        public static void RegisterReportEngine() {
            if (IsReportEngineRegistered) {
                return;
            }
            try {
                if (string.IsNullOrEmpty(EO.Base.Runtime.WorkerProcess)) {
                    string assemblyDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                    if (Directory.Exists(assemblyDirectory)) {
                        EO.Base.Runtime.InitWorkerProcessExecutable(Path.Combine(assemblyDirectory, "WP/EOWP.exe"));
                    }
                }
                EO.Base.Runtime.Exception += Runtime_Exception;
                EO.Pdf.Runtime.AddLicense("YOUR_EO_PDF_LICENSE_KEY");
            } catch (Exception e) {
                Logger.Error(e);
            }
            // Set even after a caught exception, so a failed registration is not retried.
            IsReportEngineRegistered = true;

        }

        private static void Runtime_Exception(object sender, ExceptionEventArgs e) {
            Logger.Error(e.ErrorException);
        }

        public void Print(ReportBase report, bool showPrintPreview) {
            Print(report, showPrintPreview, null);
        }

        public void PrintSeatingPlanner(SeatingPlanner.SeatingPlannerReport report) {
            // The same file serves as portrait and landscape input, and the fixed save-as name
            // replaces the one derived from the file name.
            OpenPdfViewer(report.FilePath, report.FilePath, PageOrientation.Portrait, "SeatingPlanner");
        }

        public void Print(ReportBase report, bool showPrintPreview, System.Drawing.Printing.PrinterSettings printerSettings) {
            // Paired with the EndWaitingContext in finally, so the indicator is cleared also on
            // early return or exception.
            Messenger.Default.Send(new WaitingMessageContext(Resources.WaitingMessagePrint));
            try {
                RegisterReportEngine();
                report.Initialize();
                report.LoadData();
                ReportXmlGenerator.GenerateXml(report);

                // The transform failure is already logged; returning skips all PDF work but still
                // runs finally.
                if (!ConvertXmlToHtml(report.PrintPreviewXmlFilePath, report.PrintPreviewHtmlFilePath, report.PrintPreviewReportStyleResourceName)) {
                    return;
                }

                HtmlToPdfResult resultPortrait = null;
                HtmlToPdfResult resultLandscape = null;
                Thread otherOrientationThread;
                bool renderPortrait = true;

                // Removes PDFs of an earlier run so stale output is not shown; File.Delete does
                // nothing for an absent file.
                File.Delete(report.PrintPreviewPortraitPdfFilePath);
                File.Delete(report.PrintPreviewLandscapePdfFilePath);

                PageOrientation orientation;
                PageOrientation otherOrientation;

                // Picks the orientation rendered synchronously. Default and any unknown value fall
                // back to portrait first and landscape second, with renderPortrait keeping its
                // initial true.
                switch (report.PrintPreviewReportPageOrientation) {
                    case PageOrientation.Portrait: {
                            orientation = PageOrientation.Portrait;
                            otherOrientation = PageOrientation.Landscape;
                            renderPortrait = true;
                            break;
                        }
                    case PageOrientation.Landscape: {
                            orientation = PageOrientation.Landscape;
                            otherOrientation = PageOrientation.Portrait;
                            renderPortrait = false;
                            break;
                        }
                    case PageOrientation.Default: {
                            orientation = PageOrientation.Portrait;
                            otherOrientation = PageOrientation.Landscape;
                            break;
                        }
                    default: {
                            orientation = PageOrientation.Portrait;
                            otherOrientation = PageOrientation.Landscape;
                            break;
                        }
                }

                // Only the preferred orientation is rendered now. The other is wrapped in a thread
                // that starts only after the preview, copy or print was dispatched, so the user
                // waits for one render; the lambda writes into the captured result local.
                if (renderPortrait) {
                    resultPortrait = ConvertHtmlToPdf(report.PrintPreviewHtmlFilePath, report.PrintPreviewPortraitPdfFilePath, report.ToHtmlToPdfOptions(orientation));
                    otherOrientationThread = new Thread((() => resultLandscape = ConvertHtmlToPdf(report.PrintPreviewHtmlFilePath, report.PrintPreviewLandscapePdfFilePath, report.ToHtmlToPdfOptions(otherOrientation))));

                } else {
                    resultLandscape = ConvertHtmlToPdf(report.PrintPreviewHtmlFilePath, report.PrintPreviewLandscapePdfFilePath, report.ToHtmlToPdfOptions(orientation));
                    otherOrientationThread = new Thread((() => resultPortrait = ConvertHtmlToPdf(report.PrintPreviewHtmlFilePath, report.PrintPreviewPortraitPdfFilePath, report.ToHtmlToPdfOptions(otherOrientation))));

                }

                // Only the synchronous result can be set here; if it is null, nothing is shown or
                // printed and the thread is never started.
                if (resultPortrait != null || resultLandscape != null) {
                    if (showPrintPreview) {
                        // The viewer gets both paths although the second PDF may still be
                        // rendering; the orientation chooses which file it finally opens.
                        OpenPdfViewer(report.PrintPreviewPortraitPdfFilePath, report.PrintPreviewLandscapePdfFilePath, report.PrintPreviewReportPageOrientation, report.PrintPreviewSaveAsPath);

                    } else if (printerSettings != null && printerSettings.PrinterName == Resources.MultiPrinterName) {
                        // For the multi-printer name no print job is sent; the rendered PDF is
                        // copied to the multi-print folder instead.
                        if (renderPortrait) {
                            MultiPDFSaveAs(report.PrintPreviewPortraitPdfFilePath, report.PrintPreviewSaveAsPath);
                        } else {
                            MultiPDFSaveAs(report.PrintPreviewLandscapePdfFilePath, report.PrintPreviewSaveAsPath);
                        }
                    } else {
                        if (renderPortrait) {
                            PrintPdfFile(report.PrintPreviewPortraitPdfFilePath, printerSettings);
                        } else {
                            PrintPdfFile(report.PrintPreviewLandscapePdfFilePath, printerSettings);
                        }
                    }

                    // Join waits at most ThreadTimeout; a slower render keeps writing the other
                    // PDF after Print has returned.
                    otherOrientationThread.Priority = ThreadPriority.Lowest;
                    otherOrientationThread.Start();
                    otherOrientationThread.Join(ThreadTimeout);
                }
            } finally {
                Messenger.Default.Send(new EndWaitingContext());
            }

        }

        /// <summary>
        /// Asks for a folder only while none is stored, so one choice lasts for this ReportEngine
        /// instance. Cancelling leaves the field empty, so Directory.Exists is false, nothing is
        /// copied and the dialog returns next time. Existing files are overwritten, and errors are
        /// logged, not thrown.
        /// </summary>
        private void MultiPDFSaveAs(string sourceFilePath, string targetFilename) {
            try {
                if (string.IsNullOrEmpty(_multiPrintDirectory)) {
                    System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
                    if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                        _multiPrintDirectory = dialog.SelectedPath;
                    }
                }

                if (Directory.Exists(_multiPrintDirectory)) {
                    // For example, save-as name Invoice becomes Invoice.pdf in the chosen folder.
                    targetFilename = targetFilename + ".pdf";
                    File.Copy(sourceFilePath, Path.Combine(_multiPrintDirectory, targetFilename), true);
                }
            } catch (Exception e) {
                Logger.Fatal("Error during saving file to default print folder", e);
            }
        }

        /// <summary>
        /// Starts the viewer without shell execution and without waiting for it. The command line
        /// holds the portrait path, the landscape path after -named-dest, a -save-as name and
        /// finally the file picked by pageOrientation; a failed start is logged as fatal and
        /// swallowed.
        /// </summary>
        private void OpenPdfViewer(string portraitPdf, string landscapePdf, PageOrientation pageOrientation, string saveAsFilename = null) {
            Logger.Info("Trying to open PDF viewer");
            try {
                Process viewerProcess = new Process();
                viewerProcess.StartInfo.UseShellExecute = false;
                Logger.Info(string.Format("Path to pdf viewer: {0}", Paths.SumatraPath));
                viewerProcess.StartInfo.FileName = Paths.SumatraPath;
                string arguments = "" + "\"-bg-color\"" +
                                   " \"" + portraitPdf + "\"" + //path to file
                                   " \"-named-dest\"" +
                                   " \"" + landscapePdf + "\"";
                string nameOfPdf = Path.GetFileNameWithoutExtension(portraitPdf);

                string filename =
                    nameOfPdf.Remove(FilenameHtmlWithExtension.Length,
                        nameOfPdf.IndexOf(".") + 2);

                // Without an explicit save-as name, the name derived from the portrait file name
                // is used.
                if (string.IsNullOrWhiteSpace(saveAsFilename)) {
                    arguments = arguments + " \"-save-as\"" +
                                " \"" + filename + "\"" +
                                "" + "\"-bg-color\"";
                } else {
                    arguments = arguments + " \"-save-as\"" +
                                " \"" + saveAsFilename + "\"" +
                                "" + "\"-bg-color\"";
                }

                // Portrait and Default open the portrait PDF; any other value opens the landscape
                // one.
                if (pageOrientation == PageOrientation.Portrait ||
                    pageOrientation == PageOrientation.Default) {
                    arguments = arguments + " \"" + portraitPdf + "\"";
                } else {
                    arguments = arguments + " \"" + landscapePdf + "\"";

                }
                Logger.Info(string.Format("Arguments are: {0}", arguments));
                viewerProcess.StartInfo.Arguments = arguments;
                viewerProcess.Start();
            } catch (Exception e) {
                Logger.Fatal("something went wrong after opening pdf viewer", e);
            }
        }

        /// <summary>
        /// Prints one PDF through the viewer, using -print-to with the named printer or
        /// -print-to-default when settings are null or the name is blank, always with -silent.
        /// Blocks at least one second plus the viewer's runtime, and returns true on every path,
        /// even a failed start.
        /// </summary>
        public bool PrintPdfFile(string pdf, System.Drawing.Printing.PrinterSettings printerSettings) {
            Process p = new Process();
            p.StartInfo.UseShellExecute = false;

            p.StartInfo.FileName = Paths.SumatraPath;
            p.StartInfo.Arguments = "";

            string printerName = "";
            System.Drawing.Printing.Duplex duplex = System.Drawing.Printing.Duplex.Default;

            if (printerSettings != null) {
                printerName = printerSettings.PrinterName;
                duplex = printerSettings.Duplex;
            }

            // Vertical duplex adds long-edge binding and horizontal adds short-edge; other values
            // add nothing. Arguments are still empty here, so no leading space is needed.
            if (duplex == System.Drawing.Printing.Duplex.Vertical) {
                //addtional flag if a printer driver doesnt suppport vertical duplex
                p.StartInfo.Arguments += "\"-bind: longedge\"";
            } else if (duplex == System.Drawing.Printing.Duplex.Horizontal) {
                //addtional flag if a printer driver doesnt suppport horizontal duplex
                p.StartInfo.Arguments += "\"-bind: shortedge\"";
            }

            if (!string.IsNullOrWhiteSpace(printerName)) {
                p.StartInfo.Arguments += " \"-print-to\"" + " \"" + printerName + "\"" + " \"" + pdf + "\"" + " \"-silent\"";
            } else {
                p.StartInfo.Arguments += " \"-print-to-default\"" + " \"" + pdf + "\"" + " \"-silent\"";
            }

            try {
                p.Start();
            } catch (Exception x) {
                Logger.Error("prin launch exe error:" + x);
            }
            //Wait 1.0 seconds
            Thread.Sleep(1000);

            /* There are follow effects:
            1. If sumatra is not running (process ID p.Id 'null')            => Wait exit delivers an Exception
            2. If sumatra is running more then MAX (4) times at the same time => Wait exit delivers an Exception
            3. If printer (PDF-Printer or Printer) has not the right name:
               => sumatra starts with standard print dialog and
                  freeze the program, because WAIT for exit doesn't deliver an exception

            This wait is necessary, because otherwise the wait for exit routine can end immediately.
            */
            try {
                // This wait has no time limit.
                p.WaitForExit();
            } catch (SystemException systemException) {
                Logger.Error("Exception waiting for exit", systemException);
            }
            return true;
        }

        /// <summary>
        /// </summary>
        /// <param name="inputHtmlFilePath">html file path</param>
        /// <param name="outputPdfFilePath">output pdf file path</param>
        /// <param name="htmlToPdfOptions">options</param>
        /// <returns></returns>
        private HtmlToPdfResult ConvertHtmlToPdf(string inputHtmlFilePath, string outputPdfFilePath, HtmlToPdfOptions htmlToPdfOptions) {
            // The local HTML file path is passed as the URL to load; exceptions are not caught and
            // propagate out of Print.
            return HtmlToPdf.ConvertUrl(inputHtmlFilePath, outputPdfFilePath, htmlToPdfOptions);
        }

        /// <summary>
        /// </summary>
        /// <param name="inputXmlFilePath">xml file path</param>
        /// <param name="outputHtmlFilePath">output html file path</param>
        /// <param name="reportStyleResourceName">report style name with extension (xsl)</param>
        /// <returns></returns>
        private bool ConvertXmlToHtml(string inputXmlFilePath, string outputHtmlFilePath, string reportStyleResourceName) {
            // Returns false when either path is null, the embedded XSL is missing, or loading or
            // running the transform throws; all but the null case are logged. On success the HTML
            // file is overwritten in UTF-8.
            bool success = false;
            if (inputXmlFilePath != null && outputHtmlFilePath != null) {
                try {
                    // Needs the full manifest resource name of an XSL embedded in this assembly.
                    Stream stylesheet = Assembly.GetExecutingAssembly().
                        GetManifestResourceStream(reportStyleResourceName);

                    if (stylesheet == null) {
                        throw new Exception(reportStyleResourceName + " could not be loaded");
                    }
                    // Empty argument list: the stylesheet gets no parameters.
                    XsltArgumentList xsltArgumentList = new XsltArgumentList();
                    XslCompiledTransform transform = new XslCompiledTransform();
                    transform.Load(XmlReader.Create(stylesheet));
                    using (StreamWriter streamWriter = new StreamWriter(outputHtmlFilePath, false, Encoding.UTF8)) {
                        transform.Transform(inputXmlFilePath, xsltArgumentList, streamWriter);
                    }
                    success = true;
                } catch (Exception e) {
                    Logger.Error("Something went wrong during printing", e);
                }
            }
            return success;
        }
    }
}
