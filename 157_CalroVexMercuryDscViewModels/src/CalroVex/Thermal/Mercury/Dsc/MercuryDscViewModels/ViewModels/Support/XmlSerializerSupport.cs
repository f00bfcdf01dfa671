using System;
using System.IO;
using System.Xml.Serialization;
using CalroVex.Utils;

namespace CalroVex.Thermal.Mercury.Dsc.MercuryDscViewModels.ViewModels.Support
{
   /// <summary>
   /// Support methods for deserializing and serializing data to disk using XML
   /// </summary>
   public static class XmlSerializerSupport
   {
      public const string FAILED_READ_ERROR = "Failed to read EasyMass data";
      public const string FAILED_WRITE_ERROR = "Failed to write EasyMass data";

      /// <summary>
      /// Serialize the given object to the file specified
      /// </summary>
      /// <typeparam name="T"></typeparam>
      /// <param name="filename"></param>
      /// <param name="obj"></param>
      public static void Serialize<T>(string filename, T obj)
      {
         try
         {
            // FileMode.Create truncates any existing file. If serialization fails partway, the
            // earlier contents are already gone.
            using (Stream stream = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None))
            using (BufferedStream buffer = new BufferedStream(stream))
            using (StreamWriter writer = new StreamWriter(stream))
            {
               // Creating an XmlSerializer for type T is costly the first time. Later calls for
               // the same T reuse the generated assembly.
               XmlSerializer serializer = new XmlSerializer(typeof(T));
               serializer.Serialize(writer, obj);
            }
         }
         catch (Exception ex)
         {
            // Write failures are reported without a dialog and are not rethrown. Callers cannot
            // tell that the save failed.
            MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, (ushort)10443, FAILED_WRITE_ERROR, ex, false);
         }
      }

      /// <summary>
      /// Deserialize the given file into an object of the given type
      /// </summary>
      /// <typeparam name="T"></typeparam>
      /// <param name="filename"></param>
      /// <param name="value"></param>
      /// <returns></returns>
      public static bool TryDeserialize<T>(string filename, out T value)
      {
         // A missing file returns false without raising a notification. Only a failed read of an
         // existing file is reported.
         if (File.Exists(filename))
         {
            try
            {
               using (Stream stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
               using (BufferedStream buffer = new BufferedStream(stream))
               using (StreamReader reader = new StreamReader(stream))
               {
                  XmlSerializer deserializer = new XmlSerializer(typeof(T));
                  value = (T)deserializer.Deserialize(reader);
                  return true;
               }
            }
            catch (Exception ex)
            {
               // Malformed XML or a type mismatch ends up here. Value is reset to default, so
               // callers must check the return value.
               MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, (ushort)10444, FAILED_READ_ERROR, ex, false);
               value = default;
               return false;
            }
         }

         value = default;
         return false;
      }
   }
}
