/*
 * Checks that two sources of sample-geometry constants agree: the strain and stress constants that
 * geometry objects compute themselves (logged as TRIOS) and the ones returned by the instrument's
 * SuperTartDB for the same parameters (logged as DMA or RSA). Each public test method builds one
 * or more fixtures or DMA clamps with fixed dimensions in metres and passes each to checkGeomKsKt.
 * That method logs both sets of values through Trace, takes the percent difference from the
 * database value, and counts the result as a pass or a fail. Every database lookup and clamp
 * creation goes through the instrument captured by the constructor.
 */
using System;
using System.Diagnostics;
using System.Linq;

using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;

using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.SimpleStep;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;


using SimpleStepGeometry = CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;

namespace CalroVex.CommonComponents.InstrumentAresG2.Geometries
{
	public class DMAClampTester 
	{
		/// <summary>
		/// Set with an "as" cast, so it is null unless the constructor received an
		/// AresG2Instrument; buildDMAClamp and getTartKsKt dereference it, so that type is a
		/// precondition.
		/// </summary>
		private AresG2Instrument ares;
		/// <summary>
		/// Applied by buildDMAClamp to every clamp it creates and printed in each DMA trace line;
		/// getTartKsKt sends the geometry's own ratio to the database as a float.
		/// </summary>
		private double poissonRatio = 0.45;
		/// <summary>
		/// Compared against a percent difference, not a fraction: 0.1 means the two values must
		/// differ by less than 0.1 %.
		/// </summary>
		private double acceptance = 0.1; // percent
		/// <summary>
		/// Both checkGeomKsKt overloads increment this or failCount once per check, and the totals
		/// build up over the object's lifetime.
		/// </summary>
		private int passCount = 0;
		private int failCount = 0;

		public DMAClampTester(ITartInstrument tart)
		{
			ares = tart as AresG2Instrument;
		}

		/// <summary>
		/// Runs only the shear sandwich comparison; the other test methods have to be called
		/// directly.
		/// </summary>
		public void TestClamps()
		{
			RSAShearSandwich();
		}


		public void RSAShearSandwich()
		{
			// RSA sample dimensions
			double diameter = 11.11e-3; 
			double thickness = 2.222e-3;

			// The same diameter and thickness go to an RSA shear sandwich fixture and a DMA
			// thin-disk shear clamp, and each is checked against the database on its own, not
			// against the other.
			ShearSandwich testRSA = new ShearSandwich(false);
			testRSA.Diameter = diameter;
			testRSA.Thickness = thickness;

			// DMA sample dimensions

			DMAClampGeometry dmaClamp = buildDMAClamp(SimpleStepGeometry.SimpleStepGeomType.Shear, SimpleStepGeometry.DMAClampShape.ThinDisk);
			dmaClamp.Diameter = diameter;
			dmaClamp.Thickness = thickness;

			// Overload resolution picks the solid-sample version for the RSA fixture and the
			// DMAClampGeometry version for the clamp, so only the clamp is recalculated with
			// ForceCalc before comparison.
			checkGeomKsKt(testRSA);
			checkGeomKsKt(dmaClamp);
		}

		public void RSATenRect()
		{
			double length = 40e-3;
			double width = 12.5e-3;
			double thickness = 1e-3;

			TensionFixture testRSA = new TensionFixture();
			testRSA.Length = length;
			// The gap is set equal to the length, so the tension fixture is checked with the whole
			// sample length between the grips.
			testRSA.Gap = length;
			testRSA.Width = width;
			testRSA.Thickness = thickness;

			DMAClampGeometry dmaClamp = buildDMAClamp(SimpleStepGeometry.SimpleStepGeomType.Extension, SimpleStepGeometry.DMAClampShape.Rectangular);
			dmaClamp.PoissonsRatio = poissonRatio;
			dmaClamp.Length = length;
			dmaClamp.Width = width;
			dmaClamp.Thickness = thickness;

			checkGeomKsKt(testRSA);
			checkGeomKsKt(dmaClamp);
		}

