/*
 * Unit tests drive FitLMA through several curve fits and check its two constructor error cases.
 * Each fit supplies sample x and y arrays, a start parameter array, and a model delegate. A
 * ParameterFunction returns only the model value, while a PartialDerivate also writes one partial
 * derivative per parameter into dyda. After Iterate, a test reads AtMinimum as the merit value
 * reached and GetMinimum as the parameter Vector found. Several tests restart from random start
 * points and keep the lowest merit, because one start may settle in a local minimum.
 */
using System;
using NUnit.Framework;

namespace ValleVik.Model
{

	[TestFixture]
	public class NUnitTestbench_FitLMA
	{
		/// <summary>
		/// Shared generator used only by Test1_5; the other multistart tests create a local Random
		/// instead.
		/// </summary>
		private Random rand = new Random();
		
		/// <summary>
		///  The function below is taken from the Numerical Recipes in C, 15.5 Nonlinear models
		/// </summary>
		private double GaussFunction(double x, Vector a, Vector dyda)
		/* fit to a sum of bells, any number (ma-1) of bells is OK */
		{
			// Parameters come in triples per bell: amplitude a[i], centre a[i+1] and width a[i+2],
			// so the length must be a multiple of three.
			if (a.Length % 3 != 0)
			{
				throw new System.Exception("The Number of components don't divide three.");	
			}
			// dyda is written at the same indices as a, so both must be the same length.
			if (dyda.Length != a.Length)
			{
				throw new System.Exception("");
			}
			double result = 0.0;
			// Sums the bells and fills the gradient in one pass. For a = {A, B, C} and x = B + C:
			// arg = 1, ex = e^-1 ≈ 0.368, the result is 0.368·A, and both dyda[1] and dyda[2]
			// equal 0.736·A/C.
			for (int i = 0; i < a.Length - 1; i += 3)
			{
				double arg = (x - a[i + 1]) / a[i + 2];
				double ex = (double)System.Math.Exp(-arg * arg);
				result += a[i] * ex;
				// fac is the common factor 2·A·ex·arg. Dividing it by the width gives the
				// derivative with respect to the centre. Multiplying by arg first and then
				// dividing by the width gives the derivative with respect to the width.
				double fac = a[i] * ex * 2.0 * arg;
				dyda[i + 0] = ex; /* derivative wrt a0 */
				dyda[i + 1] = fac / a[i + 2];
				dyda[i + 2] = fac * arg / a[i + 2];
			}
			return result;
		}
		
		
		
		
		[Test]
		public void Test1_1_Fgauss()
		{
			// NR in C - Exercise is from 15.5 Nonlinear data
			double[] x = { 0.0, 0.1, 0.2 };
			double[] xa = { 1.0, 1.1, 1.2 };
			double[] ya = { 1.0, 2.0, 3.0 };
			
			// The start array {0.0, 0.1, 0.2} forms one bell triple for GaussFunction, and the
			// three samples come from xa and ya. This test only prints its results and asserts
			// nothing.
			Optimization opt = new FitLMA(xa, ya, x, new PartialDerivate(GaussFunction));
			opt.Iterate();
			Console.WriteLine(opt.AtMinimum());
			Console.WriteLine("Minimum parameters: " + opt.GetMinimum());
		}
		
