namespace CalroVex.Common.PyThunk
{
   /// <summary>
   /// Enum to describe different data axis Ids
   /// </summary>
   public enum AxisId
   {
      /// <summary>
      /// X Axis ID
      /// </summary>
      X = 0,

      /// <summary>
      /// YLeft Axis ID
      /// </summary>
      YLeft = 1,

      /// <summary>
      /// YRight Axis ID
      /// </summary>
      YRight = 2,

      /// <summary>
      /// Y2Left Axis ID
      /// </summary>
      Y2Left = 3,

      /// <summary>
      /// Y2Right Axis ID
      /// </summary>
      Y2Right = 4
   }
}