		public void RSADualCantilever()
		{
			double length = 32e-3;
			double width = 12.5e-3;
			double thickness = 1e-3;

			ClampedBendingFixture testRSA = new ClampedBendingFixture(ClampedBendingType.DualCantilever);
			testRSA.Length = length;
			testRSA.Width = width;
			testRSA.Thickness = thickness;

			DMAClampGeometry dmaClamp = buildDMAClamp(SimpleStepGeometry.SimpleStepGeomType.DualCantilever, SimpleStepGeometry.DMAClampShape.Rectangular);
			dmaClamp.Length = length;
			dmaClamp.Width = width;
			dmaClamp.Thickness = thickness;

			checkGeomKsKt(testRSA);
			checkGeomKsKt(dmaClamp);
		}

		public void RSA3ptBending()
		{
			double length = 32e-3;
			double width = 12.5e-3;
			double thickness = 1e-3;

			ThreePointBendingFixture testRSA = new ThreePointBendingFixture();
			testRSA.Length = length;
			testRSA.Width = width;
			testRSA.Thickness = thickness;

			DMAClampGeometry dmaClamp = buildDMAClamp(SimpleStepGeometry.SimpleStepGeomType.ThreePtBending, SimpleStepGeometry.DMAClampShape.Rectangular);
			dmaClamp.Length = length;
			dmaClamp.Width = width;
			dmaClamp.Thickness = thickness;

			checkGeomKsKt(testRSA);
			checkGeomKsKt(dmaClamp);
		}

		public void DMAKsKt()
		{
			// For the KSKT shape no physical dimensions are set; only the two constant values are,
			// and the check shows whether ForceCalc and the database give them back.
			DMAClampGeometry dmaClamp = buildDMAClamp(SimpleStepGeometry.SimpleStepGeomType.LinearStressConst, SimpleStepGeometry.DMAClampShape.KSKT);
			dmaClamp.LinearStrainConstDim = 111.111;
			dmaClamp.LinearStressConstDim = 444.444;
			checkGeomKsKt(dmaClamp);
		}

		public void DMAPenetration()
		{
			// Each shape gets a new clamp from buildDMAClamp, so values set for one shape do not
			// carry over to the next check.
			DMAClampGeometry dmaClamp = buildDMAClamp(SimpleStepGeometry.SimpleStepGeomType.Penetration, SimpleStepGeometry.DMAClampShape.ThinDisk);
			dmaClamp.PoissonsRatio = poissonRatio;
			dmaClamp.Thickness = 5e-3;
			dmaClamp.Diameter = 12e-3;

			checkGeomKsKt(dmaClamp);

			dmaClamp = buildDMAClamp(SimpleStepGeometry.SimpleStepGeomType.Penetration, SimpleStepGeometry.DMAClampShape.Ring);
			dmaClamp.PoissonsRatio = poissonRatio;
			dmaClamp.Thickness = 5e-3;
			dmaClamp.InnerDiameter = 8e-3;
			dmaClamp.OuterDiameter = 12e-3;

			checkGeomKsKt(dmaClamp);

			dmaClamp = buildDMAClamp(SimpleStepGeometry.SimpleStepGeomType.Penetration, SimpleStepGeometry.DMAClampShape.CrossSection);
			dmaClamp.PoissonsRatio = poissonRatio;
			dmaClamp.Thickness = 5e-3;
			dmaClamp.CrossSectionArea = 0.02;

			checkGeomKsKt(dmaClamp);
		}

