/*
 * Maps a mark scale definition onto a LinqToDB table as a plain set of column properties. Each
 * property is backed by a private field, and its accessors hold no logic. Values are stored
 * exactly as assigned, and the code enforces no relation between MaxValue, the two intervals, the
 * percentage and value strings, and the display flags. The class also implements ISync and derives
 * from the generic id entity base, with itself as the type argument.
 */
using System;
using Zenmezo.DataAccess.Interfaces;
using LinqToDB;
using LinqToDB.Mapping;

namespace Zenmezo.DataAccess.Entities
{
    [Table]
    public class MarkScale: EntityBaseWithGenericId<Guid, MarkScale>, ISync
    {
        #region Private members

        private string m_name;
        private MarkScaleType m_markScaleType;
        private string m_value;
        private string m_percentage;
        /// <summary>
        /// The numeric settings default to 0 and the flags to false until assigned, since the
        /// constructor sets nothing.
        /// </summary>
        private double m_maxValue;
        private double m_inputInterval;
        private double m_outputInterval;
        private bool m_showPercentage;
        private bool m_useTrend;

        /// <summary>
        /// The string settings start as null, which their Nullable columns allow.
        /// </summary>
        private string m_detailedPercentage;
        private string m_detailedValue;
        private bool m_showAllMarks;

        #endregion Private members

        #region Constructor

        public MarkScale()
        {
        }
        #endregion Constructor
        #region Public properties

        [Column, Nullable]
        public virtual string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
            }
        }

        [Column, Nullable]
        public virtual MarkScaleType MarkScaleType
        {
            get
            {
                return m_markScaleType;
            }
            set
            {
                m_markScaleType = value;
            }
        }

        /// <summary>
        /// Value and Percentage are kept as strings, so any parsing or formatting of the numbers
        /// inside them happens outside this class.
        /// </summary>
        [Column, Nullable]
        public virtual string Value
        {
            get
            {
                return m_value;
            }
            set
            {
                m_value = value;
            }
        }

        [Column, Nullable]
        public virtual string Percentage
        {
            get
            {
                return m_percentage;
            }
            set
            {
                m_percentage = value;
            }
        }

        /// <summary>
        /// Although the column is marked Nullable, the property is a non-nullable double, so an
        /// instance can never hold null here and an unassigned value reads as 0.
        /// </summary>
        [Column, Nullable]
        public virtual double MaxValue
        {
            get
            {
                return m_maxValue;
            }
            set
            {
                m_maxValue = value;
            }
        }

        [Column, Nullable]
        public virtual double InputInterval
        {
            get
            {
                return m_inputInterval;
            }
            set
            {
                m_inputInterval = value;
            }
        }

        [Column, Nullable]
        public virtual double OutputInterval
        {
            get
            {
                return m_outputInterval;
            }
            set
            {
                m_outputInterval = value;
            }
        }

        /// <summary>
        /// This is likewise a plain bool, so an instance holds true or false, with false when it
        /// was never set.
        /// </summary>
        [Column, Nullable]
        public virtual bool ShowPercentage
        {
            get
            {
                return m_showPercentage;
            }
            set
            {
                m_showPercentage = value;
            }
        }

        [Column, Nullable]
        public virtual bool UseTrend
        {
            get
            {
                return m_useTrend;
            }
            set
            {
                m_useTrend = value;
            }
        }

        /// <summary>
        /// DetailedPercentage and DetailedValue are the detailed counterparts of Percentage and
        /// Value. They are also free-form strings, and nothing here ties them to those two
        /// properties.
        /// </summary>
        [Column, Nullable]
        public virtual string DetailedPercentage
        {
            get
            {
                return m_detailedPercentage;
            }
            set
            {
                m_detailedPercentage = value;
            }
        }

        [Column, Nullable]
        public virtual string DetailedValue
        {
            get
            {
                return m_detailedValue;
            }
            set
            {
                m_detailedValue = value;
            }
        }

        [Column, Nullable]
        public virtual bool ShowAllMarks
        {
            get
            {
                return m_showAllMarks;
            }
            set
            {
                m_showAllMarks = value;
            }
        }

        #endregion Public properties
    

        /// <summary>
        /// Returns the base class's result unchanged, so hashing behaves exactly as in
        /// EntityBaseWithGenericId.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
