using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;
using ZalriDor.VoiceMorph.PostFX;
namespace A
{
	public class SpectralEnvelope
	{
		DrawModeType drawMode;
		bool bypass;

		const string SpectralEnvelopeFileName = "SpectralEnvelope.xml";
		/// <summary>
		/// One shared envelope; the dialog and the evaluation methods all read and write this
		/// instance.
		/// </summary>
		static SpectralEnvelope instance = new SpectralEnvelope();

		List<ZalriDor.VoiceMorph.PostFX.SpectralPoint> spectralPoints      = new List<ZalriDor.VoiceMorph.PostFX.SpectralPoint>();
		/// <summary>
		/// Fixed at 1024 bins; UpdateValues fills exactly this many.
		/// </summary>
		float[]        values      = new float[1024];

		/// <summary>
		/// Keyed by point; SpectralPoint keeps the default reference hash, so lookups only match
		/// the same object, not an equal copy.
		/// </summary>
		Dictionary<ZalriDor.VoiceMorph.PostFX.SpectralPoint, Polynomial>    polynomials = new Dictionary<ZalriDor.VoiceMorph.PostFX.SpectralPoint, Polynomial>();

		public SpectralEnvelope()
		{
			drawMode = DrawModeType.Linear;
			bypass = false;
        }

		public List<ZalriDor.VoiceMorph.PostFX.SpectralPoint> SpectralPoints
		{
			get { return spectralPoints; }
		}

		public DrawModeType DrawMode
		{
			get { return drawMode; }
			set { drawMode = value; }
		}

		public bool Bypass
		{
			get { return bypass; }
			set { bypass = value; }
		}

		public float[] Values
		{
			get { return values; }
		}

		public static SpectralEnvelope Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// Clears all the points from the spectral envelope, effectively
		/// resetting it.
		/// </summary>
		public void Reset()
		{
			bypass = false;
			drawMode = DrawModeType.Linear;
			spectralPoints.Clear();
		}

		/// <summary>
		/// Generates the values of the spectral envelope, based on its points. Must be called to update the values when the user
		/// modifies the spectral envelope.
		/// </summary>
		public void Update()
		{
			// Polynomials must be rebuilt before values are computed, since spline evaluation
			// reads them.
			CalculatePolynomials();
			UpdateValues();
		}

		/// <summary>
		/// Retrieves the path of the spectral envelope file, creating its folders when needed.
		/// </summary>
		public string GetSpectralEnvelopeFilePath()
		{
			string appFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), SJ.MY(5122));
			if (!Directory.Exists(appFolder))
			{
				Directory.CreateDirectory(appFolder);
			}

			string dataFolder = Path.Combine(appFolder, SJ.MY(29385));
			if (!Directory.Exists(dataFolder))
			{
				Directory.CreateDirectory(dataFolder);
			}