		public void DMAShearSandwich()
		{
			DMAClampGeometry dmaClamp = buildDMAClamp(SimpleStepGeometry.SimpleStepGeomType.Shear, SimpleStepGeometry.DMAClampShape.ThinDisk);
			dmaClamp.Diameter = 8e-3;
			dmaClamp.Thickness = 1e-3;

			checkGeomKsKt(dmaClamp);

			dmaClamp = buildDMAClamp(SimpleStepGeometry.SimpleStepGeomType.Shear, SimpleStepGeometry.DMAClampShape.Block);
			dmaClamp.Width = 8e-3;
			dmaClamp.Length = 8e-3;
			dmaClamp.Thickness = 1e-3;

			checkGeomKsKt(dmaClamp);

			dmaClamp = buildDMAClamp(SimpleStepGeometry.SimpleStepGeomType.Shear, SimpleStepGeometry.DMAClampShape.CrossSection);
			dmaClamp.CrossSectionArea = 12e-3;
			dmaClamp.Thickness = 1e-3;

			checkGeomKsKt(dmaClamp);
		}

		public void DMADualCantilever()
		{
			DMAClampGeometry dmaClamp = buildDMAClamp(SimpleStepGeometry.SimpleStepGeomType.DualCantilever, SimpleStepGeometry.DMAClampShape.Rectangular);
			dmaClamp.Length = 45e-3;
			dmaClamp.Width = 12e-3;
			dmaClamp.Thickness = 1e-3;

			checkGeomKsKt(dmaClamp);

			// The cylindrical shape is described by diameter and length alone, with no thickness
			// set.
			dmaClamp = buildDMAClamp(SimpleStepGeometry.SimpleStepGeomType.DualCantilever, SimpleStepGeometry.DMAClampShape.Cylindrical);
			dmaClamp.Length = 45e-3;
			dmaClamp.Diameter = 6e-3;

			checkGeomKsKt(dmaClamp);

			dmaClamp = buildDMAClamp(SimpleStepGeometry.SimpleStepGeomType.DualCantilever, SimpleStepGeometry.DMAClampShape.Tubular);
			dmaClamp.Length = 45e-3;
			dmaClamp.InnerDiameter = 8e-3;
			dmaClamp.OuterDiameter = 10e-3;

			checkGeomKsKt(dmaClamp);
		}


		public void DMAsingleCantilever()
		{
			DMAClampGeometry dmaClamp = buildDMAClamp(SimpleStepGeometry.SimpleStepGeomType.SingleCantilever, SimpleStepGeometry.DMAClampShape.Rectangular);
			dmaClamp.Length = 22.5e-3;
			dmaClamp.Width = 12e-3;
			dmaClamp.Thickness = 1e-3;

			checkGeomKsKt(dmaClamp);

			dmaClamp = buildDMAClamp(SimpleStepGeometry.SimpleStepGeomType.SingleCantilever, SimpleStepGeometry.DMAClampShape.Cylindrical);
			dmaClamp.Length = 22.5e-3;
			dmaClamp.Diameter = 6e-3;

			checkGeomKsKt(dmaClamp);

			dmaClamp = buildDMAClamp(SimpleStepGeometry.SimpleStepGeomType.SingleCantilever, SimpleStepGeometry.DMAClampShape.Tubular);
			dmaClamp.Length = 22.5e-3;
			dmaClamp.InnerDiameter = 8e-3;
			dmaClamp.OuterDiameter = 10e-3;

			checkGeomKsKt(dmaClamp);

		}

		public void DMAFilm()
		{
			DMAClampGeometry dmaClamp = buildDMAClamp(SimpleStepGeometry.SimpleStepGeomType.Extension, SimpleStepGeometry.DMAClampShape.Rectangular);
			dmaClamp.PoissonsRatio = poissonRatio;
			dmaClamp.Length = 45e-3;
			dmaClamp.Width = 12e-3;
			dmaClamp.Thickness = 0.2e-3;

			checkGeomKsKt(dmaClamp);

			dmaClamp = buildDMAClamp(SimpleStepGeometry.SimpleStepGeomType.Extension, SimpleStepGeometry.DMAClampShape.CrossSection);
			dmaClamp.PoissonsRatio = poissonRatio;
			dmaClamp.Length = 45e-3;
			dmaClamp.CrossSectionArea = 0.1e-3;

			checkGeomKsKt(dmaClamp);
		}

