/*
 * Models a straight line in the plane as a point on it plus a direction angle in [0, π]. It builds
 * such lines from an angle, at random, or at random within a bounded crossing angle to another
 * line, and offers sideways or vector shifts, perpendiculars and intersections. Only constructors
 * assign the fields, so Displace and PerpendicularThrough return new lines. Intersect turns two
 * lines into a 2x3 augmented system for solveEquations, which overwrites the matrix so the
 * solution sits on its diagonal. Test exercises every public operation and throws on the first
 * failed check.
 */
using System;
using System.Linq;

namespace RunningFix
{
    class LineOfPosition
    {
        /// <summary>
        /// Used both as the perpendicular turn and as the upper bound of the crossing-angle limits;
        /// piOver4 is where Intersect switches between slope and inverse-slope forms.
        /// </summary>
        private const double piOver2 = Math.PI / 2.0;
        private const double piOver4 = Math.PI / 4.0;

        /// <summary>
        /// Any point on the line; lines built from an angle alone get the default Position, which
        /// Test expects to lie at the origin.
        /// </summary>
        private Position _p;
        /// <summary>
        /// Direction in radians; directions that differ by π describe the same line.
        /// </summary>
        private double _theta;

        public LineOfPosition(Position p, double theta)
        {
            // Both 0 and π pass this check, so a horizontal line can carry either value.
            if ((theta < 0) || (theta > Math.PI))
            {
                throw new System.ArgumentException("theta must be in interval [0,pi]");
            }

            this._p = p;
            this._theta = theta;
        }

        public LineOfPosition(double theta)
            : this(new Position(), theta)
        {}

        /// <summary>
        /// NextDouble lies in [0, 1), so the angle is uniform in [0, π) and never equals π.
        /// </summary>
        public LineOfPosition(Random randomGenerator)
            : this(Math.PI * randomGenerator.NextDouble())
        {
        }

        /// <summary>
        /// Draws an angle whose acute crossing with lop lies between minimumAngle and maximumAngle;
        /// the new line gets the default Position, not lop's point.
        /// </summary>
        public LineOfPosition(Random randomGenerator, double minimumAngle, double maximumAngle, LineOfPosition lop)
        {
            if ((minimumAngle >= piOver2) || (minimumAngle < 0.0))
            {
                throw new System.ArgumentException("Minimum angle must be in interval [0, 90).");
            }
            if ((maximumAngle > piOver2) || (maximumAngle <= 0.0))
            {
                throw new System.Exception("Maximum angle must be in interval (0, 90].");
            }
            if (minimumAngle >= maximumAngle)
            {
                throw new System.Exception("Minimum angle must be less than maximum angle.");
            }

            double differenceInAngles = maximumAngle - minimumAngle;
            // arc spans twice the allowed width, so one half yields a crossing on each side of
            // lop.
            double arc = 2.0 * differenceInAngles * randomGenerator.NextDouble();

            // With limits 30° and 70° the width is 40° and arc falls in [0°, 80°): arc 20° gives
            // lop's angle plus 50°, while arc 60° takes the other branch and gives lop's angle
            // plus 110° + 20° = 130°, which also crosses lop at 50°.
            if (arc <= differenceInAngles)
            {
                this._theta = lop._theta + minimumAngle + arc;
            }
            else
            {
                this._theta = lop._theta + (Math.PI - maximumAngle) + arc - differenceInAngles;
            }

            // lop's angle is at most π and the added offset is below π, so one subtraction brings
            // the sum back into [0, π).
            if (this._theta > Math.PI)
            {
                this._theta -= Math.PI;
            }

            // Rechecks the result, reading either |Δ| or π − |Δ| as the crossing angle, the same
            // test Test applies.
            double differenceInThetaValues = Math.Abs(this._theta - lop._theta);

            if ((differenceInThetaValues < minimumAngle) || (Math.PI - differenceInThetaValues < minimumAngle)
                || (((differenceInThetaValues > maximumAngle) && (Math.PI - differenceInThetaValues > maximumAngle))
                || (this._theta < 0.0) || (this._theta > Math.PI)))
            {
                throw new System.Exception("LineOfPosition constructor with constrained angle: algorithm failed.");
            }

            this._p = new Position();
        }