		[Test]
		public void Test1_2_PetFunction()
		{
			// Model p0·exp(-p1·x). dyda[0] is the exponential itself, and dyda[1] is -p0·x times
			// that exponential.
			PartialDerivate dydx = delegate(double x, Vector p, Vector dyda)
			{
				        dyda[0] = Math.Exp(-p[1] * (double)x);
				        dyda[1] = -p[0] * Math.Exp(-p[1] * (double)x) * (double)x;
				        return p[0] * Math.Exp(-p[1] * (double)x);
			};
			
			ParameterFunction yFit = delegate(double x, Vector p)
			{
				return p[0] * Math.Exp(-p[1] * (double)x);
			};
			Vector par = new Vector(new double[] {1.0, 0.08});
			
			double[] t = { 0, 2, 5, 10, 15, 20, 30, 40 };
			double[] y = { 1, 0.8, 0.4, 0.3, 0.27, 0.22, 0.15, 0.05 };
			
			// The fit is given yFit, which has no analytic derivatives.
			Optimization opt = new FitLMA(t, y, (double[])par, yFit);
			// Prints the merit value each time the fitter raises IterationNotify.
			opt.IterationNotify += delegate(object sender, IterationEventArgs e)
			{
				Console.WriteLine("Iter " + opt.Iterations + ", MeritFunction := \t" + opt.AtMinimum());
			};
			
			opt.Iterate(50);
			// The start Vector par is checked to still hold its initial values after the fit has
			// run.
			Assert.AreEqual(1.0, par[0], 0.001);
			Assert.AreEqual(0.08, par[1], 0.001);
			
			Vector result = opt.GetMinimum();
			// The fitted amplitude and rate are accepted within ±0.04 of 0.903 and 0.075.
			Assert.AreEqual(0.903, result[0], 0.04);
			Assert.AreEqual(0.075, result[1], 0.04);
			
			Console.WriteLine("result: " + result);
		}
		
		[Test]
		public void Test1_3_Sin()
		{
			// Exercise from Bevington Chapter 8.3.3 Problem 6, p 179 (hint in Chapter 9).
			double[] x = { 0.0, 0.5, 1.0, 1.5, 2.0, 2.5, 3.0, 3.5, 4.0, 4.5, 5.0 };
			double[] y = { 0.0, 1.08741, 1.95832, 2.43931, 2.43462, 1.94518, 1.06845, -0.0210181,
				             -1.1063, -1.97131, -2.44383 };
			ParameterFunction yFit = delegate(double t, Vector p) 
			{
				// Model p0·sin(p1·t). In the derivative delegate, d/dp0 = sin(p1·t) and d/dp1 =
				// p0·t·cos(p1·t).
				return p[0] * Math.Sin(p[1] * t);
			};
			
			PartialDerivate derive = delegate(double t, Vector p, Vector dyda)
			{
				double a = p[0];
				double omega = p[1];
				
				dyda[0] = Math.Sin(omega * t);
				dyda[1] = a * t * Math.Cos(omega * t);
				return yFit(t, p);
			};
			
			double minFound = double.MaxValue;
			Vector minPars = new Vector(2);
			
			double[] p0 = {2.0, 0.4};
			double dp = 1.0;
			
			Random rand = new Random();
			for (int i = 0; i < 200; i++)
			{
				// p0 ± dp·(1 − 2·U) with U in [0, 1) spreads the starts over (p0 − dp, p0 + dp].
				// For p0 = 2 and dp = 1, that range is (1, 3].
				double p00 = p0[0] + dp - 2 * dp * rand.NextDouble();
				double p01 = p0[1] + dp - 2 * dp * rand.NextDouble();
				
				Vector pInit = new Vector(new double[] {p00, p01});
				
				Optimization opt = new FitLMA(x, y, (double[])pInit, derive);
				opt.Iterate(2000);
				// Keeps only the best fit seen so far. minPars stays a zero-initialised Vector(2)
				// only if no fit beats double.MaxValue.
				if (opt.AtMinimum() < minFound)
				{
					minFound = opt.AtMinimum();
					minPars = opt.GetMinimum();
					Console.WriteLine("iter " + i + " found minimum: " + minFound
					   + " par " + minPars);
				}
			}
			Console.WriteLine("Minimum target function: " + minFound);
			Console.WriteLine("Minimum parameters:      " + minPars);
			// The test passes if the best of the 200 starts reaches a merit within 0.001 of zero.
			Assert.AreEqual(0.0, minFound, 0.001);
		}
		
