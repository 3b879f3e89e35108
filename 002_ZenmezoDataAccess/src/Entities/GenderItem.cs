/*
 * Pairs a Gender value with its display name. It is a plain object with no table mapping and no
 * entity base, so equality is by reference.
 */
namespace Zenmezo.DataAccess.Entities
{
    public class GenderItem
    {
        #region fields
        private Gender _Gender;
        private string _Name;
        #endregion fields

        public GenderItem()
        {

        }

        public Gender Gender
        {
            get
            {
                return _Gender;
            }
            set
            {
                _Gender = value;
            }
        }
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }
    }
}