		public void DMACompression()
		{
			DMAClampGeometry dmaClamp = buildDMAClamp(SimpleStepGeometry.SimpleStepGeomType.Compression, SimpleStepGeometry.DMAClampShape.ThinDisk);
			dmaClamp.Diameter = 12e-3;
			dmaClamp.Thickness = 1e-3;

			checkGeomKsKt(dmaClamp);

			dmaClamp = buildDMAClamp(SimpleStepGeometry.SimpleStepGeomType.Compression, SimpleStepGeometry.DMAClampShape.Block);
			dmaClamp.Length = 3e-3;
			dmaClamp.Width = 3e-3;
			dmaClamp.Thickness = 2e-3;

			checkGeomKsKt(dmaClamp);

			dmaClamp = buildDMAClamp(SimpleStepGeometry.SimpleStepGeomType.Compression, SimpleStepGeometry.DMAClampShape.Ring);
			dmaClamp.InnerDiameter = 8e-3;
			dmaClamp.OuterDiameter = 10e-3;
			dmaClamp.Thickness = 1e-3;

			checkGeomKsKt(dmaClamp);

			dmaClamp = buildDMAClamp(SimpleStepGeometry.SimpleStepGeomType.Compression, SimpleStepGeometry.DMAClampShape.CrossSection);
			dmaClamp.CrossSectionArea = 0.1e-3;
			dmaClamp.Thickness = 1e-3;

			checkGeomKsKt(dmaClamp);
		}

		public void DMAFiber()
		{

			DMAClampGeometry dmaClamp = buildDMAClamp(SimpleStepGeometry.SimpleStepGeomType.Tension, SimpleStepGeometry.DMAClampShape.Cylindrical);
			dmaClamp.Diameter = 2e-3;
			dmaClamp.Length = 25e-3;

			checkGeomKsKt(dmaClamp);

			dmaClamp = buildDMAClamp(SimpleStepGeometry.SimpleStepGeomType.Tension, SimpleStepGeometry.DMAClampShape.Tubular);
			dmaClamp.InnerDiameter = 0.8e-3;
			dmaClamp.OuterDiameter = 1e-3;
			dmaClamp.Length = 25e-3;

			checkGeomKsKt(dmaClamp);

			dmaClamp = buildDMAClamp(SimpleStepGeometry.SimpleStepGeomType.Tension, SimpleStepGeometry.DMAClampShape.CrossSection);
			dmaClamp.CrossSectionArea = 0.1e-3;
			dmaClamp.Length = 25e-3;

			checkGeomKsKt(dmaClamp);
		}

		public void DMATube()
		{
		}

		/// <summary>
		/// Asks the instrument's factory for a DMA clamp geometry and sets its mode, shape and
		/// Poisson ratio; callers then set the dimensions that match the shape. If the factory
		/// returns some other type, the cast yields null and the next line throws.
		/// </summary>
		private DMAClampGeometry buildDMAClamp(SimpleStepGeometry.SimpleStepGeomType clampType,
			SimpleStepGeometry.DMAClampShape shapeType)
		{
			IGeometry geometry = ares.GeometryFactory.Create(GeometryType.DMAClamp);
			DMAClampGeometry dmaClamp = geometry as DMAClampGeometry;
			dmaClamp.GeomType = clampType;
			dmaClamp.GeomShape = shapeType;
			dmaClamp.PoissonsRatio = poissonRatio;
			return dmaClamp;
		}


