using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables.Properties;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// Classe que trata a derivação de variáveis
    /// </summary>
    public class DerivativeVariables
    {
        private const string DerivativeMarker = "DERIVATIVE";
        private readonly Dictionary<string, string> _overriddenDerivativeUnits;
        private readonly Dictionary<Guid, Guid> _derivativeVariablesIds = new Dictionary<Guid, Guid>();

        /// <summary>
        /// Construtor que define o mapeamento de unidades derivadas normalizadas
        /// </summary>
        public DerivativeVariables()
        {
            // Keys must match exactly the unit text built by GetDerivativeName, including spaces
            // and parentheses, or the override never applies.
            _overriddenDerivativeUnits = new Dictionary<string, string>()
            {
                { "(J/(g.°C)) / (°C)", "(J/(g.°C²))" },
                { "(J/(g.°C)) / ((°C).(°C))", "(J/(g.°C³))" },
                { "(J/(g.°C)) / (s)", "(J/(g.°C.s))" },
                { "(J/(g.°C)) / (min)", "(J/(g.°C.min))" },
                { "(J/(g.°C)) / ((s).(s))", "(J/(g.°C.s²))" },
                { "(J/(g.°C)) / ((min).(min))", "(J/(g.°C.min²))" }
            };
        }

        /// <summary>
        /// Variáveis associadas
        /// </summary>
        internal VariableCollection Variables
        {
            get;
            set;
        }

        /// <summary>
        /// Produz o nome derivado do input
        /// </summary>
        /// <param name="type">tipo de derivação (i/d/DD/s)</param>
        /// <param name="yName">nome da y</param>
        /// <param name="ySymbolicName">nome simbólico da y</param>
        /// <param name="yUnits">unidades da y</param>
        /// <param name="yLog">flag se y está em log</param>
        /// <param name="xName">nome da x</param>
        /// <param name="xSymbolicName">nome simbólico da x</param>
        /// <param name="xUnits">unidades da x</param>
        /// <param name="xLog">flag se x está em log</param>
        /// <param name="newSymbolicName">nome do simbólico</param>
        /// <param name="newUnitsName">nome da unidade</param>
        /// <param name="xVariableId">Id da x</param>
        /// <param name="yVariableId">Id da y</param>
        /// <returns>Nome da derivação</returns>
        public string GetDerivativeName(DerivativeType type, string yName, string ySymbolicName, string yUnits, bool yLog, string xName, string xSymbolicName, string xUnits, bool xLog, out string newSymbolicName, out string newUnitsName, Guid xVariableId, Guid yVariableId)
        {
            // Names are normalised before the log wrapper is added, so "log(...)" wraps the fixed
            // text.
            xName = VariablesRichTextHelper.FixFontAndCharacterPosition(xName);
            yName = VariablesRichTextHelper.FixFontAndCharacterPosition(yName);
            xSymbolicName = VariablesRichTextHelper.FixFontAndCharacterPosition(xSymbolicName);
            ySymbolicName = VariablesRichTextHelper.FixFontAndCharacterPosition(ySymbolicName);

            if (yLog)
            {
                yName = String.Format("log({0})", yName);
            }

            if (xLog)
            {
                xName = String.Format("log({0})", xName);
            }

            if (yLog)
            {
                ySymbolicName = String.Format("log({0})", ySymbolicName);
            }

            if (xLog)
            {
                xSymbolicName = String.Format("log({0})", xSymbolicName);
            }

            // A unidade da Y - X é determinada pela ordem pela qual se selecciona as variáveis
            // ou seja para efeitos de derivada, a derivada de Temperature - Time é °C/s, e de Time - Temperature
            // s/°C.
            string xUnitsName;
            xUnitsName = VariablesRichTextHelper.FixFontAndCharacterPosition(xUnits);
            string yUnitsName;
            yUnitsName = VariablesRichTextHelper.FixFontAndCharacterPosition(yUnits);

            // Shape checks use the raw units, while the output uses the normalised units; the two
            // must keep the same character positions for the Substring split below.
            bool dotPresentY = yUnits.Contains(".");
            bool slashPresentY = yUnits.Contains("/");
            bool dotPresentX = xUnits.Contains(".");
            bool slashPresentX = xUnits.Contains("/");

            string resultName;
            if (type == DerivativeType.Derivative)
            {
                resultName = String.Format(Resources.DerivativeVariableName, yName); // d(Y)d(X)

                newSymbolicName = String.Format(
                    "d({0} ) / d({1} )",
                    ySymbolicName,
                    xSymbolicName);

                if (yLog & xLog)
                {
                    // With both axes in log the result is dimensionless, so the units are empty.
                    newUnitsName = String.Empty;
                }
                else if (yLog)
                {
                    newUnitsName = String.Format("1 / ({0})", xUnitsName);
                }
                else if (xLog)
                {
                    newUnitsName = String.Format("{0}", yUnitsName);
                }
                else
                {
                    if (!slashPresentY && !dotPresentY && !slashPresentX && !dotPresentX)
                    {
                        newUnitsName = String.Format("{0} / {1}", yUnitsName, xUnitsName);
                    }
                    else if (slashPresentY && !dotPresentY && !slashPresentX && !dotPresentX)
                    {
                        // Splits at the first slash only, e.g. yUnits "J/g" and xUnits "g" give "J
                        // / g²"; xUnits "s" gives "J / (g.s)".
                        int index = yUnits.IndexOf('/');
                        string first = yUnitsName.Substring(0, index);
                        string second = yUnitsName.Substring(index + 1);
                        if (second == xUnitsName)
                        {
                            newUnitsName = String.Format("{0} / {1}²", first, second);
                        }
                        else
                        {
                            newUnitsName = String.Format("{0} / ({1}.{2})", first, second, xUnitsName);
                        }
                    }
                    else
                    {
                        // Any compound unit other than a single-slash y is wrapped whole, e.g.
                        // "(J/(g.°C)) / (°C)", which the override table may then rewrite.
                        newUnitsName = String.Format("({0}) / ({1})", yUnitsName, xUnitsName);
                    }
                }
            }
            else if (type == DerivativeType.SecondDerivative)
            {
                resultName = String.Format(Resources.SecondDerivativeVariableName, yName); // d2(Y)d(X)2
                newSymbolicName = String.Format(
                    "d\\u 2\\r ({0} ) / d({1} )\\u 2\\r ",
                    ySymbolicName,
                    xSymbolicName);
                if (yLog & xLog)
                {
                    newUnitsName = String.Empty;
                }
                else if (yLog)
                {
                    newUnitsName = String.Format("1 / (({0}).({0}))", xUnitsName);
                }
                else if (xLog)
                {
                    newUnitsName = String.Format("{0}", yUnitsName);
                }
                else
                {
                    if (!slashPresentY && !dotPresentY && !slashPresentX && !dotPresentX)
                    {
                        newUnitsName = String.Format("{0} / {1}²", yUnitsName, xUnitsName);
                    }
                    else if (slashPresentY && !dotPresentY && !slashPresentX && !dotPresentX)
                    {
                        // Same split as the first derivative with one more power, e.g. "J/g" over
                        // "g" gives "J / g³".
                        int index = yUnits.IndexOf('/');
                        string first = yUnitsName.Substring(0, index);
                        string second = yUnitsName.Substring(index + 1);
                        if (second == xUnitsName)
                        {
                            newUnitsName = String.Format("{0} / {1}³", first, second);
                        }
                        else
                        {
                            newUnitsName = String.Format("{0} / ({1}.{2}²)", first, second, xUnitsName);
                        }
                    }
                    else
                    {
                        newUnitsName = String.Format("({0}) / (({1}).({1}))", yUnitsName, xUnitsName);
                    }
                }
            }
            else if (type == DerivativeType.Integral)
            {
                resultName = String.Format("Int {0} d{1} ", yName, xName);
                newSymbolicName = String.Format("Int {0} d{1} ", ySymbolicName, xSymbolicName);
                if (yLog & xLog)
                {
                    newUnitsName = String.Empty;
                }
                else if (yLog)
                {
                    newUnitsName = String.Format("{0}", xUnitsName);
                }
                else if (xLog)
                {
                    newUnitsName = String.Format("{0}", yUnitsName);
                }
                else
                {
                    newUnitsName = String.Format("({0}).({1})", yUnitsName, xUnitsName);
                }
            }
            else
            {
                resultName = String.Format("{0} {1} sensitivity", yName, xName);
                newSymbolicName = String.Format("{0} {1} sens.", ySymbolicName, xSymbolicName);
                // Sensitivity keeps the y units unchanged whatever the log flags are.
                newUnitsName = yUnitsName;
            }

            // pode haver unidades derivadas que necessitam de ser normalizadas, por exemplo
            // a derivada de (J/(g.°C)) em ordem a (°C) deveria dar (J/(g.°C²)) mas dá (J/(g.°C)) / (°C),
            // e para isso precisamos de um mapeamento nosso dado que os multiplicadores não funcionam neste caso
            if (_overriddenDerivativeUnits.ContainsKey(newUnitsName))
            {
                // Applied after every branch, so any type that yields a mapped key is rewritten.
                newUnitsName = _overriddenDerivativeUnits[newUnitsName];
            }

            return resultName;
        }

        /// <summary>
        /// Produz um TypeId DERIVADO, ou seja derivado através de dois TypeIds
        /// </summary>
        /// <param name="type">Tipo de derivada</param>
        /// <param name="yTypeId">YTypeId</param>
        /// <param name="yLog">YLog</param>
        /// <param name="xTypeId">XTypeId</param>
        /// <param name="xLog">XLog</param>
        /// <returns>string representativo da derivada dos TypeIds</returns>
        [Localizable(false)]
        public string GetDerivativeTypeId(DerivativeType type, string yTypeId, bool yLog, string xTypeId, bool xLog)
        {
            string deriv1Log = yLog ? ".log" : string.Empty;
            string deriv2Log = xLog ? ".log" : string.Empty;
            string typeSub;
            if (type == DerivativeType.Derivative)
            {
                typeSub = "Derivative";
            }
            else if (type == DerivativeType.SecondDerivative)
            {
                typeSub = "SecondDerivative";
            }
            else if (type == DerivativeType.Integral)
            {
                typeSub = "Integral";
            }
            else
            {
                typeSub = "Sensitivity";
            }

            // For example Derivative with "Temp", y log, and "Time" gives
            // "Derivative.Temp.log.Time".
            string result = string.Format("{0}.{1}{2}.{3}{4}", typeSub, yTypeId, deriv1Log, xTypeId, deriv2Log);
            return result;
        }

        /// <summary>
        /// Produz o Id derivado através de uma dada yVariable e de uma dada xVariable
        /// </summary>
        /// <param name="yVariableId">GUID da Y-Variable</param>
        /// <param name="xVariableId">GUID da X-Variable</param>
        /// <param name="type">tipo de derivada</param>
        /// <param name="yUnits">YUnits</param>
        /// <param name="xUnits">XUnits</param>
        /// <param name="yFactor">YFactor</param>
        /// <param name="xFactor">XFactor</param>
        /// <param name="yLog">YLog</param>
        /// <param name="xLog">XLog</param>
        /// <param name="newGenericGuid">GUID generico fabricado</param>
        /// <returns>GUID derivado</returns>
        public Guid GetSpecificDerivativeId(Guid yVariableId, Guid xVariableId, DerivativeType type, string yUnits, string xUnits, double yFactor, double xFactor, bool yLog, bool xLog, out Guid newGenericGuid)
        {
            // uma GUID = 8 - 4 - 4 - 4 - 12 = 32 hexadecimais no total
            string yVariableIdStr = yVariableId.ToString();
            // Guid.ToString() gives the 36-character "D" format with hyphens at 8, 13, 18 and 23,
            // which the fixed offsets below rely on.
            string xVariableIdStr = xVariableId.ToString();

            // Geramos um hash a partir dos factores, unidades e eixos e usamos os seus 8 hexadecimais no guid
            string yFactorStr = yFactor.ToString(CultureInfo.InvariantCulture);
            string xFactorStr = xFactor.ToString(CultureInfo.InvariantCulture);
            DerivativeAxes axes = GetDerivativeAxes(yLog, xLog);
            string stringPlus = String.Format("{0}{1}{2}{3}{4}", yFactorStr, xFactorStr, yUnits, xUnits, axes);
            // string.GetHashCode is not guaranteed stable across processes or framework builds, so
            // the middle of the id may differ between runs for the same inputs.
            int hashCode = stringPlus.GetHashCode();
            string hashedStringPlus = hashCode.ToString("X8");
            // Layout: y's first 14 characters (ending with its hyphen), 4 + "-" + 4 hash digits,
            // then x's characters 24 to 34 plus one type digit; the 12-digit tail is valid only
            // while the type value is a single digit.
            string newSimpleId = string.Format(
                "{0}{1}-{2}-{3}{4}",
                yVariableIdStr.Substring(0, 14),
                hashedStringPlus.Substring(0, 4),
                hashedStringPlus.Substring(4, 4),
                xVariableIdStr.Substring(24, 11),
                ((int)type).ToString(CultureInfo.InvariantCulture));

            // Extraímos os primeiros 18 caracteres da yVariableId e os últimos 18 da xVariableId e criamos uma GUID com eles
            // esta GUID é a CLASS GUID da DERIVADA
            string newGenericIdStr = string.Format(
                "{0}{1}",
                yVariableIdStr.Substring(0, 18),
                xVariableIdStr.Substring(18, 18));

            // The generic id takes y's first 18 characters and x's last 18, so it depends only on
            // the two variables, not on units, factors or type.
            newGenericGuid = new Guid(newGenericIdStr);
            Guid derivativeVariableId = new Guid(newSimpleId);
            return derivativeVariableId;
        }

        /// <summary>
        /// Obter tipo de derivada
        /// </summary>
        /// <param name="yLog">Y está em log</param>
        /// <param name="xLog">X está em log</param>
        /// <returns>tipo de derivada</returns>
        public DerivativeAxes GetDerivativeAxes(bool yLog, bool xLog)
        {
            DerivativeAxes axes = DerivativeAxes.LinearLinear;
            if (yLog && !xLog)
            {
                axes = DerivativeAxes.LogLinear;
            }
            else if (!yLog & xLog)
            {
                // All four flag combinations are covered; LinearLinear remains when neither axis
                // is log.
                axes = DerivativeAxes.LinearLog;
            }
            else if (yLog & xLog)
            {
                axes = DerivativeAxes.LogLog;
            }

            return axes;
        }

        /// <summary>
        /// Adicionar uma variável derivada ao varHandler
        /// devolve null se a variável já existe (exemplo entre x e y existe como entre z e y)
        /// </summary>
        /// <param name="newGuid">GUID da variável a adicionar ou a obter</param>
        /// <param name="newGenericGuid">GUID do tipo da variável</param>
        /// <param name="newName">nome da variável</param>
        /// <param name="newSymbolicName">simbólico da variável</param>
        /// <param name="newUnitsName">unidades da variável</param>
        /// <param name="newTypeId">tipo de variável</param>
        /// <returns>referência para a variável</returns>
        public Variable AddDerivativeVariable(Guid newGuid, Guid newGenericGuid, string newName, string newSymbolicName, string newUnitsName, string newTypeId)
        {
            Variable result = null;

            // Creates the variable if it doesn't exist
            if (VariablesManager.Instance.FindVariable(newGuid) == null)
            {
                result = new Variable(VariableType.Temporary)
                {
                    Id = newGuid,
                    Name = newName,
                    SymbolicName = newSymbolicName,
                    Description = String.Format("{0}{1}", newGenericGuid, DerivativeMarker),
                    TypeId = newTypeId
                };

                // Define os units
                UnitType unitType = new UnitType();
                unitType.AddUnits(new Unit("en", newUnitsName, null));
                result.UnitType = unitType;

                // Adiciona esta nova variável ao repositório
                VariablesManager.Instance.AddVariable(result);
            }

            // The mapping is recorded even when the variable already existed; the first generic id
            // seen for an id is kept.
            if (!_derivativeVariablesIds.ContainsKey(newGuid))
            {
                _derivativeVariablesIds.Add(newGuid, newGenericGuid);
            }

            return result;
        }

        /// <summary>
        /// Adicionar uma variável derivada ao varHandler
        /// devolve null se a variável já existe (exemplo entre x e y existe como entre z e y)
        /// </summary>
        /// <param name="variable">variável derivada</param>
        /// <returns>referência para a variável</returns>
        public IVariable AddDerivativeVariable(Variable variable)
        {
            Variable result = null;
            if (this.IsDerivativeVariable(variable))
            {
                // Assumes Description begins with a 36-character Guid as written by
                // AddDerivativeVariable; other text makes the Guid constructor throw.
                Guid newGenericGuid = new Guid(variable.Description.Substring(0, 36)); // We remove the DERIVATIVE piece
                string newName = variable.Name;
                string newSymbolicName = variable.SymbolicName;
                // Only the first unit of the unit type is carried over.
                string newUnitsName = variable.UnitType.Units[0].ToString();
                result = this.AddDerivativeVariable(variable.Id, newGenericGuid, newName, newSymbolicName, newUnitsName, variable.TypeId);
            }

            return result;
        }

        /// <summary>
        /// Verifica se uma determinada variávle é derivada
        /// </summary>
        /// <param name="variableId">Guid</param>
        /// <returns>resposta</returns>
        public bool IsDerivativeVariable(Guid variableId)
        {
            return this._derivativeVariablesIds.ContainsKey(variableId);
        }

        /// <summary>
        /// Verifica se uma determinada variável é derivada
        /// </summary>
        /// <param name="variable">variável</param>
        /// <returns>resposta</returns>
        public bool IsDerivativeVariable(Variable variable)
        {
            // A variable is detected by the marker anywhere in its Description; a null Description
            // throws.
            return variable != null && variable.Description.Contains(DerivativeMarker);
        }

        /// <summary>
        /// Verifica se uma determinada variável é derivada
        /// </summary>
        /// <param name="variableId">Guid</param>
        /// <param name="yVariableId">variável y</param>
        /// <param name="xVariableId">variável x</param>
        /// <returns>resposta</returns>
        public bool IsDerivativeVariableId(Guid variableId, Guid yVariableId, Guid xVariableId)
        {
            string strVariableId = variableId.ToString();
            Guid newGenericGuid;

            // 1º nível
            string strYGuid = this.GetSpecificDerivativeId(yVariableId, xVariableId, DerivativeType.Derivative, "x", "y", 1.0, 1.0, false, false, out newGenericGuid).ToString();
            // Compares the y prefix and the x part only, ignoring the hash and the type digit, so
            // every derivative type between y and x matches.
            if (strVariableId.Substring(0, 14) == strYGuid.Substring(0, 14) && strVariableId.Substring(24, 11) == strYGuid.Substring(24, 11))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Verifica se uma determinada variável é derivada
        /// </summary>
        /// <param name="variableId">Guid</param>
        /// <param name="yVariableId">variável Guid</param>
        /// <param name="xVariableIds">lista de variáveis Guid</param>
        /// <returns>resposta</returns>
        public bool IsDerivativeVariableId(Guid variableId, Guid yVariableId, List<Guid> xVariableIds)
        {
            bool derivativeCondition = false;

            // An empty list yields false.
            foreach (Guid xVariableId in xVariableIds)
            {
                if (this.IsDerivativeVariableId(variableId, yVariableId, xVariableId))
                {
                    derivativeCondition = true;
                    break;
                }
            }

            return derivativeCondition;
        }

        /// <summary>
        /// Dado o Guid de um Plot derivado, procura se existe alguma variável y e x que respeitem a derivação desse Guid
        /// </summary>
        /// <param name="variableId">GUID de output</param>
        /// <param name="yVariableId">GUID de entrada</param>
        /// <param name="xVariableId">GUID de entrada</param>
        /// <param name="type">tipo de derivada de output</param>
        /// <returns>flag to indicate whether found any variables (y and x)</returns>
        public bool FindVariableIdsFromDerivativeVariableId(Guid variableId, out Guid yVariableId, out Guid xVariableId, out DerivativeType type)
        {
            xVariableId = Guid.Empty;
            yVariableId = Guid.Empty;

            type = DerivativeType.Derivative;
            // Lower-cased so it matches Guid.ToString output and the lower-cased candidates below.
            string strVariableId = variableId.ToString().ToLower();
            string derivGuid1 = strVariableId.Substring(0, 14); // esta é a parte da y na derivada
            string derivGuid2 = strVariableId.Substring(24, 11); // esta é a parte da x na derivada
            int typeTranslation;
            // The last character is a hex digit; a letter fails the parse and leaves the type as
            // Derivative.
            if (int.TryParse(strVariableId.Substring(35, 1), out typeTranslation))
            {
                type = (DerivativeType)typeTranslation;
            }

            bool xFound = false;
            bool yFound = false;
            List<TAGuid> variableIds = this.Variables.VariableIds;
            for (int i = 0; i < variableIds.Count && (!xFound || !yFound); i++)
            {
                string strTestGuid = variableIds[i].ToString().ToLower();
                // The derivative itself is skipped, since it contains both of its own fragments.
                if (strTestGuid != strVariableId)
                {
                    // Substring matching: y's 14-character prefix or x's 11-character fragment may
                    // also match other ids, and the loop stops once both are found, so the first
                    // match wins.
                    if (strTestGuid.Contains(derivGuid1))
                    {
                        yFound = true;
                        yVariableId = variableIds[i].Id;
                    }

                    if (strTestGuid.Contains(derivGuid2))
                    {
                        xFound = true;
                        xVariableId = variableIds[i].Id;
                    }
                }
            }

            return yFound & xFound;
        }
    }
}
