using System;
using System.Collections.Generic;
using System.Configuration;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Diagnostics;

using CalroVex;

namespace CalroVex.ThermalDMCComponents {
	/// <summary>
	/// Encapsulates class saving user/configuration data.
	/// </summary>
    public class AppSettings:Form {
        private static ArrayList	encryptList	= new ArrayList();

        public static Configuration	config		= null;
        private static DESEncryption encryptObj;

        public AppSettings() {
            if(config == null) config = ConfigurationManager.OpenExeConfiguration( ConfigurationUserLevel.None );
            encryptObj	= new DESEncryption("DES_KEY_PLACEHOLDER");
            if( encryptList == null ) encryptList = new ArrayList();
        }

        /// <summary>
        /// Build the list of setting names whose values are stored encrypted.
        /// </summary>
        /// <param name="settingObj">Object of type form.</param>
        protected static void CreateEncryptNameList( object settingObj ) {
            //  List all control in the current object
            MemberInfo[] ctrlList = settingObj.GetType().GetMembers( BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetField | BindingFlags.GetProperty );
            foreach (MemberInfo ctrl in ctrlList) {
                // Get the control name and look up for the TA_Data attribute
                // The control that are neither field nor property will be skipped.
                if (ctrl.MemberType != MemberTypes.Field && ctrl.MemberType != MemberTypes.Property) continue;

                object[] tAttr = ctrl.GetCustomAttributes(typeof(CalroVex.ThermalDMCComponents.TADataAttribute), false);

                if( tAttr.Length==0 || ( tAttr.Length> 0 && ((CalroVex.ThermalDMCComponents.TADataAttribute)tAttr[0]).Encrypt )){
                    encryptList.Add( ctrl.ReflectedType.Name + "." + ctrl.Name );
                }
            }            
        }
        /// <summary>
        /// Mark a setting with value to be saved.
        /// </summary>
        public static void Set<T>( string key, T value ) {
            string getStr = null;
            if( config.AppSettings.Settings[key] != null )
                getStr = GetConfigValue( config, key );
            string valStr = ( value == null ) ? string.Empty : value.ToString();
            if( getStr == valStr ) return;
            if(getStr != null )
                SetConfigValue( config, key, valStr );
            else
                AddConfigValue(config, key, valStr );

            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("AppSettings");
        }
        /// <summary>
        /// Return a setting value of type T, which keyed in <paramref name="name"/>.
        /// </summary>
        static private T Get<T>(string name) {
            if(typeof(T)== typeof(string) )
                return Get<T>(name, (T)Activator.CreateInstance(typeof(T), new object[]{' ',1} ));
            else
                return Get<T>(name, (T)Activator.CreateInstance(typeof(T)));
        }
        /// <summary>
        /// Get configuration values from table or file.
        /// </summary>
        /// <typeparam name="T">
        ///		The type of setting value wanted.
        ///		It could be bool, string, int, decimal, float, double, and DateTime.
        /// </typeparam>
        /// <param name="key">The key string in data store.</param>
        /// <param name="defaultValue">The default value in case of no setting in data.</param>
        public static T Get<T>(string key, T defaultValue) {
            Type retType = typeof(T);
            if( config.AppSettings.Settings[key] == null ){
                Set<T>( key, defaultValue );
            }

			string val = GetConfigValue(config, key);
			if(retType==typeof(bool)) 
                return (T)(object)Convert.ToBoolean(val, System.Globalization.CultureInfo.CurrentCulture);
			else if (retType == typeof(string))
                return (T)(object)val;
			else if (retType == typeof(int))
                return (T)(object)Convert.ToInt32(val, System.Globalization.CultureInfo.CurrentCulture);
			else if (retType == typeof(decimal))
                return (T)(object)Convert.ToDecimal(val, System.Globalization.CultureInfo.CurrentCulture);
			else if (retType == typeof(float) || retType == typeof(Single) )
                return (T)(object)Convert.ToSingle(val, System.Globalization.CultureInfo.CurrentCulture);
            else if (retType == typeof(double))
                return (T)(object)Convert.ToDouble(val, System.Globalization.CultureInfo.CurrentCulture);
            else if (retType == typeof(DateTime))
                return (T)(object)Convert.ToDateTime(val, System.Globalization.CultureInfo.CurrentCulture);
            else if (retType == typeof(Point))
                return (T)ToPointOrSize<T>(val);
            else if (retType == typeof(Size))
                return (T)ToPointOrSize<T>(val);
            else if (retType == typeof(Rectangle))
                return (T)(object)ToRectangle(val);
            else if (retType == typeof(FormWindowState))
                return (T)(object)ToFormWindowState(val);
            else
                throw new ArgumentException( "Failed to cast to the return type with name " + key, key );
        }
		/// <summary>
		/// Add a new setting data or values.
		/// </summary>
		/// <param name="config">Configuration instance to be updated.</param>
		/// <param name="key">The key string in data store.</param>
		/// <param name="value">The setting value</param>
		private static void AddConfigValue(Configuration config, string key, object value) {
            if (encryptList.Contains(key))
                config.AppSettings.Settings.Add(key, encryptObj.EncryptString(value.ToString()));
            else
                config.AppSettings.Settings.Add(key, value.ToString());
		}
		/// <summary>
		/// Set a new setting value based the key and value.
		/// </summary>
		/// <param name="config">Configuration instance to be updated.</param>
		/// <param name="key">The key string in data store.</param>
		/// <param name="value">The setting value</param>
		private static void SetConfigValue(Configuration config, string key, object value) {
            if( encryptList.Contains( key ))
                config.AppSettings.Settings[key].Value = encryptObj.EncryptString( value.ToString());
            else
                config.AppSettings.Settings[key].Value = value.ToString();
		}
        /// <summary>
        /// Get a setting value based the key.
        /// </summary>
        /// <param name="config">Configuration instance to be read.</param>
        /// <param name="key">The key name.</param>
        private static string GetConfigValue(Configuration config, string key) {
            // if the key belongs to a name which needs encryption, return the string
            //  with the decryptString method.

            if (encryptList.Contains(key))
                return encryptObj.DecryptString(config.AppSettings.Settings[key].Value);
            else
                return config.AppSettings.Settings[key].Value;
        }
        /// <summary>
        /// 'X=XXX,Y=YYY'
        /// </summary>
        /// <param name="PtSize">The string presentation of Point of Size</param>
        /// <returns>Point or Size instance.</returns>
        private static T ToPointOrSize<T>(string PtSize) {
            PtSize = PtSize.Replace("{", "");
            PtSize = PtSize.Replace("}", "");
            string[] val = PtSize.Split(',');
            object p = null;
            if (val[0].Contains("X="))
                p = new Point(Convert.ToInt32(val[0].Split('=')[1], System.Globalization.CultureInfo.CurrentCulture), Convert.ToInt32(val[1].Split('=')[1], System.Globalization.CultureInfo.CurrentCulture));
            else
                p = new Size(Convert.ToInt32(val[0].Split('=')[1], System.Globalization.CultureInfo.CurrentCulture), Convert.ToInt32(val[1].Split('=')[1], System.Globalization.CultureInfo.CurrentCulture));

            return (T)p;
        }
        private static FormWindowState ToFormWindowState(string state) {
            if (state == "Maximized")
                return FormWindowState.Maximized;
            else if (state == "Minimized")
                return FormWindowState.Minimized;
            else
                return FormWindowState.Normal;
        }

