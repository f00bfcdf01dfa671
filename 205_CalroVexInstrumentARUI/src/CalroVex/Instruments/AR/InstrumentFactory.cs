using System;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.XmlRpc;
using IInstrument = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrument;
using IInstrumentFactory = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrumentFactory;

namespace CalroVex.Instruments.AR
{
   /// <summary>
   /// This class returns the AR instrument class.
   /// </summary>
   public class InstrumentFactory : IInstrumentFactory
    {
       /// <returns>A reference to the instrument communication class</returns>
       public IInstrument CreateInstrument(INST_ACCESS instAccess)
        {
           // verify this is an AR instrument
           string curType = instAccess.type;
           // A hyphen can't be used in an enum, remove it if it has one.
           int index = curType.IndexOf('-');
           // Only the first hyphen is removed, so a type name holding more than one hyphen will
           // not parse.
           if (index >= 0)
               curType = curType.Remove(index, 1);

           // check if offline, IP address will be string.empty
           string theIP = instAccess.offline ? string.Empty : instAccess.dotIP;

           // The type name is matched against the enum members after upper-casing, so the incoming
           // spelling's case does not matter.
           InstrumentType theInstType;
           try
           {
               theInstType = (InstrumentType)Enum.Parse(typeof(InstrumentType), curType.ToUpper());
           }
           catch (Exception)
           {
               // A name that matches no InstrumentType member makes Enum.Parse throw; this factory
               // then reports no instrument rather than failing.
               return null;
           }
           // Only the listed models get a communication object; any other parsed type falls
           // through to null.
           switch (theInstType)
           {
               case InstrumentType.DHR:
               case InstrumentType.AresG2:
               case InstrumentType.AresG3:
               case InstrumentType.DHR_WHISPER:
               case InstrumentType.DHR_ADVANCED:
               case InstrumentType.DHR_PLUS:
               case InstrumentType.TWIN_DHR:
               case InstrumentType.TWIN_DHR_ADVANCED:
               case InstrumentType.TWIN_DHR_PLUS:
               case InstrumentType.HR30:
               case InstrumentType.DHR1:
               case InstrumentType.DHR2:
               case InstrumentType.DHR3:
               case InstrumentType.HR10:
               case InstrumentType.HR20:
               // An offline instrument is passed an empty IP address, as set above.
               return new InstrumentARUI.ArInstrumentUiWrapper(theInstType,theIP,MainApp.App.Prefs, instAccess.instSerialNo).Instrument;
           }
           return null; // Did not find requested instrument version 
       }
   }
}
