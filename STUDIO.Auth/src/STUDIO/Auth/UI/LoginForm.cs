/*
 * Builds a sign-in panel with email and password fields, Login and Forgot Password buttons and a
 * hidden progress bar, and hands the typed credentials to the shared authentication manager
 * singleton. The constructor subscribes to that manager's PropertyChanged event, and the handler
 * locks the inputs once the manager reports an authenticated state. Pressing Enter in the password
 * box takes the same login path as the Login button. The login result is checked in a fixed order:
 * no response, tokens present, a new-password challenge, then anything else, and each case ends
 * with a message box.
 */
using Amazon.CognitoIdentityProvider;
using Amazon.Extensions.CognitoAuthentication;
using Eto.Drawing;
using Eto.Forms;
using STUDIO.Auth.Cognito;
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace STUDIO.Auth.UI
{
    public class LoginForm : Panel
	{
		private TextBox _emailTextBox;
		private PasswordBox _passwordBox;
		private Button _loginButton;
		private Button _forgotPasswordButton;
		private ProgressBar _progressBar;

		public LoginForm ()
		{
			STUDIOAuthenticationManager.Instance.PropertyChanged += Instance_PropertyChanged;
			CreateControls ();
		}

		private void CreateControls ()
		{
			var logoImageView = new ImageView
			{
				Image = Bitmap.FromResource ("STUDIO.Auth.Resources.STUD-IO_Simple_Red.png"),
                Size = new Size (300, 75),
			};

			var emailLabel = new Label { Text = "Email", TextAlignment = TextAlignment.Center };
			_emailTextBox = new TextBox { Height = 25 };
			var emailRow = new TableRow
			{
				Cells =
				{
					emailLabel,
					_emailTextBox
				}
			};

			var passwordLabel = new Label { Text = "Password", TextAlignment = TextAlignment.Center };
			_passwordBox = new PasswordBox { Height = 25 };
			_passwordBox.KeyDown += PasswordTextBox_KeyPress;
			var passwordRow = new TableRow
			{
				Cells =
				{
					passwordLabel,
					_passwordBox
				}
			};

			var tableLayout = new TableLayout
			{
				Spacing = new Size (10, 10),
				Rows = { emailRow, passwordRow }
			};

			_loginButton = new Button { Text = "Login", Command = new Command (LoginButton_Click) };
            _forgotPasswordButton = new Button { Text = "Forgot Password", Command = new Command(ForgotPasswordButton_Click) };

            var buttonLayout = new StackLayout
            {
                Spacing = 10,
                Orientation = Orientation.Horizontal,
                Items = { _loginButton, _forgotPasswordButton }
            };

            var centeredButtonLayout = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Center,
                Items = { buttonLayout }
            };

            _progressBar = new ProgressBar ()
			{
				Visible = false,
				Indeterminate = true,
			};

			var mainLayout = new TableLayout
			{
				Spacing = new Size (10, 10),
				Padding = new Padding (10)
			};

			mainLayout.Rows.Add (new TableRow (new TableCell (logoImageView)));
			mainLayout.Rows.Add (new TableRow (new TableCell (tableLayout)));
			mainLayout.Rows.Add (centeredButtonLayout);
			mainLayout.Rows.Add (new TableRow (new TableCell (_progressBar)));
			mainLayout.Rows.Add (new Panel { Height = 2 });

			Content = mainLayout;
		}

		/// <summary>
		/// Any property change triggers this check, and the property name is ignored. Controls are
		/// only ever disabled; this class never re-enables them.
		/// </summary>
		private void Instance_PropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			if (STUDIOAuthenticationManager.Instance.IsAuthenticated ())
			{
				_emailTextBox.Enabled = false;
				_passwordBox.Enabled = false;
				_loginButton.Enabled = false;
                _forgotPasswordButton.Enabled = false;
            }
		}

		private void PasswordTextBox_KeyPress (object sender, KeyEventArgs e)
		{
			if (e.Key == Keys.Enter)
			{
				e.Handled = true; // Prevent default behavior (e.g., inserting a newline)
				// Calls the click handler directly, so Enter gets the same progress bar and
				// message handling as the Login button.
				LoginButton_Click (sender, e);
			}
		}

		private async void LoginButton_Click (object sender, EventArgs e)
		{
			// The indeterminate bar stays visible only while Login is awaited and is hidden before
			// any result is examined.
			_progressBar.Visible = true;
			string email = _emailTextBox.Text;
			string password = _passwordBox.Text;

			AuthFlowResponse? authFlowResponse = await STUDIOAuthenticationManager.Instance.Login (email, password);

            _progressBar.Visible = false;
            // A null response gets the same message as an unrecognised challenge at the end.
            if (authFlowResponse == null)
            {
                MessageBox.Show ("Unable to validate email and password", MessageBoxType.Information);
                return;
            }

			// The response carries tokens only when no further challenge is pending, so their
			// presence marks success.
			if (authFlowResponse.AuthenticationResult != null)
			{
				MessageBox.Show ("Login Successful", "Success", MessageBoxType.Information);
                return;
			}

            // This challenge is not answered in the app. The user is sent to the account site in
            // the default browser instead.
            if (authFlowResponse.ChallengeName == ChallengeNameType.NEW_PASSWORD_REQUIRED)
            {
                MessageBox.Show ("Please complete account setup at https://accounts.example", "Action Required", MessageBoxType.Information);
                // With UseShellExecute set to true, the URL opens with the system's default
                // handler rather than being started as an executable.
                Process.Start(new ProcessStartInfo("https://accounts.example/") { UseShellExecute = true });
                return;
            }

			// Any other challenge, such as a multi-factor prompt, falls through to this generic
			// failure message.
			MessageBox.Show ("Unable to validate email and password", MessageBoxType.Information);
        }

        private void ForgotPasswordButton_Click(object sender, EventArgs e)
        {
            Process.Start(new ProcessStartInfo("https://accounts.example/") { UseShellExecute = true });
        }
	}
}
