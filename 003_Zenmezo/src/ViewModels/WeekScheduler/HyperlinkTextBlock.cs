/*
 * A TextBlock with its own Text dependency property, which hides the base one. Each change
 * rebuilds the inlines: link-like pieces become Hyperlinks and all other words become plain Runs,
 * each followed by a space. A click opens the link in a new process, but only for absolute http or
 * https addresses. Null or empty text leaves the block empty.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Zenmezo.ViewModels.WeekScheduler
{
	public class HyperlinkTextBlock : TextBlock
	{
		public HyperlinkTextBlock()
		{

		}

		public static readonly System.Windows.DependencyProperty TextProperty =
			System.Windows.DependencyProperty.Register(@"Text", typeof(string), typeof(HyperlinkTextBlock), new System.Windows.PropertyMetadata(OnTextChanged));

		public new string Text
		{
			get { return (string)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}

		private static void OnTextChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			if (d is HyperlinkTextBlock textBlock)
			{
				// Inlines are cleared before the empty check, so setting null or empty text also
				// removes the old content.
				textBlock.Inlines.Clear();
				string newValue = (string)e.NewValue;
				if (string.IsNullOrEmpty(newValue))
				{
					return;
				}

				Regex regex = new Regex(@"(http[s]?:\/\/www.[^\s]+)|(http[s]?:\/\/[^\s]+)|([^\s]+\.com\b)");
				// Link-like matches are kept whole; text between them is split into words.
				MatchCollection matches = regex.Matches(newValue);
				List<string> segments = new List<string>();
				int lastIndex = 0;
				foreach (Match match in matches)
				{
					// Text between matches is split on spaces only, so tabs and line breaks stay
					// inside words. For example, "see example.com now" gives the segments "see",
					// "example.com" and "now".
					segments.AddRange(newValue.Substring(lastIndex, match.Index - lastIndex).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
					segments.Add(match.Value);
					lastIndex = match.Index + match.Length;
				}
				segments.AddRange(newValue.Substring(lastIndex).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));

				foreach (string segment in segments)
				{
					ProcessSegment(textBlock, segment);
					// Every segment, the last included, is followed by a space, except one ending
					// in \r\n, which gets an empty Run instead.
					textBlock.Inlines.Add(ContainsLineBreak(segment) ? new Run() : new Run(@" "));
				}
			}
		}

		private static void ProcessSegment(HyperlinkTextBlock textBlock, string segment)
		{
			// The whole segment becomes the link text and target.
			if (Regex.IsMatch(segment, @"(http[s]?:\/\/)|(www.)"))
			{
				bool uriCreated = Uri.TryCreate(segment, UriKind.Absolute, out Uri uri);
				AddHyperlink(textBlock, segment, uriCreated ? uri : new Uri(@"http://" + segment));
			}
			else
			{
				textBlock.Inlines.Add(new Run(segment));
			}
		}

		private static void AddHyperlink(HyperlinkTextBlock textBlock, string uriString, Uri uri)
		{
			try
			{
				Hyperlink hyperlink = new Hyperlink(new Run(uriString)) { NavigateUri = uri };
				hyperlink.RequestNavigate += (sender, args) =>
				{
					if (args.Uri != null
						&& args.Uri.IsAbsoluteUri
						&& (args.Uri.Scheme == Uri.UriSchemeHttp || args.Uri.Scheme == Uri.UriSchemeHttps))
					{
						Process.Start(new ProcessStartInfo(args.Uri.AbsoluteUri));
					}

					// The event is marked handled whether or not a process was started, so links
					// with other schemes do nothing when clicked.
					args.Handled = true;
				};
				textBlock.Inlines.Add(hyperlink);
			}
			catch (ArgumentException)
			{
				textBlock.Inlines.Add(new Run(uriString));
			}
		}

		private static bool ContainsLineBreak(string text)
		{
			// Returns true when the text ends with a carriage return and line feed pair; a break
			// inside a word still gets the separating space after it.
			Regex regex = new Regex(@"(\r\n)$");
			return regex.IsMatch(text);
		}
	}
}
