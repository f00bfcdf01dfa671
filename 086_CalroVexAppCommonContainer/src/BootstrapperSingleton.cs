/*
 * Holds the one shared Prism bootstrapper and starts it the first time it is assigned. Assignment
 * stores the value, then calls Run followed by Init. When the caller is off the UI thread, both
 * calls are marshalled through MainApp.App. Failures from Run are rethrown as plain exceptions
 * with descriptive messages.
 */
using Prism.Events;
using Prism.Modularity;
using System;
using System.Windows.Forms;
using CalroVex.AppCommonBootstrapper;
using CalroVex.Utils;

namespace CalroVex.AppCommonContainer
{
   /// <summary>
   /// A temporary static member holder to keep the new-style Prism AppCommonBootstrapper visible from the
   /// old-school AppCommon facility.
   /// </summary>
   public class BootstrapperSingleton
   {
      private static Bootstrapper _theBootstrapper;
      public static Bootstrapper TheBootstrapper
      {
         get { return _theBootstrapper; }
         set
         {
            // Only the first assignment to an empty holder takes effect; later assignments are
            // ignored, and the stored bootstrapper is not run again.
            if ( _theBootstrapper == null )
            {
               // The value is stored before Run, so if Run throws, the field stays set and later
               // assignments are still ignored.
               _theBootstrapper = value;
               if ( MainApp.App.InvokeRequiredForUI )
               {
                  // Run and Init both execute inside this single UI-thread call, which keeps them
                  // in order.
                  MainApp.App.InvokeForUI( new MethodInvoker( () =>
                                                      {
                                                         try { _theBootstrapper.Run(); }
                                                         catch ( ModuleTypeLoaderNotFoundException exception )
                                                         {
                                                            // Rethrown as a plain Exception whose message
                                                            // carries the module name; the caught exception is
                                                            // not attached as its inner exception.
                                                            throw new Exception( "Prism ModuleTypeLoaderNotFoundException: Module = " + exception.ModuleName );                                                            
                                                         }
                                                         catch ( Exception exception )
                                                         {
                                                            // The message includes the text of the caught
                                                            // exception's InnerException, which becomes empty
                                                            // when that inner exception is null.
                                                            throw new Exception( "Prism Bootstrapper.Run() Failed: " + exception.InnerException );                                                            
                                                         }
                                                         // Reached only when Run returns without throwing.
                                                         _theBootstrapper.Init();
                                                      } ) );
               }
               else
               {
                  try { _theBootstrapper.Run(); }
                  catch ( ModuleTypeLoaderNotFoundException exception )
                  {
                     throw new Exception( "Prism ModuleTypeLoaderNotFoundException: Module = " + exception.ModuleName );
                  }
                  catch ( Exception exception )
                  {
                     throw new Exception( "Prism Bootstrapper.Run() Failed: " + exception.InnerException );
                  }
                  // Same order as the UI-thread branch: Init runs only after Run succeeds.
                  _theBootstrapper.Init();
               }
            }
         }
      }
   }
}
