namespace CalroVex.Common.PyThunk
{
   /// <summary>
   /// show Hide modes
   /// </summary>
   public enum ShowHideMode
   {
      /// <summary>
      /// Hide selected variables within selected axes
      /// </summary>
      HideSelected,

      /// <summary>
      /// Hide all variables within selected axes
      /// </summary>
      HideAllVarSelected,

      /// <summary>
      /// Hide unselected variables within selected axes
      /// </summary>
      HideUnSelected,

      /// <summary>
      /// Hide all variables within selected axes
      /// </summary>
      HideAllVarUnSelected,

      /// <summary>
      /// Unhide hidden variables within selected axes
      /// </summary>
      UnHideAll
   }
}