			return Path.Combine(dataFolder, SJ.MY(43231));
		}

		/// <summary>
		/// Saves the spectral envelope to disk.
		/// </summary>
		public void Save()
		{
			// Any failure, including an unwritable folder, is swallowed and leaves no file
			// written.
			try
			{
				XmlDocument xmlDoc = new XmlDocument();

				XmlNode root = xmlDoc.CreateElement("SpectralEnvelope");
				xmlDoc.AppendChild(root);

				XmlNode           spectralEnvelopeNode = xmlDoc.CreateElement("SpectralPoints");
				XmlNode           resultRootNode       = root.AppendChild(spectralEnvelopeNode);

				foreach (ZalriDor.VoiceMorph.PostFX.SpectralPoint pt in spectralPoints)
				{
					pt.Save(xmlDoc, spectralEnvelopeNode);
				}

				XmlNode drawModeNode = xmlDoc.CreateElement("DrawMode");
				XmlNode node = root.AppendChild(drawModeNode);
				drawModeNode.InnerText = drawMode.ToString();

				XmlNode bypassModeNode = xmlDoc.CreateElement("BypassMode");
				XmlNode node2 = root.AppendChild(bypassModeNode);
				bypassModeNode.InnerText = bypass.ToString();

				string dataFilePath = GetSpectralEnvelopeFilePath();

				xmlDoc.Save(dataFilePath);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Loads the spectral envelope from disk.
		/// </summary>
		public void Load()
		{
			try
			{
				// Points are cleared first, so a missing or broken file leaves an empty curve
				// rather than the old one.
				spectralPoints.Clear();

				string dataFilePath = GetSpectralEnvelopeFilePath();

				if (File.Exists(dataFilePath))
				{
					XmlDocument xmlDoc = new XmlDocument();
					// With no resolver, external entities and DTDs in the file are not fetched.
					xmlDoc.XmlResolver = null;
					xmlDoc.Load(dataFilePath);

					XmlNode root = xmlDoc.SelectSingleNode("SpectralEnvelope");
					XmlNode spectralEnvelopeNode = root.SelectSingleNode("SpectralPoints");
					foreach (XmlNode node in spectralEnvelopeNode.SelectNodes("SpectralPoint"))
					{
						ZalriDor.VoiceMorph.PostFX.SpectralPoint pt = new ZalriDor.VoiceMorph.PostFX.SpectralPoint();
						pt.Load(node);
						spectralPoints.Add(pt);
					}

					XmlNode drawModeNode = root.SelectSingleNode("DrawMode");
					// A missing or unknown DrawMode throws into the catch, leaving the points
					// already loaded but the mode unchanged.
					drawMode = (DrawModeType)Enum.Parse(typeof(DrawModeType), drawModeNode.InnerText);

					XmlNode bypassModeNode = root.SelectSingleNode("BypassMode");
					bypass = bool.Parse(bypassModeNode.InnerText);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Updates the spectral values based on the spectral envelope
		/// </summary>
		public void UpdateValues()
		{
			for (int i = 0; i < 1024; ++i)
			{
				// configuring the spectral envelope
				if (bypass)
				{
					values[i] = 0.0f;
				}
				else
				{
					// Maps a bin to octaves above 20 Hz scaled by 10. The integer division runs
					// first: bin 512 gives 512*22050/1024 = 11025, /20 = 551.25, log2 about 9.11,
					// so x is about 0.91. Bin 0 gives log of 0, which is negative infinity.
					float xValue = (float)Math.Log((double)(i * 22050 / 1024 / 20f), 2) / 10f;

					// Covers bin 0 and any bin below 20 Hz, whose log is negative.
					if (float.IsInfinity(xValue) || xValue < 0f)
					{
						xValue = 0f;
					}

					float yValue = 0f;

					if (drawMode == DrawModeType.Linear)
					{
						// draw a straight line through the spectral points
						yValue = GetLinearValue(xValue);
					}
					else
					{
						// draw a spline through the spectral points
						yValue = GetSplineValue(xValue);
					}

					// Halving maps an amplitude range of [-2, 2] to [-1, 1].
					values[i] = yValue / 2f; // amplitude is expressed as a percentage, but has a range of [-2, 2]
				}
			}
		}

		/// <summary>
		/// Retrieves a value halfway between the points of the spectral envelope in a linear
		/// configuration. Meaning it draws a straight line through the spectral points.
		/// </summary>
		public float GetLinearValue(float rangeValue)
		{
			// Before the first point, or with no points at all, the result is 0.
			float value = 0.0f;

			int leftNodeIndex = GetLowerRange(rangeValue);
			if (leftNodeIndex != -1)
			{
				ZalriDor.VoiceMorph.PostFX.SpectralPoint leftNode = SpectralEnvelope.Instance.SpectralPoints[leftNodeIndex];
				if (leftNodeIndex + 1 < SpectralEnvelope.Instance.SpectralPoints.Count)
				{
					ZalriDor.VoiceMorph.PostFX.SpectralPoint rightNode = SpectralEnvelope.Instance.SpectralPoints[leftNodeIndex + 1];
					float deltaA = rightNode.Amplitude - leftNode.Amplitude;
					// Two points with the same Range make this a divide by zero.
					float rValue = (rangeValue - leftNode.Range) / (rightNode.Range - leftNode.Range);
					value = leftNode.Amplitude + deltaA * rValue;
				}
				else
				{
					// Past the last point the curve holds flat at that point's amplitude.
					value = SpectralEnvelope.Instance.SpectralPoints[SpectralEnvelope.Instance.SpectralPoints.Count - 1].Amplitude;
				}
			}

			return value;
		}

		/// <summary>
		/// Retrieves a value halfway between the points of the spectral envelope, but uses
		/// a curve to smooth the values instead of a straight line;
		/// </summary>
		/// <param name="rangeValue"></param>
		/// <returns></returns>
		public float GetSplineValue(float rangeValue)
		{
			float value = 0.0f;

			int leftNodeIndex = GetLowerRange(rangeValue);
			if (leftNodeIndex != -1)
			{
				ZalriDor.VoiceMorph.PostFX.SpectralPoint leftNode = SpectralEnvelope.Instance.SpectralPoints[leftNodeIndex];
				if (leftNodeIndex + 1 < SpectralEnvelope.Instance.SpectralPoints.Count)
				{
					ZalriDor.VoiceMorph.PostFX.SpectralPoint rightNode = SpectralEnvelope.Instance.SpectralPoints[leftNodeIndex + 1];
					Polynomial leftEquation = null;
					// Only interior points have polynomials, so the end points fall back to their
					// neighbour's.
					if (polynomials.ContainsKey(leftNode))
					{
						leftEquation = polynomials[leftNode];
					}
					Polynomial rightEquation = null;
					if (polynomials.ContainsKey(rightNode))
					{
						rightEquation = polynomials[rightNode];
					}

					// With neither neighbour having a polynomial, for example with only two
					// points, the value stays 0.
					if (rightEquation != null || leftEquation != null)
					{
						if (leftEquation == null)
						{
							leftEquation = rightEquation;
						}
						if (rightEquation == null)
						{
							rightEquation = leftEquation;
						}

						float currentPoint = rangeValue;
						float leftValue = (float)leftEquation.Evaluate(currentPoint);
						float rightValue = (float)rightEquation.Evaluate(currentPoint);

						// Calculate the relative distance from the left point.
						float dist = (currentPoint - leftNode.Range) / (rightNode.Range - leftNode.Range);

						// Blends the two overlapping parabolas, moving from left to right weight
						// across the span, then clamps to [-1, 1].
						value = leftValue * (1.0f - dist) + rightValue * dist;
						value = Math.Min(1.0f, Math.Max(-1.0f, value));
					}
				}
				else
				{
					value = SpectralEnvelope.Instance.SpectralPoints[leftNodeIndex].Amplitude;
				}
			}

			return value;
		}

		/// <summary>
		/// Retrieves the index of the node to the left(lower bound) of the cursor.
		/// </summary>
		int GetLowerRange(float value)
		{
			// Assumes points are sorted by Range; the scan stops at the first point past the
			// value.
			int index = -1;

			for (int i = 0; i < SpectralEnvelope.Instance.SpectralPoints.Count; ++i)
			{
				if (SpectralEnvelope.Instance.SpectralPoints[i].Range > value)
				{
					break;
				}
				index = i;
			}

			return index;
		}

		/// <summary>
		/// Calculates all of the polynomials of the spectral envelope. This makes finding
		/// the spectral value much cheaper.
		/// </summary>
		public void CalculatePolynomials()
		{
			polynomials.Clear();

			// Fewer than three points gives no polynomials.
			for (int i = 1; i < Instance.SpectralPoints.Count - 1; i++)
			{
				PointF point1 = new PointF(Instance.SpectralPoints[i - 1].Range, Instance.SpectralPoints[i - 1].Amplitude);
				PointF point2 = new PointF(Instance.SpectralPoints[i].Range, Instance.SpectralPoints[i].Amplitude);
				PointF point3 = new PointF(Instance.SpectralPoints[i + 1].Range, Instance.SpectralPoints[i + 1].Amplitude);

				double a, b, c;
				// On a duplicate X or a singular system the coefficients are left at 0, so that
				// point's curve is the flat line y = 0.
				GetCoefficientsForPolynomialThroughPoints(point1, point2, point3, out a, out b, out c);
				Polynomial c3 = new Polynomial(a, b, c);
				polynomials.Add(Instance.SpectralPoints[i], c3);
			}
		}

		bool InvertMatrix(double[] mtx, ref double[] inv)
		{
			bool retVal = false;

			// This is the cofactor expansion along the first column, with the matrix in column
			// order.
			double det00 = mtx[0] * (mtx[4] * mtx[8] - mtx[7] * mtx[5]);
			double det10 = mtx[3] * (mtx[7] * mtx[2] - mtx[1] * mtx[8]);
			double det20 = mtx[6] * (mtx[1] * mtx[5] - mtx[4] * mtx[2]);

			double det = det00 + det10 + det20;
			if (det != 0.0)
			{
				// Create the transpose of the cofactor matrix.
				inv[0] = ((mtx[4] * mtx[8] - mtx[7] * mtx[5]) / det);
				inv[3] = -((mtx[3] * mtx[8] - mtx[6] * mtx[5]) / det);
				inv[6] = ((mtx[3] * mtx[7] - mtx[6] * mtx[4]) / det);

				inv[1] = -((mtx[1] * mtx[8] - mtx[7] * mtx[2]) / det);
				inv[4] = ((mtx[0] * mtx[8] - mtx[6] * mtx[2]) / det);
				inv[7] = -((mtx[0] * mtx[7] - mtx[6] * mtx[1]) / det);
				inv[2] = ((mtx[1] * mtx[5] - mtx[4] * mtx[2]) / det);
				inv[5] = -((mtx[0] * mtx[5] - mtx[3] * mtx[2]) / det);
				inv[8] = ((mtx[0] * mtx[4] - mtx[3] * mtx[1]) / det);

				retVal = true;
			}

			return retVal;
		}

		int GetCoefficientsForPolynomialThroughPoints(System.Drawing.PointF p1, System.Drawing.PointF p2, System.Drawing.PointF p3, out double paramA, out double paramB, out double paramC)
		{
			double[] matrix = new double[9];
			double[] result = new double[9];

			paramA = 0.0;
			paramB = 0.0;
			paramC = 0.0;

			// Duplicate X values would make the system singular, so no fit is attempted.
			if (p1.X == p2.X ||
				p2.X == p3.X ||
				p3.X == p1.X)
				return 1;
			// Three equal Y values give a flat line at that height.
			if (p1.Y == p2.Y && p2.Y == p3.Y && p3.Y == p1.Y)
			{
				paramC = p1.Y;
				return 3;
			}

			matrix[0] = 1.0;
			matrix[3] = p1.X;
			matrix[6] = p1.X * p1.X;

			matrix[1] = 1.0;
			matrix[4] = p2.X;
			matrix[7] = p2.X * p2.X;

			matrix[2] = 1.0;
			matrix[5] = p3.X;
			matrix[8] = p3.X * p3.X;

			// calculate inverse matrix of matrix
			if (InvertMatrix(matrix, ref result))
			{
				// The inverse times the Y vector solves c + b*x + a*x^2 = y at all three points.
				paramC = result[0] * p1.Y + result[3] * p2.Y + result[6] * p3.Y;
				paramB = result[1] * p1.Y + result[4] * p2.Y + result[7] * p3.Y;
				paramA = result[2] * p1.Y + result[5] * p2.Y + result[8] * p3.Y;

				if (paramA == 0.0)
					return 2;
			}
			else
				return 3;

			return 0;
		}
	}
}
