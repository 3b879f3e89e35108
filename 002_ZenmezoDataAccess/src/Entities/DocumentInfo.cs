/*
 * Describes a document for display, with its name, type, path, icon, size, modification time and
 * edit or read flags. Each of these is NotColumn, so only the Id and Modified values inherited
 * from the entity base are mapped to the document info table, and the rest exist only in memory.
 */
using Constants = Zenmezo.DataAccess.DatabaseAccess.Constants;
using System;
using LinqToDB.Mapping;
using System.Drawing;

namespace Zenmezo.DataAccess.Entities
{
    [Table(Constants.TableNames.DocumentInfo)]
    public class DocumentInfo : EntityBaseWithGenericId<Guid, DocumentInfo>
    {
        #region fields

        private string _Name;
        private DocumentType _Type;
        private string _FullPath;
        /// <summary>
        /// A loaded System.Drawing icon kept alongside IconPath; the class does not fill either one
        /// from the other.
        /// </summary>
        private Icon _Icon;
        private string _IconPath;
        private string _Size;
        private DateTime? _DateOfModification;
        private bool _IsInEditMode;
        private bool _IsInReadMode;
        #endregion fields

        public DocumentInfo()
            : base()
        {
        }

        [NotColumn]
        public string Name { get => _Name; set => _Name = value; }

        [NotColumn]
        public DocumentType Type { get => _Type; set => _Type = value; }

        [NotColumn]
        public string FullPath { get => _FullPath; set => _FullPath = value; }

        [NotColumn]
        public Icon Icon { get => _Icon; set => _Icon = value; }

        [NotColumn]
        public string IconPath { get => _IconPath; set => _IconPath = value; }

        [NotColumn]
        public string Size { get => _Size; set => _Size = value; }

        [NotColumn]
        public DateTime? DateOfModification { get => _DateOfModification; set => _DateOfModification = value; }

        [NotColumn]
        public bool IsInEditMode { get => _IsInEditMode; set => _IsInEditMode = value; }

        [NotColumn]
        public bool IsInReadMode { get => _IsInReadMode; set => _IsInReadMode = value; }

        #region methods

        public override string ToString()
        {
            // Places the name, full path and type on three lines separated by newline characters;
            // null values print as empty lines.
            return string.Format("{0}\n{1}\n{2}", Name , FullPath , Type);
        }
        #endregion methods
    }
}
