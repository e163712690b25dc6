/*
 * Runs a Monte Carlo comparison of two ways to carry a position forward between lines of position.
 * A running fix advances the old LOP by the reckoning error and intersects it with the new LOP. An
 * estimated fix advances the previous estimate by the same error and intersects
 * PerpendicularThrough(advanced estimate) with the new LOP. Every error is measured as distance
 * from the origin, so the origin is the true position. initialize reads the parameters and runs a
 * short warm-up chain, and runMonteCarlo continues that chain, because _newLop and _newEp persist
 * across OK clicks until a parameter box changes. NormalRandom supplies approximately normal
 * draws, and Position serves as both point and displacement.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RunningFix
{
	public class Form1 : Form
	{
		//  Simulates the outputs of two position estimation processes.  One of
		//  them is a typical running fix.  The other, typical in larger ships,
		//  uses run up sights to assign zero error to the LOPs and a reckoning
		//  of reasonable accuracy to predict the DR position.

		//  The systematic and random errors are proportional to the distance
		//  traveled between LOPs.

		#region variables

		NormalRandom _randomGenerator = new NormalRandom();
		/// <summary>
		/// Number of chain steps run inside initialize before any statistics are kept, so the first
		/// counted iteration starts from LOPs and estimates that already depend on their
		/// predecessors rather than on the first uniform draw.
		/// </summary>
		const int _initializationIterations = 10;

		/// <summary>
		/// Starts true so the first OK click calls initialize; it is cleared only as the last step
		/// of initialize, so a parse error or a negative CEP leaves it set and the next click tries
		/// again.
		/// </summary>
		bool _initializationRequired = true;

		/// <summary>
		/// CEP, bias and LOP SD are all in units of the run between LOPs; the bias has only an x
		/// component.
		/// </summary>
		double _cep;
		Position _bias;
		double _lopErrorSD;

		/// <summary>
		/// One draw per iteration is shared by both methods, advancing the old LOP and the old
		/// estimate alike, so the two fixes differ only in how they combine that run with the new
		/// LOP.
		/// </summary>
		Position _reckoningError;
		/// <summary>
		/// Converted to radians in initialize and passed with the previous LOP to every new
		/// LineOfPosition.
		/// </summary>
		double _minimumAngle;
		double _maximumAngle;

		/// <summary>
		/// Carried between clicks: each iteration's _newLop, after displacement, becomes the next
		/// _oldLop, and the final pair is shown in the last fix box.
		/// </summary>
		LineOfPosition _oldLop;
		LineOfPosition _newLop;

		/// <summary>
		/// _newEp persists across clicks as the starting estimate; _oldEp is the advanced estimate
		/// before it is combined with the new LOP.
		/// </summary>
		Position _oldEp;
		Position _newEp;

		const double degreesPerRadian = 180.0 / Math.PI;
		const double piOver2 = Math.PI / 2.0;

		ToolTip _toolTip1 = new ToolTip();

		#endregion variables

		#region constructor

		public Form1()
		{
			InitializeComponent();

			// The CEP and estimated position tooltips give the unit used throughout the
			// simulation: the distance traveled between LOPs.
			_toolTip1.SetToolTip(iterationsTextBox, "number of iterations to execute");
			_toolTip1.SetToolTip(minimumAngleTextBox, "minimum angle between LOPs");
			_toolTip1.SetToolTip(maxAngleTextBox, "maximum angle between LOPs");
			_toolTip1.SetToolTip(cepTextBox, "random error circular error probable\r\n(one unit = distance traveled between LOPs)");
			_toolTip1.SetToolTip(biasTextBox, "systematic error\r\n(applied in the +x direction)");
			_toolTip1.SetToolTip(lopErrorTextBox, "std. dev. of LOP error");
			_toolTip1.SetToolTip(rfMeanErrorTextBox, "running fix mean error");
			_toolTip1.SetToolTip(efMeanErrorTextBox, "estimated fix mean error");
			_toolTip1.SetToolTip(rfRmsErrorTextBox, "running fix root mean square error");
			_toolTip1.SetToolTip(efRmsErrorTextBox, "estimated fix root mean square error");
			_toolTip1.SetToolTip(rfErrorSDTextBox, "std. dev. of running fix errors");
			_toolTip1.SetToolTip(efErrorSDTextBox, "std. dev. of estimated fix errors");
			_toolTip1.SetToolTip(oldLopTextBox, "xy error and angle of old LOP");
			_toolTip1.SetToolTip(newLopTextBox, "xy error and angle of new LOP");
			_toolTip1.SetToolTip(oldEpTextBox, "estimated position xy error\r\n(one unit = distance traveled between LOPs)");
			_toolTip1.SetToolTip(newEpTextBox, "estimated fix xy error");
		}

		#endregion constructor

		#region initialization

		//  Causes the next round of Monte Carlo simulation of DR and piloting
		//  to start afresh.  Used when user changes parameters to get a fresh
		//  start, not influenced by where the series that just ended had drifted.
		private void initialize()
		{
			// double.Parse throws FormatException on unparsable text; okButton_Click catches it
			// and shows its message.
			_cep = double.Parse(cepTextBox.Text);

			if (_cep < 0.0)
			{
				throw new Exception("CEP cannot be negative.");
			}

			// A fixed x offset added to every reckoning error, the systematic part of the DR
			// error.
			_bias = new Position(double.Parse(biasTextBox.Text), 0.0);

			_lopErrorSD = double.Parse(lopErrorTextBox.Text);

			// Degrees to radians; for example 30 becomes about 0.5236.
			_minimumAngle = double.Parse(minimumAngleTextBox.Text) / degreesPerRadian;

			_maximumAngle = double.Parse(maxAngleTextBox.Text);

			// An input of exactly 90 is replaced by piOver2 itself instead of the quotient 90 /
			// degreesPerRadian, so that limit equals Math.PI / 2 exactly; other inputs are
			// divided.
			if (_maximumAngle == 90.0)
			{
				_maximumAngle = piOver2;
			}
			else
			{
				_maximumAngle /= degreesPerRadian;
			}

			//  First LOP, fix, and run from a uniform distribution.
			_newLop = new LineOfPosition(_randomGenerator);
			// Passes a normal draw with standard deviation _lopErrorSD to Displace as the LOP
			// observation error.
			_newLop = _newLop.Displace(_randomGenerator.NextNormal(_lopErrorSD));
			// First estimate: a random DR error with the given CEP, shifted by the bias.
			_newEp = new Position(_randomGenerator, _cep).Displace(_bias);

			//  Second and later LOPs, fixes, and runs are dependent on
			//  their predecessors.
			for (int i = _initializationIterations; i > 0; i--)
			{
				// Same steps as the estimated-fix half of the main loop, except that the old LOP
				// is not advanced by the reckoning error and nothing is accumulated.
				_oldLop = _newLop;
				_newLop = new LineOfPosition(_randomGenerator, _minimumAngle, _maximumAngle, _oldLop);
				_newLop = _newLop.Displace(_randomGenerator.NextNormal(_lopErrorSD));

				_reckoningError = new Position(_randomGenerator, _cep).Displace(_bias);

				_oldEp = _newEp.Displace(_reckoningError);
				// The new estimate is the line from PerpendicularThrough(_oldEp) intersected with
				// _newLop.
				_newEp = _newLop.PerpendicularThrough(_oldEp).Intersect(_newLop);
			}

			_initializationRequired = false;
		}

		#endregion initialization

		#region monte carlo

		private void okButton_Click(object sender, System.EventArgs e)
		{
			try
			{
				runMonteCarlo();
			}
			catch (Exception exception)
			{
				// Every parse, validation or simulation exception ends here as a message box
				// titled with the form caption; the result boxes are written only after the loop,
				// so they keep their previous values.
				MessageBox.Show(this, exception.Message, Text);
			}
		}

		/// <summary>
		/// Advances the persistent chain by the requested number of iterations, accumulating each
		/// method's error distance. It then writes the mean, RMS and population SD for both
		/// methods, plus the final LOPs and estimates.
		/// </summary>
		private void runMonteCarlo()
		{
			if (_initializationRequired)
			{
				initialize();
			}

			// The iterations box is not wired to requestInitialization, so changing only the count
			// continues from the last state of the chain.
			int iterations = int.Parse(iterationsTextBox.Text);

			if (iterations <= 0)
			{
				throw new Exception("Requested iterations must be greater than 0.");
			}

			double rfError = 0.0, epError = 0.0;  //  error in running fix and est. fix
			// sum and sumOfSquares accumulate running fix distances from the origin, and sum2 and
			// sumOfSquares2 accumulate estimated fix distances, in run units.
			double sum = 0.0, sumOfSquares = 0.0;  //  of angular error in running fix in radians
			double sum2 = 0.0, sumOfSquares2 = 0.0;  //  of angular difference from true fix in radians

			Position newRunningFix = null;

			//  Main Monte Carlo simulation loop.
			for (int i = iterations; i > 0; i--)
			{
				//  Running fix.
				_reckoningError = new Position(_randomGenerator, _cep).Displace(_bias);
				// The old LOP is moved by the full reckoning error, bias included, and the new LOP
				// is then built from this advanced line.
				_oldLop = _newLop.Displace(_reckoningError);
				_newLop = new LineOfPosition(_randomGenerator, _minimumAngle, _maximumAngle, _oldLop);
				_newLop = _newLop.Displace(_randomGenerator.NextNormal(_lopErrorSD));
				// The running fix is the advanced old LOP intersected with the new one; its
				// distance from the origin is its error.
				newRunningFix = _oldLop.Intersect(_newLop);
				rfError = newRunningFix.GetDistance();
				sum += rfError;
				sumOfSquares += rfError*rfError;

				//  Estimated fix
				_oldEp = _newEp.Displace(_reckoningError);
				// Reuses the same _reckoningError as the running fix, so both methods see
				// identical DR error in each iteration.
				_newEp = _newLop.PerpendicularThrough(_oldEp).Intersect(_newLop);
				epError = _newEp.GetDistance();
				sum2 += epError;
				sumOfSquares2 += epError*epError;
			}

			// Mean is sum / n and RMS is sqrt(sumOfSquares / n); for example, errors 1 and 3 give
			// a mean of 2 and an RMS of sqrt(5) ≈ 2.236.
			rfMeanErrorTextBox.Text = string.Format("{0:f3}", sum / iterations);
			efMeanErrorTextBox.Text = string.Format("{0:f3}", sum2 / iterations);
			rfRmsErrorTextBox.Text = string.Format("{0:f3}", Math.Sqrt(sumOfSquares / iterations));
			efRmsErrorTextBox.Text = string.Format("{0:f3}", Math.Sqrt(sumOfSquares2 / iterations));
			rfErrorSDTextBox.Text = string.Format("{0:f3}", standardDeviation(sum, sumOfSquares, iterations));
			efErrorSDTextBox.Text = string.Format("{0:f3}", standardDeviation(sum2, sumOfSquares2, iterations));

			// Shows the final iteration's LOPs as the x and y of their Point and their angle in
			// degrees.
			oldLopTextBox.Text = string.Format("{0:f3} {1:f3} {2:f1}°",
				_oldLop.Point.X, _oldLop.Point.Y, _oldLop.Angle*degreesPerRadian);
			newLopTextBox.Text = string.Format("{0:f3} {1:f3} {2:f1}°",
				_newLop.Point.X, _newLop.Point.Y, _newLop.Angle*degreesPerRadian);

			oldEpTextBox.Text = string.Format("{0:f3} {1:f3}", _oldEp.X, _oldEp.Y);
			newEpTextBox.Text = string.Format("{0:f3} {1:f3}", _newEp.X, _newEp.Y);
		}

		/// <summary>
		/// Population SD from running sums, sqrt(n·Σx² − (Σx)²) / n: with errors 1 and 3 and n = 2,
		/// sqrt(20 − 16) / 2 = 1. If rounding makes the radicand slightly negative, Math.Sqrt
		/// returns NaN.
		/// </summary>
		private static double standardDeviation(double sum, double sumOfSquares, int n)
		{
			return (Math.Sqrt(n * sumOfSquares - sum * sum) / n);
		}

		#endregion monte carlo

		#region user updates

		/// <summary>
		/// Attached to TextChanged of the CEP, bias, LOP SD and both angle boxes; it only sets the
		/// flag, so parsing waits for the next OK click.
		/// </summary>
		private void requestInitialization(object sender, EventArgs e)
		{
			_initializationRequired = true;
		}

		#endregion user updates

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label iterationsLabel;
		private System.Windows.Forms.TextBox iterationsTextBox;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Label DRErrorLabel;
		private System.Windows.Forms.TextBox cepTextBox;
		private System.Windows.Forms.Label minimumAngleLabel;
		private System.Windows.Forms.TextBox minimumAngleTextBox;
		private System.Windows.Forms.Label rfErrorLabel;
		private System.Windows.Forms.TextBox rfRmsErrorTextBox;
		private System.Windows.Forms.Label epErrorLabel;
		private System.Windows.Forms.TextBox efRmsErrorTextBox;
		private System.Windows.Forms.Label rmsLabel;
		private System.Windows.Forms.Label biasLabel;
		private System.Windows.Forms.TextBox biasTextBox;
		private System.Windows.Forms.Label meanLabel;
		private System.Windows.Forms.TextBox rfMeanErrorTextBox;
		private System.Windows.Forms.TextBox efMeanErrorTextBox;
		private System.Windows.Forms.Label sdLabel;
		private System.Windows.Forms.TextBox rfErrorSDTextBox;
		private System.Windows.Forms.TextBox efErrorSDTextBox;
		private System.Windows.Forms.Label maxAngleLabel;
		private System.Windows.Forms.TextBox maxAngleTextBox;
		private System.Windows.Forms.GroupBox lastFixGroupBox;
		private System.Windows.Forms.Label newLopLabel;
		private System.Windows.Forms.TextBox newEpTextBox;
		private System.Windows.Forms.TextBox oldEpTextBox;
		private System.Windows.Forms.Label epLabel;
		private System.Windows.Forms.TextBox newLopTextBox;
		private System.Windows.Forms.TextBox oldLopTextBox;
		private System.Windows.Forms.Label oldLopLabel;
		private System.Windows.Forms.Label lopErrorLabel;
		private System.Windows.Forms.TextBox lopErrorTextBox;
		private System.Windows.Forms.Label efLabel;

		/// <summary>
		/// Disposes the components container only when disposing is true, then the base form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds and places the controls. okButton is the AcceptButton, so Enter runs the
		/// simulation, and five parameter boxes get requestInitialization on TextChanged. The
		/// defaults are 10000 iterations, angles 30 to 90, CEP and bias .1, and LOP SD .02.
		/// </summary>
		private void InitializeComponent()
		{
			this.iterationsLabel = new System.Windows.Forms.Label();
			this.iterationsTextBox = new System.Windows.Forms.TextBox();
			this.okButton = new System.Windows.Forms.Button();
			this.DRErrorLabel = new System.Windows.Forms.Label();
			this.cepTextBox = new System.Windows.Forms.TextBox();
			this.minimumAngleLabel = new System.Windows.Forms.Label();
			this.minimumAngleTextBox = new System.Windows.Forms.TextBox();
			this.rfErrorLabel = new System.Windows.Forms.Label();
			this.rfRmsErrorTextBox = new System.Windows.Forms.TextBox();
			this.epErrorLabel = new System.Windows.Forms.Label();
			this.efRmsErrorTextBox = new System.Windows.Forms.TextBox();
			this.rmsLabel = new System.Windows.Forms.Label();
			this.biasLabel = new System.Windows.Forms.Label();
			this.biasTextBox = new System.Windows.Forms.TextBox();
			this.meanLabel = new System.Windows.Forms.Label();
			this.rfMeanErrorTextBox = new System.Windows.Forms.TextBox();
			this.efMeanErrorTextBox = new System.Windows.Forms.TextBox();
			this.sdLabel = new System.Windows.Forms.Label();
			this.rfErrorSDTextBox = new System.Windows.Forms.TextBox();
			this.efErrorSDTextBox = new System.Windows.Forms.TextBox();
			this.maxAngleLabel = new System.Windows.Forms.Label();
			this.maxAngleTextBox = new System.Windows.Forms.TextBox();
			this.lastFixGroupBox = new System.Windows.Forms.GroupBox();
			this.newLopLabel = new System.Windows.Forms.Label();
			this.newEpTextBox = new System.Windows.Forms.TextBox();
			this.oldEpTextBox = new System.Windows.Forms.TextBox();
			this.epLabel = new System.Windows.Forms.Label();
			this.newLopTextBox = new System.Windows.Forms.TextBox();
			this.oldLopTextBox = new System.Windows.Forms.TextBox();
			this.oldLopLabel = new System.Windows.Forms.Label();
			this.lopErrorLabel = new System.Windows.Forms.Label();
			this.lopErrorTextBox = new System.Windows.Forms.TextBox();
			this.efLabel = new System.Windows.Forms.Label();
			this.lastFixGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// iterationsLabel
			// 
			this.iterationsLabel.AutoSize = true;
			this.iterationsLabel.Location = new System.Drawing.Point(24, 16);
			this.iterationsLabel.Name = "iterationsLabel";
			this.iterationsLabel.Size = new System.Drawing.Size(49, 13);
			this.iterationsLabel.TabIndex = 0;
			this.iterationsLabel.Text = "iterations";
			// 
			// iterationsTextBox
			// 
			this.iterationsTextBox.Location = new System.Drawing.Point(79, 13);
			this.iterationsTextBox.Name = "iterationsTextBox";
			this.iterationsTextBox.Size = new System.Drawing.Size(48, 20);
			this.iterationsTextBox.TabIndex = 0;
			this.iterationsTextBox.Text = "10000";
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(107, 104);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 6;
			this.okButton.Text = "OK";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// DRErrorLabel
			// 
			this.DRErrorLabel.AutoSize = true;
			this.DRErrorLabel.Location = new System.Drawing.Point(156, 16);
			this.DRErrorLabel.Name = "DRErrorLabel";
			this.DRErrorLabel.Size = new System.Drawing.Size(28, 13);
			this.DRErrorLabel.TabIndex = 3;
			this.DRErrorLabel.Text = "CEP";
			// 
			// cepTextBox
			// 
			this.cepTextBox.Location = new System.Drawing.Point(209, 13);
			this.cepTextBox.Name = "cepTextBox";
			this.cepTextBox.Size = new System.Drawing.Size(38, 20);
			this.cepTextBox.TabIndex = 3;
			this.cepTextBox.Text = ".1";
			this.cepTextBox.TextChanged += new System.EventHandler(this.requestInitialization);
			// 
			// minimumAngleLabel
			// 
			this.minimumAngleLabel.AutoSize = true;
			this.minimumAngleLabel.Location = new System.Drawing.Point(24, 42);
			this.minimumAngleLabel.Name = "minimumAngleLabel";
			this.minimumAngleLabel.Size = new System.Drawing.Size(55, 13);
			this.minimumAngleLabel.TabIndex = 5;
			this.minimumAngleLabel.Text = "min. angle";
			// 
			// minimumAngleTextBox
			// 
			this.minimumAngleTextBox.Location = new System.Drawing.Point(89, 39);
			this.minimumAngleTextBox.Name = "minimumAngleTextBox";
			this.minimumAngleTextBox.Size = new System.Drawing.Size(38, 20);
			this.minimumAngleTextBox.TabIndex = 1;
			this.minimumAngleTextBox.Text = "30";
			this.minimumAngleTextBox.TextChanged += new System.EventHandler(this.requestInitialization);
			// 
			// rfErrorLabel
			// 
			this.rfErrorLabel.AutoSize = true;
			this.rfErrorLabel.Location = new System.Drawing.Point(76, 138);
			this.rfErrorLabel.Name = "rfErrorLabel";
			this.rfErrorLabel.Size = new System.Drawing.Size(21, 13);
			this.rfErrorLabel.TabIndex = 7;
			this.rfErrorLabel.Text = "RF";
			// 
			// rfRmsErrorTextBox
			// 
			this.rfRmsErrorTextBox.BackColor = System.Drawing.SystemColors.Control;
			this.rfRmsErrorTextBox.Location = new System.Drawing.Point(79, 180);
			this.rfRmsErrorTextBox.Name = "rfRmsErrorTextBox";
			this.rfRmsErrorTextBox.Size = new System.Drawing.Size(48, 20);
			this.rfRmsErrorTextBox.TabIndex = 8;
			// 
			// epErrorLabel
			// 
			this.epErrorLabel.AutoSize = true;
			this.epErrorLabel.Location = new System.Drawing.Point(196, 138);
			this.epErrorLabel.Name = "epErrorLabel";
			this.epErrorLabel.Size = new System.Drawing.Size(20, 13);
			this.epErrorLabel.TabIndex = 9;
			this.epErrorLabel.Text = "EF";
			// 
			// efRmsErrorTextBox
			// 
			this.efRmsErrorTextBox.BackColor = System.Drawing.SystemColors.Control;
			this.efRmsErrorTextBox.Location = new System.Drawing.Point(199, 180);
			this.efRmsErrorTextBox.Name = "efRmsErrorTextBox";
			this.efRmsErrorTextBox.Size = new System.Drawing.Size(48, 20);
			this.efRmsErrorTextBox.TabIndex = 10;
			// 
			// rmsLabel
			// 
			this.rmsLabel.AutoSize = true;
			this.rmsLabel.Location = new System.Drawing.Point(24, 183);
			this.rmsLabel.Name = "rmsLabel";
			this.rmsLabel.Size = new System.Drawing.Size(31, 13);
			this.rmsLabel.TabIndex = 11;
			this.rmsLabel.Text = "RMS";
			// 
			// biasLabel
			// 
			this.biasLabel.AutoSize = true;
			this.biasLabel.Location = new System.Drawing.Point(156, 42);
			this.biasLabel.Name = "biasLabel";
			this.biasLabel.Size = new System.Drawing.Size(26, 13);
			this.biasLabel.TabIndex = 15;
			this.biasLabel.Text = "bias";
			// 
			// biasTextBox
			// 
			this.biasTextBox.Location = new System.Drawing.Point(209, 39);
			this.biasTextBox.Name = "biasTextBox";
			this.biasTextBox.Size = new System.Drawing.Size(38, 20);
			this.biasTextBox.TabIndex = 4;
			this.biasTextBox.Text = ".1";
			this.biasTextBox.TextChanged += new System.EventHandler(this.requestInitialization);
			// 
			// meanLabel
			// 
			this.meanLabel.AutoSize = true;
			this.meanLabel.Location = new System.Drawing.Point(24, 157);
			this.meanLabel.Name = "meanLabel";
			this.meanLabel.Size = new System.Drawing.Size(33, 13);
			this.meanLabel.TabIndex = 22;
			this.meanLabel.Text = "mean";
			// 
			// rfMeanErrorTextBox
			// 
			this.rfMeanErrorTextBox.BackColor = System.Drawing.SystemColors.Control;
			this.rfMeanErrorTextBox.Location = new System.Drawing.Point(79, 154);
			this.rfMeanErrorTextBox.Name = "rfMeanErrorTextBox";
			this.rfMeanErrorTextBox.Size = new System.Drawing.Size(48, 20);
			this.rfMeanErrorTextBox.TabIndex = 23;
			// 
			// efMeanErrorTextBox
			// 
			this.efMeanErrorTextBox.BackColor = System.Drawing.SystemColors.Control;
			this.efMeanErrorTextBox.Location = new System.Drawing.Point(199, 154);
			this.efMeanErrorTextBox.Name = "efMeanErrorTextBox";
			this.efMeanErrorTextBox.Size = new System.Drawing.Size(48, 20);
			this.efMeanErrorTextBox.TabIndex = 24;
			// 
			// sdLabel
			// 
			this.sdLabel.AutoSize = true;
			this.sdLabel.Location = new System.Drawing.Point(24, 209);
			this.sdLabel.Name = "sdLabel";
			this.sdLabel.Size = new System.Drawing.Size(22, 13);
			this.sdLabel.TabIndex = 25;
			this.sdLabel.Text = "SD";
			// 
			// rfErrorSDTextBox
			// 
			this.rfErrorSDTextBox.BackColor = System.Drawing.SystemColors.Control;
			this.rfErrorSDTextBox.Location = new System.Drawing.Point(79, 206);
			this.rfErrorSDTextBox.Name = "rfErrorSDTextBox";
			this.rfErrorSDTextBox.Size = new System.Drawing.Size(48, 20);
			this.rfErrorSDTextBox.TabIndex = 26;
			// 
			// efErrorSDTextBox
			// 
			this.efErrorSDTextBox.BackColor = System.Drawing.SystemColors.Control;
			this.efErrorSDTextBox.Location = new System.Drawing.Point(199, 206);
			this.efErrorSDTextBox.Name = "efErrorSDTextBox";
			this.efErrorSDTextBox.Size = new System.Drawing.Size(48, 20);
			this.efErrorSDTextBox.TabIndex = 27;
			// 
			// maxAngleLabel
			// 
			this.maxAngleLabel.AutoSize = true;
			this.maxAngleLabel.Location = new System.Drawing.Point(24, 68);
			this.maxAngleLabel.Name = "maxAngleLabel";
			this.maxAngleLabel.Size = new System.Drawing.Size(55, 13);
			this.maxAngleLabel.TabIndex = 28;
			this.maxAngleLabel.Text = "max angle";
			// 
			// maxAngleTextBox
			// 
			this.maxAngleTextBox.Location = new System.Drawing.Point(89, 65);
			this.maxAngleTextBox.Name = "maxAngleTextBox";
			this.maxAngleTextBox.Size = new System.Drawing.Size(38, 20);
			this.maxAngleTextBox.TabIndex = 2;
			this.maxAngleTextBox.Text = "90";
			this.maxAngleTextBox.TextChanged += new System.EventHandler(this.requestInitialization);
			// 
			// lastFixGroupBox
			// 
			this.lastFixGroupBox.Controls.Add(this.efLabel);
			this.lastFixGroupBox.Controls.Add(this.newLopLabel);
			this.lastFixGroupBox.Controls.Add(this.newEpTextBox);
			this.lastFixGroupBox.Controls.Add(this.oldEpTextBox);
			this.lastFixGroupBox.Controls.Add(this.epLabel);
			this.lastFixGroupBox.Controls.Add(this.newLopTextBox);
			this.lastFixGroupBox.Controls.Add(this.oldLopTextBox);
			this.lastFixGroupBox.Controls.Add(this.oldLopLabel);
			this.lastFixGroupBox.Location = new System.Drawing.Point(12, 241);
			this.lastFixGroupBox.Name = "lastFixGroupBox";
			this.lastFixGroupBox.Size = new System.Drawing.Size(268, 118);
			this.lastFixGroupBox.TabIndex = 29;
			this.lastFixGroupBox.TabStop = false;
			this.lastFixGroupBox.Text = "last fix";
			// 
			// newLopLabel
			// 
			this.newLopLabel.AutoSize = true;
			this.newLopLabel.Location = new System.Drawing.Point(139, 20);
			this.newLopLabel.Name = "newLopLabel";
			this.newLopLabel.Size = new System.Drawing.Size(51, 13);
			this.newLopLabel.TabIndex = 10;
			this.newLopLabel.Text = "new LOP";
			// 
			// newEpTextBox
			// 
			this.newEpTextBox.BackColor = System.Drawing.SystemColors.Control;
			this.newEpTextBox.Location = new System.Drawing.Point(182, 79);
			this.newEpTextBox.Name = "newEpTextBox";
			this.newEpTextBox.Size = new System.Drawing.Size(72, 20);
			this.newEpTextBox.TabIndex = 8;
			// 
			// oldEpTextBox
			// 
			this.oldEpTextBox.BackColor = System.Drawing.SystemColors.Control;
			this.oldEpTextBox.Location = new System.Drawing.Point(42, 79);
			this.oldEpTextBox.Name = "oldEpTextBox";
			this.oldEpTextBox.Size = new System.Drawing.Size(72, 20);
			this.oldEpTextBox.TabIndex = 7;
			// 
			// epLabel
			// 
			this.epLabel.AutoSize = true;
			this.epLabel.Location = new System.Drawing.Point(8, 82);
			this.epLabel.Name = "epLabel";
			this.epLabel.Size = new System.Drawing.Size(21, 13);
			this.epLabel.TabIndex = 6;
			this.epLabel.Text = "EP";
			// 
			// newLopTextBox
			// 
			this.newLopTextBox.BackColor = System.Drawing.SystemColors.Control;
			this.newLopTextBox.Location = new System.Drawing.Point(142, 41);
			this.newLopTextBox.Name = "newLopTextBox";
			this.newLopTextBox.Size = new System.Drawing.Size(106, 20);
			this.newLopTextBox.TabIndex = 5;
			// 
			// oldLopTextBox
			// 
			this.oldLopTextBox.BackColor = System.Drawing.SystemColors.Control;
			this.oldLopTextBox.Location = new System.Drawing.Point(15, 41);
			this.oldLopTextBox.Name = "oldLopTextBox";
			this.oldLopTextBox.Size = new System.Drawing.Size(106, 20);
			this.oldLopTextBox.TabIndex = 3;
			// 
			// oldLopLabel
			// 
			this.oldLopLabel.AutoSize = true;
			this.oldLopLabel.Location = new System.Drawing.Point(12, 20);
			this.oldLopLabel.Name = "oldLopLabel";
			this.oldLopLabel.Size = new System.Drawing.Size(45, 13);
			this.oldLopLabel.TabIndex = 2;
			this.oldLopLabel.Text = "old LOP";
			// 
			// lopErrorLabel
			// 
			this.lopErrorLabel.AutoSize = true;
			this.lopErrorLabel.Location = new System.Drawing.Point(156, 68);
			this.lopErrorLabel.Name = "lopErrorLabel";
			this.lopErrorLabel.Size = new System.Drawing.Size(46, 13);
			this.lopErrorLabel.TabIndex = 30;
			this.lopErrorLabel.Text = "LOP SD";
			// 
			// lopErrorTextBox
			// 
			this.lopErrorTextBox.Location = new System.Drawing.Point(209, 65);
			this.lopErrorTextBox.Name = "lopErrorTextBox";
			this.lopErrorTextBox.Size = new System.Drawing.Size(38, 20);
			this.lopErrorTextBox.TabIndex = 5;
			this.lopErrorTextBox.Text = ".02";
			this.lopErrorTextBox.TextChanged += new System.EventHandler(this.requestInitialization);
			// 
			// efLabel
			// 
			this.efLabel.AutoSize = true;
			this.efLabel.Location = new System.Drawing.Point(144, 82);
			this.efLabel.Name = "efLabel";
			this.efLabel.Size = new System.Drawing.Size(20, 13);
			this.efLabel.TabIndex = 11;
			this.efLabel.Text = "EF";
			// 
			// Form1
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(292, 380);
			this.Controls.Add(this.lopErrorTextBox);
			this.Controls.Add(this.lopErrorLabel);
			this.Controls.Add(this.lastFixGroupBox);
			this.Controls.Add(this.maxAngleTextBox);
			this.Controls.Add(this.maxAngleLabel);
			this.Controls.Add(this.efErrorSDTextBox);
			this.Controls.Add(this.rfErrorSDTextBox);
			this.Controls.Add(this.sdLabel);
			this.Controls.Add(this.efMeanErrorTextBox);
			this.Controls.Add(this.rfMeanErrorTextBox);
			this.Controls.Add(this.meanLabel);
			this.Controls.Add(this.biasTextBox);
			this.Controls.Add(this.biasLabel);
			this.Controls.Add(this.rmsLabel);
			this.Controls.Add(this.efRmsErrorTextBox);
			this.Controls.Add(this.epErrorLabel);
			this.Controls.Add(this.rfRmsErrorTextBox);
			this.Controls.Add(this.rfErrorLabel);
			this.Controls.Add(this.minimumAngleTextBox);
			this.Controls.Add(this.minimumAngleLabel);
			this.Controls.Add(this.cepTextBox);
			this.Controls.Add(this.DRErrorLabel);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.iterationsTextBox);
			this.Controls.Add(this.iterationsLabel);
			this.Name = "Form1";
			this.Text = "Running vs. Estimated Fix";
			this.lastFixGroupBox.ResumeLayout(false);
			this.lastFixGroupBox.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}

	#region utility
	class NormalRandom : Random
	{
		//  A Monte Carlo model requires a normal random number generator.
		//  This class implements one using the Central Limit Theorem.

		//  The sum of several uniformly distributed random variables will approach
		//  a normal distribution.  The number of uniform variables needed to get
		//  a random variable of acceptable behavior was investigated as part of the
		//  function test and 12 was found to be just enough, passing a test of 1%
		//  for mean, standard deviation, and skew at a mean confidence level of
		//  99.97% (3 sigma).

		#region constructors

		public NormalRandom()
			: base()
		{
		}

		public NormalRandom(int seed)
			: base(seed)
		{
		}

		#endregion constructors

		#region random number generation

		/// <summary>
		/// The sum of 12 uniform [0, 1) draws has mean 6 and variance 12 × 1/12 = 1, so sum − 6
		/// approximates a standard normal before scaling. Results never go beyond ±6 standard
		/// deviations, and a zero argument returns 0.
		/// </summary>
		public double NextNormal(double standardDeviation)
		{
			double sum = 0.0;

			for (int i = 1; i <= 12; i++)
			{
				sum += base.NextDouble();
			}

			return standardDeviation * (sum - 6.0);
		}

		#endregion random number generation

		#region test
		public static void Test()
		{
			NormalRandom myNormalRandom = new NormalRandom();
			double variate, sum, sumOfSquares, sd;

			//  This test uses 3 standard deviations.  For 100 samples,
			//  the 3 sigma value is +/- 15 sigma.
			double threeSigma = 3.0 * Math.Sqrt(100) * 0.05;

			// threeSigma is 3 × 10 × 0.05 = 1.5, three times the SD of a sum of 100 draws with SD
			// 0.05.
			sum = sumOfSquares = 0.0;

			for (int i = 0; i < 100; i++)
			{
				variate = myNormalRandom.NextNormal(.05);
				sum += variate;
				sumOfSquares += variate * variate;
			}

			if (Math.Abs(sum) > threeSigma)
			{
				throw new Exception("Sum of random numbers too great.");
			}

			// Same population SD formula as standardDeviation on the form; the accepted bounds are
			// 0.05 / 1.2 and 0.05 × 1.2.
			sd = Math.Sqrt(100 * sumOfSquares - sum * sum) / 100;

			//  The precision of a sum of squares is quite limited.  As the SD of the
			//  variate gets smaller the SD predicted from a sum of squares gets
			//  proportionately not as good.  This limit is a SD of 0.05.  Appropriate
			//  ranges have been proportioned to the SD to obtain the limit.
			//  These bounds are 3 sigma (99.97% confidence).
			if (sd > 0.06 || sd < 0.04166666666666667)
			{
				throw new Exception("Standard deviation out of limits.");
			}
		}
		#endregion test
	}

	/// <summary>
	/// Fields are set only in constructors and every operation returns a new instance, so one
	/// Position can be held by several owners at once.
	/// </summary>
	class Position
	{
		//  Two-dimensional Cartesian representation of a location or position.
		//  Immutable to allow sharing.

		#region variables

		double _x;
		double _y;

		//  Conversion factor from radial to normal RMS error.
		static readonly double cepFactor;

		#endregion variables

		#region constructors

		/// <summary>
		/// cepFactor = sqrt(−2 ln 0.5) = sqrt(2 ln 2) ≈ 1.1774, the ratio of CEP to the per-axis SD
		/// of a circular normal error. If the range check throws, type initialization fails and
		/// Position cannot be used.
		/// </summary>
		static Position()
		{
			//  CEP = the radius of the circle centered at the origin that
			//  defines a 50% probability region for the position error of
			//  the object - www.psas.pdx.edu/os/PsasBombSights.html.
			//  If R = sqrt(X^2 + Y^2) then by the definition, the chance
			//  that R <= CEP = 0.5
			//  From http://en.wikipedia.org/wiki/Rectangular_distribution,
			//  as Y = R^2 = X^2 + Y^2 the chance that Y = CEP^2 = 0.25.
			//  The variable Y is the sum of random variables X^2 and Y^2,
			//  so it is a chi squared variable with 2 degrees of freedom.
			//  The standard deviation of a chi squared distribution with N
			//  degrees of freedom is sqrt(2N), hence in this case
			//  1/cepFactor = standard deviation = 1 / 2.
			cepFactor = Math.Sqrt(-2.0*Math.Log(0.5));
			if (cepFactor < 1.177 || cepFactor > 1.178)  //  Function test.
			{
				throw new Exception("cepFactor computation wrong.");
			}
		}

		public Position()
			: this(0.0, 0.0)
		{
		}

		public Position(double x, double y)
		{
			_x = x;
			_y = y;
		}

		/// <summary>
		/// Per-axis SD is cep / cepFactor, so about half of the points fall within cep of the
		/// origin; for example, cep 0.1 gives SD ≈ 0.0849 on each axis. A cep of zero gives the
		/// origin.
		/// </summary>
		public Position(NormalRandom randomGenerator, double cep)
		{
			_x = randomGenerator.NextNormal(cep / cepFactor);
			_y = randomGenerator.NextNormal(cep / cepFactor);
		}

		#endregion constructors

		#region properties
		public double X { get { return _x; } }

		public double Y { get { return _y; } }

		#endregion properties

		#region transformations

		public Position Displace(Position p)
		{
			return new Position(_x + p._x, _y + p._y);
		}

		#endregion transformations	

		#region calculations

		/// <summary>
		/// Distance from the origin, which the form uses as the error of a fix.
		/// </summary>
		public double GetDistance()
		{
			return Math.Sqrt(_x * _x + _y * _y);
		}

		public double GetDistance(Position p2)
		{
			double dx = X - p2.X;
			double dy = Y - p2.Y;
			return Math.Sqrt(dx * dx + dy * dy);
		}

		/// <summary>
		/// Angle from the +x axis in radians, in (−π, π]; for example (3, −4) gives about −0.927.
		/// </summary>
		public double GetDirection()
		{
			return Math.Atan2(Y, X);
		}

		#endregion calculations

		#region test
		/// <summary>
		/// Checks the constructors, both distances, direction and Displace, throwing on the first
		/// failure.
		/// </summary>
		public static void Test()
		{
			Position p1, p2, p3;
			// threeSD is 30, so the x and y sum checks below allow a magnitude of 0.5 × 30 = 15.
			double threeSD = 3.0 * Math.Sqrt(100.0);
			double dx, dy, x, y;
			double sumX, sumY;
			int withinCEP;

			NormalRandom randomGenerator = new NormalRandom();


			//
			//  constructor 1
			//
			p1 = new Position();
			if (p1.X != 0.0) throw new Exception("X should be 0.");
			if (p1.Y != 0.0) throw new Exception("Y should be 0.");
			p1 = new Position(3.0, -4.0);
			if (p1.X != 3.0 || p1.Y != -4.0)
			{
				throw new Exception("Constructed at wrong coordinates.");
			}


			//
			//  constructor 2
			//
			double cep = 0.05 * cepFactor;

			//  Don't know a better method.  This tends to show a systematic error
			//  toward smaller CEP.  In part, it is because as imagined here the
			//  radius of 100 points, points split between X and Y, is overestimated
			//  by the RMS formula, as expected.
			//  Can reduce error by adding in a fudge factor that increases the CEP
			//  computed by random selection.  Fudge factor is slightly different
			//  for different values of the CEP.
			//  Also could deal with error using a statistical method on the
			//  expected value and standard deviation of the binomial.

			sumX = sumY = 0.0;
			// cep is 0.05 × cepFactor, so each axis SD is 0.05 and about 50 of 100 points should
			// land inside cep; counts from 40 to 60 are accepted.
			withinCEP = 0;
			for (int i = 0; i < 100; i++)
			{
				p1 = new Position(randomGenerator, cep);
				x = p1._x;
				y = p1._y;
				sumX += x;
				sumY += y;
				if (Math.Sqrt(x * x + y * y) < cep)
				{
					withinCEP++;
				}
			}

			if (Math.Abs(sumX) > (0.5 * threeSD ))  //  Expected value of sumX is 0.
				throw new Exception("Sum of x too far from 0.");
		
			if (Math.Abs(sumY) > (0.5 * threeSD))
				throw new Exception("Sum of y too far from 0.");

			//  Formula show at its upper limit is not very good, within 10%.
			if (withinCEP < 40 || withinCEP > 60)
				throw new Exception("Expected CEP not attained.");


			//  
			//  GetDistance()
			//
			p1 = new Position(randomGenerator, cep);
			p2 = new Position(randomGenerator, cep);
			dx = p1.X - p2.X;
			dy = p1.Y - p2.Y;

			// Exact equality holds because the check repeats the same arithmetic as the method.
			if (p1.GetDistance() != Math.Sqrt(p1._x * p1._x + p1._y * p1._y))
				throw new Exception("GetDistance() failed.");

			if (p1.GetDistance(p2) != Math.Sqrt(dx * dx + dy * dy))
				throw new Exception("GetDistance(p2) failed.");


			//  
			//  GetDirection()
			//
			p1 = new Position(3.0, -4.0);
			if (Math.Abs(p1.GetDirection() - Math.Atan2(-4.0, 3.0)) > 0.000001)
				throw new Exception("GetDirection() failed.");


			//  
			//  Displace()
			//
			p1 = new Position(randomGenerator, 0.05);
			p2 = new Position(randomGenerator, 0.05);
			x = p1.X;
			y = p1.Y;
			p3 = p1.Displace(p2);
				//  Check formula.
			if (p3.X != p1._x + p2._x || p3.Y != p1._y + p2._y)
				throw new Exception("Displace() output wrong.");
				//  Check no side effects.
			if (p1.X != x || p1.Y != y) throw new Exception("lhs changed by Displace().");

			p1 = new Position(randomGenerator, 0.05);
			p2 = new Position(randomGenerator, 0.05);
			x = p2.X;
			y = p2.Y;
			// Displace must leave both operands unchanged, which the sharing of Position instances
			// depends on.
			p3 = p1.Displace(p2);
			if (p2.X != x || p2.Y != y) throw new Exception("rhs changed by Displace().");
		}
		#endregion test
	}
	#endregion utility
}