        public Position Point
        {
            get { return this._p; }
        }

        public double Angle
        {
            get { return this._theta; }
        }

        /// <summary>
        /// Returns a parallel line whose point is moved by the vector p; the angle is carried over.
        /// </summary>
        public LineOfPosition Displace(Position p)
        {
            return new LineOfPosition(this._p.Displace(p), this._theta);
        }

        /// <summary>
        /// (−d·sinθ, d·cosθ) is the direction (cosθ, sinθ) turned by +90°, so the line shifts
        /// sideways to its left for positive distance; for θ = 0 it moves straight up.
        /// </summary>
        public LineOfPosition Displace(double distance)
        {
            Position displacementVector = new Position(-distance * Math.Sin(Angle),
                distance * Math.Cos(Angle));

            return Displace(displacementVector);
        }

        /// <summary>
        /// For parallel lines the pivot becomes zero and the double division yields infinite or NaN
        /// coordinates rather than an exception.
        /// </summary>
        public Position Intersect(LineOfPosition lop)
        {
            double x1 = this._p.X;
            double y1 = this._p.Y;

            double x2 = lop._p.X;
            double y2 = lop._p.Y;

            double tempX;
            double tempY;

            double[,] matrix = new double[2, 3];


            // Within 45° of horizontal the line is written tanθ·x − y = tanθ·x1 − y1, otherwise x
            // − cotθ·y = x1 − cotθ·y1, so the coefficient stays at most 1 in magnitude and tan is
            // never taken near 90°.
            if (Math.Abs(this._theta - piOver2) >= piOver4)
            {
                tempX = Math.Tan(this._theta);
                matrix[0, 0] = tempX;
                matrix[0, 1] = -1.00;
                matrix[0, 2] = tempX * x1 - y1;
            }
            else
            {
                tempY = Math.Tan(piOver2 - this._theta);
                matrix[0, 0] = 1.00;
                matrix[0, 1] = -tempY;
                matrix[0, 2] = x1 - tempY * y1;
            }

            // The second line picks its form independently of the first.
            if (Math.Abs(lop._theta - piOver2) >= piOver4)
            {
                tempX = Math.Tan(lop._theta);
                matrix[1, 0] = tempX;
                matrix[1, 1] = -1.00;
                matrix[1, 2] = tempX * x2 - y2;
            }
            else
            {
                tempY = Math.Tan(piOver2 - lop._theta);
                matrix[1, 0] = 1.00;
                matrix[1, 1] = -tempY;
                matrix[1, 2] = x2 - tempY * y2;
            }


            solveEquations(matrix);


            // solveEquations leaves x in a[0,0] and y in a[1,1].
            return new Position(matrix[0, 0], matrix[1, 1]);
        }

        /// <summary>
        /// Adding or subtracting π/2 by branch keeps the result in [0, π]: 30° becomes 120°, 160°
        /// becomes 70°.
        /// </summary>
        public LineOfPosition PerpendicularThrough(Position p)
        {
            if (this._theta <= piOver2)
            {
                return new LineOfPosition(p, this._theta + piOver2);
            }

            return new LineOfPosition(p, this._theta - piOver2);
        }

