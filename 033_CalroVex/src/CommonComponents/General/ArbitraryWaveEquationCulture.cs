using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

using Flee.PublicTypes;

using CalroVex.CommonComponents.General.Properties;

namespace CalroVex.CommonComponents.General
{
   /// <summary>
   /// Flee treats ',' as a default ArgSep between function parameters, i.e.
   /// '12,34' is parsed as a function call instead of an error or as 12.34.
   /// Equation text is normalized here before being handed to Flee, and compiled with a fixed
   /// parse culture.
   /// </summary>
   public static class ArbitraryWaveEquationCulture
   {
      /// <summary>
      /// Used to detect expressions where Flee returns large or non finite values for a wave strain target.
      /// </summary>
      public const double ArbitraryWavePreviewMaxReportedAbsStrain = 1e6;


      /// <summary>
      /// Compile with a shared lock so the parse culture set on Flee applies to this compile.
      /// </summary>
      public static IGenericExpression<double> CreateGenericDouble(string expression, ExpressionContext context)
      {
         // The parse culture is set on the context's parser options; holding the lock across set
         // and compile stops another thread switching culture between the two calls.
         lock (FleeParseLock)
         {
            context.Options.ParseCulture = FleeParseCulture;
            context.ParserOptions.RecreateParser();
            return context.CompileGeneric<double>(expression);
         }
      }


      /// <summary>
      /// Compile with a shared lock so the parse culture set on Flee applies to this compile.
      /// </summary>
      public static IGenericExpression<bool> CreateGenericBool(string expression, ExpressionContext context)
      {
         // Same lock as the double variant so both kinds of compile see the fixed culture.
         lock (FleeParseLock)
         {
            context.Options.ParseCulture = FleeParseCulture;
            context.ParserOptions.RecreateParser();
            return context.CompileGeneric<bool>(expression);
         }
      }


      private static readonly object FleeParseLock = new();


      /// <summary>
      /// Fixed culture so '.' is always the decimal separator, independent of the user's locale.
      /// </summary>
      private static readonly CultureInfo FleeParseCulture = CultureInfo.GetCultureInfo("en-US");


      /// <summary>
      /// Matches numeric literals written with a comma decimal separator so they can be rewritten with '.'
      /// before Flee parses them.
      /// </summary>
      private static readonly Regex EuStyleNumericLiteral = new(
         @"(?<![\d.])(-?)(\d+),(\d+)([eE][+-]?\d+)?",
         RegexOptions.Compiled | RegexOptions.CultureInvariant);


      /// <summary>
      /// Groups: 1 optional minus, 2 integer digits, 3 fraction digits, 4 optional exponent. An
      /// exponent forces the decimal reading, e.g. "1,5e3" becomes "1.5e3".
      /// </summary>
      private static string EuLiteralReplace(Match match)
      {
         var intPart = match.Groups[2].Value;
         var fracPart = match.Groups[3].Value;

         // Without an exponent the text is kept as typed when the heuristic treats it as an
         // argument separator.
         if (!match.Groups[4].Success && !ShouldReplaceCommaDecimalLiteral(intPart, fracPart))
         {
            return match.Value;
         }

         var sb = new StringBuilder(match.Length + 1);

         if (match.Groups[1].Success && match.Groups[1].Value == "-")
         {
            sb.Append('-');
         }

         sb.Append(intPart);
         sb.Append('.');
         sb.Append(fracPart);

         if (match.Groups[4].Success)
         {
            sb.Append(match.Groups[4].Value);
         }

         return sb.ToString();
      }


      /// <summary>
      /// Decides whether a comma-separated literal without exponent is a decimal number.  A single digit 1-9 followed by
      /// exactly one fractional digit 1-9, or a single digit followed by two or more fractional digits not starting
      /// with '0', is left as it is.
      /// </summary>
      internal static bool ShouldReplaceCommaDecimalLiteral(string intPart, string fracPart)
      {
         // Rules in order: "3,4" stays; "0,05" becomes "0.05"; "3,14" stays; "12,5" becomes
         // "12.5"; "3,05" becomes "3.05".
         if (string.IsNullOrEmpty(intPart) || string.IsNullOrEmpty(fracPart))
         {
            return false;
         }

         if (intPart.Length == 1 &&
             fracPart.Length == 1 &&
             intPart[0] >= '1' &&
             intPart[0] <= '9' &&
             fracPart[0] >= '1' &&
             fracPart[0] <= '9')
         {
            return false;
         }

         // e.g. "0,05" becomes "0.05"
         if (intPart == "0" && fracPart.Length >= 2)
         {
            return true;
         }

         if (intPart.Length == 1 &&
             fracPart.Length >= 2 &&
             fracPart[0] != '0')
         {
            return false;
         }

         return true;
      }