        private static Rectangle ToRectangle(string rect) {
            int width = rect.IndexOf("Width");
            if (width < 0 ) throw new ArgumentException( "Failed to convert string " + rect + " to Rectangle", rect );
            Point start = ToPointOrSize<Point>(rect.Substring(0, width - 1));
            Size size = ToPointOrSize<Size>(rect.Substring(width));
            return new Rectangle(start, size);
        }
        /// <summary>
        /// Save the marked fields and properties of the object.
        /// </summary>
        /// <param name="settingObj">Object of type form.</param>
        private static void StoreObjectSettings( object settingObj ) {
            try {
				bool storeField		= StoreFields( settingObj, config );
				bool storeProperty	= StoreProperties(settingObj, config);
				config.Save(ConfigurationSaveMode.Modified);
				ConfigurationManager.RefreshSection("AppSettings");
			} catch (System.Exception ex) {
				MessageBox.Show(ex.ToString());
			} finally {}
        }

		private static bool StoreFields( object settingObj, Configuration config) {
			bool configChanged  = false;
            //  List all control in the current object
            FieldInfo[] ctrlList = settingObj.GetType().GetFields( BindingFlags.DeclaredOnly |  BindingFlags.Instance | BindingFlags.Public );
            foreach (FieldInfo ctrl in ctrlList) {
                // Get the control name and look up for the TA_Data attribute
               	object[] tAttr = ctrl.GetCustomAttributes(typeof(CalroVex.ThermalDMCComponents.TADataAttribute), false);
               	if (tAttr.Length == 0 || (tAttr.Length > 0 && ((CalroVex.ThermalDMCComponents.TADataAttribute)tAttr[0]).AsApplicationSetting == false)) continue;

                string name = settingObj.GetType().Name + "." + ctrl.Name;

                if (ctrl.FieldType != typeof(CheckBox) &&
                    ctrl.FieldType != typeof(TextBox) &&
                    ctrl.FieldType != typeof(RadioButton) )
                    continue;

                object control = ctrl.GetValue(settingObj);
                string oldValue = null;
                if (config.AppSettings.Settings[name] != null)
                    oldValue = GetConfigValue(config, name);

                //  the following checks if the new value equates to the old value
                //  existing in the configuration file. If they are different, replace
                //  and set the flag to true. Otherwise, do nothing and keep the flag unchanged.
                if (control is CheckBox) {
                    if (oldValue != null) {
                        if (oldValue != ((CheckBox)control).Checked.ToString()) {
                            SetConfigValue(config, name, ((CheckBox)control).Checked.ToString());
                            configChanged = true;
                        }
                    } else {
                        AddConfigValue(config, name, ((CheckBox)control).Checked.ToString());
                        configChanged = true;
                    }
                } else if (control is RadioButton) {
                    if (oldValue != null) {
                        if (oldValue != ((RadioButton)control).Checked.ToString()) {
                            SetConfigValue(config, name, ((RadioButton)control).Checked.ToString());
                            configChanged = true;
                        }
                    } else {
                        AddConfigValue(config, name, ((RadioButton)control).Checked.ToString());
                        configChanged = true;
                    }
                } else if (control is TextBox) {
                    if (oldValue != null) {
                        if (oldValue != ((TextBox)control).Text) {
                            SetConfigValue(config, name, ((TextBox)control).Text);
                            configChanged = true;
                        }
                    } else {
                        AddConfigValue(config, name, ((TextBox)control).Text);
                        configChanged = true;
                    }
                } else
                    Debug.Assert(false);
            }
			return configChanged;
		}
		/// <returns>
		///		True when the data stored different from the exist ones.
		///		False when there is no key or name.
		/// </returns>
		private static bool StoreProperties( object settingObj, Configuration config ) {
			bool configChanged = false;
			PropertyInfo[] ctrlList = settingObj.GetType().GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);
			foreach (PropertyInfo ctrl in ctrlList) {
                // Get the control name and look up for the TA_Data attribute
                object[] tAttr = ctrl.GetCustomAttributes(typeof(CalroVex.ThermalDMCComponents.TADataAttribute), false);
                if (tAttr.Length == 0 || (tAttr.Length > 0 && ((CalroVex.ThermalDMCComponents.TADataAttribute)tAttr[0]).AsApplicationSetting == false)) continue;

                string name = settingObj.GetType().Name + "." + ctrl.Name;
				object control = ctrl.GetValue(settingObj, null);
				string oldvalue = null;
				if( config.AppSettings.Settings[name] != null )
					oldvalue = GetConfigValue(config, name);
				
				if( oldvalue!=null ) {
					if( oldvalue != control.ToString()) {
						SetConfigValue( config, name, control.ToString() );
                        configChanged = true;
                    }
				} else {
					AddConfigValue( config, name, control.ToString() );
					configChanged = true;
				}
			}
			return configChanged;
		}
        /// <summary>
        /// Load the saved values into the marked fields and properties of the object.
        /// </summary>
        /// <param name="settingObj">Object of type form.</param>
        private static void LoadObjectSettings( object settingObj ) {
            try {
				LoadFields( settingObj, config );
				LoadProperties( settingObj, config );
            } catch (System.Exception ex) {
				MessageBox.Show(ex.ToString());
			} finally {}
        }