		[Test]
		public void Test1_4a_Polynom()
		{
			// The quoted answer reproduces the data. At x = 1, 0.4 − 1 + 0.5 = −0.1, and at x = 2,
			// 3.2 − 4 + 1 = 0.2, both matching y.
			Console.WriteLine("Right answer: 0.4, 0.5");
			
			double[] t = 
				{0.1, 0.2, 0.3, 0.4, 0.5, 0.6, 0.7, 0.8, 0.9, 1.0,
				  1.1, 1.2, 1.3, 1.4, 1.5, 1.6, 1.7, 1.8, 1.9, 2.0};
			double[] y = 
				{0.0404, 0.0632, 0.0708, 0.0656, 0.0500, 0.0264, -0.0028, -0.0352, -0.0684,
				  -0.1000, -0.1276, -0.1488, -0.1612, -0.1624, -0.1500, -0.1216, -0.0748,
				  -0.0072, 0.0836, 0.2000};
			
			// Cubic model a·x³ − x² + b·x, where the −x² term carries no parameter. This variant
			// passes only the value function.
			ParameterFunction yFit = delegate(double x, Vector p) 
			{
				return p[0] * x * x * x - x * x + p[1] * x;
			};
						
			double minFound = double.MaxValue;
			Vector minPars = new Vector(2);
			double[] p0 = {0.4, 0.5};
			// With dp = 2, the starts range over (−1.6, 2.4] for a and (−1.5, 2.5] for b.
			double dp = 2.0;
						
			Random rand = new Random();
			for (int i = 0; i < 100; i++)
			{
				double p00 = p0[0] + dp - 2 * dp * rand.NextDouble();
				double p01 = p0[1] + dp - 2 * dp * rand.NextDouble();
				Vector pInit = new Vector(new double[] {p00, p01});
				Optimization opt = new FitLMA(t, y, (double[])pInit, yFit);
				opt.Iterate(1000);
				if (opt.AtMinimum() < minFound)
				{
					minFound = opt.AtMinimum();
					minPars = opt.GetMinimum();
				}
			}
			Console.WriteLine("Chi^2: \t" + minFound);
			Console.WriteLine("Minimum parameters: " + minPars);
			// The tolerance here is 0.1. The analytic-derivative variant below asserts within
			// 0.01.
			Assert.AreEqual(0.0, minFound, 0.1);
		}
		
		[Test]
		public void Test1_4b_Polynom()
		{
			Console.WriteLine("Right answer: 0.4, 0.5");
			
			double[] t = 
				{0.1, 0.2, 0.3, 0.4, 0.5, 0.6, 0.7, 0.8, 0.9, 1.0,
				  1.1, 1.2, 1.3, 1.4, 1.5, 1.6, 1.7, 1.8, 1.9, 2.0};
			double[] y = 
				{0.0404, 0.0632, 0.0708, 0.0656, 0.0500, 0.0264, -0.0028, -0.0352, -0.0684,
				  -0.1000, -0.1276, -0.1488, -0.1612, -0.1624, -0.1500, -0.1216, -0.0748,
				  -0.0072, 0.0836, 0.2000};
			
			// Same cubic model with an analytic gradient: d/da = x³ and d/db = x. Both are
			// independent of the parameters because the model is linear in a and b.
			PartialDerivate derive = delegate(double x, Vector p, Vector dyda)
			{
				double a = p[0];
				double b = p[1];				
				double result = a * x * x * x - x * x + b * x;
				
				dyda[0] = x * x * x;
				dyda[1] = x;
				return result;
			};
			
			double minFound = double.MaxValue;
			Vector minPars = new Vector(2);
			double[] p0 = {0.4, 0.5};
			double dp = 2.0;
						
			Random rand = new Random();
			for (int i = 0; i < 100; i++)
			{
				double p00 = p0[0] + dp - 2 * dp * rand.NextDouble();
				double p01 = p0[1] + dp - 2 * dp * rand.NextDouble();
				Vector pInit = new Vector(new double[] {p00, p01});
				Optimization opt = new FitLMA(t, y, (double[])pInit, derive);
				opt.Iterate(1000);
				if (opt.AtMinimum() < minFound)
				{
					minFound = opt.AtMinimum();
					minPars = opt.GetMinimum();
				}
			}
			Console.WriteLine("Chi^2: \t" + minFound);
			Console.WriteLine("Minimum parameters: " + minPars);
			Assert.AreEqual(0.0, minFound, 0.01);
		}
		