        /// <summary>
        /// Gaussian elimination with partial pivoting on an n by n+1 augmented matrix, in place;
        /// each unknown x_i is written over a[i,i] instead of being returned.
        /// </summary>
        private static void solveEquations(double[,] a)
        {
            int i; int j; int k;


            for (i = 0; i <= a.GetUpperBound(0) - 1; i++)
            {
                // Picks the row with the largest magnitude in column i at or below row i, avoiding
                // division by a small pivot.
                double maxValue = Math.Abs(a[i, i]);
                int swapRow = i;

                for (j = i + 1; j <= a.GetUpperBound(0); j++)
                {
                    if (Math.Abs(a[j, i]) > maxValue)
                    {
                        maxValue = Math.Abs(a[j, i]);
                        swapRow = j;
                    }
                }

                if (swapRow != i)
                {
                    // Columns left of i are already zero in both rows, so the swap starts at i.
                    for (k = i; k <= a.GetUpperBound(1); k++)
                    {
                        double tempHolder = a[i, k];
                        a[i, k] = a[swapRow, k];
                        a[swapRow, k] = tempHolder;
                    }
                }

                for (j = i + 1; j <= a.GetUpperBound(0); j++)
                {
                    double c = a[j, i] / a[i, i];
                    for (k = i; k <= a.GetUpperBound(1); k++)
                    {
                        // Subtracting c times the pivot row clears column i in row j; those
                        // cleared entries are not read again.
                        a[j, k] -= a[i, k] * c;
                    }
                }
            }

             // Must run from the last row up: when row i is reached, a[j,j] for every j > i
             // already holds the solved x_j that the sum reads.
             for (i = a.GetUpperBound(0); i >= 0; i--)
             {
                double sum = 0.0;
                // Stops before the last column, which holds the right-hand side.
                for (j = i + 1; j <= a.GetUpperBound(1) - 1; j++)
                {
                    sum += a[i, j] * a[j, j];
                }

                a[i, i] = (a[i, a.GetUpperBound(1)] - sum) / a[i, i];
            }
        }

