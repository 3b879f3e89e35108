/*
 * Pairs an excused flag with its resource label, picked once in the constructor, and returns that
 * label from ToString so lists show it.
 */
namespace Zenmezo.ViewModels.Absences {
    public class ExcusedModel {
        private readonly bool isExcused;
        private readonly string name;

        public ExcusedModel(bool isExcused) {
            this.isExcused = isExcused;
            name = isExcused ? Properties.Resources.Absence_Excused : Properties.Resources.Absence_NotExcused;
        }

        public bool IsExcused => isExcused;

        public string Name => name;
        
        public override string ToString() {
            return Name;
        }
    }
}
