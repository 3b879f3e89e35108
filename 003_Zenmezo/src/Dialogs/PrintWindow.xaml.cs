/*
 * Shows a print dialog that lists the installed printers and lets the user pick a printer, a
 * duplex mode and a page orientation. It then prints each entry of ItemsToPrint through the
 * caller's Print delegate. The printer list is filled by a background worker started in the
 * constructor. The OK handler asks for confirmation when there is more than one item, locks the
 * controls and starts DoBatchPrint on a second worker. That worker hands each Print call to the UI
 * thread, reports percentage progress and waits between items. The window closes when the worker
 * ends, so callers must set ItemsToPrint and Print before OK is clicked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Windows;
using DevExpress.Xpf.Core;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using log4net;

namespace Zenmezo.Dialogs
{
    /// <summary>
    /// Interaction logic for PrintWindow.xaml
    /// </summary>
    public partial class PrintWindow : DXWindow
    {
        /// <summary>
        /// The combo handlers write PrinterName and Duplex here, and callers read the result
        /// through the PrinterSettings property.
        /// </summary>
        private readonly PrinterSettings _printerSettings = new PrinterSettings();
        /// <summary>
        /// Set by the Cancel button and polled by the print loop, which stops before the next item.
        /// </summary>
        private bool _cancel;
        /// <summary>
        /// Blocks a second OK click from starting another worker while one is running.
        /// </summary>
        private bool _running;
        private BackgroundWorker binWorker;
        private static readonly ILog Logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Read for its Count in the OK handler, so it must not be null when OK is clicked.
        /// </summary>
        public List<object> ItemsToPrint;
        public Action<object> Print;

        public PrintWindow()
        {
            InitializeComponent();

            GetPrinterList();
            _cancel = false;
            _running = false;
        }

        public PrinterSettings PrinterSettings
        {
            get { return _printerSettings; }
        }

        /// <summary>
        /// The orientation chosen with the radio buttons; "Automatic" is the report's own default.
        /// </summary>
        public Reports.PageOrientation PageOrientation { get; private set; } = Reports.PageOrientation.Portrait;

        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            // do not print if already printing
            if (_running)
                return;

            // ask before batch printing
            if (ItemsToPrint.Count > 1)
            {
                // The prompt text is the resource string formatted with the item count, and
                // anything but OK aborts without printing.
                if (
                    DXMessageBox.Show(
                        String.Format(Properties.Resources.ResourceManager.GetString("BatchPrintQuestion", Properties.Resources.Culture), ItemsToPrint.Count),
                        Properties.Resources.ResourceManager.GetString("BatchPrint", Properties.Resources.Culture), MessageBoxButton.OKCancel, MessageBoxImage.Question) !=
                    MessageBoxResult.OK)
                    return;
            }

            // set running
            _running = true;
            // Cleared so that a Cancel click made before printing started does not abort this run
            // at once.
            _cancel = false;
            SetButtonAvailability(false);

            binWorker = new BackgroundWorker
            {
                WorkerReportsProgress = true,
                WorkerSupportsCancellation = true
            };
            binWorker.DoWork += DoBatchPrint;
            // A BackgroundWorker started from the UI thread raises ProgressChanged and
            // RunWorkerCompleted on that thread, so touching controls here is allowed.
            binWorker.ProgressChanged += (_, args) =>
            {
                printProgressBar.Value = args.ProgressPercentage;
            };
            binWorker.RunWorkerCompleted += (o, args) =>
            {
                OnRunWorkerCompleted();
            };

            binWorker.RunWorkerAsync();
        }

        private void OnRunWorkerCompleted()
        {
            // set is finished running
            SetButtonAvailability(true);
            // Closes whether the loop finished, broke on _cancel or was cancelled.
            Close();
        }

        private void DoBatchPrint(object sender, DoWorkEventArgs args)
        {
            // init variables
            var total = ItemsToPrint.Count;
            var c = 0;

            // print
            while (c < ItemsToPrint.Count)
            {
                // check for cancellation
                if (binWorker.CancellationPending)
                {
                    args.Cancel = true;
                    return;
                }

                // _cancel is checked after fetching but before printing, so items already printed
                // stay printed and the current one is skipped.
                var item = ItemsToPrint[c];
                if (_cancel)
                    break;

                // print; each item is printed before the next one, so none is still queued when
                // the dialog closes
                Dispatcher.Invoke(Print, new object[] { item });

                // update progress
                var progress = (100.0 / total) * (c + 1);
                // For example, with 4 items progress reads 25, 50, 75 and finally 100; the cast
                // truncates, so 3 items give 33, 66, 100.
                binWorker.ReportProgress((int)progress);

                // stop function to give printer some time for continued processing
                StopThread(500);
                c += 1;
            }
        }

        /// <summary>
        /// Sleeps in 10 ms slices, rounding up to a multiple of 10: 500 gives 50 sleeps, and 15
        /// gives two sleeps, or 20 ms.
        /// </summary>
        private void StopThread(int milliseconds)
        {
            for (var i = 0; i < milliseconds; i += 10)
                System.Threading.Thread.Sleep(10);
        }

        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Does not close the window or stop the item in progress; the loop only sees the flag
            // on its next pass.
            _cancel = true;
        }

        private void Window_OnLoaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// The duplex combo is left out because its enabled state follows CanDuplex of the selected
        /// printer.
        /// </summary>
        private void SetButtonAvailability(bool findigState)
        {
            printerComboBox.IsEnabled = findigState;
            orientationGroup.IsEnabled = findigState;
            landscapeRadio.IsEnabled = findigState;
            autoRotateRadio.IsEnabled = findigState;
            portraitRadio.IsEnabled = findigState;
            okButton.IsEnabled = findigState;
        }

        private void coboDrucker_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Changing PrinterName makes CanDuplex refer to the newly chosen printer, so the
            // duplex combo is enabled only for printers that support it.
            _printerSettings.PrinterName = printerComboBox.SelectedItem as string;
            duplexComboBox.IsEnabled = _printerSettings.CanDuplex;
        }

        private void btnEinstellungen_SelectionChanged(object sender, RoutedEventArgs e)
        {
            var dup = ((ComboBoxItem) duplexComboBox.SelectedItem).Name;
            // The names are the x:Name values of the items in the XAML; long-edge binding is
            // vertical duplex, short-edge binding horizontal.
            if (dup == null)
                return;

            // Any other item name falls back to Duplex.Default.
            if (dup.Equals("simplexItem"))
                _printerSettings.Duplex = Duplex.Simplex;
            else if (dup.Equals("shortEdgeItem"))
                _printerSettings.Duplex = Duplex.Horizontal;
            else if (dup.Equals("longEdgeItem"))
                _printerSettings.Duplex = Duplex.Vertical;
            else if (dup.Equals("defaultDuplexItem"))
                _printerSettings.Duplex = Duplex.Default;
            else
                _printerSettings.Duplex = Duplex.Default;
        }

        private void rbAusrichtung_Checked(object sender, RoutedEventArgs e)
        {
            // The automatic radio maps to Default, and any sender other than the landscape or
            // automatic radio gives Portrait.
            PageOrientation = sender == landscapeRadio ? Reports.PageOrientation.Landscape
                : sender == autoRotateRadio ? Reports.PageOrientation.Default : Reports.PageOrientation.Portrait;
        }

        private void selectDefaultPrinter(Selector prnt)
        {
            if (prnt != null)
            {
                // get default printer in system
                var printDoc = new PrintDocument();
                // A new PrintDocument carries the system default printer; if that name is not in
                // the list, IndexOf returns -1 and nothing is selected.
                prnt.SelectedIndex = prnt.Items.IndexOf(printDoc.PrinterSettings.PrinterName);
            }
        }

        public string DefaultPrinter
        {
            // Returns the current combo selection, which is the system default only until the user
            // picks another printer.
            get { return printerComboBox.SelectedItem as string; }
        }

        private void GetPrinterList()
        {
            try
            {
                // The list starts with the "(..)" entry, so real printers begin at index 1.
                var printers = new ArrayList {"(..)"};

                // Add list of printers to listbox in a BackgroundThread so GUI doesn't freeze
                var worker = new BackgroundWorker();
                worker.DoWork +=
                    (sender, args) =>
                    {
                        // Runs on a worker thread, and the list is handed to the combo only after
                        // this loop has finished.
                        foreach (string fPrinterName in PrinterSettings.InstalledPrinters)
                        {
                            printers.Add(fPrinterName);
                        }
                    };
                worker.RunWorkerCompleted +=
                    (o, args) =>
                    {
                        printerComboBox.ItemsSource = printers;

                        // get default printer in system
                        selectDefaultPrinter(printerComboBox);
                    };

                worker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                // Only errors raised while setting up or starting the worker reach this catch; an
                // exception inside DoWork is handed to RunWorkerCompleted instead.
                if(Logger.IsErrorEnabled)
                {
                    Logger.Error(ex);
                }
                DXMessageBox.Show("Error while search for local Printers: " + ex.Message, "Error", MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
        }
    }
}