		private static void LoadProperties( object settingObj, Configuration config ) {		
				PropertyInfo[] ctrlList = settingObj.GetType().GetProperties( BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public );
                foreach (PropertyInfo ctrl in ctrlList) {
                    // Get the control name and look up for the TA_Data attribute
                    object[] tAttr = ctrl.GetCustomAttributes(typeof(CalroVex.ThermalDMCComponents.TADataAttribute), false);
                    if (tAttr.Length == 0 || (tAttr.Length > 0 && ((CalroVex.ThermalDMCComponents.TADataAttribute)tAttr[0]).AsApplicationSetting == false)) continue;
					
                    string name = settingObj.GetType().Name + "." + ctrl.Name;
                    object value = ctrl.GetValue(settingObj, null);
                    Type retType = ctrl.PropertyType;
                    if (retType == typeof(bool))
                        ctrl.SetValue(settingObj, Get<bool>(name, (bool)value), null);
                    else if (retType == typeof(string))
                        ctrl.SetValue(settingObj, Get<string>(name, (string)value), null);
                    else if (retType == typeof(int))
                        ctrl.SetValue(settingObj, Get<int>(name, (int)value), null);
                    else if (retType == typeof(decimal))
                        ctrl.SetValue(settingObj, Get<decimal>(name, (decimal)value), null);
                    else if (retType == typeof(float) || retType == typeof(Single))
                        ctrl.SetValue(settingObj, Get<float>(name, (float)value), null);
                    else if (retType == typeof(double))
                        ctrl.SetValue(settingObj, Get<double>(name, (double)value), null);
                    else if (retType == typeof(DateTime))
                        ctrl.SetValue(settingObj, Get<DateTime>(name, (DateTime)value), null);
                    else if (retType == typeof(Point))
                        ctrl.SetValue(settingObj, Get<Point>(name, (Point)value), null);
                    else if (retType == typeof(Size))
                        ctrl.SetValue(settingObj, Get<Size>(name, (Size)value), null);
                    else if (retType == typeof(Rectangle))
                        ctrl.SetValue(settingObj, Get<Rectangle>(name, (Rectangle)value), null);
                    else if (retType == typeof(FormWindowState))
                        ctrl.SetValue(settingObj, Get<FormWindowState>(name, ((FormWindowState)value)), null);
                    else
                        throw new ArgumentException("Failed to cast to the return type with the type " + retType, "retType");

                }
		}

