/*
 * Exercises Form1 by finding its controls by name, setting their text, pressing OK or calling the
 * private runMonteCarlo, and reading the result boxes back. One test checks that the six
 * statistics are consistent with each other and fall to zero when the error inputs are zero. The
 * other checks each rejection message, then checks that the corrected value runs.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace RunningFix.Tests
{
	/// <summary>
	/// Drives the window as Program does: shows Form1, fills its boxes and presses OK. Needs an X
	/// display (xvfb-run).
	/// </summary>
	public class FormTests
	{
		static readonly string[] statisticBoxes = { "rfMeanErrorTextBox", "rfRmsErrorTextBox", "rfErrorSDTextBox",
			"efMeanErrorTextBox", "efRmsErrorTextBox", "efErrorSDTextBox" };

		/// <summary>
		/// Searches nested controls too, and a missing name throws rather than returning null.
		/// </summary>
		static TextBox box(Form form, string name)
		{
			return (TextBox)form.Controls.Find(name, true)[0];
		}

		static double number(Form form, string name)
		{
			return double.Parse(box(form, name).Text);
		}

		static void pressOk(Form form)
		{
			((Button)form.Controls.Find("okButton", true)[0]).PerformClick();
		}

		[Fact]
		public void OkRunsTheComparisonAndAChangedParameterRestartsTheChain()
		{
			using (Form1 form = new Form1())
			{
				form.Show();
				pressOk(form);

				foreach (string method in new[] { "rf", "ef" })
				{
					double mean = number(form, method + "MeanErrorTextBox");
					double rms = number(form, method + "RmsErrorTextBox");
					double sd = number(form, method + "ErrorSDTextBox");
					Assert.True(mean > 0.0 && sd > 0.0 && mean <= rms, method + ": " + mean + " " + rms + " " + sd);
					// For population statistics rms² = mean² + sd², so with mean 0.3 and rms 0.5
					// the SD must be 0.4, give or take 0.002 for the three-decimal text.
					Assert.InRange(sd, Math.Sqrt(rms * rms - mean * mean) - 0.002, Math.Sqrt(rms * rms - mean * mean) + 0.002);
				}
				foreach (string name in new[] { "oldLopTextBox", "newLopTextBox", "oldEpTextBox", "newEpTextBox" })
				{
					Assert.NotEqual("", box(form, name).Text);
				}

				// With these three inputs at zero every error is zero, so all six statistics must
				// read 0.000.
				box(form, "cepTextBox").Text = "0";
				box(form, "biasTextBox").Text = "0";
				box(form, "lopErrorTextBox").Text = "0";
				pressOk(form);

				foreach (string name in statisticBoxes)
				{
					Assert.Equal("0.000", box(form, name).Text);
				}
			}
		}

		[Fact]
		public void ARejectedValueThrowsItsMessageAndACorrectedValueRuns()
		{
			using (Form1 form = new Form1())
			{
				form.Show();
				// Calls below okButton_Click, which would show the messages in a modal box.
				MethodInfo run = typeof(Form1).GetMethod("runMonteCarlo", BindingFlags.Instance | BindingFlags.NonPublic);
				string[,] cases = {
					{ "cepTextBox", "-1", ".1", "CEP cannot be negative." },
					{ "iterationsTextBox", "0", "100", "Requested iterations must be greater than 0." },
					{ "minimumAngleTextBox", "90", "30", "Minimum angle must be in interval [0, 90)." },
					{ "minimumAngleTextBox", "60", "30", "Minimum angle must be less than maximum angle." },
				};
				// With the maximum at 60, a minimum of 90 fails the interval check, while 60
				// passes it and fails the ordering check.
				box(form, "maxAngleTextBox").Text = "60";

				for (int i = 0; i < cases.GetLength(0); i++)
				{
					box(form, cases[i, 0]).Text = cases[i, 1];
					// Invoke wraps the thrown exception in TargetInvocationException, so the
					// message is checked on InnerException.
					Exception rejected = Assert.Throws<TargetInvocationException>(() => run.Invoke(form, null));
					Assert.Equal(cases[i, 3], rejected.InnerException.Message);

					box(form, cases[i, 0]).Text = cases[i, 2];
					// Cleared so the next assertion proves that the corrected run wrote a new
					// result.
					box(form, "rfMeanErrorTextBox").Text = "";
					run.Invoke(form, null);
					Assert.NotEqual("", box(form, "rfMeanErrorTextBox").Text);
				}

				// Through OK: a cleared box shows the parse error in a box, which the timer closes.
				box(form, "cepTextBox").Text = "";
				string shown = null;
				using (Timer closer = new Timer { Interval = 200 })
				{
					// Ticks on the UI thread while OK's modal box is up. The newest open form
					// other than Form1 is taken as that box, and its caption is kept before it is
					// closed.
					closer.Tick += delegate
					{
						Form open = Application.OpenForms[Application.OpenForms.Count - 1];
						if (open != form) { shown = open.Text; open.Close(); }
					};
					closer.Start();
					pressOk(form);
				}
				Assert.Equal(form.Text, shown);
			}
		}
	}
}
