/*
 * A content control that edits one image through a popup from its template and a set of commands
 * to cut, copy, paste, load, clear and save it. The image lives in the Source dependency property.
 * Each command first sets IsContentVisible to false, as the popup's Opened handler also does, and
 * then works on Source, the clipboard or a file dialog. Pasting turns the clipboard's
 * device-independent bitmap into an in-memory BMP file by putting a file header in front of it,
 * built from the marshaled info header with the nested struct converter. OnApplyTemplate must run
 * before the popup named PART_Popup gets its handler and centered placement.
 */
using DevExpress.Mvvm;
using Microsoft.Win32;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Zenmezo.Controls
{
    public class ImageEditControl : ContentControl
    {
        public ImageEditControl()
        {
        }

        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(ImageSource), typeof(ImageEditControl));

        /// <summary>
        /// Defaults to true; this class only ever writes false to it.
        /// </summary>
        public static readonly DependencyProperty IsContentVisibleProperty = DependencyProperty.Register("IsContentVisible", typeof(bool), typeof(ImageEditControl), new PropertyMetadata(true));

        /// <summary>
        /// Set from the template part in OnApplyTemplate; it stays null when the template has no
        /// PART_Popup that is a Popup.
        /// </summary>
        private Popup _popup;

        /// <summary>
        /// Any failure, such as a DIB shorter than the 40-byte header struct, is shown in a message
        /// box and yields null instead of throwing.
        /// </summary>
        public static ImageSource GetClipboardImage()
        {
            try
            {
                return RetrieveClipboardImage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return null;
            }
        }

        private static ImageSource RetrieveClipboardImage()
        {
            // Reads the clipboard device-independent bitmap format only when it comes back as a
            // MemoryStream; any other shape yields null.
            if (Clipboard.GetData(DataFormats.Dib) is MemoryStream s)
            {
                var data = new byte[s.Length];
                s.Read(data, 0, data.Length);
                // The DIB starts with its info header, so its first 40 bytes, the marshaled size
                // of BitmapInfoHeader, map straight onto the fields.
                BitmapInfoHeader metadata = BinaryStructConverter.FromByteArray<BitmapInfoHeader>(data);

                // Size of the 14-byte marshaled file header, and so also the position where the
                // DIB begins in the built file.
                int offset = Marshal.SizeOf(typeof(BitmapFileHeader));
                int headerSize = metadata.HeaderSize;

                // For example, HeaderSize 40 and ImageSize 1000 give 14 + 40 + 1000 = 1054.
                int fileLength = offset + metadata.HeaderSize + metadata.ImageSize;

                // The pixel offset skips the file header, the info header and a color table of
                // ColorsUsed 4-byte entries: a 40-byte header with 0 colors gives 54, and with 256
                // colors gives 1078.
                var fileHeaderData = BinaryStructConverter.ToByteArray<BitmapFileHeader>(new BitmapFileHeader
                {
                    FileType = BitmapFileHeader.Signature,
                    FileSize = fileLength,
                    Reserved1 = 0,
                    Reserved2 = 0,
                    PixelDataOffset = offset + headerSize + metadata.ColorsUsed * 4
                });

                Stream fileStream = new MemoryStream();
                fileStream.Write(fileHeaderData, 0, offset);

                // The BMP file is the 14 header bytes followed by the whole clipboard DIB,
                // unchanged.
                fileStream.Write(data, 0, data.Length);

                // Rewinds the stream; otherwise BitmapImage would start reading at its end, where
                // the writes left it.
                fileStream.Seek(0, SeekOrigin.Begin);

                var resultImage = new BitmapImage();
                resultImage.BeginInit();
                resultImage.StreamSource = fileStream;
                resultImage.EndInit();
                // Freezing makes the image read-only and usable from other threads.
                resultImage.Freeze();
                return resultImage;
            }

            return null;
        }

        public ImageSource Source
        {
            get { return GetValue(SourceProperty) as ImageSource; }
            set { SetValue(SourceProperty, value); }
        }

        public bool IsContentVisible
        {
            get { return (bool)GetValue(IsContentVisibleProperty); }
            set { SetValue(IsContentVisibleProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _popup = GetTemplateChild("PART_Popup") as Popup;
            if (_popup != null)
            {
                // Writes a private static field of SystemParameters through reflection, so the
                // change holds for the whole process rather than this control alone, and it is
                // written again on each template application.
                typeof(SystemParameters).GetField("_cachedMenuDropAlignment", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, true);
                _popup.Opened += Popup_Opened;
                // Custom places the popup at the point returned by the placement callback below.
                _popup.Placement = System.Windows.Controls.Primitives.PlacementMode.Custom;
                // Offsets are relative to the target: X = -(popupWidth - targetWidth) / 2 centers
                // the popup horizontally, and Y puts its top 10 units below the target's bottom. A
                // popup 200 wide over a target 100 wide and 30 high gives (-50, 40).
                _popup.CustomPopupPlacementCallback += (popupSize, targetSize, offset) =>
                {
                    CustomPopupPlacement[] ttplaces =
                      new CustomPopupPlacement[2];

                    // Position the popup.
                    ttplaces[0] = new CustomPopupPlacement()
                    {
                        Point = new Point(
                            (popupSize.Width - targetSize.Width) / 2 * -1,
                            targetSize.Height + 10
                        )
                    };
                    return ttplaces;
                };
            }
        }

        private void Popup_Opened(object sender, EventArgs e)
        {
            IsContentVisible = false;
        }

        /// <summary>
        /// Each command property builds a new DelegateCommand on every read. Cut copies before it
        /// clears Source, so the image reaches the clipboard first.
        /// </summary>
        public ICommand CutCommand => new DelegateCommand(() =>
        {
            IsContentVisible = false;
            CopyToClipboard();
            Source = null;
        });

        public ICommand PasteCommand => new DelegateCommand(() =>
        {
            IsContentVisible = false;
            // A failed read, or a clipboard without a DIB memory stream, sets Source to null and
            // wipes the current image.
            Source = GetClipboardImage();
        });

        public ICommand CopyCommand => new DelegateCommand(() =>
        {
            IsContentVisible = false;
            CopyToClipboard();
        });

        public ICommand AddCommand => new DelegateCommand(() =>
        {
            IsContentVisible = false;
            LoadFromDisk();
        });

        public ICommand ClearCommand => new DelegateCommand(() =>
        {
            IsContentVisible = false;
            Source = null;
        });

        public ICommand SaveCommand => new DelegateCommand(() =>
        {
            IsContentVisible = false;
            SaveToDisk();
        });

        private void CopyToClipboard()
        {
            // Any clipboard exception is swallowed, including the one SetImage throws when Source
            // is not a BitmapSource and the cast gives null.
            if (Source == null) return;

            try
            {
                Clipboard.Clear();
                Clipboard.SetImage(Source as BitmapSource);
            }
            catch
            {
            }
        }

        private void LoadFromDisk()
        {
            try
            {
                var openFileDialog = new OpenFileDialog();

                // ShowDialog returns a nullable bool; null or false means the dialog was
                // cancelled, and Source keeps its value.
                var result = openFileDialog.ShowDialog();
                if (result == null || result.Value == false) return;

                // Reading all the bytes first closes the file before decoding, so the bitmap holds
                // no handle on it.
                var stream = new MemoryStream(File.ReadAllBytes(openFileDialog.FileName));
                var bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.StreamSource = stream;
                bitmap.EndInit();
                bitmap.Freeze();
                // Source is assigned only after decoding succeeds; on an exception the message
                // goes to the console and the old image remains.
                Source = bitmap;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private void SaveToDisk()
        {
            if (Source == null) return;

            try
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();

                var result = saveFileDialog.ShowDialog();
                if (result == null || result.Value == false) return;

                // FileMode.Create overwrites an existing file, and the data is always PNG-encoded,
                // whatever extension the chosen name has.
                using (Stream stream = new FileStream(saveFileDialog.FileName, FileMode.Create))
                {
                    PngBitmapEncoder encoder = new PngBitmapEncoder();
                    // Only a BitmapImage passes the cast; any other ImageSource becomes null, and
                    // the exception that follows is caught and written to the console.
                    encoder.Frames.Add(BitmapFrame.Create(Source as BitmapImage));
                    encoder.Save(stream);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Converts structs to and from raw bytes through a temporary unmanaged buffer of
        /// Marshal.SizeOf(T) bytes, which is freed in finally even when copying throws.
        /// </summary>
        public static class BinaryStructConverter
        {
            public static T FromByteArray<T>(byte[] bytes) where T : struct
            {
                IntPtr ptr = IntPtr.Zero;
                try
                {
                    int size = Marshal.SizeOf(typeof(T));
                    ptr = Marshal.AllocHGlobal(size);
                    // Only the first SizeOf(T) bytes are read; extra bytes are ignored, and a
                    // shorter array throws.
                    Marshal.Copy(bytes, 0, ptr, size);
                    object obj = Marshal.PtrToStructure(ptr, typeof(T));
                    return (T)obj;
                }
                finally
                {
                    if (ptr != IntPtr.Zero)
                    {
                        Marshal.FreeHGlobal(ptr);
                    }
                }
            }

            public static byte[] ToByteArray<T>(T obj) where T : struct
            {
                IntPtr ptr = IntPtr.Zero;

                try
                {
                    int size = Marshal.SizeOf(typeof(T));
                    ptr = Marshal.AllocHGlobal(size);
                    Marshal.StructureToPtr(obj, ptr, true);

                    var bytes = new byte[size];
                    Marshal.Copy(ptr, bytes, 0, size);
                    return bytes;
                }
                finally
                {
                    if (ptr != IntPtr.Zero)
                    {
                        Marshal.FreeHGlobal(ptr);
                    }
                }
            }
        }

        /// <summary>
        /// Pack = 2 stops the int fields from being padded to 4-byte boundaries, which gives the
        /// 2+4+2+2+4 byte layout of a BMP file header.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        private struct BitmapFileHeader
        {
            public static readonly short Signature = 0x4d42; // BM

            public short FileType;
            public int FileSize;
            public short Reserved1;
            public short Reserved2;
            public int PixelDataOffset;
        }

        /// <summary>
        /// Field order follows the 40-byte BMP info header; the two shorts sit side by side, so the
        /// default sequential layout adds no padding.
        /// </summary>
        private struct BitmapInfoHeader
        {
            public int HeaderSize;
            public int Width;
            public int Height;
            public short Planes;
            public short BitCount;
            public int Compression;
            public int ImageSize;
            public int XPelsPerMeter;
            public int YPelsPerMeter;
            public int ColorsUsed;
            public int ColorsImportant;
        }
    }
}
