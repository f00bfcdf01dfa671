using System;
using System.Collections.Generic;
using System.Text;
using Flee.PublicTypes;
using System.Diagnostics;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// Utility for handling UDE equations for LSQ and SVD
    /// </summary>
    public class UDESvdLsq
    {
        private string _eqnString;
        private List<string> _eqnTerms;
        private List<int> _eqnCoeff;
        private Guid _mangleId;
        private Exception _termCompileException = null;

        // Members for Expression
        private const int maxCoeffInd = 9;
        private bool _termsCompiled = false;
        private ExpressionContext _exprContext = null;
        private List<IGenericExpression<double>> _termExpressionList = null;
        private const string xvar = "x";

        public UDESvdLsq(string eqn, Guid mId)
        {
            _termsCompiled = false;
            _mangleId = mId;
            // Convert to lower
            _eqnString = _mangleId.Equals(Guid.Empty) ? eqn.ToLower() : demangle(eqn.ToLower());
            // for debug
            Trace.WriteLine("Demangled: <" + _eqnString + ">");
            _eqnTerms = parseTerms();
            _eqnCoeff = parseCoeff();
            // Both lists share an index only when every term has a coefficient; parseCoeff skips
            // terms without one, so the lists can differ in length.
            for (int i = 0; i < _eqnCoeff.Count; ++i)
                Trace.WriteLine("Coeff: " + _eqnCoeff[i] + " Eqn <" + _eqnTerms[i] + ">");
        }// constructor


        public static bool IsLsqEquation(string eqn, Guid mId)
        {
            UDESvdLsq l = new UDESvdLsq(eqn, mId);
            return l.IsLinear;
        }

        /// <summary>
        /// Build the automatic variables for use in building a fit matrix
        /// </summary>
        public bool BuildTerms()
        {
            _termExpressionList = buildEquations();
            return Compiled;
        }

        /// <summary>
        /// Build a fit matrix from the terms previously built
        /// </summary>
        /// <param name="xv">the relavant temperature vector</param>
        /// <returns>an n rows x m columns matrix representing the equations</returns>
        public TAMatrix BuildFitMatrix(TAVector xv)
        {
            int nRows = xv.Count;
            // BuildTerms must have run first, or the expression list and context are null. After a
            // failed compile the list is empty, so the matrix has zero columns.
            int nEqns = _termExpressionList.Count;
            TAMatrix fitM = new TAMatrix(nRows, nEqns);
            for (int i = 0; i < nRows; ++i)
            {
                // All term expressions share one context, so setting x once per row serves every
                // column.
                _exprContext.Variables[xvar] = xv[i];
                for (int j = 0; j < nEqns; ++j)
                    fitM[i, j] = _termExpressionList[j].Evaluate();
            }
            return fitM;
        }

        public bool Compiled { get { return _termsCompiled; } }

        public List<int> CoeffList { get { return _eqnCoeff; } }

        /// <summary>
        /// Parse equation and break it down into its basic terms
        /// The separator is a + sign, so a subterm may have many occurrences of the + sign
        /// This is a precurser to computing the LSQ coefficients
        /// </summary>
        /// <returns>A list of terms, one for each coefficient</returns>
        private List<string> parseTerms()
        {
            List<string> terms = new List<string>();
            StringBuilder sBld = new StringBuilder();
            int parenCounter = 0;
            for (int i = 0; i < _eqnString.Length; ++i)
            {
                char currChar = _eqnString[i];
                if (currChar == '(')
                    ++parenCounter;
                else if (currChar == ')')
                    --parenCounter;
                // Only top-level signs split terms, and a sign at index 0 stays with the first
                // term. A minus starts the next term so its sign is kept. For example, "c0*x-c1"
                // gives "c0*x" and "-c1".
                if (((currChar == '+') && (parenCounter == 0)) && i != 0)
                {
                    terms.Add(sBld.ToString());
                    sBld.Clear();
                }
                else if (((currChar == '-') && (parenCounter == 0)) && i != 0 && !isExponentSign(i))
                {
                    terms.Add(sBld.ToString());
                    sBld.Clear();
                    sBld.Append('-');
                }
                else
                    sBld.Append(currChar);
            }
            // Only the last term is trimmed; earlier terms keep surrounding spaces.
            terms.Add(sBld.ToString().Trim());
            return terms;
        }

        /// <summary>
        /// Scan the terms from the previous function to locate coefficients in
        /// the form c#, where # is a digit
        /// </summary>
        /// <returns>A list of numbers representing the coefficients</returns>
        private List<int> parseCoeff()
        {
            List<int> _coeff = new List<int>();
            for (int i = 0; i < _eqnTerms.Count; ++i)
            {
                string currStr = _eqnTerms[i];
                int coeff = 0;
                int nCoeffLoc = 0;
                // Each "c<digit>" is replaced by "1", so the term evaluates to its basis function
                // alone. Replacing two characters with one shifts later text left, and the loop
                // bound was fixed from the original length.
                for (int j = 0; j < currStr.Length - 1; ++j)
                {
                    if (isCoeff(currStr, j, ref coeff))
                    {
                        string temp = currStr.Remove(j, 2);
                        _eqnTerms[i] = temp.Insert(j, "1");
                        ++nCoeffLoc;
                    }
                }
                if (nCoeffLoc > 0)
                    _coeff.Add(nCoeffLoc > 1 ? -1 : coeff);
            }
            return _coeff;
        }

        private bool isExponentSign(int iOff)
        {
            // A sign right after the 'e' of a numeric literal such as "1.5e-3" belongs to the number.
            if (iOff < 2 || _eqnString[iOff - 1] != 'e') return false;
            char prev = _eqnString[iOff - 2];
            return Char.IsDigit(prev) || prev == '.';
        }

        private bool isCoeff(string eqnStr, int iOff, ref int iCoeff)
        {
            // A match needs 'c', one digit, then no further digit, so "c12" is not read as a
            // coefficient and only indices 0 to 9 exist.
            if (iOff < 0 || iOff > eqnStr.Length - 2) return false;
            else
            {
                if (eqnStr[iOff] == 'c')
                {
                    bool currIsDigit = Char.IsDigit(eqnStr[iOff + 1]);
                    bool nextIsDigit = iOff < eqnStr.Length - 2 ? Char.IsDigit(eqnStr[iOff + 2]) : false;
                    if (currIsDigit && !nextIsDigit)
                    {
                        iCoeff = eqnStr[iOff + 1] - '0';
                        return true;
                    }
                }
                return false;
            }
        }

        protected string demangle(string eqnStr)
        {
            string findStr = "_" + _mangleId.ToString("N");
            // The id is hex, so 'c' may appear in it; those are swapped for 'z', matching the form
            // the suffix takes in the mangled text.
            findStr = findStr.Replace("c", "z");        // Even though demangling, redo all function names.
            return eqnStr.Replace(findStr, "");
        }

        /// <summary>
        /// Determine if an equation is of LSQ type.
        /// Coefficientss must be described for term #0, #1, ..., #nTerm-1
        /// a = 1.23 + c0, allowed, nonsequential coefficient, no term b = 1, not allowed
        /// </summary>
        protected bool IsLinear
        {
            get
            {
                bool isLinear = true;
                // Every term must carry exactly one coefficient, each from 0 to 9 and none
                // repeated; the indices need not be consecutive.
                if (_eqnCoeff.Count == _eqnTerms.Count && _eqnTerms.Count > 0)
                {
                    List<bool> mapCoeff = new List<bool>(maxCoeffInd + 1);
                    for (int i = 0; i <= maxCoeffInd; ++i) mapCoeff.Add(false);
                    foreach (int coeff in _eqnCoeff)
                    {
                        if (coeff == -1)
                        {
                            isLinear = false;
                            break;
                        }
                        if (coeff > maxCoeffInd)
                        {
                            isLinear = false;// Excess Coeffients
                            break;
                        }
                        if (mapCoeff[coeff])
                        {
                            isLinear = false;// Repeated Coefficients
                            break;
                        }
                        mapCoeff[coeff] = true;

                    }
                }
                else isLinear = false;
                return isLinear;
            }
        }

        private List<IGenericExpression<double>> buildEquations()
        {
            _exprContext = UserDefinedVariableCompiled.CreateExpressionContext();
            _exprContext.Variables.DefineVariable(xvar, typeof(double));
            List<IGenericExpression<double>> termExpressions = new List<IGenericExpression<double>>();
            try
            {
                foreach (string currEqn in _eqnTerms)
                {
                    // One failing term discards all of them; the exception is kept and Compiled
                    // reports false.
                    termExpressions.Add(ArbitraryWaveEquationCulture.CreateGenericDouble(currEqn, _exprContext));
                }
                _termsCompiled = true;
            }
            catch (Exception e)
            {
                _termsCompiled = false;
                _termCompileException = e;
                termExpressions.Clear();
            }
            return termExpressions;
        }



    }// class UDESvdLsq 
}
