/*
 * Holds the one in-memory list of user models, tied to the file path that AnalysisManager
 * supplies. At start-up it loads that file, or creates and saves an empty one if the file is
 * missing. UpdateModel changes a model in memory only, so SaveModelsToFile must be called
 * afterwards to write the change.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis;
using System.IO;

namespace CalroVex.CommonComponents.UDAnalysisModelsManagementUI
{
    public class UserModelManager
    {
        /// <summary>
        /// The static initializer creates the only instance, so the file is read or created once
        /// per application domain.
        /// </summary>
        private static readonly UserModelManager TheInstance = new UserModelManager();

        private UserModelManager()
        {
            if (File.Exists(UserModelsFileName))
                Models = AnalysisUserModelRepresentationList.Read(UserModelsFileName);
            else
            {
                Models = new AnalysisUserModelRepresentationList();
                Models.Save(UserModelsFileName);
            }
        }

        public static UserModelManager Instance => TheInstance;

        public AnalysisUserModelRepresentationList Models { get; private set; }

        public string UserModelsFileName => AnalysisManager.Instance.UserModelsFileName;


        public void UpdateModel(AnalysisUserModelRepresentation model, string name, string equation, bool useLinear, IList<CalculatedParameter> parameters)
        {
            model.Name = name;
            model.DefinitionText.DisplayEquation = equation;
            // The display equation is kept as typed, while the stored equation swaps each
            // coefficient for its mangled scalar name. Coefficients must therefore be set on the
            // parameters before this call.
            model.Definition.StepDefinition.MatrixInput.Equation = model.GetInternalEquation(equation, parameters);
            model.Definition.StepDefinition.MatrixInput.EvaluationMethod = useLinear ? EvaluationMethod.LinearLeastSquares : EvaluationMethod.NonLinearMinimization;
            model.Definition.StepDefinition.CalculatedParameters.Clear();
            model.Definition.StepDefinition.CalculatedParameters.AddRange(parameters);

            List<string> paramScalars = new List<string>();
            foreach (CalculatedParameter calc in parameters)
            {
                paramScalars.Add(calc.Scalar);
            }

            // The loop runs backwards so that RemoveAt does not shift entries still to be visited.
            // It removes from both lists at the same index to keep them parallel. For example,
            // scalars a, b, c checked against parameters a, c, d drop only b.
            for (int i = model.Scalars.Count - 1; i >= 0; i--)
            {
                if (!paramScalars.Contains(model.Scalars[i].Name))
                {
                    model.Scalars.RemoveAt(i);
                    model.Variables.RemoveAt(i);
                }
            }

            List<string> modelScalars = new List<string>();
            foreach (Scalar s in model.Scalars)
            {
                modelScalars.Add(s.Name);
            }

            // Continuing that example, a and c keep their pairs and get their display names
            // refreshed. d gets a new Variable and Scalar that share one fresh Guid, added at the
            // end of both lists.
            foreach (CalculatedParameter calc in parameters)
            {
                if (!modelScalars.Contains(calc.Scalar))
                {
                    VariableTextBlock vtb = new VariableTextBlock { ParameterName = calc.Coefficient, DisplayName = calc.DisplayName };
                    Variable v = new Variable { ID = System.Guid.NewGuid(), TypeId = "UserDefined", Text = vtb };
                    Scalar s = new Scalar { Name = calc.Scalar, ID = v.ID, VariableId = v.ID };
                    model.Scalars.Add(s);
                    model.Variables.Add(v);
                }
                else
                {
                    // modelScalars was built after pruning, so its index matches the position in
                    // Variables.
                    int idx = modelScalars.IndexOf(calc.Scalar);
                    model.Variables[idx].Text.DisplayName = calc.DisplayName;
                }

            }
        }

        public void SaveModelsToFile()
        {
            Models.Save(UserModelsFileName);
        }

        public bool ExportModels(List<AnalysisUserModelRepresentation> models)
        {
            return false;
        }
    }
}
