/*
 * Stores one named setting as a row of the config item table, pairing a Name with a string Value.
 * ConfigItemName holds the known names, and Id, Modified and Id-based equality come from the
 * generic entity base.
 */
using Constants = Zenmezo.DataAccess.DatabaseAccess.Constants;
using System;
using LinqToDB.Mapping;
using Zenmezo.DataAccess.Interfaces;

namespace Zenmezo.DataAccess.Entities
{
    [Table(Constants.TableNames.ConfigItem)]
    public class ConfigItem : EntityBaseWithGenericId<Guid, ConfigItem>, ISync
    {
        #region config item names
        /// <summary>
        /// The names are static readonly strings rather than constants, so they can be compared at
        /// run time but cannot be used in attribute arguments or switch case labels.
        /// </summary>
        public static class ConfigItemName
        {
            public static readonly string DbVersion = "DbVersion";
            public static readonly string SyncSettings = "SyncSettings";
            public static readonly string UserSettings = "UserSettings";
            public static readonly string Language = "Language";
        }
        #endregion config item names

        public ConfigItem()
            : base()
        {
        }
        #region fields

        private string _Name;

        [Column(Constants.Columns.CommonName), Nullable]
        public virtual string Name { get => _Name; set => _Name = value; }

        private string _Value;

        [Column(Constants.Columns.ConfigItemValue), Nullable]
        public virtual string Value { get => _Value; set => _Value = value; }

        #endregion fields
    }
}