		/// <summary>
		/// Ordering matters: ForceCalc must run before the constants are read, or the strain and
		/// stress constants would not reflect the dimensions just set.
		/// </summary>
		private bool checkGeomKsKt(DMAClampGeometry dmaClamp)
		{
			// Do a force calc to update the ks and kt
			dmaClamp.ForceCalc();

			// Get the values from the object
			double RheolLinConst = dmaClamp.LinearStrainConstant;
			double RheolStressConst = dmaClamp.LinearStressConstant;

			// Get the reference values from the tart database
			System.Collections.Generic.List<double> v = getTartKsKt(dmaClamp);
			// The database values are scaled by fixed factors before comparison; for example, v[0]
			// = 0.5 becomes a Ks of 500. Only the first two list entries are read.
			double DllKs = v[0] * 1000.0;
			double DllKt = v[1] * 10.197162130;
			System.Diagnostics.Trace.WriteLine("" + dmaClamp.ToString() + " Clamp: " + dmaClamp.GeomType.ToString() + " Shape: " + dmaClamp.GeomShape.ToString() + " poisson: " + poissonRatio.ToString("F3"));
			System.Diagnostics.Trace.Write(" TRIOS Ks: " + formatDbl(RheolLinConst) +
				" DMA Ks: " + formatDbl(DllKs));
			System.Diagnostics.Trace.WriteLine(" TRIOS Kt: " + formatDbl(RheolStressConst) +
				" DMA Kt: " + formatDbl(DllKt));

			// NaN values are only logged and the check goes on: the percent difference then
			// becomes NaN, and NaN < acceptance is false, so the check counts as a fail.
			if (double.IsNaN(RheolLinConst) || double.IsNaN(RheolStressConst))
			{
				System.Diagnostics.Trace.WriteLine(" ========= TRIOS NaNs ========= ");
			}

			if (double.IsNaN(DllKs) || double.IsNaN(DllKt))
			{
				System.Diagnostics.Trace.WriteLine(" ========= DMA NaNs ========= ");
				v = getTartKsKt(dmaClamp);			// break point here if you want to debug DLL
			}
			// The difference is relative to the database value. For example, a computed Ks of 1001
			// against 1000 gives 0.1 %, which is not below 0.1, so it fails. A database value of
			// zero makes the result infinite or NaN, and that also fails.
			double pdKs = 100.0 * Math.Abs(RheolLinConst - DllKs) / DllKs;
			double pdKt = 100.0 * Math.Abs(RheolStressConst - DllKt) / DllKt;


			System.Diagnostics.Trace.WriteLine("KsDiff: " + formatDbl(pdKs) + "% KtDiff: " + formatDbl(pdKt) + " %");

			bool passed = pdKs < acceptance && pdKt < acceptance;
			if (!passed)
				System.Diagnostics.Trace.WriteLine(" ========= Match failed ========= ");

			System.Diagnostics.Trace.WriteLine("");
			if (passed) passCount++;
			else failCount++;
			return passed;
		}

		/// <summary>
		/// Same comparison for RSA solid-sample fixtures, but with no ForceCalc call: the fixture's
		/// constants are read as they stand once the dimensions are set.
		/// </summary>
		private bool checkGeomKsKt(AresG2SolidSample rgeom)
		{
			double RheolLinConst = rgeom.LinearStrainConstant;
			double RheolStressConst = rgeom.LinearStressConstant;

			System.Collections.Generic.List<double> v = getTartKsKt(rgeom);
			double DllKs = v[0] * 1000.0;
			double DllKt = v[1] * 10.197162130;

			System.Diagnostics.Trace.Write(" TRIOS Ks: " + formatDbl(RheolLinConst) +
				" RSA Ks: " + formatDbl(DllKs));
			System.Diagnostics.Trace.WriteLine(" TRIOS Kt: " + formatDbl(RheolStressConst) +
				" RSA Kt: " + formatDbl(DllKt));

			if (double.IsNaN(RheolLinConst) || double.IsNaN(RheolStressConst))
			{
				System.Diagnostics.Trace.WriteLine(" ========= TRIOS NaNs ========= ");
			}

			if (double.IsNaN(DllKs) || double.IsNaN(DllKt))
			{
				System.Diagnostics.Trace.WriteLine(" ========= RSA NaNs ========= ");
				v = getTartKsKt(rgeom);			// break point here if you want to debug DLL
			}
			double pdKs = 100.0 * Math.Abs(RheolLinConst - DllKs) / DllKs;
			double pdKt = 100.0 * Math.Abs(RheolStressConst - DllKt) / DllKt;

			System.Diagnostics.Trace.WriteLine("KsDiff: " + formatDbl(pdKs) + "% KtDiff: " + formatDbl(pdKt) + " %");

			bool passed = pdKs < acceptance && pdKt < acceptance;
			if (!passed)
				System.Diagnostics.Trace.WriteLine(" ========= Match failed ========= ");

			System.Diagnostics.Trace.WriteLine("");
			if (passed) passCount++;
			else failCount++;
			return passed;
		}


