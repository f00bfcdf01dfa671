#pragma warning disable 1591

namespace Trios.Properties {
    public partial class Resources {
        
        /// <summary>
        ///   Looks up a localized string similar to The instrument&apos;s file export is not supported..
        /// </summary>
        public static string FileXmlExportNotSupported {
            get {
                return ResourceManager.GetString("FileXmlExportNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap find {
            get {
                object obj = ResourceManager.GetObject("find", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap find1 {
            get {
                object obj = ResourceManager.GetObject("find1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap FindPeak {
            get {
                object obj = ResourceManager.GetObject("FindPeak", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to First::First.
        /// </summary>
        public static string Firstprop {
            get {
                return ResourceManager.GetString("Firstprop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap FL {
            get {
                object obj = ResourceManager.GetObject("FL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap flag_blue {
            get {
                object obj = ResourceManager.GetObject("flag_blue", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap flag_green {
            get {
                object obj = ResourceManager.GetObject("flag_green", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap flag_red {
            get {
                object obj = ResourceManager.GetObject("flag_red", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap flag_red16 {
            get {
                object obj = ResourceManager.GetObject("flag_red16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap flag_yellow {
            get {
                object obj = ResourceManager.GetObject("flag_yellow", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap floppy_disk {
            get {
                object obj = ResourceManager.GetObject("floppy_disk", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap floppy_disk1 {
            get {
                object obj = ResourceManager.GetObject("floppy_disk1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap floppy_disk16 {
            get {
                object obj = ResourceManager.GetObject("floppy_disk16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap floppy_disks {
            get {
                object obj = ResourceManager.GetObject("floppy_disks", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap floppy_disks16 {
            get {
                object obj = ResourceManager.GetObject("floppy_disks16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap flower_blue {
            get {
                object obj = ResourceManager.GetObject("flower_blue", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap flower_red {
            get {
                object obj = ResourceManager.GetObject("flower_red", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap flower_white {
            get {
                object obj = ResourceManager.GetObject("flower_white", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap flower_yellow {
            get {
                object obj = ResourceManager.GetObject("flower_yellow", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap folder {
            get {
                object obj = ResourceManager.GetObject("folder", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap folder_closed {
            get {
                object obj = ResourceManager.GetObject("folder_closed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap folder_closed1 {
            get {
                object obj = ResourceManager.GetObject("folder_closed1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap folder_into {
            get {
                object obj = ResourceManager.GetObject("folder_into", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap folder_open16 {
            get {
                object obj = ResourceManager.GetObject("folder_open16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap folder_out {
            get {
                object obj = ResourceManager.GetObject("folder_out", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap folder_out1 {
            get {
                object obj = ResourceManager.GetObject("folder_out1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap folder_window {
            get {
                object obj = ResourceManager.GetObject("folder_window", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap folder_window1 {
            get {
                object obj = ResourceManager.GetObject("folder_window1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap folder16 {
            get {
                object obj = ResourceManager.GetObject("folder16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap font {
            get {
                object obj = ResourceManager.GetObject("font", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap font1 {
            get {
                object obj = ResourceManager.GetObject("font1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap FontDec {
            get {
                object obj = ResourceManager.GetObject("FontDec", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap FontIncr {
            get {
                object obj = ResourceManager.GetObject("FontIncr", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        public static System.Drawing.Icon fontLarger {
            get {
                object obj = ResourceManager.GetObject("fontLarger", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FontMenuItem::Font.
        /// </summary>
        public static string FontMenuItem {
            get {
                return ResourceManager.GetString("FontMenuItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        public static System.Drawing.Icon Fonts {
            get {
                object obj = ResourceManager.GetObject("Fonts", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap fonts2 {
            get {
                object obj = ResourceManager.GetObject("fonts2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        public static System.Drawing.Icon fontsmallers {
            get {
                object obj = ResourceManager.GetObject("fontsmallers", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap footer {
            get {
                object obj = ResourceManager.GetObject("footer", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap forbidden {
            get {
                object obj = ResourceManager.GetObject("forbidden", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Forcefit {
            get {
                object obj = ResourceManager.GetObject("Forcefit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Force User Comment On All Entries.
        /// </summary>
        public static string ForceUserCommentOnAllResultLogEntries {
            get {
                return ResourceManager.GetString("ForceUserCommentOnAllResultLogEntries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Force User Password On Startup.
        /// </summary>
        public static string ForceUserPasswordOnStartup {
            get {
                return ResourceManager.GetString("ForceUserPasswordOnStartup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap form_green {
            get {
                object obj = ResourceManager.GetObject("form_green", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap form_green1 {
            get {
                object obj = ResourceManager.GetObject("form_green1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap form_green2 {
            get {
                object obj = ResourceManager.GetObject("form_green2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap FormHeader {
            get {
                object obj = ResourceManager.GetObject("FormHeader", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap FreqSweep {
            get {
                object obj = ResourceManager.GetObject("FreqSweep", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Frequency Sweep.
        /// </summary>
        public static string FrequencySweep {
            get {
                return ResourceManager.GetString("FrequencySweep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap FS {
            get {
                object obj = ResourceManager.GetObject("FS", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap FTHideHarmonics16 {
            get {
                object obj = ResourceManager.GetObject("FTHideHarmonics16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap FTHideHarmonics161 {
            get {
                object obj = ResourceManager.GetObject("FTHideHarmonics161", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap FTShowHarmonics16 {
            get {
                object obj = ResourceManager.GetObject("FTShowHarmonics16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap FTToFrequencySpectrumTransformation32 {
            get {
                object obj = ResourceManager.GetObject("FTToFrequencySpectrumTransformation32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap FTToOscillationTransformation32 {
            get {
                object obj = ResourceManager.GetObject("FTToOscillationTransformation32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap FTToTransientTransformation32 {
            get {
                object obj = ResourceManager.GetObject("FTToTransientTransformation32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap FullScale16 {
            get {
                object obj = ResourceManager.GetObject("FullScale16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap FullScalet {
            get {
                object obj = ResourceManager.GetObject("FullScalet", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Abs::Absolute Value.
        /// </summary>
        public static string Function_Abs {
            get {
                return ResourceManager.GetString("Function_Abs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Acos::Arccosine.
        /// </summary>
        public static string Function_Acos {
            get {
                return ResourceManager.GetString("Function_Acos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Acosh::Inverse hyperbolic cosine.
        /// </summary>
        public static string Function_Acosh {
            get {
                return ResourceManager.GetString("Function_Acosh", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add::Addition.
        /// </summary>
        public static string Function_Add {
            get {
                return ResourceManager.GetString("Function_Add", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Asin::Arcsine.
        /// </summary>
        public static string Function_Asin {
            get {
                return ResourceManager.GetString("Function_Asin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Asinh::Inverse hyperbolic sine.
        /// </summary>
        public static string Function_Asinh {
            get {
                return ResourceManager.GetString("Function_Asinh", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Atan::Arctangent.
        /// </summary>
        public static string Function_Atan {
            get {
                return ResourceManager.GetString("Function_Atan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Atan2::Arctangent2 (account for both sin and cos).
        /// </summary>
        public static string Function_Atan2 {
            get {
                return ResourceManager.GetString("Function_Atan2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BigMul::Multiply (avoiding truncation).
        /// </summary>
        public static string Function_BigMul {
            get {
                return ResourceManager.GetString("Function_BigMul", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ceiling::Round to higher.
        /// </summary>
        public static string Function_Ceiling {
            get {
                return ResourceManager.GetString("Function_Ceiling", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cos::Cosine.
        /// </summary>
        public static string Function_Cos {
            get {
                return ResourceManager.GetString("Function_Cos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cosh::Hyperbolic cosine.
        /// </summary>
        public static string Function_Cosh {
            get {
                return ResourceManager.GetString("Function_Cosh", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Degrees::Convert deg to rad.
        /// </summary>
        public static string Function_Degrees {
            get {
                return ResourceManager.GetString("Function_Degrees", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Divide::Divide.
        /// </summary>
        public static string Function_Divide {
            get {
                return ResourceManager.GetString("Function_Divide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DivRem::Divide with Remainder.
        /// </summary>
        public static string Function_DivRem {
            get {
                return ResourceManager.GetString("Function_DivRem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to E::Returns e.
        /// </summary>
        public static string Function_E {
            get {
                return ResourceManager.GetString("Function_E", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exp::Exponential.
        /// </summary>
        public static string Function_Exp {
            get {
                return ResourceManager.GetString("Function_Exp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to First::First.
        /// </summary>
        public static string Function_First {
            get {
                return ResourceManager.GetString("Function_First", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Floor::Round to lower.
        /// </summary>
        public static string Function_Floor {
            get {
                return ResourceManager.GetString("Function_Floor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IEEERemainder::Remainder.
        /// </summary>
        public static string Function_IEEERemainder {
            get {
                return ResourceManager.GetString("Function_IEEERemainder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last::Last.
        /// </summary>
        public static string Function_Last {
            get {
                return ResourceManager.GetString("Function_Last", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ln::Natural log.
        /// </summary>
        public static string Function_Ln {
            get {
                return ResourceManager.GetString("Function_Ln", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Log::Log with base ..
        /// </summary>
        public static string Function_Log {
            get {
                return ResourceManager.GetString("Function_Log", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Log10::Decimal log.
        /// </summary>
        public static string Function_Log10 {
            get {
                return ResourceManager.GetString("Function_Log10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max::Maximum.
        /// </summary>
        public static string Function_Max {
            get {
                return ResourceManager.GetString("Function_Max", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Min::Minimum.
        /// </summary>
        public static string Function_Min {
            get {
                return ResourceManager.GetString("Function_Min", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiply::Multiply.
        /// </summary>
        public static string Function_Multiply {
            get {
                return ResourceManager.GetString("Function_Multiply", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PI::Returns pi.
        /// </summary>
        public static string Function_PI {
            get {
                return ResourceManager.GetString("Function_PI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pow::Power.
        /// </summary>
        public static string Function_Pow {
            get {
                return ResourceManager.GetString("Function_Pow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Power::Power.
        /// </summary>
        public static string Function_Power {
            get {
                return ResourceManager.GetString("Function_Power", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Radians::Convert rad to deg.
        /// </summary>
        public static string Function_Radians {
            get {
                return ResourceManager.GetString("Function_Radians", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Round::Round.
        /// </summary>
        public static string Function_Round {
            get {
                return ResourceManager.GetString("Function_Round", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sign::Sign [-1..1].
        /// </summary>
        public static string Function_Sign {
            get {
                return ResourceManager.GetString("Function_Sign", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sin::Sine.
        /// </summary>
        public static string Function_Sin {
            get {
                return ResourceManager.GetString("Function_Sin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sinh::Hyperbolic sine.
        /// </summary>
        public static string Function_Sinh {
            get {
                return ResourceManager.GetString("Function_Sinh", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sqrt::Square Root.
        /// </summary>
        public static string Function_Sqrt {
            get {
                return ResourceManager.GetString("Function_Sqrt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Substract::Subtraction.
        /// </summary>
        public static string Function_Subtract {
            get {
                return ResourceManager.GetString("Function_Subtract", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tan::Tangent.
        /// </summary>
        public static string Function_Tan {
            get {
                return ResourceManager.GetString("Function_Tan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Truncate::Round to zero.
        /// </summary>
        public static string Function_Truncate {
            get {
                return ResourceManager.GetString("Function_Truncate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gap.
        /// </summary>
        public static string GapPanelTitle {
            get {
                return ResourceManager.GetString("GapPanelTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap gear_stop {
            get {
                object obj = ResourceManager.GetObject("gear_stop", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap gear_view {
            get {
                object obj = ResourceManager.GetObject("gear_view", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap gear_view1 {
            get {
                object obj = ResourceManager.GetObject("gear_view1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap gears {
            get {
                object obj = ResourceManager.GetObject("gears", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap gears1 {
            get {
                object obj = ResourceManager.GetObject("gears1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap gears2 {
            get {
                object obj = ResourceManager.GetObject("gears2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Generate new report From Template.
        /// </summary>
        public static string GenerateNewReportFromTemplate {
            get {
                return ResourceManager.GetString("GenerateNewReportFromTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export new Report.
        /// </summary>
        public static string GenerateReports {
            get {
                return ResourceManager.GetString("GenerateReports", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geometry color for findbar highlighting.
        /// </summary>
        public static string GeometryBarColor_Description {
            get {
                return ResourceManager.GetString("GeometryBarColor_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geometry color.
        /// </summary>
        public static string GeometryBarColor_DisplayName {
            get {
                return ResourceManager.GetString("GeometryBarColor_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reload Geometry.
        /// </summary>
        public static string GeometryBarReload {
            get {
                return ResourceManager.GetString("GeometryBarReload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reload Experiment&apos;s Sample Geometry.
        /// </summary>
        public static string GeometryBarSampleReload {
            get {
                return ResourceManager.GetString("GeometryBarSampleReload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gap.
        /// </summary>
        public static string GeometryGap {
            get {
                return ResourceManager.GetString("GeometryGap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Geometry Tab failed to initializing. Changes made to this tab will not be applied one the current method..
        /// </summary>
        public static string GeometryInitializationFailed {
            get {
                return ResourceManager.GetString("GeometryInitializationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap geometrymanager16 {
            get {
                object obj = ResourceManager.GetObject("geometrymanager16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name .
        /// </summary>
        public static string GeometryName {
            get {
                return ResourceManager.GetString("GeometryName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to检索.
        /// </summary>
        public static string GeometrySelectText {
            get {
                return ResourceManager.GetString("GeometrySelectText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geometry.
        /// </summary>
        public static string GeometryTitle {
            get {
                return ResourceManager.GetString("GeometryTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type .
        /// </summary>
        public static string GeometryType {
            get {
                return ResourceManager.GetString("GeometryType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ghost {
            get {
                object obj = ResourceManager.GetObject("ghost", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ghostdoc {
            get {
                object obj = ResourceManager.GetObject("ghostdoc", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to GlobalSetting::Global.
        /// </summary>
        public static string GlobalSetting {
            get {
                return ResourceManager.GetString("GlobalSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap GotoActive {
            get {
                object obj = ResourceManager.GetObject("GotoActive", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap GoToCurrentLineLocation_16x {
            get {
                object obj = ResourceManager.GetObject("GoToCurrentLineLocation_16x", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap gotopoint {
            get {
                object obj = ResourceManager.GetObject("gotopoint", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap gotopoint1 {
            get {
                object obj = ResourceManager.GetObject("gotopoint1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap graph_edge {
            get {
                object obj = ResourceManager.GetObject("graph_edge", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap graph_edge_curved {
            get {
                object obj = ResourceManager.GetObject("graph_edge_curved", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap graph_edge_directed {
            get {
                object obj = ResourceManager.GetObject("graph_edge_directed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap graph_edge_generate {
            get {
                object obj = ResourceManager.GetObject("graph_edge_generate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap graph_edge_Generate2 {
            get {
                object obj = ResourceManager.GetObject("graph_edge_Generate2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap graph_edge_generated {
            get {
                object obj = ResourceManager.GetObject("graph_edge_generated", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap graph_edge_generated1 {
            get {
                object obj = ResourceManager.GetObject("graph_edge_generated1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap graph_edge_Shifted {
            get {
                object obj = ResourceManager.GetObject("graph_edge_Shifted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Graph Accept Command.
        /// </summary>
        public static string GraphAcceptCommand {
            get {
                return ResourceManager.GetString("GraphAcceptCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Action Occured.
        /// </summary>
        public static string GraphActionOccurredFailed {
            get {
                return ResourceManager.GetString("GraphActionOccurredFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Action Zone was unable to remove. Send a Proxy reference..
        /// </summary>
        public static string GraphActionZoneRemoveFailed {
            get {
                return ResourceManager.GetString("GraphActionZoneRemoveFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to Log an Annotation.
        /// </summary>
        public static string GraphAnnotationTextLogFailed {
            get {
                return ResourceManager.GetString("GraphAnnotationTextLogFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap GraphAutoSmall {
            get {
                object obj = ResourceManager.GetObject("GraphAutoSmall", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Available Object is not Changed. Send a Proxy Reference..
        /// </summary>
        public static string GraphAvailableObjectsChangedFailed {
            get {
                return ResourceManager.GetString("GraphAvailableObjectsChangedFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Axis Setting is not Changed. Send a Proxy Reference..
        /// </summary>
        public static string GraphAxisSettingsChangedFailed {
            get {
                return ResourceManager.GetString("GraphAxisSettingsChangedFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Graph Axis Units Override Change Failed.
        /// </summary>
        public static string GraphAxisUnitsOverrideChangedFailed {
            get {
                return ResourceManager.GetString("GraphAxisUnitsOverrideChangedFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Cursor is not Moved Command. Send a Proxy Reference..
        /// </summary>
        public static string GraphCursorMovedFailed {
            get {
                return ResourceManager.GetString("GraphCursorMovedFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The graph curve model is not Moved Command. .
        /// </summary>
        public static string GraphCurvesCurveMovedFailed {
            get {
                return ResourceManager.GetString("GraphCurvesCurveMovedFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Graph Curve Display setting is not Moved Command. .
        /// </summary>
        public static string GraphCurvesDisplaySettingsChangedFailed {
            get {
                return ResourceManager.GetString("GraphCurvesDisplaySettingsChangedFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap GraphCustomSmall {
            get {
                object obj = ResourceManager.GetObject("GraphCustomSmall", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}:All the data {0} is aggregated into a Table..
        /// </summary>
        public static string GraphDataTableHelper_AllData_logmessage {
            get {
                return ResourceManager.GetString("GraphDataTableHelper_AllData_logmessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Graph Data is aggregated into a Table Over Specified Interval.
        /// </summary>
        public static string GraphDataTableHelper_Interval_Logmessage {
            get {
                return ResourceManager.GetString("GraphDataTableHelper_Interval_Logmessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Graph Displayed Variable is not Changed. Send a Proxy Reference..
        /// </summary>
        public static string GraphDisplayedVariablesChangedFailed {
            get {
                return ResourceManager.GetString("GraphDisplayedVariablesChangedFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Graph Drag dropped is failed. Send a Proxy Reference..
        /// </summary>
        public static string GraphDragDropFailed {
            get {
                return ResourceManager.GetString("GraphDragDropFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Graph Drag is Entered is failed. Send a Proxy Reference..
        /// </summary>
        public static string GraphDragEnterFailed {
            get {
                return ResourceManager.GetString("GraphDragEnterFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Graph EndCursor Moving is failed. Please Send a Proxy Reference..
        /// </summary>
        public static string GraphEndCursorMovingFailed {
            get {
                return ResourceManager.GetString("GraphEndCursorMovingFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap GraphMergeByTime24 {
            get {
                object obj = ResourceManager.GetObject("GraphMergeByTime24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap GraphMergeByTime32 {
            get {
                object obj = ResourceManager.GetObject("GraphMergeByTime32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Graph Model Appearance Preference Change Failed. Please Send a Proxy Reference..
        /// </summary>
        public static string GraphModelAppearanceChangedFailed {
            get {
                return ResourceManager.GetString("GraphModelAppearanceChangedFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Graph Model Cursor List is not Changed. Send a Proxy Reference..
        /// </summary>
        public static string GraphModelCursorListChangedFailed {
            get {
                return ResourceManager.GetString("GraphModelCursorListChangedFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Graph Model Finished is not Changed. Send a Proxy Reference..
        /// </summary>
        public static string GraphModelFinishedFailed {
            get {
                return ResourceManager.GetString("GraphModelFinishedFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Graph Label Visibility is not Changed. Send a Proxy Reference..
        /// </summary>
        public static string GraphModelLabelVisibilityChangedFailed {
            get {
                return ResourceManager.GetString("GraphModelLabelVisibilityChangedFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Graph Model Parameter is not Changed. Send a Proxy Reference..
        /// </summary>
        public static string GraphModelParameterChangedFailed {
            get {
                return ResourceManager.GetString("GraphModelParameterChangedFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Graph Model Point Values is not Changed. Send a Proxy Reference..
        /// </summary>
        public static string GraphModelPointValuesChangedFailed {
            get {
                return ResourceManager.GetString("GraphModelPointValuesChangedFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Graph Model Secondary Cursor List is not Changed.  Please Send a Proxy Reference..
        /// </summary>
        public static string GraphModelSecondaryCursorListChangedFailed {
            get {
                return ResourceManager.GetString("GraphModelSecondaryCursorListChangedFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Graph Mouse Double Clicked is not Changed. Send a Proxy Reference..
        /// </summary>
        public static string GraphMouseDoubleClickFailed {
            get {
                return ResourceManager.GetString("GraphMouseDoubleClickFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to Open Graph Settings File.
        /// </summary>
        public static string GraphPanelFailedToOpenSettingsFileTitle {
            get {
                return ResourceManager.GetString("GraphPanelFailedToOpenSettingsFileTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to Open Variables File.
        /// </summary>
        public static string GraphPanelFailedToOpenVariablesFile {
            get {
                return ResourceManager.GetString("GraphPanelFailedToOpenVariablesFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not locate the specified file..
        /// </summary>
        public static string GraphPanelFileMissingError {
            get {
                return ResourceManager.GetString("GraphPanelFileMissingError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load Graph Presentation Settings.
        /// </summary>
        public static string GraphPanelLoadPresentationSettings {
            get {
                return ResourceManager.GetString("GraphPanelLoadPresentationSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load Graph Settings.
        /// </summary>
        public static string GraphPanelLoadSettingsTitle {
            get {
                return ResourceManager.GetString("GraphPanelLoadSettingsTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to Save Presentation Settings.
        /// </summary>
        public static string GraphPanelSavePresentationSettingsFailedTitle {
            get {
                return ResourceManager.GetString("GraphPanelSavePresentationSettingsFailedTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save Graph Settings.
        /// </summary>
        public static string GraphPanelSaveSettingsTitle {
            get {
                return ResourceManager.GetString("GraphPanelSaveSettingsTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ERROR.
        /// </summary>
        public static string GraphPanelToolTip {
            get {
                return ResourceManager.GetString("GraphPanelToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap GraphPredefined16 {
            get {
                object obj = ResourceManager.GetObject("GraphPredefined16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap GraphPreferences {
            get {
                object obj = ResourceManager.GetObject("GraphPreferences", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Presentation files (*.trgsp)|*.trgsp|Settings files (*.trgraph)|*.trgraph|All files (*.*)|*.*.
        /// </summary>
        public static string GraphPresentationFilter {
            get {
                return ResourceManager.GetString("GraphPresentationFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Graph Properties is not Changed. Send a Proxy Reference..
        /// </summary>
        public static string GraphPropertiesChangedFailed {
            get {
                return ResourceManager.GetString("GraphPropertiesChangedFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Graph Reject Command is Failed.
        /// </summary>
        public static string GraphRejectCommand {
            get {
                return ResourceManager.GetString("GraphRejectCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Graph Selection Change Command is not Changed. Send a Proxy Reference..
        /// </summary>
        public static string GraphSelectionChangedFailed {
            get {
                return ResourceManager.GetString("GraphSelectionChangedFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Graph ShowPropreties is not Changed. Send a Proxy Reference..
        /// </summary>
        public static string GraphShowPropertiesFailed {
            get {
                return ResourceManager.GetString("GraphShowPropertiesFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Graph Special Curve Settings is not Changed. Send a Proxy Reference.
        /// </summary>
        public static string GraphSpecialCurvesSettingsReplacedFailed {
            get {
                return ResourceManager.GetString("GraphSpecialCurvesSettingsReplacedFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Graph Stacking Curves.
        /// </summary>
        public static string GraphStackingCurves {
            get {
                return ResourceManager.GetString("GraphStackingCurves", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap graphTab {
            get {
                object obj = ResourceManager.GetObject("graphTab", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reloading data might discard any unsaved data..
        /// </summary>
        public static string GraphTab_ReloadData_Text {
            get {
                return ResourceManager.GetString("GraphTab_ReloadData_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reload experiment data.
        /// </summary>
        public static string GraphTab_ReloadData_Title {
            get {
                return ResourceManager.GetString("GraphTab_ReloadData_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap graphTabRunning {
            get {
                object obj = ResourceManager.GetObject("graphTabRunning", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Graph Title Text is not Changed. Send a Proxy Reference..
        /// </summary>
        public static string GraphTitleTextChangedFailed {
            get {
                return ResourceManager.GetString("GraphTitleTextChangedFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap GraphVariables {
            get {
                object obj = ResourceManager.GetObject("GraphVariables", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Graph Variable Selection.
        /// </summary>
        public static string GraphVariableSelectionTitle {
            get {
                return ResourceManager.GetString("GraphVariableSelectionTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Variable file (.txt)|*.txt|All files (*.*)|*.*.
        /// </summary>
        public static string GraphVariablesFilter {
            get {
                return ResourceManager.GetString("GraphVariablesFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Grip {
            get {
                object obj = ResourceManager.GetObject("Grip", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Instrument Serial Number.
        /// </summary>
        public static string GroupBy_InstrumentSerialNumber {
            get {
                return ResourceManager.GetString("GroupBy_InstrumentSerialNumber", resourceCulture);
            }
        }
    }
}
