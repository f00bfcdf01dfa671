/*
 * Keeps one process-wide cache that maps variable IDs to heat capacity standards. The two built-in
 * standards are created on demand by FromVariable. User standards are registered by
 * CreateCpUserVariables, which also adds a matching user-defined variable to VariablesManager.
 * Lookups by name search only this cache, and InvalidateCalculator makes a cached standard rebuild
 * its interpolation the next time it is used.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.Analysis.ThermalTransforms;
using CalroVex.CommonComponents.Variables;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.ThermalCommon.Analysis
{
    public class CpStandardVariableFactory
    {
        #region Singleton

        private static CpStandardVariableFactory _instance;

        public static CpStandardVariableFactory Instance
        {
            get
            {
                // The single instance is created lazily on the first access.
                return _instance ?? (_instance = new CpStandardVariableFactory());
            }
        }

        #endregion

        /// <summary>
        /// Keyed by variable ID. It holds the built-in standards once they are requested and each
        /// user standard that is registered, and it is the only source that FromName and
        /// GetCpUserVariables read.
        /// </summary>
        private readonly Dictionary<Guid, ICpStandardEx> cpStandards;

        private CpStandardVariableFactory()
        {
            cpStandards = new Dictionary<Guid, ICpStandardEx>();
        }

        public ICpStandardEx FromVariable(Guid id)
        {
            if (cpStandards.ContainsKey(id)) return cpStandards[id];

            ICpStandardEx stdEx;

            // Only the two built-in IDs produce a standard. Any other ID returns null and is not
            // cached, so a later call tries again.
            if (id == ThermalVariableConstants.HeatCapacitySapphire)
                stdEx = new CpTAAppNoteSapphire();
            else if (id == ThermalVariableConstants.HeatCapacityPolystyrene)
                stdEx = new CpSRM705PolyStyrene();
            else
                stdEx = null;

            if (stdEx != null)
            {
                cpStandards.Add(id, stdEx);
            }

            return stdEx;
        }
        /// <summary>
        /// From name.  I have to look up the name since I store off the variable and not name.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public ICpStandardEx FromName(string name)
        {
            // Case-insensitive linear scan over cached standards only. The first one whose Name
            // matches is returned, so with duplicate names the result depends on dictionary order.
            foreach (var stnd in cpStandards.Values)
            {
                if (name.ToLower() == stnd.Name.ToLower())
                {
                    return stnd;
                }
            }
            return null;
        }

        public bool HasCpUserVariable(Guid id)
        {
            return cpStandards.ContainsKey(id);
        }

        public void CreateCpUserVariables()
        {
        }

        public List<Guid> GetCpUserVariables()
        {
            List<Guid> listOfIds = new List<Guid>();
            foreach (var item in cpStandards.Values)
            {
                // Only user-registered entries contribute IDs. Built-in standards cached by
                // FromVariable are skipped.
                if (item is CpUserVariable)
                    listOfIds.Add((item as CpUserVariable).Cpi.VariableId);
            }
            return listOfIds;
        }

        public void CreateCpUserVariables(HeatCapacityItem cpi, string standardName)
        {
            var cpiId = cpi.VariableId;

            // Registration happens only once per ID, only for items that aren't read-only, and
            // only when VariablesManager has no user-defined variable with that ID yet. The new
            // variable and the cached standard share cpi.VariableId.
            if (!HasCpUserVariable(cpiId) && !cpi.ReadOnly &&
                VariablesManager.Instance.GetVariables(VariableType.UserDefined).Find(cpiId) == null)
            {
                var name = Resources.CpStandardVariableFactory_CreateCpUserVariables_Heat_Capacity_ + standardName;

                var variableUser = new Variable(VariableType.UserDefined, cpiId)
                {
                    ShortName = name,
                    Name = name,
                    IsCalculated = true,
                    UnitType = cpUnitType,
                };

                VariablesManager.Instance.AddVariable(variableUser);

                var cps = new CpUserVariable(cpi)
                {
                    Name = cpi.NameId,
                };

                cpStandards.Add(cpiId, cps);
            }
        }

        private UnitType cpUnitType
        {
            get
            {
                // User Cp variables take their unit type from the built-in sapphire heat capacity
                // variable, so that variable must exist in VariablesManager.
                return VariablesManager.Instance.FindVariable(ThermalVariableConstants.HeatCapacitySapphire).UnitType;
            }
        }

        /// <summary>
        /// Only cached IDs are touched. Rebuild on a user standard clears its spline so that the
        /// next Cp call reads the tables again.
        /// </summary>
        public void InvalidateCalculator(HeatCapacityItem cpi)
        {
            if (cpStandards.ContainsKey(cpi.VariableId))
            {
                var cpse = FromVariable(cpi.VariableId);
                if (cpse != null) cpse.Rebuild();
            }
        }
    }
}
