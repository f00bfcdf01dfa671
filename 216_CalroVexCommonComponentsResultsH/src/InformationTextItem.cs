using System;

namespace CalroVex.CommonComponents.ResultsHandler
{
    using General;
    using InstrumentGeneral;
    /// <summary>
    /// This class is a more speciallized version of the GraphTextItem, which conveys information in a graphical manner about a single data point on that graph.
    /// This information can be user defined, or it can come from a process step retained with that data point.
    /// </summary>
    public class InformationTextItem : GraphTextItem
    {
        #region Ctors
        /// <summary>
        /// Constructor that allows the obvious properties to be immediately filled in.
        /// </summary>
        /// <param name="position">The position of the annotation in graph coordinates</param>
        /// <param name="id">The id of the SetLabLiteVariable to retrieve the text from </param>
        /// <param name="whenToShow">Whether to show this item or not</param>
        public InformationTextItem( GraphTextPosition position , Guid id , GraphTextShow whenToShow ) : base(position , id , whenToShow )
        {
        }

        /// <summary>
        /// Creates a default class that will have to be filled in as appropriate.
        /// </summary>
        public InformationTextItem()
        {
        }

        #endregion
        /// <summary>
        /// This event handler allows for double clicks in a ContentView's information item area to trigger instrument analysis actions, for example.
        /// </summary>
        public EventHandler DoubleClicked;

        #region Public Properties
        /// <summary>
        /// Gets or sets the id of the SetLabLiteVariable that should be retrieved with an API call
        /// </summary>
        public Guid AssociatedVariableId
        {
            // The DoubleClicked handler and the members declared here are not serialized; only the
            // three base-class fields are written, so they are empty after a read.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the id of the relationship SetLabLiteVariable that should be retrieved when double clicking on the SL/CS line 
        /// of the graph.
        /// </summary>
        public Guid AssociatedVariableRelationship
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the warning text to display when the user tries to remove a scalar point using the instrument
        /// triggered analysis mechanism.
        /// </summary>
        public String AnalysesRemoveWarning
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the title of the warning text to display when the user tries to remove a scalar point using the instrument
        /// triggered analysis mechanism.
        /// </summary>
        public String AnalysesRemoveTitle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the id of the scalar identifier variable
        /// </summary>
        public Guid SampleScalarId
        {
            get;
            set;
        }
        /// <summary>
        /// Raises the DoubleClicked event for any subscribers.
        /// </summary>
        /// <param name="obj">The event instigator</param>
        /// <param name="args">The information about what happened</param>
        public void OnDoubleClick( Object obj , EventArgs args )
        {
            // Without this null check, raising the event with no subscribers would throw.
            if ( DoubleClicked != null )
            {
                // DoubleClicked is a public field, not an event, so any caller can replace or
                // invoke it directly.
                DoubleClicked( obj , args );
            }
        }

        #endregion
    }
}