      /// <summary>
      /// Only rewrites when the culture uses ',' as decimal separator; a null culture falls back to
      /// '.', so the text is returned unchanged.
      /// </summary>
      public static string NormalizeEquationForFleeParsing(string equation, CultureInfo formatCulture)
      {
         // Null and empty input are returned as they are.
         if (string.IsNullOrEmpty(equation))
         {
            return equation;
         }

         var decimalSep = formatCulture?.NumberFormat?.NumberDecimalSeparator ?? ".";

         if (decimalSep != ",")
         {
            return equation;
         }

         return EuStyleNumericLiteral.Replace(equation, EuLiteralReplace);
      }


      /// <summary>
      /// Numbers are written with the invariant culture so the expression always uses '.'
      /// regardless of the user's locale. Example with 2, 10, 20:
      /// "sin(((2*10)/log(20/2))*(exp(log(20/2)*(t/10))-1))".
      /// </summary>
      public static string BuildOwChLogarithmicChirpSinMultiplierPrefix(
         double procedureAngularFrequency,
         double procedureTotalLengthOfSignal,
         double procedureEndAngularFrequency)
      {
         var sb = new StringBuilder();
         sb.Append("sin(((");
         sb.Append(procedureAngularFrequency.ToString(CultureInfo.InvariantCulture));
         sb.Append("*");
         sb.Append(procedureTotalLengthOfSignal.ToString(CultureInfo.InvariantCulture));
         sb.Append(")/log(");
         sb.Append(procedureEndAngularFrequency.ToString(CultureInfo.InvariantCulture));
         sb.Append("/");
         sb.Append(procedureAngularFrequency.ToString(CultureInfo.InvariantCulture));
         sb.Append("))*(exp(log(");
         sb.Append(procedureEndAngularFrequency.ToString(CultureInfo.InvariantCulture));
         sb.Append("/");
         sb.Append(procedureAngularFrequency.ToString(CultureInfo.InvariantCulture));
         sb.Append(")*(t/");
         sb.Append(procedureTotalLengthOfSignal.ToString(CultureInfo.InvariantCulture));
         sb.Append("))-1))");
         return sb.ToString();
      }


      /// <summary>
      /// Blank messages map to a generic text; messages mentioning EOF or "unexpected end" map to a
      /// friendlier text; anything else is returned trimmed.
      /// </summary>
      public static string FormatFleeCompileErrorMessage(string rawMessage)
      {
         if (string.IsNullOrWhiteSpace(rawMessage))
         {
            return Resources.ArbitraryWaveEquationCompileError_Generic;
         }

         var t = rawMessage.Trim();

         if (LooksLikeUnexpectedEndOfExpression(t))
         {
            return Resources.ArbitraryWaveEquationCompileError_UnexpectedEnd;
         }

         return t;
      }


      private static bool LooksLikeUnexpectedEndOfExpression(string message)
      {
         if (message.IndexOf("EOF", StringComparison.OrdinalIgnoreCase) >= 0)
         {
            return true;
         }

         if (message.IndexOf("unexpected end", StringComparison.OrdinalIgnoreCase) >= 0)
         {
            return true;
         }

         return false;
      }

      /// <summary>
      /// Rejects when any sample is non-finite, the peak is NaN or infinite, or |peak| exceeds 1e6;
      /// exactly 1e6 is accepted.
      /// </summary>
      public static bool ShouldRejectArbitraryWavePreview(double reportedPeak, bool anyNonFiniteSample)
      {
         if (anyNonFiniteSample)
         {
            return true;
         }

         if (double.IsNaN(reportedPeak) || double.IsInfinity(reportedPeak))
         {
            return true;
         }

         return Math.Abs(reportedPeak) > ArbitraryWavePreviewMaxReportedAbsStrain;
      }

      /// <summary>
      /// Null array or out-of-range slot is ignored; an existing error message is kept, so an
      /// earlier compile error wins over this numeric one.
      /// </summary>
      public static void TrySetWaveEquationPreviewNumericError(string[] eqnErrorStr, int globalZeroBasedWaveSlot)
      {
         if (!(eqnErrorStr != null && globalZeroBasedWaveSlot >= 0) || !(globalZeroBasedWaveSlot < eqnErrorStr.Length))
         {
            return;
         }

         if (!string.IsNullOrEmpty(eqnErrorStr[globalZeroBasedWaveSlot]))
         {
            return;
         }

         eqnErrorStr[globalZeroBasedWaveSlot] = Resources.ArbitraryWaveEquationPreview_NumericInvalid;
      }
   }
}
