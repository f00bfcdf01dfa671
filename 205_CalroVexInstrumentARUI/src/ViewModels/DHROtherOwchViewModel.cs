/*
 * Supplies the Owch procedure with its termination and equilibrium lists, a fixed set of
 * rate-divider choices and a transient-data flag. The constructor fills RateDividers with eleven
 * items and copies the instrument's transient-data capability into a backing field. The property
 * setter lets that flag change later, with a notification.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;

namespace CalroVex.InstrumentARUI.ViewModels
{
    internal class DHROtherOwchViewModel : BaseDHRProcedureViewModel
    {
        public DHROtherOwchViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, IInstrumentAr instrument)
            : base(doc, scalars, limits, instrument)
        {
            // Each Item pairs display text with a divider from 0 to 10. The text shows the
            // approximate rate halving at each step, from 976 points/s at 0 down to 1 point/s at
            // 10.
            RateDividers = new ObservableCollection<Item>
            {
                new Item("0 (976 points/s approximately)", 0),
                new Item("1 (488 points/s approximately)", 1),
                new Item("2 (244 points/s approximately)", 2),
                new Item("3 (122 points/s approximately)", 3),
                new Item("4 (61 points/s approximately)", 4),
                new Item("5 (30 points/s approximately)", 5),
                new Item("6 (15 points/s approximately)", 6),
                new Item("7 (8 points/s approximately)", 7),
                new Item("8 (4 points/s approximately)", 8),
                new Item("9 (2 points/s approximately)", 9),
                new Item("10 (1 points/s approximately)", 10)
            };
            // Unlike the oscillation view models, which take this flag as a constructor argument,
            // this one reads it from the instrument's SupportsTransientData capability.
            _supportTransientDataCollection = instrument.Supports(InstrumentCapability.SupportsTransientData);

        }

        public IScalarScalarListProperty TerminationVariables { get { return ScalarListScalars["ARProcedureOscTerminationVariables"]; } }
        public IScalarScalarListProperty EquilibriumVariables { get { return ScalarListScalars["ARProcedureOscEquilibriumVariables"]; } }
        public ObservableCollection<Item> RateDividers { get; set; }


        bool _supportTransientDataCollection;
        public bool SupportTransientDataCollection
        {
            get { return _supportTransientDataCollection; }
            // Raising the notification lets bindings update if the flag is changed after
            // construction.
            set { _supportTransientDataCollection = value; RaisePropertyChanged("SupportTransientDataCollection"); }
        }

        /// <summary>
        /// A plain pair used for the rate-divider list: Name is display text and Value is the
        /// divider number.
        /// </summary>
        public class Item
        {
            public string Name { get; set; }
            public int Value { get; set; }
            public Item(string name, int value)
            {
                Name = name;
                Value = value;
            }

        }
    }
}
