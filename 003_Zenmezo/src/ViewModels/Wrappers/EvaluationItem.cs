using Zenmezo.DataAccess.Entities;

namespace Zenmezo.ViewModels.Wrappers
{
	/// <summary>
	/// Used to abstract away from the way <see cref="Evaluation"/> values are defined. Allows usage of the same <see cref="Evaluation"/> classifiers across schools.
	/// </summary>
	public class EvaluationItem
	{
		public EvaluationItem(Evaluation? evaluation, string name)
		{
			// With a null evaluation, Id stays 0 and Evaluation and Name stay null, even when a
			// name is passed.
			if (evaluation != null)
			{
				Id = (int)evaluation.Value;
				Evaluation = evaluation;
				Name = name;
			}
		}

		public int Id { get; set; }

		public Evaluation? Evaluation { get; set; }

		public string Name { get; set; }
	}
}