		private string formatDbl(double x)
		{
			return x.ToString("G6");
		}


		/// <summary>
		/// Sizes a float buffer to the database's object count for simple-step geometry and lets
		/// the clamp write its parameters into it. The first three parameters are traced, so the
		/// count must be at least 3. The buffer, the clamp type code and the Poisson ratio then go
		/// to GetGeomConstants.
		/// </summary>
		private System.Collections.Generic.List<double> getTartKsKt(DMAClampGeometry dmaClamp)
		{
			// The instrument's SuperTart must be a SuperTartDB; otherwise the cast gives null and
			// GetObjQty throws.
			SuperTartDB tart = ares.SuperTart as SuperTartDB;
			int floatQty = tart.GetObjQty(TocDef.TOC_SIMPLESTEP_GEOMETRY);
			float[] clampParms = new float[floatQty];

			dmaClamp.ToArray(clampParms);

			for (int i = 0; i < 3; i++) System.Diagnostics.Trace.Write(formatDbl(clampParms[i]) + "  ");
			System.Diagnostics.Trace.WriteLine("");
			float pr = (float)dmaClamp.PoissonsRatio;
			// The database type code for a DMA clamp comes from DMAClampHelpers, which works from
			// the clamp's mode and shape; for RSA fixtures the fixture's own Type enum is cast
			// directly instead.
			int gtq = (int)DMAClampHelpers.GetDMAClampType(dmaClamp);
			System.Collections.Generic.List<double> kks = tart.GetGeomConstants(gtq, pr, clampParms);
			return kks;

		}

		private System.Collections.Generic.List<double> getTartKsKt(AresG2SolidSample rgeom)
		{
			SuperTartDB tart = ares.SuperTart as SuperTartDB;
			int floatQty = tart.GetObjQty(TocDef.TOC_SIMPLESTEP_GEOMETRY);
			float[] clampParms = new float[floatQty];

			rgeom.ToArray(clampParms);

			for (int i = 0; i < 3; i++) System.Diagnostics.Trace.Write(formatDbl(clampParms[i]) + "  ");
			System.Diagnostics.Trace.WriteLine("");
			float pr = (float)rgeom.PoissonsRatio;
			// The integer value of the fixture's Type is passed as the database geometry code, so
			// the two enumerations must line up.
			int gtq = (int)rgeom.Type;
			System.Collections.Generic.List<double> kks = tart.GetGeomConstants(gtq, pr, clampParms);
			return kks;

		}

	}

	/// <summary>
	/// Holds one clamp case as a mode, a shape, three dimensions given in millimetres and a Poisson
	/// ratio that defaults to the tester's 0.45; every member is private, so only the class itself
	/// can read them.
	/// </summary>
	class clampDef
	{
		internal clampDef(SimpleStepGeometry.SimpleStepGeomType gt,
			SimpleStepGeometry.DMAClampShape ct,
			double d0mm, double d1mm, double d2mm, double p = 0.45)
		{
			GeomType = gt;
			ClampType = ct;
			// Converts millimetres to metres, the unit the tester uses for its dimensions; for
			// example, 12 mm becomes 0.012.
			d0 = d0mm * 1e-3;
			d1 = d1mm * 1e-3;
			d2 = d2mm * 1e-3;
			poisson = p;
		}

		private SimpleStepGeometry.SimpleStepGeomType GeomType { get; set; }
		private SimpleStepGeometry.DMAClampShape ClampType { get; set; }
		private double d0 { get; set; }
		private double d1 { get; set; }
		private double d2 { get; set; }
		private double poisson { get; set; }
	}
}
