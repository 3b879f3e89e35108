/*
 * Builds a report as an XML document, which an embedded XSLT turns into HTML and then a PDF.
 * Subclasses override CreateXml and fill MainDocument through the Append and Create helpers here.
 * LoadData first names the scratch XML, HTML and PDF files in the temp folder, adding a timestamp
 * prefix, and then writes the XML. LoadResources copies the style sheet next to the images.
 * GetHtmlToPdfOptions sets A4 page size, orientation, header and footer, and adds a watermark page
 * handler used when the license is not activated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml;
using System.Text.RegularExpressions;
using Zenmezo.ViewModels;
using Zenmezo.DataAccess;
using EO.Pdf;
using EO.Pdf.Contents;
using EO.Pdf.Drawing;
using System.Diagnostics.CodeAnalysis;
using Zenmezo.DataAccess.Entities;
using System.Reflection;
using System.Drawing;
using System.Drawing.Printing;
using Zenmezo.Extensions;
using CyvaTec;

namespace Zenmezo.Reports
{
	public abstract class ReportBase
	{
		protected ReportBase()
		{
		}

		/// <summary>
		/// Values written into the Variables node, which the XSLT reads. The dictionary belongs to
		/// the instance and CreatePagefooterNode adds "name" and "prename" to it, so only a
		/// Variables node built after that call contains them.
		/// </summary>
		[Localizable(false)]
		private readonly Dictionary<string, string> defaultVariables = new Dictionary<string, string>()
		{
			{"Fontsize", "10px"},
			{"FontsizeXL", "20px"},
			{"FontsizeLG", "16px"},
			{"FontsizeSM", "8px"},
			{"LineHeight", "2.3"},
			{"PaddingCell", "7px"},
			{"PaddingRight", "2mm"},
			{"Width", ""},
			{"MarginBottom", "6mm"}
		};

		private XmlDocument mainDocument;

		/// <summary>
		/// Created on first access with only an XML declaration. Every helper creates its elements
		/// from this same document, so they can be appended to each other and to it.
		/// </summary>
		public XmlDocument MainDocument => mainDocument ?? (mainDocument = CreateMainXmlDocument());

		public virtual string ReportStyleResourceName => "Zenmezo.Reports.Resources.ReportStyle.css";
		public virtual PageOrientation DefaultPageOrientation { get; set; }

		public virtual bool ShrinkToFitX { get; set; }

		public virtual System.Drawing.Printing.Duplex Duplex { get; set; }

		
		
		/// <summary>
		/// These stay null until CreatePageheaderNode finds the filtered pupil or course.
		/// </summary>
		protected string _filteredPupilFullName { get; private set; }
		protected string _filteredCourseName { get; private set; }

		[Localizable(false)]
		public virtual string FooterHtmlFormat
		{
			get
			{
				// The footer shows the registered user name only when the license is activated;
				// otherwise the not-activated text takes its place.
				if (LicenseCheck.IsActivated)
				{
					return "<div style=\"border-top:1px solid transparent;width:100%;font-size:8pt;text-align:center;padding:20px 0 3px 0;vertical-align:middle;font-family:sans-serif;\">" +
					       DateTime.Today.ToShortDateString() + "<br>" +
					       "Registriert an: " + LicenseCheck.UserName + "<br>" +
					       Zenmezo.Properties.Resources.ReportFooterCopyrightFooter + "</div>";
				}

				return "<div style=\"border-top:1px solid transparent;width:100%;font-size:8pt;text-align:center;padding:20px 0 3px 0;vertical-align:middle;font-family:sans-serif;\">" +
				       DateTime.Today.ToShortDateString() + "<br>" +
				       "Registriert an: " + Zenmezo.Properties.Resources.ReportProductNotActivated + "<br>" +
				       Zenmezo.Properties.Resources.ReportFooterCopyrightFooter + "</div>";
			}
		}

		[Localizable(false)]
		private string _saveAsFileNameSuggestion = string.Empty;

		public virtual string SaveAsFileNameSuggestion
		{
			get
			{
				// Each read strips invalid file and path characters and writes the result back to
				// the field. For example, "Kurs 5a/6b" becomes "Kurs 5a6b".
				if (!string.IsNullOrEmpty(_saveAsFileNameSuggestion))
				{
					string invalidChars = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
					var rx = new Regex($@"[{Regex.Escape(invalidChars)}]");
					_saveAsFileNameSuggestion = rx.Replace(_saveAsFileNameSuggestion, "");

					return _saveAsFileNameSuggestion;
				}
				return _saveAsFileNameSuggestion;
			}
			protected set => _saveAsFileNameSuggestion = value;
		}

		/// <summary>
		/// Writes the report's data into MainDocument; each report type overrides it.
		/// </summary>
		public virtual void CreateXml()
		{
		}

		/// <summary>
		/// Copies the style sheet and images the report's XSLT refers to; ReportEngine.Print runs it
		/// before every print.
		/// </summary>
		public virtual void Initialize()
		{
			LoadResources();
		}

		/// <summary>
		/// Gives the report its scratch file names (unless it set them itself) and writes its XML.
		/// </summary>
		public virtual void LoadData()
		{
			// Paths that a subclass set itself are kept; otherwise the type name is the base name.
			if (InputXmlFilePath == null)
			{
				SetFilePaths(GetType().Name);
			}
			CreateXml();
		}

		/// <summary>
		/// Embedded XSLT that turns this report's XML into HTML.
		/// </summary>
		public virtual string ReportXsltResourceName => "Zenmezo.Reports.Resources." + GetType().Name + ".xslt";

		// What ReportEngine.Print reads.
		public string PrintPreviewXmlFilePath => InputXmlFilePath;
		public string PrintPreviewHtmlFilePath => OutputHtmlFilePath;
		public string PrintPreviewPortraitPdfFilePath => OutputPortraitPdfFilePath;
		public string PrintPreviewLandscapePdfFilePath => OutputLandscapePdfFilePath;
		public string PrintPreviewReportStyleResourceName => ReportXsltResourceName;
		public PageOrientation PrintPreviewReportPageOrientation => DefaultPageOrientation;
		public string PrintPreviewSaveAsPath => SaveAsFileNameSuggestion;

		public HtmlToPdfOptions ToHtmlToPdfOptions(PageOrientation pageOrientation) => GetHtmlToPdfOptions(pageOrientation);

		/// <summary>
		/// The current culture's short date pattern, for example "dd.MM.yyyy", is used for every
		/// date written into the XML.
		/// </summary>
		private static string DateFormat => System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;

		/// <summary>
		/// The given variables, plus every default whose key they do not set.
		/// </summary>
		private static Dictionary<string, string> MergeLeft(Dictionary<string, string> variables, Dictionary<string, string> defaults)
		{
			// Entries from the given variables win. For example, {Fontsize: 12px} merged with the
			// defaults gives Fontsize 12px plus the other eight default keys.
			var merged = new Dictionary<string, string>(variables);
			foreach (var pair in defaults)
			{
				if (!merged.ContainsKey(pair.Key))
				{
					merged.Add(pair.Key, pair.Value);
				}
			}
			return merged;
		}

		public virtual string HeaderHtmlFormat => string.Empty;

		public virtual float FooterHtmlPosition => 15;

		public virtual float HeaderHtmlPosition => 10;

		
		public virtual string InputXmlFilePath { get; set; }

		public virtual string OutputHtmlFilePath { get; set; }

		public virtual string OutputLandscapePdfFilePath { get; set; }

		public virtual string OutputPortraitPdfFilePath { get; set; }

		public virtual string ReportTmpPath
		{
			get
			{
				// The directory is created on demand, so every path built from it exists after the
				// property is read.
				string tmpPath = Paths.ReportsTemporaryDirectory;
				if (!Directory.Exists(tmpPath))
				{
					Directory.CreateDirectory(tmpPath);
				}

				return tmpPath;
			}
		}

		/// <summary>
		/// Deletes the files in the images subfolder and then in the temp folder itself; subfolders
		/// are left in place. The first exception stops the rest of the deletion and is only
		/// written to the console.
		/// </summary>
		public virtual void RemoveReportTmpFiles()
		{
			try
			{
				// The style sheet copied by LoadResources lives in this folder too, so it is
				// deleted here and copied again on the next LoadResources.
				var imageTmpPath = Path.Combine(ReportTmpPath, "images");
				if (Directory.Exists(imageTmpPath))
				{
					var tmpImages = Directory.GetFiles(imageTmpPath);
					for (int i = 0; i < tmpImages.Length; i++)
					{
						File.Delete(tmpImages[i]);
					}
				}

				if (Directory.Exists(ReportTmpPath))
				{
					var tmpImages = Directory.GetFiles(ReportTmpPath);
					for (int i = 0; i < tmpImages.Length; i++)
					{
						File.Delete(tmpImages[i]);
					}
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}
		}



		public virtual string ReportTmpImagesPath
		{
			get
			{
				string tmpImagesPath = Path.Combine(ReportTmpPath, "images");
				if (!Directory.Exists(tmpImagesPath))
				{
					Directory.CreateDirectory(tmpImagesPath);
				}

				return tmpImagesPath;
			}
		}

		public virtual void SetFilePaths(string defaultReportFileName)
		{
			var path = ReportTmpPath;
			// An extension is dropped, so "X.xml" gives the base name "X".
			defaultReportFileName = Path.GetFileNameWithoutExtension(defaultReportFileName);
			// The prefix comes from UniqueId, so two reports created at different milliseconds do
			// not share file names. An id of 1700000000000 gives "1700000000000_X.xml".
			string dateString = UniqueId() + "_";

			InputXmlFilePath = Path.Combine(path, dateString + defaultReportFileName + ".xml");
			OutputHtmlFilePath = Path.Combine(path, dateString + defaultReportFileName + ".html");
			OutputLandscapePdfFilePath = Path.Combine(path, dateString + defaultReportFileName + ".Landscape.pdf");
			OutputPortraitPdfFilePath = Path.Combine(path, dateString + defaultReportFileName + ".Portrait.pdf");
		}

		public virtual HtmlToPdfOptions GetHtmlToPdfOptions(PageOrientation pageOrientation)
		{
			var pdfOption = new HtmlToPdfOptions()
			{
				HeaderHtmlFormat = HeaderHtmlFormat,
				FooterHtmlFormat = FooterHtmlFormat,
				PageSize = PdfPageSizes.A4
			};
			// Runs once for each rendered page; see AfterRenderPage.
			pdfOption.AfterRenderPage = AfterRenderPage;

			if (pageOrientation == PageOrientation.Landscape)
			{
				// Landscape swaps width and height of the A4 size; portrait keeps it as is.
				pdfOption.PageSize = new SizeF(pdfOption.PageSize.Height, pdfOption.PageSize.Width);
			}

			// The output area is inset by 10 page units on each side of the chosen page size.
			pdfOption.OutputArea = new RectangleF(10f, 10f, pdfOption.PageSize.Width - 10f - 10f,
				pdfOption.PageSize.Height - 10f - 10f);
			pdfOption.AutoFitX = HtmlToPdfAutoFitMode.None;
			if (ShrinkToFitX)
			{
				pdfOption.AutoFitX = HtmlToPdfAutoFitMode.ShrinkToFit;
			}

			pdfOption.HeaderHtmlPosition = HeaderHtmlPosition;
			// EO.Pdf takes the footer position from the top of the page, so the footer sits
			// FooterHtmlPosition units above the bottom edge.
			pdfOption.FooterHtmlPosition = pdfOption.PageSize.Height - FooterHtmlPosition;
			return pdfOption;
		}

		private void AfterRenderPage(object sender, PdfPageEventArgs pdfPageEventArgs)
		{
			if (!LicenseCheck.IsActivated)
			{
				SetWatermark(pdfPageEventArgs);
			}
		}

		protected XmlElement AppendNodeCData(XmlElement parentXmlElement, string name, string value)
		{
			// An empty value adds nothing and returns null, so callers must check the result
			// before using it.
			if (value != string.Empty)
			{
				XmlElement elem = MainDocument.CreateElement(name);
				XmlCDataSection cData = MainDocument.CreateCDataSection(value);
				parentXmlElement.AppendChild(elem)
					.AppendChild(cData);
				return elem;
			}
			return null;
		}

		protected XmlElement AppendNodeDate(XmlElement parentXmlElement, string name, DateTime? value)
		{
			// Nothing is added, and null is returned, when the name is empty or the date has no
			// value.
			if (name != string.Empty && value.HasValue)
			{
				XmlElement elem = MainDocument.CreateElement(name);
				elem.InnerText = value.Value.ToString(DateFormat);
				parentXmlElement.AppendChild(elem);
				return elem;
			}
			return null;
		}

		protected XmlElement AppendNodeText(XmlElement parentXmlElement, string name, string text)
		{
			// An empty name or empty text adds nothing and returns null.
			if (name != string.Empty && text != string.Empty)
			{
				XmlElement elem = MainDocument.CreateElement(name);
				elem.InnerText = text;
				parentXmlElement.AppendChild(elem);
				return elem;
			}
			return null;
		}

		protected double DateTimeToUnixTimestamp(DateTime dateTime)
		{
			// The epoch is taken as UTC and converted to local time, so a local dateTime gives
			// milliseconds since the Unix epoch.
			return (dateTime - new DateTime(1970, 1, 1).ToLocalTime()).TotalMilliseconds;
		}


		protected string UniqueId()
		{
			// Colons are removed, which keeps the result usable in file names.
			return DateTimeToUnixTimestamp(DateTime.Now).ToString().Replace(":", "");
		}

		private static void SetWatermark(PdfPageEventArgs pdfPageEventArgs)
		{
			PdfPage page = pdfPageEventArgs.Page;
			var cropBoxSize = pdfPageEventArgs.Page.CropBox.Size;
			// The offsets move the start of the text from the page centre toward the lower left.
			// The matrix then translates, rotates the text by 40 degrees and stretches it two
			// times wide and three times high.
			float x = cropBoxSize.Width / 2 - 200;
			float y = cropBoxSize.Height / 2 - 280;

			var watermark = new PdfTextLayer();
			watermark.Font = new PdfFont("Arial", 130, System.Drawing.FontStyle.Bold);
			watermark.NonStrokingColor = System.Drawing.Color.LightGray;
			watermark.StrokingColor = System.Drawing.Color.Gray;

			var watermarkContent = new PdfTextContent("Demo");
			watermark.Contents.Add(watermarkContent);
			watermark.GfxMatrix.Translate(x, y);
			watermark.GfxMatrix.Rotate(40);
			watermark.GfxMatrix.Scale(2, 3);
			page.Contents.Add(watermark);
		}

		public virtual void LoadResources()
		{
			string styleFilePath = Path.Combine(ReportTmpImagesPath, "ReportStyle.css");
			// An existing copy is reused; only a missing file is written from the embedded
			// resource.
			if (!File.Exists(styleFilePath))
			{
				StreamToFile(Assembly.GetExecutingAssembly().GetManifestResourceStream(ReportStyleResourceName), styleFilePath, FileMode.Create);
			}
		}

		protected static void StreamToFile(Stream inputStream, string outputFile, FileMode fileMode)
		{
			// A resource name that is not found yields a null stream, which ends here with
			// ArgumentNullException.
			if (inputStream == null)
			{
				throw new ArgumentNullException(nameof(inputStream));
			}
			if (string.IsNullOrEmpty(outputFile))
			{
				throw new ArgumentException(@"(may not be null or empty)", nameof(outputFile));
			}

			using (var outputFileStream = new FileStream(outputFile, fileMode, FileAccess.Write))
			{
				int read;
				var buffer = new byte[16 * 1024];
				// Copies in 16 KB chunks until Read returns 0. FileMode.Create overwrites an
				// existing file.
				while ((read = inputStream.Read(buffer, 0, buffer.Length)) != 0)
				{
					outputFileStream.Write(buffer, 0, read);
				}
			}
		}


		protected XmlElement CreateVariablesNode(Dictionary<string, string> variables = null)
		{
			// Without variables, the shared default dictionary itself is used.
			Dictionary<string, string> mergedDictionary =
				variables != null ? MergeLeft(variables, defaultVariables) : defaultVariables;

			XmlElement variablesNode = MainDocument.CreateElement("Variables");
			if (mergedDictionary != null)
			{
				foreach (KeyValuePair<string, string> keyPair in mergedDictionary)
				{
					// Each key becomes an element name, so keys must be valid XML names; each
					// value goes into a CDATA section.
					XmlElement variableNode = MainDocument.CreateElement(keyPair.Key);
					XmlCDataSection cData = MainDocument.CreateCDataSection(keyPair.Value);
					variablesNode.AppendChild(variableNode).AppendChild(cData);
				}
			}

			return variablesNode;
		}

		protected XmlElement CreatePageheaderNode(IFilterCriteria filterCriteria, string title)
		{
			XmlElement pageHeaderNode = MainDocument.CreateElement("Pageheader");

			// The title becomes the file-name suggestion, which AppendSaveAsFileNameSuggestion can
			// extend later.
			_saveAsFileNameSuggestion = title;
			XmlElement titleNode = MainDocument.CreateElement("Title");
			XmlCDataSection titleCData = MainDocument.CreateCDataSection(title);
			pageHeaderNode.AppendChild(titleNode).AppendChild(titleCData);

			var company = LicenseCheck.Company;
			if (!string.IsNullOrEmpty(company))
			{
				XmlElement subTitleNode = MainDocument.CreateElement("SubTitle");
				XmlCDataSection subTitleCData = MainDocument.CreateCDataSection(company);
				pageHeaderNode.AppendChild(subTitleNode).AppendChild(subTitleCData);
			}

			if (filterCriteria != null)
			{
				// The database is opened only when a course or pupil id is set in the filter.
				if (filterCriteria.CourseId.HasValue || filterCriteria.PupilId.HasValue)
				{
					using (UnitOfWork unitOfWork = new UnitOfWork())
					{
						if (filterCriteria.CourseId.HasValue)
						{
							var entity = unitOfWork.CourseRepository.Get(filterCriteria.CourseId.Value);
							if (entity != null)
							{
								_filteredCourseName = entity.Name;
								XmlElement courseNode = MainDocument.CreateElement("Course");
								XmlCDataSection courseCData = MainDocument.CreateCDataSection(entity.Name);
								pageHeaderNode.AppendChild(courseNode).AppendChild(courseCData);
								// The course's teacher is the teacher row that carries the course id.
								var teacher = unitOfWork.TeacherRepository.GetAll().FirstOrDefault(t => t.CourseId == entity.Id);
								if (teacher != null && !string.IsNullOrEmpty(teacher.LastName))
								{
									XmlElement courseTeacherNode = MainDocument.CreateElement("Teacher");
									XmlCDataSection courseTeacherCData = MainDocument.CreateCDataSection(teacher.LastName);
									pageHeaderNode.AppendChild(courseTeacherNode).AppendChild(courseTeacherCData);
								}
							}
						}

						if (filterCriteria.PupilId.HasValue)
						{
							var pupil = unitOfWork.PupilRepository.Get(filterCriteria.PupilId.Value);
							if (pupil != null)
							{
								// Stored for subclasses, using the PupilFullNameLayout setting;
								// the XML itself gets last name and first name as separate
								// elements.
								_filteredPupilFullName = CorrectPupilFullName(pupil.LastName, pupil.Name);
								XmlElement pupilNode = MainDocument.CreateElement("Pupil");
								XmlElement pupilNodeName = MainDocument.CreateElement("Name");
								XmlCDataSection pupilCDataName = MainDocument.CreateCDataSection(pupil.LastName);
								pupilNode.AppendChild(pupilNodeName).AppendChild(pupilCDataName);
								XmlElement pupilNodeFirstname = MainDocument.CreateElement("FirstName");
								XmlCDataSection pupilCDataFirstname = MainDocument.CreateCDataSection(pupil.Name);
								pupilNode.AppendChild(pupilNodeFirstname).AppendChild(pupilCDataFirstname);
								pageHeaderNode.AppendChild(pupilNode);
							}
						}
					}
				}
			}

			if (filterCriteria != null)
			{
				// A DateRange element is added only when at least one bound is set, and it holds
				// only the bounds that are present.
				if (filterCriteria.FromDate != null || filterCriteria.ToDate != null)
				{
					XmlElement dateRangeNode = MainDocument.CreateElement("DateRange");
					if (filterCriteria.FromDate != null)
					{
						XmlElement dateRangeFrom = MainDocument.CreateElement("DateFrom");
						dateRangeFrom.InnerText = filterCriteria.FromDate.Value.ToString(DateFormat);
						dateRangeNode.AppendChild(dateRangeFrom);
					}
					if (filterCriteria.ToDate != null)
					{
						XmlElement dateRangeTo = MainDocument.CreateElement("DateTo");
						dateRangeTo.InnerText = filterCriteria.ToDate.Value.ToString(DateFormat);
						dateRangeNode.AppendChild(dateRangeTo);
					}
					pageHeaderNode.AppendChild(dateRangeNode);
				}
			}

			return pageHeaderNode;
		}

		protected XmlElement CreatePagefooterNode()
		{
			XmlElement pageFooterNode = MainDocument.CreateElement("Pagefooter");
			// When the setting is on, the element's "name" attribute holds the text "True". The
			// full name and first name from settings go into the default variables, for a later
			// CreateVariablesNode call to write.
			bool hideFullName = Properties.Settings.Default.HideFullName;
			if (hideFullName)
			{
				XmlElement variableNode = MainDocument.CreateElement("variable");
				variableNode.SetAttribute("name", hideFullName.ToString());
				defaultVariables["name"] = Properties.Settings.Default.FullName;
				defaultVariables["prename"] = Properties.Settings.Default.FirstName;
				pageFooterNode.AppendChild(variableNode);
			}
			return pageFooterNode;
		}

		protected string CorrectPupilFullName(string lastname, string firstname)
		{
			// {0} is the last name and {1} the first name. With layout "{1} {0}" and an empty
			// first name, " Doe" is trimmed to "Doe".
			return string.Format(Properties.Settings.Default.PupilFullNameLayout, lastname, firstname).Trim();
		}



		public void ExtractImagesToReportTmpPath(List<string> images)
		{
			foreach (var image in images)
			{
				// A file already in the images folder is not copied again.
				var outputPath = Path.Combine(ReportTmpImagesPath, image);
				if (!File.Exists(outputPath))
				{
					// Resources are looked up under the Images prefix plus the given file name.
					StreamToFile(Assembly.GetExecutingAssembly().GetManifestResourceStream("Zenmezo.Reports.Resources.Images." + image), outputPath, FileMode.Create);
				}
			}
		}

		protected static XmlDocument CreateMainXmlDocument()
		{
			var doc = new XmlDocument();
			XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
			doc.AppendChild(xmldecl);
			return doc;
		}

		protected XmlElement AppendNode(XmlElement parent, string name)
		{
			XmlElement child = MainDocument.CreateElement(name);
			parent.AppendChild(child);

			return child;
		}



		protected static string GetValidFileName(string fileName)
		{
			// Each character that is not a word character, dot, hyphen or space becomes "_", so "
			// a/b:c " gives "a_b_c".
			return Regex.Replace(fileName.Trim(), @"[^\w\.\- ]", "_");
		}

		protected int CalcHeaderHeight(string colnames, int currentMaxLength)
		{
			// Gives the larger of currentMaxLength and the length of colnames; blank names keep
			// the current value. For example, ("Name", 3) returns 4.
			if (string.IsNullOrWhiteSpace(colnames))
			{
				return currentMaxLength;
			}
			else if (colnames.Length > currentMaxLength)
			{
				return colnames.Length;
			}
			return currentMaxLength;
		}

		protected void AppendSaveAsFileNameSuggestion(string appendString)
		{
			if (!string.IsNullOrEmpty(appendString))
			{
				// Reading the property first strips invalid characters from the current value. For
				// example, "Noten" plus "5a" gives "Noten - 5a".
				_saveAsFileNameSuggestion = this.SaveAsFileNameSuggestion + " - " + appendString;
			}
		}

		protected string FormatTime(DateTime dt)
		{
			// The format items receive strings that are already padded, so the "00" specifiers
			// have no effect. For example, 7:05 becomes "07:05".
			return string.Format("{0:00}:{1:00}", dt.Hour.ToString("00"), dt.Minute.ToString("00"));
		}
	}
}
