using System.Collections.Generic;
using Zenmezo.Common;
using Zenmezo.DataAccess.Entities;

namespace Zenmezo.ViewModels.Marks
{
    /// <summary>
    /// The choices the mark scale manager offers: the scale types, the score and fault increments
    /// and the output steps (100 is the percentage scale).
    /// </summary>
    public class MarkScaleConfiguration
    {
        public static MarkScaleConfiguration Instance { get; } = new MarkScaleConfiguration();

        public List<MarkScaleItem> MarkScaleItems { get; } = new List<MarkScaleItem> { new MarkScaleItem(Global.MarkScaleType_Score, MarkScaleType.Score), new MarkScaleItem(Global.MarkScaleType_Fault, MarkScaleType.Fault) };

        public List<MarkScaleInputItem> MarkScaleInputItems { get; } = new List<MarkScaleInputItem> { new MarkScaleInputItem("1", 1), new MarkScaleInputItem("0.5", 0.5), new MarkScaleInputItem("0.25", 0.25) };

        public List<MarkScaleInputItem> FaultMarkScaleInputItems { get; } = new List<MarkScaleInputItem> { new MarkScaleInputItem("1", 1), new MarkScaleInputItem("0.5", 0.5) };

        public List<MarkScaleOutputItem> MarkScaleOutputItems { get; } = new List<MarkScaleOutputItem> { new MarkScaleOutputItem("1", 1), new MarkScaleOutputItem("0.5", 0.5), new MarkScaleOutputItem("+/-", 0.5, true), new MarkScaleOutputItem("%", 100) };
    }
}
