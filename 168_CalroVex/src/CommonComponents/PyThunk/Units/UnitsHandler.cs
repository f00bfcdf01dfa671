using System;

using CalroVex.Utils;
using CalroVex.Utils.PyThunk;
using CalroVex.Utils.PyThunk.Units;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.Common.RenmeDor.PyThunk.Units;
using CalroVex.CommonComponents.Variables;
using Newtonsoft.Json;

namespace CalroVex.CommonComponents.PyThunk.Units
{
   using VariablesHandler = CalroVex.CommonComponents.Variables.IVariablesHandler;

   /// <summary>
   /// This is a class that is used to modify the units format used.
   /// 
   /// The following options are available:
   /// Defaults =    SI
   ///            Degrees C
   ///            Minutes
   /// 
   /// 
   /// General = 
   /// 
   ///        SI 
   ///        CGS
   ///   
   ///  Temperature 
   ///  
   ///       Degrees C
   ///       Degrees K
   ///       Degrees F
   ///       Degrees R
   ///  
   ///  Time
   ///  
   ///       Seconds
   ///       Minutes
   ///       
   ///  Gap
   ///  
   ///     Millimetres
   ///     Microns
   /// </summary>
   public class UnitsHandler : UnitsHandlerBase
   {
      /// <summary>
      /// Array position is the enum value, so these orders must match the unit enums.
      /// </summary>
      static string[] generalNames = { "si", "cgs" };
      static string[] tempNames = { "celsius", "kelvin", "fahrenheit", "rankine" };
      static string[] timeNames = { "seconds", "minutes" };
      static string[] gapNames = { "millimetres", "micro m" };
      static string[] phaseNames = { "radians", "degrees" };
      static string[] strainNames = { "normal", "percent" };
      static string[] forceNames = { "newtons", "grams", "dynes" };

      /// <summary>
      /// Defaults unless asked for user preferences.
      /// </summary>
      public UnitsHandler(bool setToUser = false)
      {
         if (setToUser)
         {
            this.SetToUser();
         }
         else
         {
            SetToDefault();
         }
      }

      /// <summary>
      /// Sets the current unit selections to defaults
      /// 
      /// Defaults =    SI
      ///            Degrees C
      ///            Minutes
      /// </summary>
      public void SetToDefault()
      {
         this.General = GeneralUnits.SI;
         this.Temperature = TemperatureUnits.DegC;
         this.Time = TimeUnits.Min;
         this.Gap = GapUnits.MM;
         this.Angle = AngleUnits.Rad;
         this.Strain = StrainUnits.Strain;
         this.Force = ForceUnits.N;
         // Torque and frequency are fixed here as well.
         this.Torque = TorqueUnits.NM;
         this.Frequency = FrequencyUnits.Hz;
      }

      /// <summary>
      /// Sets the current unit selections to the units selected in User Preferences
      /// </summary>
      public void SetToUser()
      {
         VariablesHandler vh = (MainApp.App as IVariablesApp).VariablesHandler;
         IVariablePreferences prefs = vh.VariablePreferences;

         // General
         string strValue = prefs.Find("sicgs");
         // A preference not in the list falls back to the default unit.
         this.General = IndexOrDefault(generalNames, strValue, GeneralUnits.SI);

         // Temperature
         strValue = prefs.Find("temperature");
         this.Temperature = IndexOrDefault(tempNames, strValue, TemperatureUnits.DegC);

         // Time
         strValue = prefs.Find("time");
         this.Time = IndexOrDefault(timeNames, strValue, TimeUnits.Min);

         // Gap
         strValue = prefs.Find("gap");
         this.Gap = IndexOrDefault(gapNames, strValue, GapUnits.MM);

         // Angle
         strValue = prefs.Find("angle");
         this.Angle = IndexOrDefault(phaseNames, strValue, AngleUnits.Rad);

         // Strain
         strValue = prefs.Find("strain");
         this.Strain = IndexOrDefault(strainNames, strValue, StrainUnits.Strain);

         // Force
         strValue = prefs.Find("force");
         this.Force = IndexOrDefault(forceNames, strValue, ForceUnits.N);
      }

      private static T IndexOrDefault<T>(string[] names, string value, T defaultUnit) where T : struct
      {
         int index = Array.FindIndex(names, x => x == value);
         return index < 0 ? defaultUnit : (T)Enum.ToObject(typeof(T), index);
      }

      public void SetToJson(string json)
      {
         var d = JsonConvert.DeserializeObject<UnitsHandler>(json);
         this.General = d.General;
         this.Temperature = d.Temperature;
         this.Time = d.Time;
         this.Gap = d.Gap;
         this.Angle = d.Angle;
         this.Strain = d.Strain;
         this.Force = d.Force;
         this.Torque = d.Torque;
         this.Frequency = d.Frequency;
      }

      public string ToJson()
      {
         // Serializes every public property of the object, including any from UnitsHandlerBase.
         return JsonConvert.SerializeObject(this);
      }
   }
}
