/*
 * Builds the XML input for a single pupil's profile report and saves it to the report input file.
 * LoadResources writes the pupil's picture bytes to a file in the temporary images folder and
 * records whether that worked in _hasImage. CreateXml later reads that flag, so the picture
 * appears in the XML only if LoadResources ran first. The XML holds a system root with header,
 * footer, style variables and a display flag, then the pupil's contact data followed by one entry
 * per guardian.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Xml;
using DevExpress.Xpf.Printing;
using Zenmezo.Utils;
using Zenmezo.ViewModels;
using Singletons;

namespace Zenmezo.Reports
{
	public sealed class PupilProfileReport : ReportBase
	{
		/// <summary>
		/// Backing field for DefaultPageOrientation; it keeps the enum's default value until a
		/// caller sets it.
		/// </summary>
		private PageOrientation _defaultPageOrientation;
		private readonly TaskFilterCriteria _taskFilterCriteria;
		private readonly PupilViewModel _pupilViewModel;
		private bool _showPupilAndCourse;
		/// <summary>
		/// Set only by LoadImage, and read by CreateXml to decide whether to emit an image element.
		/// </summary>
		private bool _hasImage = false;

		/// <summary>
		/// The constructor prefixes this name with ReportTmpImagesPath, so after construction it
		/// holds a path rather than a bare name.
		/// </summary>
		private string _pupilImageFilename = "pupil-image.jpg";

		public PupilProfileReport(PupilViewModel pupilViewModel, TaskFilterCriteria taskFilterCriteria, bool showPupilAndCourse)
		{
			_pupilViewModel = pupilViewModel;
			_showPupilAndCourse = showPupilAndCourse;
			_taskFilterCriteria = taskFilterCriteria;

			_pupilImageFilename = ReportTmpImagesPath + @"/" + _pupilImageFilename;
		}

		public override PageOrientation DefaultPageOrientation
		{
			get { return _defaultPageOrientation; }
			set { _defaultPageOrientation = value; }
		}

		private void LoadImage()
		{		
			var fileName = System.IO.Path.Combine(ReportTmpImagesPath, _pupilImageFilename);
			// A null Picture or a failed write leaves _hasImage false, so the report is then built
			// without an image.
			_hasImage = ByteArrayToFile(fileName, _pupilViewModel.Pupil.Picture);		
		}

		/// <summary>
		/// Returns true only when the array is non-null and the whole array was written; any
		/// exception is printed to the console and gives false.
		/// </summary>
		public bool ByteArrayToFile(string fileName, byte[] byteArray)
		{
			bool success = false;
			if (byteArray != null)
			{
				try
				{
					// FileMode.Create replaces an existing file, so the image from an earlier run
					// is overwritten instead of causing an error.
					System.IO.FileStream fs = new System.IO.FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write);
					fs.Write(byteArray, 0, byteArray.Length);
					fs.Close();
					success = true;
				}
				catch (Exception exception)
				{
					Console.WriteLine("Exception caught in process: {0}", exception.ToString());
				}
			}
			return success;
		}

		void appendNodeCData(XmlElement parentXmlElement, string name, string value)
		{
			// An empty value adds no element at all, so blank contact fields are left out of the
			// XML instead of appearing as empty nodes.
			if (value != String.Empty)
			{
				XmlElement childXmlElement = MainDocument.CreateElement(name);
				XmlCDataSection cdataChildXmlElement = MainDocument.CreateCDataSection(value);
				parentXmlElement.AppendChild(childXmlElement).AppendChild(cdataChildXmlElement);
			}
		}

		void appendNodeDate(XmlElement parentXmlElement, string name, DateTime? value)
		{
			if (value != null)
			{
				XmlElement childXmlElement = MainDocument.CreateElement("date");
				// Writes day and month as two digits and the year with at least three digits,
				// separated by dots.
				childXmlElement.InnerText = value.Value.ToString("dd.MM.yyy");
				parentXmlElement.AppendChild(childXmlElement);
			}
		}

		void appendContact(XmlElement parentXmlElement, string firstname, string lastname, string street, string zip, string city, string country, string phone, string email, string note)
		{
			appendNodeCData(parentXmlElement, "firstname", firstname);
			appendNodeCData(parentXmlElement, "lastname", lastname);
			appendNodeCData(parentXmlElement, "street", street);
			appendNodeCData(parentXmlElement, "zip", zip);
			appendNodeCData(parentXmlElement, "city", city);
			appendNodeCData(parentXmlElement, "country", country);
			appendNodeCData(parentXmlElement, "phone", phone);
			appendNodeCData(parentXmlElement, "email", email);
			appendNodeCData(parentXmlElement, "note", note);
		}

		public override void CreateXml()
		{
			XmlElement systemElement = MainDocument.CreateElement("system");
			// GetType().ToString() gives the namespace-qualified runtime type name.
			systemElement.SetAttribute("type", GetType().ToString());
			systemElement.AppendChild(CreatePageheaderNode(_taskFilterCriteria, "filter"));
			systemElement.AppendChild(CreatePagefooterNode());
			// Mixes three literal colour entries with key/value pairs read from the string pool.
			systemElement.AppendChild(CreateVariablesNode(new Dictionary<string, string> { { "primaryDark", "#404b5c" }, { "secondaryLight", "#e8f7fe" }, { "borderGreyLight", "#ececec" }, { StringPool.ReadInternedString(46919), StringPool.ReadInternedString(46960) }, { StringPool.ReadInternedString(10691), StringPool.ReadInternedString(47011) }, { StringPool.ReadInternedString(47022), StringPool.ReadInternedString(47041) }, { StringPool.ReadInternedString(47056), StringPool.ReadInternedString(47073) }, { StringPool.ReadInternedString(12700), StringPool.ReadInternedString(47090) }, { StringPool.ReadInternedString(12693), StringPool.ReadInternedString(47103) }, { StringPool.ReadInternedString(12713), StringPool.ReadInternedString(47128) }, { StringPool.ReadInternedString(12722), StringPool.ReadInternedString(47139) }, { StringPool.ReadInternedString(12653), StringPool.ReadInternedString(47148) }, { StringPool.ReadInternedString(12737), StringPool.ReadInternedString(47163) }, { StringPool.ReadInternedString(10812), StringPool.ReadInternedString(47174) }, { StringPool.ReadInternedString(47195), StringPool.ReadInternedString(47204) }, { StringPool.ReadInternedString(47221), StringPool.ReadInternedString(47234) }, { StringPool.ReadInternedString(47251), "" }, { StringPool.ReadInternedString(47266), StringPool.ReadInternedString(47283) }, { StringPool.ReadInternedString(45729), StringPool.ReadInternedString(47304) }, { StringPool.ReadInternedString(12402), StringPool.ReadInternedString(47317) } }));			
			XmlElement pupilAndCourseElement = MainDocument.CreateElement("showPupilAndCourse");
			// bool.ToString writes the flag as True or False.
			pupilAndCourseElement.InnerText = _showPupilAndCourse.ToString();
			systemElement.AppendChild(pupilAndCourseElement);
			AppendSaveAsFileNameSuggestion(_pupilViewModel.FullName);

			XmlElement pupilsOfCourseElement = MainDocument.CreateElement("pupilsOfCourse");			
			if (_pupilViewModel != null)
			{				
				// Schüler Daten
				XmlElement courseOfCourseElement = MainDocument.CreateElement("courseOfCourse");				
				// The pupil's own entry is appended before any guardian entries, so it always
				// comes first inside courseOfCourse.
				XmlElement pupilElement = MainDocument.CreateElement("pupil");
				appendContact(pupilElement, _pupilViewModel.Name, _pupilViewModel.LastName, _pupilViewModel.Street, _pupilViewModel.Zip, _pupilViewModel.City, _pupilViewModel.Country, _pupilViewModel.Phone, _pupilViewModel.EMail, _pupilViewModel.Comment);
				// The active flag is the inverse of IsArchived, so a pupil who is not archived
				// gets True.
				appendNodeCData(pupilElement, "active", (!_pupilViewModel.IsArchived).ToString());
				appendNodeDate(pupilElement, "date", _pupilViewModel.DateOfBirth);

				if (_hasImage)
				{
					XmlElement imageElement = MainDocument.CreateElement("image");
					imageElement.InnerText = "file:///" + _pupilImageFilename;
					pupilElement.AppendChild(imageElement);
				}
				courseOfCourseElement.AppendChild(pupilElement);
				// Guardians
				foreach (GuardianViewModel guardian in _pupilViewModel.Guardians)
				{
					// Guardians reuse the pupil element name; only their relationship child and
					// their position after the pupil entry set them apart.
					XmlElement guardianElement = MainDocument.CreateElement("pupil");
					appendContact(guardianElement, guardian.Name, guardian.LastName, guardian.Street, guardian.Zip, guardian.City, guardian.Country, guardian.Phone, guardian.EMail, guardian.Comment);
					appendNodeCData(guardianElement, "relationship", guardian.Role);
					courseOfCourseElement.AppendChild(guardianElement);
				}

				pupilsOfCourseElement.AppendChild(courseOfCourseElement);
			}
			systemElement.AppendChild(pupilsOfCourseElement);

			MainDocument.AppendChild(systemElement);

			// The finished document is written to InputXmlFilePath, replacing any earlier content.
			MainDocument.Save(InputXmlFilePath);
		}

		public override void LoadResources()
		{
			// LoadImage runs before the base resources so that _hasImage is already set when
			// CreateXml later checks it.
			LoadImage();
			base.LoadResources();
			// These images are loaded after base.LoadResources, in the same order as the report's
			// resource setup.
			ExtractImagesToReportTmpPath(new List<string> { "logo.png", "richtext.png", "separator.png" });
		}
	}
}
