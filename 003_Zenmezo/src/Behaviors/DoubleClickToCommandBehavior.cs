/*
 * Attached properties let XAML give any element an ICommand and an optional parameter so that a
 * double click runs the command. Setting the command property fires a change callback that hooks
 * the element's MouseDown event. On each mouse down with a click count of two, the handler reads
 * both properties from the element and runs the command if it is non-null and CanExecute accepts
 * the parameter.
 */
using System.Windows;
using System.Windows.Input;
namespace Zenmezo.Behaviors
{
    /// <summary>
    /// 把双击事件绑定到命令
    /// </summary>
    public class DoubleClickToCommandBehavior
    {
        public DoubleClickToCommandBehavior()
        {}

        #region Fields

        /// <summary>
        /// 命令参数
        /// </summary>
        public static readonly DependencyProperty DoubleClickToCommandBehaviourCommandParameterProperty = DependencyProperty.RegisterAttached("DoubleClickToCommandBehaviourCommandParameter", typeof (object), typeof (DoubleClickToCommandBehavior), new UIPropertyMetadata(null));

        /// <summary>
        /// 绑定命令
        /// </summary>
        public static readonly DependencyProperty DoubleClickToCommandBehaviourProperty = DependencyProperty.RegisterAttached("DoubleClickToCommandBehaviour", typeof(ICommand), typeof(DoubleClickToCommandBehavior), new UIPropertyMetadata(null, OnDoubleClickToCommandBehaviourChanged));
        #endregion

        #region Methods

        /// <summary>
        /// Static Get/Set pairs named after the registered property are what XAML needs to use it
        /// as an attached property; the parameter has no change callback, so setting only the
        /// parameter hooks no event.
        /// </summary>
        public static object GetDoubleClickToCommandBehaviourCommandParameter(DependencyObject obj)
        {
            return obj.GetValue(DoubleClickToCommandBehaviourCommandParameterProperty);
        }

        public static void SetDoubleClickToCommandBehaviourCommandParameter(DependencyObject obj, object value)
        {
            obj.SetValue(DoubleClickToCommandBehaviourCommandParameterProperty, value);
        }

        public static ICommand GetDoubleClickToCommandBehaviour(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(DoubleClickToCommandBehaviourProperty);
        }

        public static void SetDoubleClickToCommandBehaviour(DependencyObject obj, ICommand value)
        {
            obj.SetValue(DoubleClickToCommandBehaviourProperty, value);
        }

        /// <summary>
        /// The element holds a single MouseDown handler, which reads the current command at
        /// click time. Elements that are not a FrameworkElement are ignored.
        /// </summary>
        private static void OnDoubleClickToCommandBehaviourChanged(DependencyObject dependencyObject,
                                              DependencyPropertyChangedEventArgs e)
        {

            // Removing first does nothing harmful when no handler is attached yet, and it prevents
            // a second subscription each time the command changes; the handler stays hooked even
            // if the command is later set to null.
            if (dependencyObject is FrameworkElement)
            {
                (dependencyObject as FrameworkElement).MouseDown -= OnElementMouseDown;
                (dependencyObject as FrameworkElement).MouseDown += OnElementMouseDown;
            }

        }

        private static void OnElementMouseDown(object sender, MouseButtonEventArgs args)
        {
            // MouseDown fires for any button, so a double click of any mouse button counts; a
            // third quick click reports 3 and does not run the command again.
            if (args.ClickCount == 2)
            {
                // The handler is only attached to FrameworkElements.
                var dependencyObject = (DependencyObject)sender;
                // When the command is null, the handler does nothing.
                ICommand command = GetDoubleClickToCommandBehaviour(dependencyObject);
                if (command != null)
                {
                    // The parameter is read at click time, so a value set or bound after the
                    // command still applies.
                    object commandParameter = GetDoubleClickToCommandBehaviourCommandParameter(dependencyObject);
                    if (command.CanExecute(commandParameter))
                    {
                        command.Execute(commandParameter);
                    }
                }
            }
        }

        #endregion
    }
}
