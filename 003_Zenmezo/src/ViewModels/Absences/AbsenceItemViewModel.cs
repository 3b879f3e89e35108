/*
 * Wraps one Absence entity for editing and routes each edited value through EntitySet, so that a
 * real change marks the item modified. It keeps the Pupil object and the entity's PupilId in step
 * in both directions. Before the first pupil change it records the pupil the record started with,
 * so IsOriginalPupilChanged can tell whether the record moved to another pupil. RefreshEntity
 * swaps in a newer entity, and OnSaved clears both the modified flag and the recorded pupil, so
 * the next edit starts fresh.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Cyterix.Wpf.Mvvm.ViewModels;
using Zenmezo.DataAccess.Entities;
using Zenmezo.DataAccess.Enums;
using System.Windows;
using Zenmezo.Utils;

namespace Zenmezo.ViewModels.Absences
{
    /// <summary>
    /// 缺勤项目ViewModel
    /// </summary>
    public class AbsenceItemViewModel : EntityViewModelBase<Absence>
    {

        /// <summary>
        /// Assigning through the Pupil setter also records the entity's current PupilId as
        /// OriginalPupilId, since that is still null here.
        /// </summary>
        public AbsenceItemViewModel(Absence entity) : base(entity)
        {
            //原始Pupil绑定值
            Pupil = GetPupils();
        }

        #region  参数属性
        /// <summary>
        /// 缺勤项Id
        /// </summary>
        public Guid Id
        {
            get { return Entity.Id; }
        }

        /// <summary>
        /// 编辑前的学生的Id，已保存的新的数据不执行设置，null会删除并重新录入
        /// </summary>
        public Guid? OriginalPupilId
        {
            get { return Get<Guid?>(); }
            private set { Set(value); }
        }

        /// <summary>
        /// 学生Id
        /// </summary>
        public Guid PupilId
        {
            get
            {
                return Entity.PupilId;
            }
            set
            {
                //设置原值
                SetOriginalPupilId();

                // Only when the entity value really changed is the Pupil object looked up again;
                // Set is used so the Pupil setter's own logic does not run.
                if (EntitySet(value))
                    Set(GetPupils(), nameof(Pupil));
            }
        }

        public Pupil Pupil
        {
            get { return Get<Pupil>(); }
            set
            {
                //设置原值
                SetOriginalPupilId();

                // A null pupil stores Guid.Empty as PupilId, which GetPupils later maps back to
                // null.
                if (Set(value))
                    EntitySet(Pupil.Equals(value, null) ? Guid.Empty : value.Id, nameof(PupilId));
            }
        }

        /// <summary>
        /// 日期，只取到天数，时分秒为0
        /// </summary>
        public DateTime Date
        {
            get { return Entity.Date; }
            // Only the date part is stored: an input of 14:30 on a given day is saved as midnight
            // of that day.
            set { EntitySet(value.Date); }
        }

        // 是否已获批准
        public bool IsExcused
        {
            get { return Entity.IsExcused; }
            // IsExcusedString is derived from this flag, so its binding is notified only when the
            // value actually changes.
            set { if (EntitySet(value)) RaisePropertyChanged(() => IsExcusedString); }
        }

        public string IsExcusedString
        {
            get
            {
                return IsExcused ? "已获批准" : "未获批准";
            }
        }

        /// <summary>
        /// 单位，（天，周，课节）
        /// </summary>
        public AbsenceUnit Unit
        {
            get { return Entity.Unit; }
            set
            {
                if (EntitySet(value))
                    RaisePropertyChanged(() => Unit);
            }
        }
        /// <summary>
        /// 单位中文名称
        /// </summary>
        public string AbsenceUnitName
        {
            get
            {
                return Entity.Unit.GetLabel();
            }
        }

        /// <summary>
        /// 多选框绑定
        /// </summary>
        public object UnitObject
        {
            get { return Entity.Unit.GetDescriptionAbsenceUnitItem(); }
            set
            {
                // The bound value must be an AbsenceUnitItem; another type makes this cast throw.
                var unitObject = (AbsenceUnitItem)value;
                Unit = unitObject.Unit;
                RaisePropertyChanged(() => Unit);
                RaisePropertyChanged(() => Duration);
            }
        }

        /// <summary>
        /// 时长
        /// </summary>
        public int Duration
        {
            get { return Entity.Duration; }
            set { EntitySet(value); }
        }

        /// <summary>
        /// 带单位时长
        /// </summary>
        public string DurationWithUnit
        {
            // Joins the number and the unit name from GetUnitName with no space, e.g. a Duration
            // of 3 gives "3" directly followed by that name.
            get { return $"{Duration}{Duration.GetUnitName(Unit)}"; }
        }

        /// <summary>
        /// 缺勤原因
        /// </summary>
        public string Reason
        {
            get { return Entity.Reason; }
            set { EntitySet(value); }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Comment
        {
            get { return Entity.Comment; }
            set { EntitySet(value); }
        }
        /// <summary>
        /// 是否周末
        /// </summary>
        public bool IsWeekend
        {
            get
            {
                return Date.IsWeekend();
            }
        }

        /// <summary>
        /// 日期
        /// </summary>
        public int Day
        {
            get { return Date.Day; }
        }

        /// <summary>
        /// 原始学生Id是否改变，即本质上删除了原始学生的记录
        /// </summary>
        public bool IsOriginalPupilChanged
        {
            get
            {
                // False until a pupil change has recorded an original; e.g. original A and current
                // B gives true, but switching back to A gives false again.
                return (OriginalPupilId == null) ? false : OriginalPupilId.Value != PupilId;
            }
        }
        #endregion
        /// <summary>
        /// 学生查询
        /// </summary>
        /// <returns></returns>
        private Pupil GetPupils()
        {
            // Both Guid.Empty and an Id missing from AllPupils give null.
            return PupilId == Guid.Empty ? null : ZenmezoService.Instance.AllPupils.FirstOrDefault(c => c.Id == PupilId);
        }

        /// <summary>
        /// 重写Entity的修改方法，登记修改标识
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        protected override bool EntitySet<T>(T value, [CallerMemberName] string propertyName = null)
        {
            // Every entity-backed setter goes through here, so IsModified is set only when the
            // base reports a real change; OnSaved clears it.
            if (base.EntitySet(value, propertyName))
            {
                IsModified = true;
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// 设置原始的学生的Id
        /// </summary>
        private void SetOriginalPupilId()
        {
            // Only the first pupil change after construction or OnSaved records the Id; later
            // changes keep that value.
            if (OriginalPupilId == null)
                OriginalPupilId = PupilId;
        }
        /// <summary>
        /// Takes over the entity another view has saved and refreshes every binding.
        /// </summary>
        public void RefreshEntity(Absence entity)
        {
            Entity = entity;
            // Set bypasses the Pupil setter, so refreshing neither records an original pupil nor
            // marks the item modified; the empty name tells bindings that every property changed.
            Set(GetPupils(), nameof(Pupil));
            RaisePropertyChanged(string.Empty);
        }

        /// <summary>
        /// 保存后处理
        /// </summary>
        public void OnSaved()
        {
            IsModified = false;
            // Clearing the original Id lets the next pupil change record the saved pupil as the
            // new starting point.
            OriginalPupilId = null;
        }
    }
}
