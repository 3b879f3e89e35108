/*
 * Plain data holder pairing a display name with a MarkScaleType. Both values are set in the
 * constructor and can be reassigned later, and no change notification is raised for either.
 */
using Zenmezo.DataAccess.Entities;

namespace Zenmezo.ViewModels.Marks
{
    /// <summary>
    /// 评成绩方式项目数据源
    /// </summary>
    public class MarkScaleItem
    {
        private string _name;
        /// <summary>
        /// 显示名称
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private MarkScaleType _markScaleType;
        /// <summary>
        /// 成绩分制类型
        /// </summary>
        public MarkScaleType MarkScaleType
        {
            get { return _markScaleType; }
            set { _markScaleType = value; }
        }

        public MarkScaleItem(string name, MarkScaleType markScaleType)
        {
            Name = name;
            MarkScaleType = markScaleType;
        }
    }
}
