namespace Zenmezo.Behaviors.Adorners
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Data;
	using System.Windows.Documents;
	using System.Windows.Input;
	using Microsoft.Expression.Interactivity.Core;
	using Singletons;
	using Zenmezo.Common;
	using Interactivity = System.Windows.Interactivity;

	/// <summary>
	/// Attaches a templated overlay to its element. Visibility is driven by AdornerVisible, either
	/// bound directly or toggled by mouse enter and leave when ShowOnMouseOver is set.
	/// </summary>
	public class TemplatedAdornerBehavior : Interactivity.Behavior<DependencyObject>
	{
		private AdornerHost _Adorner;
		private ContentControl _Presenter;
		private ICommand _ShowAdornerCommand;
		private ICommand _HideAdornerCommand;

		public TemplatedAdornerBehavior()
		{
			// Hidden rather than Collapsed is used for hiding, so the overlay keeps its layout
			// size between show and hide.
			ShowAdornerCommand = new ActionCommand((o) => AdornerVisible = Visibility.Visible);
			HideAdornerCommand = new ActionCommand((o) => AdornerVisible = Visibility.Hidden);
		}

		/// <summary>
		/// Gets/sets whether the adorner is shown on mouse over.
		/// </summary>
		public static readonly DependencyProperty ShowOnMouseOverProperty = DependencyProperty.Register(Constants.ShowOnMouseOver,
				typeof(bool),
				typeof(TemplatedAdornerBehavior),
				new PropertyMetadata());

		/// <summary>
		/// Get/sets the adorner template.
		/// </summary>
		public static readonly DependencyProperty AdornerTemplateProperty = DependencyProperty.Register(Constants.AdornerTemplateProperty,
				typeof(DataTemplate),
				typeof(TemplatedAdornerBehavior),
				new PropertyMetadata(
					(d, e) =>
					{
						if (d is TemplatedAdornerBehavior behavior)
						{
							// The template can change before the adorner exists. In that case it
							// is read later when the adorner is created on attach.
							if (behavior._Presenter != null)
								behavior._Presenter.ContentTemplate = e.NewValue as DataTemplate;
						}
					}));

		/// <summary>
		/// Gets/sets margin on adorner.
		/// </summary>
		public static readonly DependencyProperty AdornerMarginProperty = DependencyProperty.Register(Constants.AdornerMarginProperty,
				typeof(Thickness),
				typeof(TemplatedAdornerBehavior));

		/// <summary>
		/// Gets/sets the visibility of the adorner.
		/// </summary>
		public static readonly DependencyProperty AdornerVisibleProperty = DependencyProperty.Register(Constants.AdornerVisibleProperty,
				typeof(Visibility),
				typeof(TemplatedAdornerBehavior),
				new PropertyMetadata(Visibility.Hidden,
					(d, e) =>
					{
						if (d is TemplatedAdornerBehavior behavior)
						{
							// Changes made before the adorner exists are not lost, because
							// creation copies the current AdornerVisible onto the presenter.
							if (behavior._Presenter != null)
							{
								if (behavior.AssociatedObject is FrameworkElement f)
								{
									// The element's DataContext is copied only the first time it
									// is shown. A later change to the element's DataContext does
									// not reach the overlay.
									if(behavior._Presenter.DataContext==null)
										behavior._Presenter.DataContext=f.DataContext;
								}
								behavior._Presenter.Visibility = (Visibility)e.NewValue;
							}
						}
					}));

		/// <summary>
		/// Creates the adorner instance and adds it to the adorner layer.
		/// </summary>
		private bool _CreateAdorner()
		{
			// Creation is idempotent. With no template at attach time, no adorner is ever created,
			// and later setting the template does not create one.
			if (_Adorner == null)
			{
				if (AdornerTemplate != null)
				{
					// The element must already have an adorner layer above it when attached,
					// otherwise this throws. This is typically the case only once it sits inside
					// an adorner decorator or window.
					var layer = AdornerLayer.GetAdornerLayer(UIParent);

					if (layer == null)
						throw new System.NullReferenceException($"Cannot get adorner layer for associated object - Associated object: {AssociatedObject}");

					// The host is a wrapper to the ui element wrapping the adorned ui element.
					// This content control gets set to visible/hidden and provides as the data context for its
					// content (contentPresenter).
					_Presenter = new ContentControl();
					// create the adorner and pass the host in to be the "UI element" so to speak (string this up to the real UIElement we want to adorn)
					layer.Add(_Adorner = new AdornerHost(UIParent, _Presenter));
					// load the template to provide the visual element for the content
					_Presenter.Content = AdornerTemplate.LoadContent();
					// The initial visibility comes from the property value, which defaults to
					// Hidden.
					_Presenter.Visibility = AdornerVisible;
					// Binds by property name to this behavior so that later AdornerMargin changes
					// move the overlay.
					BindingOperations.SetBinding(_Adorner, FrameworkElement.MarginProperty, new Binding(Constants.AdornerMarginProperty) { Source = this });
				}
			}

			// Always returns true, whether or not an adorner was created.
			return true;
		}

		/// <summary>
		/// Removes the adorner instance from the adorner layer.
		/// </summary>
		private bool _DestroyAdorner()
		{
			if (_Adorner != null)
			{
				// If the association is no longer a UIElement, the adorner is left in the layer
				// and the fields keep their references.
				if (UIParent != null)
				{
					// Remove the adorner from the layer.
					AdornerLayer.GetAdornerLayer(UIParent).Remove(_Adorner);
					// Clear the binding.
					BindingOperations.ClearBinding(_Adorner, FrameworkElement.MarginProperty);
					// Null the instance..
					_Adorner = null;
					// Clearing the presenter makes the property-changed callbacks do nothing after
					// detach.
					_Presenter = null;
				}
			}

			return true;
		}

		/// <summary>
		/// Gets the parent ui element of the bound behavior. 
		/// </summary>
		private UIElement UIParent
		{
			get { return this.AssociatedObject as UIElement; }
		}

		/// <summary>
		/// Hooks events on attach.
		/// </summary>
		protected override void OnAttached()
		{
			base.OnAttached();

			// The adorner is created before the mouse handlers are hooked. The handlers allow
			// for _Presenter being null when no template was set.
			this._CreateAdorner();
			// AssociatedObject must be a UIElement here, otherwise this dereferences null.
			UIParent.MouseEnter += UIParent_MouseEnter;
			UIParent.MouseLeave += UIParent_MouseLeave;
		}

		/// <summary>
		/// Unhocks events on detach.
		/// </summary>
		protected override void OnDetaching()
		{
			base.OnDetaching();

			_DestroyAdorner();

			UIParent.MouseEnter -= UIParent_MouseEnter;
			UIParent.MouseLeave -= UIParent_MouseLeave;
		}

		/// <summary>
		/// Mouse leave event.
		/// Hides the adorner unless the mouse is over it.
		/// </summary>
		private void UIParent_MouseLeave(object sender, MouseEventArgs e)
		{
			if (ShowOnMouseOver)
			{
				// Leaving the element onto the overlay itself keeps it shown. That is the overlay
				// sitting in the adorner layer over the element.
				if (_Presenter == null || !_Presenter.IsMouseOver)
					HideAdornerCommand.Execute(sender);
			}
		}

		/// <summary>
		/// Mouse enter event.
		/// Shows the adorner.
		/// </summary>
		private void UIParent_MouseEnter(object sender, MouseEventArgs e)
		{
			if (ShowOnMouseOver)
			{
				ShowAdornerCommand.Execute(sender);
			}
		}
		/// <summary>
		/// Gets the command that shows the adorner.
		/// </summary>
		public ICommand ShowAdornerCommand
		{
			get { return _ShowAdornerCommand; }
			private set { _ShowAdornerCommand = value; }
		}

		/// <summary>
		/// Gets the command that hides the adorner.
		/// </summary>
		public ICommand HideAdornerCommand
		{
			get { return _HideAdornerCommand; }
			private set { _HideAdornerCommand = value; }
		}

		/// <summary>
		/// Get/sets whether the adorner is visible on mouse over...
		/// </summary>
		public bool ShowOnMouseOver
		{
			get { return (bool)GetValue(ShowOnMouseOverProperty); }
			set { SetValue(ShowOnMouseOverProperty, value); }
		}

		/// <summary>
		/// Gets/sets the adorner template.
		/// </summary>
		public DataTemplate AdornerTemplate
		{
			get { return (DataTemplate)GetValue(AdornerTemplateProperty); }
			set { SetValue(AdornerTemplateProperty, value); }
		}

		/// <summary>
		/// Gets/sets adorner margin.
		/// </summary>
		public Thickness AdornerMargin
		{
			get { return (Thickness)GetValue(AdornerMarginProperty); }
			set { SetValue(AdornerMarginProperty, value); }
		}

		/// <summary>
		/// Gets/sets whether the adorner visibility.
		/// </summary>
		public Visibility AdornerVisible
		{
			get { return (Visibility)GetValue(AdornerVisibleProperty); }
			set { SetValue(AdornerVisibleProperty, value); }
		}
	}
}
