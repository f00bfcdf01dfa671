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
         // A preference not in the list gives index -1, which is cast into the enum unchanged.
         this.General = (GeneralUnits)Array.FindIndex(generalNames, x => x == strValue);

         // Temperature
         strValue = prefs.Find("temperature");
         this.Temperature = (TemperatureUnits)Array.FindIndex(tempNames, x => x == strValue);

         // Time
         strValue = prefs.Find("time");
         this.Time = (TimeUnits)Array.FindIndex(timeNames, x => x == strValue);

         // Gap
         strValue = prefs.Find("gap");
         this.Gap = (GapUnits)Array.FindIndex(gapNames, x => x == strValue);

         // Angle
         strValue = prefs.Find("angle");
         this.Angle = (AngleUnits)Array.FindIndex(phaseNames, x => x == strValue);

         // Strain
         strValue = prefs.Find("strain");
         this.Strain = (StrainUnits)Array.FindIndex(strainNames, x => x == strValue);

         // Force
         strValue = prefs.Find("force");
         this.Force = (ForceUnits)Array.FindIndex(forceNames, x => x == strValue);
      }

      public void SetToJson(string json)
      {
         // Frequency is not copied from the JSON, so it keeps its current value.
         var d = JsonConvert.DeserializeObject<UnitsHandler>(json);
         this.General = d.General;
         this.Temperature = d.Temperature;
         this.Time = d.Time;
         this.Gap = d.Gap;
         this.Angle = d.Angle;
         this.Strain = d.Strain;
         this.Force = d.Force;
         this.Torque = d.Torque;
      }

      public string ToJson()
      {
         // Serializes every public property of the object, including any from UnitsHandlerBase.
         return JsonConvert.SerializeObject(this);
      }
   }
}
