/*
 * Checks the analysis definitions and English variable texts that are embedded as resources. The
 * factory held by the analysis manager is taken by reflection and asked for each built-in model's
 * definition and its parameters. The two text files are deserialized straight from the variables
 * assembly, without the variables manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Variables;
using System.Xml.Serialization;
using CalroVex.CommonComponents.Variables.Converters;
using Xunit;

namespace CalroVex.Tests.Resources
{
    /// <summary>
    /// 065's built-in analysis model definitions and analysis scalars, and 050's English texts, as
    /// the analysis manager and the variables manager load them from the embedded resources.
    /// </summary>
    public class AnalysisDefinitionResourceTests
    {
        // The factory the analysis manager builds at start; the manager's own queries also ask the
        // model library, which needs the running program.
        static readonly AnalysisModelFactory Factory = (AnalysisModelFactory)typeof(AnalysisManager)
            .GetField("_defaultFactory", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AnalysisManager.Instance);

        // AnalysisModels members that the factory does not make a model of.
        static readonly string[] NotBuiltIn = { "UserDefined", "Integral", "Sollia", "SolliaEnthalpy" };

        [Fact]
        public void EveryBuiltInModelLoadsWithTheScalarsOfItsParameters()
        {
            // Failures are collected and not asserted one at a time, so a single run names every
            // model that is wrong.
            var failed = new List<string>();
            // Every public static Guid field of AnalysisModels counts as a model id, except the
            // names in NotBuiltIn. Fields of other types are skipped.
            foreach (var field in typeof(AnalysisModels).GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(Guid) && !NotBuiltIn.Contains(f.Name)))
            {
                var id = (Guid)field.GetValue(null);
                // CanCreate is asked first, so an id the factory cannot build is recorded as 'no
                // definition' and never reaches GetDefinitions. Single requires exactly one
                // definition for the one id, and GetDefinition(0) takes its first step.
                var step = Factory.CanCreate(id) ? Factory.GetDefinitions(new List<Guid> { id }).Single().GetDefinition(0) : null;
                // A parameter counts as lacking a scalar when its ScalarId is Guid.Empty. Input,
                // output, limit and calculated parameters are all checked.
                if (step == null)
                    failed.Add(field.Name + ": no definition");
                else if (step.InputParameterDefinitions.Concat(step.OutputParameterDefinitions).Concat(step.LimitParameterDefinitions).Any(p => p.ScalarId == Guid.Empty)
                         || step.CalculatedParameterDefinitions.Any(p => p.ScalarId == Guid.Empty))
                    failed.Add(field.Name + ": parameter without scalar");
            }
            // The joined failure lines, one per model, become the assertion message.
            Assert.True(failed.Count == 0, string.Join("\n", failed));
        }

        [Fact]
        public void ModelsHoldTheParametersTheirStepsIndex()
        {
            // Straight Line must calculate exactly two parameters, and Onset2 must output the
            // OnsetX scalar. AllModelNames must list the display name "Straight Line".
            var straightLine = Factory.GetDefinitions(new List<Guid> { AnalysisModels.StraightLine }).Single().GetDefinition(0);
            Assert.Equal(2, straightLine.CalculatedParameterDefinitions.Count);
            var onset = Factory.GetDefinitions(new List<Guid> { AnalysisModels.Onset2 }).Single().GetDefinition(0);
            Assert.Contains(onset.OutputParameterDefinitions, p => p.ScalarId == AnalysisScalarIds.OnsetX);
            Assert.Contains("Straight Line", Factory.AllModelNames);
        }

        [Fact]
        public void VariableAndConverterTextsLoadInEnglish()
        {
            var assembly = typeof(VariablesManager).Assembly;
            // GetManifestResourceStream returns null for a resource name the assembly does not
            // embed. The test then deserializes the stream with XmlSerializer as the localized
            // collection type.
            var variables = (VariableCollectionLocalized)new XmlSerializer(typeof(VariableCollectionLocalized))
                .Deserialize(assembly.GetManifestResourceStream("CalroVex.Common.Variables.variables_Text_en.xml"));
            Assert.Contains(variables.Variables, v => v.Id == VariableConstants.Temperature && v.Text.Name == "Temperature");
            // The converter texts are read the same way. Their items are reached through a
            // property named Variables and are matched on Name alone.
            var converters = (ConverterCollectionLocalized)new XmlSerializer(typeof(ConverterCollectionLocalized))
                .Deserialize(assembly.GetManifestResourceStream("CalroVex.Common.Variables.Converters.Converters_Text_en.xml"));
            Assert.Contains(converters.Variables, c => c.Name == "Temperature");
        }
    }
}