		[Test]
		public void Test1_5_ComplexModel()
		{
			double[] t = {0.001, 0.051, 0.101, 0.151, 0.201, 0.251, 0.301, 0.351, 0.401, 0.451, 0.501, 0.551, 0.601, 0.651, 0.701, 0.751, 0.801,
 0.851, 0.901, 0.951, 1.001, 1.051, 1.101, 1.151, 1.201, 1.251, 1.301, 1.351, 1.401, 1.451, 1.501, 1.551, 1.601, 1.651, 1.701, 1.751, 1.801,
 1.851, 1.901, 1.951, 2.001, 2.051, 2.101, 2.151, 2.201, 2.251, 2.301, 2.351, 2.401, 2.451, 2.501, 2.551, 2.601, 2.651, 2.701, 2.751, 2.801,
 2.851, 2.901, 2.951, 3.001, 3.051, 3.101, 3.151, 3.201, 3.251, 3.301, 3.351, 3.401, 3.451, 3.501, 3.551, 3.601, 3.651, 3.701, 3.751, 3.801,
 3.851, 3.901, 3.951, 4.001, 4.051, 4.101, 4.151, 4.201, 4.251, 4.301, 4.351, 4.401, 4.451, 4.501, 4.551, 4.601, 4.651, 4.701, 4.751, 4.801,
 4.851, 4.901, 4.951, 5.001, 5.051, 5.101, 5.151, 5.201, 5.251, 5.301, 5.351, 5.401, 5.451, 5.501, 5.551, 5.601, 5.651, 5.701, 5.751, 5.801,
 5.851, 5.901, 5.951, 6.001, 6.051, 6.101, 6.151, 6.201, 6.251, 6.301, 6.351, 6.401, 6.451, 6.501, 6.551, 6.601, 6.651, 6.701, 6.751, 6.801,
 6.851, 6.901, 6.951, 7.001, 7.051, 7.101, 7.151, 7.201, 7.251, 7.301, 7.351, 7.401, 7.451, 7.501, 7.551, 7.601, 7.651, 7.701, 7.751, 7.801,
 7.851, 7.901, 7.951, 8.001, 8.051, 8.101, 8.151, 8.201, 8.251, 8.301, 8.351, 8.401, 8.451, 8.501, 8.551, 8.601, 8.651, 8.701, 8.751, 8.801,
 8.851, 8.901, 8.951, 9.001, 9.051, 9.101, 9.151, 9.201, 9.251, 9.301, 9.351, 9.401, 9.451, 9.501, 9.551, 9.601, 9.651, 9.701, 9.751, 9.801, 9.851, 9.901, 9.951};			
			double[] y = {0.000000, 0.000000, 0.000000, 0.000000, 0.000000, .000000, 0.000000, 0.000000, 0.000000, 0.000000,	0.000000,
				0.000000, 0.00339605, 0.163442, 0.305506, 0.431186, 0.541946, 0.639126, 0.723955, 0.797556, 0.860959, 0.915107, 0.960865, 0.999022, 1.0303, 1.055370, 1.074830, 1.089230, 1.099100, 1.104880, 1.107010,
				1.105870, 1.101810, 1.09517, 1.086240, 1.075280, 1.062550, 1.048260, 1.032630, 1.01583, 0.9980430, 0.979414, 0.960084, 0.94018,0.9198160, 0.8990960, 0.8781120, 0.856950, 0.8356840, 0.814383, 0.7931080,
			0.771912, 0.750844, 0.729948, 0.7092600, 0.688815, 0.6686420, 0.648766, 0.6292090, 0.6099910, 0.591126, 0.5726300, 0.554512, 0.5367820, 0.519446, 0.5025100, 0.485977,	0.4698500, 0.454130, 0.4388150, 0.423906,
		0.4093990, 0.395292, 0.3815800, 0.3682600, 0.35532600, 0.342773, 0.3305950, 0.318786, 0.3073380, 0.2962460, 0.2855020, 0.275098, 0.2650280, 0.2552840, 0.2458570, 0.2367410, 0.2279280, 0.2194100, 0.21118, 0.2032290,
		0.1955500, 0.188136, 0.1809790, 0.1740720, 0.1674080, 0.1609790, 0.1547780, 0.1487980, 0.1430340, 0.1374770, 0.1321210, 0.126961,	0.1219890, 0.1172000, 0.1125880, 0.1081470, 0.10387, 0.09975380, 0.09579160,
		0.0919784, 0.08830920, 0.0847789, 0.08138290, 0.07811630, 0.07497470, 0.07195360, 0.06904880, 0.06625610, 0.06357150, 0.06099110, 0.05851120, 0.05612800, 0.05383810, 0.05163790, 0.04952430, 0.04749400,
			0.04554400, 0.04367110, 0.04187250, 0.0401455, 0.0384874, 0.03689540, 0.03536720, 0.03390030, 0.03249230, 0.0311410, 0.0298443, 0.0285999, 0.0274059, 0.0262604, 0.0251613, 0.0241071, 0.02309580, 0.02212580,
			0.0211954, 0.0203032, 0.01944760, 0.01862720,0.0178405, 0.0170862, 0.0163631, 0.0156699, 0.0150053, 0.01436840, 0.0137578, 0.0131726, 0.0126118, 0.0120744, 0.0115593, 0.01106580, 0.0105930, 0.0101399, 0.009705820,
			0.009289970, 0.00889159, 0.00850998, 0.00814444,0.00779431, 0.00745897, 0.00713779, 0.0068302, 0.0065356300, 0.0062535500, 0.0059834400, 0.0057248, 0.0054771500, 0.0052400500, 0.0050130400, 0.0047957200, 0.0045876600,
			0.0043885000, 0.0041978400, 0.0040153500,0.0038406700, 0.0036734800, 0.0035134600, 0.0033603200, 0.0032137500, 0.0030734900, 0.0029392600, 0.002810820, 0.0026879100, 0.00257031, 0.0024577800, 0.0023501200, 0.00224711, 0.0021485600,
			0.0020542800,0.00196408};
			
			// Seven parameters: b0 is an onset time, and the b1..b3 and c1..c3 shape three
			// exponential terms after it.
			ParameterFunction yFit = delegate(double x, Vector p) 
			{
				double b0 = p[0];
				double b1 = p[1];
				double b2 = p[2];
				double b3 = p[3];
				double c1 = p[4];
				double c2 = p[5];
				double c3 = p[6];
				
				double tau = x - b0;
				// Before the onset the model is zero. At tau = 0 it is also zero, since (−b2 − b3)
				// + b2 + b3 = 0, so the curve is continuous at b0.
				if (x < b0) 
				{
					return 0.0;
				}
				double part1 = (b1 * tau - b2 - b3) * Math.Exp(c1 * tau);
				double part2 = b2 * Math.Exp((double)c2 * tau);
				double part3 = b3 * Math.Exp((double)c3 * tau);
				return part1 + part2 + part3;
			};
			int nIterations = 0;
			int tries = 30;
			for (int i = 0; i < tries; i++)
			{
				Vector pInit = new Vector(new double[] { 0.6, 2.3, -1.1, -1.0,
																-1.0, -2.0, -1.0});
				double range = 0.75;
				
				Vector pTry = new Vector(pInit.Length);
				for (int j = 0; j < pInit.Length; j++)
				{
					// Every one of the seven parameters gets its own uniform offset within ±0.75
					// of the fixed base vector.
					pTry[j] = pInit[j] + range - 2 * range * rand.NextDouble();
				}
				Optimization opt = new FitLMA(t, y, (double[])pTry, yFit);
				opt.Iterate(100);
				double min = opt.AtMinimum();
				// A try counts as found when its merit drops below 1.0.
				if (min < 1.0)
				{
					nIterations++;
				}
				Console.WriteLine("min: \t" + min);
			}
			double percentFoundCorrect = 100.0 * (nIterations + 0.0)/tries;
			Console.WriteLine(percentFoundCorrect + " percent of the answers were below one.");
			// More than 5 percent of 30 tries means at least 2 must succeed, since 1/30 ≈ 3.3% and
			// 2/30 ≈ 6.7%.
			Assert.Greater(percentFoundCorrect, 5.0);
		}
		
