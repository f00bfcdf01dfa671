using System;
using CalroVex.CommonComponents.Analysis;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace CalroVex.CommonComponents.UDAnalysisModelsManagementUI
{
  /// <summary>
  /// One user model as stored in the file. Scalars and Variables must stay the same length and
  /// index-aligned, because loading and updating both pair them by position.
  /// </summary>
  [Serializable]
  public class AnalysisUserModelRepresentation
  {
    public List<Scalar> Scalars { get; set; }

    public List<Variable> Variables { get; set; }

    public AnalysisUserModelDefinition Definition { get; set; }

    public AnalysisUserModelDefinitionText DefinitionText { get; set; }

    /// <summary>
    /// Gets and Sets the Name, which is a convenience property to dig it out of the DefinitionText.
    /// </summary>
    [XmlIgnore]
    public string Name { get { return DefinitionText.Name; } set { DefinitionText.Name = value; } }

    /// <summary>
    /// Gets and Sets the Description, which is a convenience property to dig it out of the DefinitionText.
    /// </summary>
    [XmlIgnore]
    public string Description { get { return DefinitionText.Description; } set { DefinitionText.Description = value; } }

    public AnalysisUserModelRepresentation()
    {
      Scalars = new List<Scalar>();
      Variables = new List<Variable>();
      DefinitionText = new AnalysisUserModelDefinitionText();
      Definition = new AnalysisUserModelDefinition();
      Definition.StepDefinition = new AnalysisUserStepDefinition();
      Definition.StepDefinition.MatrixInput = new MatrixInput();
    }

    /// <summary>
    /// Throws if DefinitionText was set to null, which the Name and Description properties also
    /// assume is never the case.
    /// </summary>
    public override string ToString()
      => DefinitionText.Name;

    /// <summary>
    /// To guarantee unique variable names, the Guid is used to create a unique prefix
    /// starting with '_', and 'c' is replaced with 'z'; otherwise
    /// this should only contain alpha-numeric characters.
    /// </summary>
    public string Mangler
    {
      // Built from Definition.ID, so changing the ID after equations or scalar names are stored
      // breaks the link between them and their coefficients.
      get
      {
        string hash = Definition.ID.ToString("N");// Removes hyphens.
        // Replacing "c" with "z" presumably keeps the prefix from containing the letter c; the
        // result is "_" followed by 32 lowercase letters and digits.
        return "_" + hash.Replace("c", "z");
      }
    }

    /// <summary>
    /// Gets the equation to display on the UI, which is user friendly (substitutes the customer names for the internals).
    /// </summary>
    internal string DisplayEquation
      => Definition.StepDefinition.MatrixInput.Equation == null ? null : Definition.StepDefinition.MatrixInput.Equation.Replace(Mangler, string.Empty);

    /// <summary>
    /// Gets the equation to save to file, which replaces the customer name with the internal name.
    /// </summary>
    public string GetInternalEquation(string equation, IList<CalculatedParameter> parameters)
    {
      // Replacement in list order of whole identifiers only: a coefficient that is a substring of
      // another, such as "a" inside "ab", or of a function name in the equation, is left alone.
      string retval = equation;
      foreach (CalculatedParameter cp in parameters)
      {
        retval = Regex.Replace(retval, @"(?<!\w)" + Regex.Escape(cp.Coefficient) + @"(?!\w)", m => cp.Scalar);
      }

      return retval;
    }
  }

  [Serializable]
  public class AnalysisUserModelDefinition
  {
    public AnalysisUserStepDefinition StepDefinition { get; set; }

    public string Type = "UserDefined";
    /// <summary>
    /// A new model gets a fresh ID; a loaded model keeps the one read from the file, which keeps
    /// its Mangler stable across sessions.
    /// </summary>
    public Guid ID = Guid.NewGuid();
    public string InstrumentRange = "Any";
    public string InstrumentType = "Any";
    public string ProcedureType = "Any";

  }

  [Serializable]
  public class AnalysisUserModelDefinitionText
  {
    public string Name { get; set; }
    public string Description { get; set; }
    public string DisplayEquation { get; set; }
  }

  [Serializable]
  public class AnalysisUserStepDefinition
  {
    public MatrixInput MatrixInput { get; set; }

    [XmlArray]
    [XmlArrayItem(ElementName = "CalculatedParameter")]
    public List<CalculatedParameter> CalculatedParameters { get; set; }

    public string OutputParameter = "StandardError";

    public AnalysisUserStepDefinition()
    {
      CalculatedParameters = new List<CalculatedParameter>();
    }
  }

  [Serializable]
  public class MatrixInput
  {
    public string Equation { get; set; }
    public EvaluationMethod EvaluationMethod = EvaluationMethod.NonLinearMinimization;
    public MatrixInputVariables Variables = new MatrixInputVariables();
    public MatrixInputVariableUnits VariableUnits = new MatrixInputVariableUnits();
    public string ZoneOutputType = "AnalysedVariablesOnly";

  }

  [Serializable]
  public class MatrixInputVariables
  {
    public string Type = "SingleY";
    public string XVariable = "Any";
    public string YVariable = "Any";
  }

  [Serializable]
  public class MatrixInputVariableUnits
  {
    public string XVariable = "Internal";
    public string YVariable = "Internal";
  }

  /// <summary>
  /// Parameters are identified by their stored Scalar name only; bounds and initial value do not
  /// affect equality.
  /// </summary>
  [Serializable]
  public class CalculatedParameter : IEquatable<CalculatedParameter>
  {
    public string Scalar { get; set; }
    public string Min { get; set; }
    public string Max { get; set; }
    public string InitialValue { get; set; }
    /// <summary>
    /// Coefficient and DisplayName live only in memory and are rebuilt by
    /// AnalysisUserModelRepresentationList.Read.
    /// </summary>
    [XmlIgnore]
    public string Coefficient { get; set; }
    [XmlIgnore]
    public string DisplayName { get; set; }


    /// <summary>
    /// Throws on a null argument.
    /// </summary>
    public bool Equals(CalculatedParameter cp)
    {
      return cp.Scalar == this.Scalar;
    }

    public CalculatedParameter Clone()
    {
      return new CalculatedParameter
      {
        Scalar = this.Scalar,
        Min = Min,
        Max = Max,
        InitialValue = InitialValue,
        Coefficient = Coefficient,
        DisplayName = DisplayName
      };
    }
  }

  [Serializable]
  public class StepDefinitionVariables
  {
    public string Type = "SingleY";
    public string XVariable = "Any";
    public string YVariable = "Any";
  }


  [Serializable]
  public class Scalar : IEquatable<Scalar>
  {
    public string Name { get; set; }
    public Guid ID { get; set; }
    public bool IsFixedVariable = false;
    public Guid VariableId { get; set; }
    public string StorageType = "Double";

    /// <summary>
    /// Scalars are matched by name only; ID and VariableId are ignored.
    /// </summary>
    public bool Equals(Scalar s)
    {
      return s.Name == Name;
    }

  }

  [Serializable]
  public class Variable : IEquatable<Variable>, IEquatable<Scalar>
  {
    public Guid ID { get; set; }
    public VariableTextBlock Text { get; set; }
    public string TypeId = "UserDefined";

    public bool Equals(Variable v) { return v.ID == ID; }

    /// <summary>
    /// A scalar belongs to a variable when its VariableId equals this variable's ID.
    /// </summary>
    public bool Equals(Scalar s) { return s.VariableId == ID; }
  }

  [Serializable]
  public class VariableTextBlock
  {
    public string ParameterName { get; set; }
    public string DisplayName { get; set; }
  }
}