		private static void LoadFields(object settingObj, Configuration config) {
			//  List all control in the current object
			FieldInfo[] ctrlList = settingObj.GetType().GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);
			foreach (FieldInfo ctrl in ctrlList) {
				// Get the control name and look up for the TA_Data attribute
				object[] tAttr = ctrl.GetCustomAttributes(typeof(CalroVex.ThermalDMCComponents.TADataAttribute), false);
				if (tAttr.Length == 0 || (tAttr.Length > 0 && ((CalroVex.ThermalDMCComponents.TADataAttribute)tAttr[0]).AsApplicationSetting == false)) continue;

				string name = settingObj.GetType().Name + "." + ctrl.Name;

				if (ctrl.FieldType != typeof(CheckBox) &&
					ctrl.FieldType != typeof(TextBox) &&
					ctrl.FieldType != typeof(RadioButton))
					continue;
	
				object control = ctrl.GetValue(settingObj);
                if (control is CheckBox)
                    ((CheckBox)control).Checked = Get<Boolean>(name, ((CheckBox)control).Checked);
                else if (control is RadioButton)
                    ((RadioButton)control).Checked = Get<Boolean>(name, ((RadioButton)control).Checked);
                else if (control is TextBox)
                    ((TextBox)control).Text = Get<string>(name, ((TextBox)control).Text);
                else
                    throw new ArgumentException("Control type has not been defined in LoadObjectSettings function");
            }			
		}

        /// <summary>
        /// Update data to the object
        /// </summary>
        /// <param name="settingObj">Object whose marked fields and properties are stored or loaded.</param>
        /// <param name="store">True to store data and false to load data.</param>
        /// <remarks>
        /// This method enumerates the public fields and properties of a given object
        /// that carry the TADataAttribute marked as application setting. Of the fields,
        /// only those of type Checkbox, Textbox, or Radiobutton are stored or retrieved;
        /// other fields are ignored and stay untouched.
        /// 
        /// The data is kept in the configuration file with the name "TypeName.MemberName",
        /// such as "AppSettings.chkRegularTest" for a Checkbox field.
        /// 
        /// </remarks>
        public static void UpdateData(object settingObj, bool store) {
			if(store)
				StoreObjectSettings( settingObj );
			else
				LoadObjectSettings( settingObj );
		}
	}
}
