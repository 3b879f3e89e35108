using Zenmezo.ViewModels;

namespace Zenmezo.Models
{
    /// <summary>
    /// One data point of a subject statistics chart, with label text kept apart from Argument.
    /// </summary>
    public class ChartSeriesItem
    {
        /// <summary>
        /// The argument of the item.
        /// For statistics of an subject-area the argument is the subject, e.g. Handwerklich-Körperlich. <br />
        /// For statistics of a subject the argument is the specialisation number, e. g. 1a for Handwerk and 1b for Körper. <br />
        /// </summary>
        public object Argument { get; set; }
        /// <summary>
        /// Value is untyped, so each chart must cast it to its own numeric type.
        /// </summary>
        public object Value { get; set; }
        
        /// <summary>
        /// This is ment to show the subject as short name on in a chart. <br />
        /// For statistics of an subject-area the argument is the short name of the subject, e.g. H-K. <br />
        /// For statistics of a subject the argument is some like '1a_H' and '1b_K'. <br />
        /// (Where '1' is a number of subject, 'a' is the specialisation number and 'H' and 'K' are characters of the subject.) <br />
        /// </summary>
        public string DisplayValue { get; set; }
    }
}
