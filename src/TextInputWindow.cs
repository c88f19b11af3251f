/*
 * A WPF dialog that shows a source text with a short span highlighted and lets the user enter
 * replacement text. The constructor finds its controls by name, fills the title, message and
 * source text, highlights near the given position and applies a font size from the host's
 * settings. OK stores the edited input in Result and returns true, and Cancel returns false.
 * Transform rewrites the input through TextTransformer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace App.Notes
{
	/// <summary>
	/// Логика взаимодействия для TextInputWindow.xaml
	/// </summary>
	public sealed partial class TextInputWindow : Window
	{
		private ProjectManager host;

		private TextBox inputBox;

		private RichTextBox sourceBox;

		private TextBlock titleBlock;

		private TextBlock messageBlock;

		public string Result = string.Empty;

		public TextInputWindow(ProjectManager host, string title, string text, int position, string message)
		{
			InitializeComponent();
			this.host = host;
			inputBox = (TextBox)FindName(StringResolver.zg(-1291525906));
			sourceBox = (RichTextBox)FindName(StringResolver.zg(-1291524969));
			titleBlock = (TextBlock)FindName(StringResolver.zg(-1291524983));
			messageBlock = (TextBlock)FindName(StringResolver.zg(-1291524944));
			sourceBox.Document.PageWidth = 1000.0;
			titleBlock.Text = PageHelper.ToDisplayText(title);
			messageBlock.Text = message;
			sourceBox.AppendText(text.Replace('\n', '\r'));
			string fontSize;
			try
			{
				if (text.Length > position)
				{
					// Document offsets count element boundaries as symbols, so +2 steps past the
					// opening paragraph and run tags; position 5 highlights offsets 7 to 19,
					// twelve symbols.
					TextPointer start = sourceBox.Document.ContentStart.GetPositionAtOffset(position + 2);
					TextPointer end = sourceBox.Document.ContentStart.GetPositionAtOffset(position + 2 + 12);
					sourceBox.Selection.Select(start, end);
					sourceBox.Selection.ApplyPropertyValue(TextElement.FontWeightProperty, FontWeights.Bold);
					sourceBox.Selection.ApplyPropertyValue(TextElement.ForegroundProperty, Brushes.Red);
				}
			}
			catch (Exception)
			{
			}
			fontSize = this.host.GetSettings().GetValue(StringResolver.zg(-1291523720), StringResolver.zg(-1291526391));
			// A non-empty setting must parse as a number, or the constructor throws.
			if (!string.IsNullOrEmpty(fontSize))
			{
				inputBox.FontSize = double.Parse(fontSize);
			}
		}

		private void OkButton_Click(object sender, RoutedEventArgs e)
		{
			Result = inputBox.Text.Replace(StringResolver.zg(-1291532011), StringResolver.zg(-1291532003));
			DialogResult = true;
			Close();
		}

		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
			Close();
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			inputBox.Focus();
		}

		private void PasteButton_Click(object sender, RoutedEventArgs e)
		{
			inputBox.Focus();
			inputBox.Paste();
		}

		private void TransformButton_Click(object sender, RoutedEventArgs e)
		{
			// The wait cursor is cleared on every exit: empty input, service error, exception and
			// success.
			Mouse.OverrideCursor = Cursors.Wait;
			try
			{
				if (inputBox.Text == string.Empty)
				{
					MessageBox.Show(StringResolver.zg(-1291548196), StringResolver.zg(-1291548230), MessageBoxButton.OK, MessageBoxImage.Hand);
					Mouse.OverrideCursor = null;
					inputBox.Focus();
					return;
				}
				string transformed = TextTransformer.Transform(inputBox.Text, TextTransformer.TransformMode.Default, host);
				Mouse.OverrideCursor = null;
				// On a service error the input keeps its previous text.
				if (host.IsServiceError(transformed))
				{
					return;
				}
				inputBox.Text = transformed;
			}
			catch (Exception)
			{
				MessageBox.Show(StringResolver.zg(-1291546855), StringResolver.zg(-1291548244), MessageBoxButton.OK, MessageBoxImage.Hand);
				Mouse.OverrideCursor = null;
				return;
			}
			Mouse.OverrideCursor = null;
		}
	}
}