        /// <summary>
        /// Randomized self-check that throws on the first failed expectation, so each run checks
        /// different lines.
        /// </summary>
        public static void Test()
        {
            NormalRandom randomGenerator = new NormalRandom();
            LineOfPosition lop1 = new LineOfPosition(randomGenerator);
            if ((lop1._p.X != 0.0) || (lop1._p.Y != 0.0) || (lop1._theta == 0.0))
            {
                throw new System.Exception("Unconstrained LOP constructor bad.");
            }

            LineOfPosition lop2 = new LineOfPosition(randomGenerator, Math.PI / 6, Math.PI / 3.0 + Math.PI / 18.0, lop1);
            if ((lop2._p.X != 0.0) || (lop2._p.Y != 0.0))
            {
                throw new System.Exception("Constrained LOP not at origin.");
            }

            bool sector1 = false;
            bool sector2 = false;
            bool sector3 = false;
            bool sector4 = false;

            // Sectors split |Δ| into up to 50°, 50°–70°, 70°–130° and above 130°, covering both
            // sides of lop and both halves of each band; 50 draws are expected to reach all four.
            for (int n = 0; n < 50; ++n)
            {
                lop1 = new LineOfPosition(randomGenerator);
                lop2 = new LineOfPosition(randomGenerator, Math.PI / 6, Math.PI / 3.0 + Math.PI / 18.0, lop1);

                double angle2angle1 = Math.Abs(lop2._theta - lop1._theta);
                if ((angle2angle1 < Math.PI / 6) || (Math.PI - angle2angle1 < Math.PI / 6.0))
                {
                    throw new System.Exception("Angle between LOPs too small.");
                }
                if ((angle2angle1 > Math.PI / 3.0 + Math.PI / 18.0) && (Math.PI - angle2angle1 > Math.PI / 3.0 + Math.PI / 18.0))
                {
                    throw new System.Exception("Angle betweer LOPs too large.");
                }
                if (angle2angle1 <= (Math.PI / 3.0 + Math.PI / 18.0))
                {
                    if (angle2angle1 <= (Math.PI / 3.6))
                    {
                        sector1 = true;
                    }
                    else
                    {
                        sector2 = true;
                    }
                }
                else if (angle2angle1 <= Math.PI - Math.PI/3.6)
                {
                    sector3 = true;
                }
                else
                {
                    sector4 = true;
                }

            }
            if ((!sector1) || (!sector2) || (!sector3) || (!sector4))
            {
                throw new System.Exception("Random angle didn't use all sectors.");
            }
            lop1 = new LineOfPosition(randomGenerator);
            Position displacement = new Position(randomGenerator, 0.02);
            lop2 = lop1.Displace(displacement);
            // Compared exactly, so Displace(Position) is expected to add the vector component by
            // component.
            if ((lop2.Point.X != lop1.Point.X + displacement.X) || (lop2.Point.Y != lop1.Point.Y + displacement.Y)
                || (lop2.Angle != lop1.Angle))
            {
                throw new System.Exception("LineOfPosition.Displace() or a property failed.");
            }
            lop1 = lop2;
            displacement = new Position(randomGenerator, 0.02);
            lop2 = lop1.Displace(displacement);
            if ((lop2.Point.X != lop1.Point.X + displacement.X) || (lop2.Point.Y != lop1.Point.Y + displacement.Y)
                || (lop2.Angle != lop1.Angle))
            {
                throw new System.Exception("LineOfPosition.Displace() failed.");
            }


            lop1 = new LineOfPosition(randomGenerator);
            lop1 = lop1.Displace(new Position(randomGenerator, 0.02));
            // The distance between the parallel lines is measured along the perpendicular through
            // lop1's point.
            lop2 = lop1.Displace(0.05);
            LineOfPosition perpindicular2lop1 = lop1.PerpendicularThrough(lop1.Point);
            Position displacedPosition = perpindicular2lop1.Intersect(lop1);
            Position displacedPosition2 = perpindicular2lop1.Intersect(lop2);
            if (Math.Abs(displacedPosition.GetDistance(displacedPosition2) - 0.05) > 0.00000005)
            {
                throw new System.Exception("Displace(double) failed with wrong displacement.");
            }

            if (lop1.Angle != lop2.Angle)
            {
                throw new System.Exception("Displace(double) failed: not parallel.");
            }
            // For θ ≤ π/2 the shift vector has x ≤ 0 and y ≥ 0; above π/2 both components are ≤ 0.
            if (lop1.Angle <= piOver2)
            {
                if ((lop2.Point.X > lop1.Point.X) || (lop2.Point.Y < lop1.Point.Y))
                {
                    throw new System.Exception("Displace(double) wrong sense.");
                }
            }
            else
            {
                if ((lop2.Point.X > lop1.Point.X) || (lop2.Point.Y > lop1.Point.Y))
                {
                    throw new System.Exception("Displace(double) wrong sense.");
                }
            }


            // Lines at 25° and 95° take the tan and cot forms of Intersect; moving each point
            // along its own direction keeps the same line, so the intersection must stay at the
            // start point.
            Position startPoint = new Position(1.5, -2.5);
            lop1 = new LineOfPosition(startPoint, piOver4 - Math.PI/9.0);
            lop2 = new LineOfPosition(startPoint, piOver2 + Math.PI/36.0);
            lop1 = lop1.Displace(new Position(0.3 * Math.Cos(lop1.Angle), 0.3 * Math.Sin(lop1.Angle)));
            lop2 = lop2.Displace(new Position(0.4* Math.Cos(lop2.Angle), 0.4 * Math.Sin(lop2.Angle)));


            Position intersect12 = lop1.Intersect(lop2);
            if (startPoint.GetDistance(intersect12) > 0.001)
            {
                throw new System.Exception("Intersect() failed.");
            }


            startPoint = new Position(1.5, -2.5);

  
            // Lines at 160° and 70° through one point are perpendicular, so the perpendicular to
            // lop1 through a point 3.3 along lop2 is lop2 itself and meets lop1 at the start
            // point; 160° exercises the θ > π/2 branch.
            double theta1 = Math.PI - Math.PI/9.0;
            lop1 = new LineOfPosition(startPoint, theta1);
            theta1 -= piOver2;
            lop2 = new LineOfPosition(startPoint, theta1);

            Position displacedPointOnLine2 = lop2.Point.Displace(new Position(3.3* Math.Cos(theta1), 3.3 * Math.Sin(theta1)));
            Position intersectForCase4 = lop1.PerpendicularThrough(displacedPointOnLine2).Intersect(lop1);
            if (startPoint.GetDistance(intersectForCase4) > 0.001)
            {
                throw new System.Exception("PerpendicularThrough() failed");
            }
        }
    }
}
