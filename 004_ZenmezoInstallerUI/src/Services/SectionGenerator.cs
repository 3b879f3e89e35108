namespace Zenmezo.Installer.UI.Services
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Enums;
	using Zenmezo.Installer.UI.ViewModels.Sections.Base;
	using Zenmezo.Installer.UI.Views.Sections.Base;
	using Cyterix.Wpf.Mvvm.Extensions;
	using Unity;

	/// <summary>
	/// Encapsulates the logic to generate "pages" for the installer views.
	/// </summary>
	public class SectionGenerator
	{
		readonly IUnityContainer container;

		/// <summary>
		/// Initializes a new instance of the <see cref="SectionGenerator"/> class.
		/// </summary>
		/// <param name="container">The Unity <see cref="IUnityContainer"/> to use for resolving types.</param>
		public SectionGenerator(IUnityContainer container)
		{
			this.container = container;
		}

		/// <summary>
		/// Retrieves a list of all the sections in the order as defined by their <see cref="SectionType"/> enum value.
		/// </summary>
		public List<SectionView> GetSections()
		{
			var views = new List<SectionView>();

			// One view is built per SectionType value, in enum order, so adding or reordering enum
			// members changes the pages and their order.
			Enum.GetValues(typeof(SectionType))
				.Cast<SectionType>()
				.ToList()
				.ForEach(x =>
				{
					// Each enum member must carry both the view and view-model type attributes; if
					// one is missing, the resolve or cast below throws and no sections are
					// returned.
					var viewType = x.GetValue<Attributes.ViewTypeAttribute, Type>();
					var viewModelType = x.GetValue<Attributes.ViewModelTypeAttribute, Type>();

					var sectionView = (SectionView)this.container.Resolve(viewType);
					var sectionViewModel = (SectionViewModel)this.container.Resolve(viewModelType);
					
					sectionView.SectionType = x;
					sectionView.DataContext = sectionViewModel;

					views.Add(sectionView);
				});

			return views;
		}
	}
}