		[Test]
		public void Test1_6_Exception()
		{
			double[] goodData = {1.0, 2.0, 3.0};
			double[] badData = {1.0, 2.0, 3.0, 4.0};
			PartialDerivate df = delegate(double x, Vector a, Vector dyda)
			  {
				  return 0.0;
			  };
			
			try
			{
				// A null sample array must make the constructor throw OptimizationException.
				// Assert.Fail runs only when no exception is thrown, and the AssertionException it
				// raises is not caught by this handler.
				new FitLMA(null, goodData, goodData, df);	
				Assert.Fail();
			} catch (OptimizationException)
			{
				// This is what we want right here.
			}

			try
			{
				// sample and data arrays are not the same length
				new FitLMA(goodData, badData, goodData, df);	
				// Three samples against four data values must also throw OptimizationException.
				Assert.Fail();
			} catch (OptimizationException)
			{
				// This is what we want right here.
			}			
		}
		
		[Test]
		public void Test1_7_Derivate()
		{
			ParameterFunction pf = delegate(double x, Vector p)
			{
				double a = p[0];
				double b = p[1];
				
				return a * x * x * x - x * x + b * x;
			};
			
			PartialDerivate df = delegate(double x, Vector p, Vector dyda)
			{
				double a = p[0];
				double b = p[1];				
				dyda[0] = x * x * x;
				dyda[1] = x;
				return pf(x, p);
			};

			// Forward difference (f(a + eta·e_i) − f(a))/eta with eta = 1e-10, taken on a1, a
			// Vector built from a's values.
			ApproximateDerivate app = delegate(ParameterFunction f, double xk, Vector a, int i) 
			{ 
				const double eta = 1.0e-10;
				Vector a1 = new Vector((double[])a);
				a1[i] += eta;
				return (f(xk, a1) - f(xk, a))/eta;	
			};
			
			// Builds a gradient from the forward difference for each parameter index, to compare
			// with the analytic df.
			PartialDerivate dydx = delegate(double x, Vector a, Vector dyda)
			{
				for (int i = 0; i < a.Length; i++)
				{
					dyda[i] = app(pf, x, a, i);
				}
				return pf(x, a);
			};
			
			Vector a2 = new Vector(new double[] {9.0, 3.0});
			
			Vector dyda1 = new Vector(2);
			// At x = 3 with a = 9 and b = 3, the analytic gradient is {27, 3}.
			df(3.0, a2, dyda1);
			
			Vector dyda2 = new Vector(2);
			dydx(3.0, a2, dyda2);
			
			for (int i = 0; i < dyda1.Length; i++)
			{
				// The model is linear in its parameters, so the difference quotient can differ
				// from the analytic value only through rounding. 1e-3 is the accepted deviation
				// per component.
				Assert.AreEqual(dyda1[i], dyda2[i], 1.0e-3, "i := " + i);
			}
		}
	}
}
