/*
 * Defines a two-step clock picker control, its display mode enum and a bubbling routed event
 * raised after each choice. ChooseCommand passes a chosen number to Choose, which writes it into
 * Time as the hour or the minute, moves from Hours to Minutes after an hour is chosen, and raises
 * ClockChoiceMade with the mode the choice was made in. Changing DisplayMode recomputes Choices
 * through its property-changed callback.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Cyterix.Wpf.Mvvm.Commands;

namespace Cyterix.Wpf.Controls.Clock
{
    public enum ClockDisplayMode
    {
        Hours,
        Minutes
    }

    public class ClockChoiceMadeEventArgs : RoutedEventArgs
    {
        public ClockChoiceMadeEventArgs(RoutedEvent routedEvent, ClockDisplayMode mode) : base(routedEvent)
        {
            Mode = mode;
        }

        /// <summary>
        /// The mode the choice was made in: Hours or Minutes.
        /// </summary>
        public ClockDisplayMode Mode { get; }
    }

    public delegate void ClockChoiceMadeEventHandler(object sender, ClockChoiceMadeEventArgs e);

    /// <summary>
    /// Time picker in two steps: an hour (0-23), then a minute (in steps of 5). Each choice is
    /// written into Time and raises ClockChoiceMade; choosing the hour goes on to the minutes.
    /// </summary>
    public class SynClock : Control
    {
        /// <summary>
        /// Bubbles, so a parent element can handle choices made in any clock inside it.
        /// </summary>
        public static readonly RoutedEvent ClockChoiceMadeEvent =
            EventManager.RegisterRoutedEvent("ClockChoiceMade", RoutingStrategy.Bubble, typeof(ClockChoiceMadeEventHandler), typeof(SynClock));

        public static readonly DependencyProperty TimeProperty =
            DependencyProperty.Register("Time", typeof(DateTime), typeof(SynClock));

        public static readonly DependencyProperty DisplayModeProperty =
            DependencyProperty.Register("DisplayMode", typeof(ClockDisplayMode), typeof(SynClock),
                new PropertyMetadata(ClockDisplayMode.Hours, (d, e) => ((SynClock)d).Choices = GetChoices((ClockDisplayMode)e.NewValue)));

        public static readonly DependencyProperty ChoicesProperty =
            DependencyProperty.Register("Choices", typeof(int[]), typeof(SynClock));

        static SynClock()
        {
            // Makes the control use the default style keyed by the SynClock type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SynClock), new FrameworkPropertyMetadata(typeof(SynClock)));
        }

        public SynClock()
        {
            Choices = GetChoices(DisplayMode);
            ChooseCommand = new DelegateCommand<int>(Choose);
        }

        public event ClockChoiceMadeEventHandler ClockChoiceMade
        {
            add { AddHandler(ClockChoiceMadeEvent, value); }
            remove { RemoveHandler(ClockChoiceMadeEvent, value); }
        }

        public DateTime Time
        {
            get { return (DateTime)GetValue(TimeProperty); }
            set { SetValue(TimeProperty, value); }
        }

        public ClockDisplayMode DisplayMode
        {
            get { return (ClockDisplayMode)GetValue(DisplayModeProperty); }
            set { SetValue(DisplayModeProperty, value); }
        }

        /// <summary>
        /// The values offered in the current mode.
        /// </summary>
        public int[] Choices
        {
            get { return (int[])GetValue(ChoicesProperty); }
            private set { SetValue(ChoicesProperty, value); }
        }

        /// <summary>
        /// Takes the chosen hour or minute as its parameter.
        /// </summary>
        public ICommand ChooseCommand { get; }

        private static int[] GetChoices(ClockDisplayMode mode)
        {
            // Hours gives 0 to 23; Minutes gives twelve values, 0, 5, ... 55.
            return mode == ClockDisplayMode.Hours
                ? Enumerable.Range(0, 24).ToArray()
                : Enumerable.Range(0, 12).Select(x => x * 5).ToArray();
        }

        private void Choose(int value)
        {
            // Captured before the switch below, so the event reports the mode the choice was made
            // in.
            var mode = DisplayMode;
            // Keeps the date and rebuilds the time, dropping seconds: Time 14:37:20 and hour 9
            // give 09:37:00, and then minute 15 gives 09:15:00.
            Time = mode == ClockDisplayMode.Hours
                ? Time.Date.AddHours(value).AddMinutes(Time.Minute)
                : Time.Date.AddHours(Time.Hour).AddMinutes(value);

            // Choosing a minute leaves the mode at Minutes.
            if (mode == ClockDisplayMode.Hours)
                DisplayMode = ClockDisplayMode.Minutes;

            RaiseEvent(new ClockChoiceMadeEventArgs(ClockChoiceMadeEvent, mode));
        }
    }
}
