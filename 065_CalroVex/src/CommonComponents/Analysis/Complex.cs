using System;

namespace CalroVex.CommonComponents.Analysis
{
	/// <summary>
	/// A complex number with settable real and imaginary parts, as the DFT and the oscillation
	/// transformations build and correct them in place.
	/// </summary>
	public struct Complex
	{
		public double Real;
		public double Imag;

		public Complex(double real)
		{
			Real = real;
			Imag = 0.0;
		}

		public Complex(double real, double imag)
		{
			Real = real;
			Imag = imag;
		}

		/// <summary>
		/// The imaginary unit.
		/// </summary>
		public static readonly Complex i = new Complex(0.0, 1.0);

		/// <summary>
		/// The absolute value.
		/// </summary>
		public double Modulus
		{
			get { return Math.Sqrt(Real * Real + Imag * Imag); }
		}

		/// <summary>
		/// The angle in radians, from -pi to pi.
		/// </summary>
		public double Argument
		{
			get { return Math.Atan2(Imag, Real); }
		}

		public static Complex Exp(Complex z)
		{
			double e = Math.Exp(z.Real);
			return new Complex(e * Math.Cos(z.Imag), e * Math.Sin(z.Imag));
		}

		public static Complex Sinh(Complex z)
		{
			return new Complex(Math.Sinh(z.Real) * Math.Cos(z.Imag), Math.Cosh(z.Real) * Math.Sin(z.Imag));
		}

		/// <summary>
		/// The principal square root.
		/// </summary>
		public static Complex Sqrt(Complex z)
		{
			double modulus = z.Modulus;
			double real = Math.Sqrt((modulus + z.Real) / 2.0);
			double imag = Math.Sqrt((modulus - z.Real) / 2.0);
			return new Complex(real, z.Imag < 0.0 ? -imag : imag);
		}

		public static implicit operator Complex(double real)
		{
			return new Complex(real);
		}

		public static Complex operator -(Complex z)
		{
			return new Complex(-z.Real, -z.Imag);
		}

		public static Complex operator +(Complex a, Complex b)
		{
			return new Complex(a.Real + b.Real, a.Imag + b.Imag);
		}

		public static Complex operator -(Complex a, Complex b)
		{
			return new Complex(a.Real - b.Real, a.Imag - b.Imag);
		}

		public static Complex operator *(Complex a, Complex b)
		{
			return new Complex(a.Real * b.Real - a.Imag * b.Imag, a.Real * b.Imag + a.Imag * b.Real);
		}

		public static Complex operator /(Complex a, Complex b)
		{
			double d = b.Real * b.Real + b.Imag * b.Imag;
			return new Complex((a.Real * b.Real + a.Imag * b.Imag) / d, (a.Imag * b.Real - a.Real * b.Imag) / d);
		}
	}
}
