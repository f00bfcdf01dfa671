using System;

namespace CalroVex.CommonComponents.Graph.Text
{
   /// <summary>
   /// Used to report that the value of TaggedBaseObject Text has changed.
   /// </summary>
   public class TextChangedEventArgs : EventArgs
   {
      /// <summary>
      /// The text prior to the current value.
      /// </summary>
      public string PreviousText { get; set; }

      /// <summary>
      /// If the event was due to inline editing on-screen.
      /// </summary>
      public bool FromInlineEdit { get; set; }
   }
}
