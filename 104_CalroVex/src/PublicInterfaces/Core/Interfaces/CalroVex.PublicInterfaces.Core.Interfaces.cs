using System;
using System.Collections.Generic;

namespace CalroVex.Common.PublicInterfaces.Core.Interfaces
{
    using CalroVex.Common.PublicInterfaces.Core.Enums;
    using CalroVex.Common.PublicInterfaces.Core.Delegates;
    using CalroVex.Common.PublicInterfaces.Utils.Enums;

    /// <summary>
    /// Allows setting/getting of a value. 
    /// </summary>
    public interface IAccessor<T>
    {
        /// <summary>
        /// Gets or sets a value.
        /// </summary>
        T Value { get; set; }
    }

    /// <summary>
    /// Supports clearing of contents
    /// </summary>
    public interface IClearable
    {
        /// <summary>
        /// Removes all contents
        /// </summary>
        /// <returns>True if successful, false if not.</returns>
        bool Clear();
    }

    /// <summary>
    /// Represent a color in ARGB format.
    /// </summary>
    public interface IColor
    {
        /// <summary>
        /// Sets the ARGB format color.
        /// </summary>
        /// <param name="A">The alpha value.</param>
        /// <param name="R">The red value.</param>
        /// <param name="G">The green value.</param>
        /// <param name="B">The blue value.</param>
        void SetARGB(byte A, byte R, byte G, byte B);

        /// <summary>
        /// Gets the alpha value.
        /// </summary>
        byte A { get; }

        /// <summary>
        /// Gets the red value.
        /// </summary>
        byte R { get; }

        /// <summary>
        /// Gets the green value.
        /// </summary>
        byte G { get; }

        /// <summary>
        /// Gets the blue value.
        /// </summary>
        byte B { get; }
    }

    /// <summary>
    /// Supports the get/set of values in a defined context.
    /// </summary>
    public interface IContextAccessor<TValue, TContext>
    {
        /// <summary>
        /// Sets a value in a defined context.
        /// </summary>
        /// <param name="value">The value</param>
        /// <param name="context">The context</param>
        void SetValue(TValue value, TContext context);

        /// <summary>
        /// Gets a value in a defined context.
        /// </summary>
        /// <param name="context">The context</param>
        TValue GetValue(TContext context);
    }

    /// <summary>
    /// Converts an object of one type to another.
    /// </summary>
    public interface IConverter<A, B>
    {
        /// <summary>
        /// Converts an object of type A to type B.
        /// </summary>
        B Convert(A value);

        /// <summary>
        /// Converts an object of type B to type A.
        /// </summary>
        A ConvertBack(B value);
    }

    /// <summary>
    /// Supports cut/copy/paste operations.
    /// </summary>
    public interface IEditable
    {
        /// <summary>
        /// Determines if cut operation can be done.
        /// </summary>
        bool CanCut { get; }

        /// <summary>
        /// Determines if copy operation can be done.
        /// </summary>
        bool CanCopy { get; }

        /// <summary>
        /// Determines if paste operation can be done.
        /// </summary>
        bool CanPaste { get; }

        /// <summary>
        /// Performs a cut operation.
        /// </summary>
        void Cut();

        /// <summary>
        /// Performs a copy operation.
        /// </summary>
        void Copy();

        /// <summary>
        /// Performs a paste operation.
        /// </summary>
        void Paste();
    }

    /// <summary>
    /// Supports the export/import of contents usin a specified format.
    /// </summary>
    public interface IExportable<T>
    {
        /// <summary>
        /// Imports contents from a file.
        /// </summary>
        void Import(T exportFormat, string path);

        /// <summary>
        /// Exports contains to a file.
        /// </summary>
        void Export(T exportFormat, string path);
    }

    /// <summary>
    /// Determines the creation of a type.
    /// </summary>
    public interface IFactory
    {
        /// <summary>
        /// Returns an instance of T. How it is created or cached is up to the implementation.
        /// </summary>
        T Resolve<T>();
    }

    /// <summary>
    /// Supports the creation of types requiring parameters.
    /// </summary>
    public interface IFactory2 : IFactory
    {
        /// <summary>
        /// Like Resolve of T, but passes args to the creation. Their order must match what the
        /// implementation expects.
        /// </summary>
        T Resolve<T>(object[] args);
    }

    /// <summary>
    /// Supports increment/decrement operations on a value.
    /// </summary>
    public interface IIncrementable<T>
    {
        /// <summary>
        /// Gets or sets a value.
        /// </summary>
        T Value { get; set; }
        
        /// <summary>
        /// Applies increment operation on the value.
        /// </summary>
        void Inc();
        
        /// <summary>
        /// Applies decrement operation on the value.
        /// </summary>
        void Dec();
    }

    /// <summary>
    /// Supports insert/delete operations.
    /// </summary>
    public interface IInsertDelete
    {
        /// <summary>
        /// Determines if an insert operation can be done.
        /// </summary>
        bool CanInsert { get; }

        /// <summary>
        /// Determines if a delete operation can be done.
        /// </summary>
        bool CanDelete { get; }

        /// <summary>
        /// Callers should check CanInsert and CanDelete before calling these.
        /// </summary>
        void Insert();
        void Delete();
    }

    /// <summary>
    /// Supports insert operations.
    /// </summary>
    public interface IInsert<T>
    {
        /// <summary>
        /// Determines if an insert operation can be done.
        /// </summary>
        bool CanInsert { get; }

        /// <summary>
        /// Callers should check CanInsert before calling this.
        /// </summary>
        void Insert(T obj);
    }

    /// <summary>
    /// Provides access to the Notification Service
    /// </summary>
    public interface INotifyable2
    {
        /// <summary>
        /// Sends a Notification dialog to the GUI unless the Notification service decides that the particular message does not bear showing
        /// due to an Exception or a particular Notification code having been successfully cleared
        /// </summary>
        /// <param name="level">Error or Warning</param>
        /// <param name="notificationCode">The unique three digit code identifying the issue for documentation purposes</param>
        /// <param name="message">The general or specific message to show</param>
        /// <param name="e">An exception related to the notification that if provided may allow further suppression of the notification</param>
        /// <param name="addPleaseContactTA">Adds a sentence requesting the user to contact support if told to</param>
        /// <param name="waitForUserResponseIfNonUIThread">
        /// 		when set to true the Notification Service to halt further
        ///		execution until the Notification Dialog is responded to.
        /// </param>
        void NotifyDialog(NotificationLevel level, ushort notificationCode, string message, Exception e = null, bool addPleaseContactTA = false, bool waitForUserResponseIfNonUIThread = false, List<ushort> clearingCodes = null);

        /// <summary>
        /// Logs a messages to the Notification Service that will not implicitly show a dialog.
        /// All notifications may be explicitly shown via code by invoking the user notification menu.
        /// </summary>
        /// <param name="level">The type of notification.</param>
        /// <param name="notificationCode">A three-digit number uniquely identifying an issue for documentation and debugging purposes.</param>
        /// <param name="message">The general or specific message to show for this particular notification.</param>
        /// <param name="e">An optional exception which is required for reporting or deeper logging.</param>
        /// <param name="ensureControlVisible">Ensures that the list view control is visible.</param>
        void NotifyNoDialog(NotificationLevel level, ushort notificationCode, string message, Exception e = null, bool ensureControlVisible = false);

        /// <summary>
        /// True while a dialog from NotifyDialog is being shown.
        /// </summary>
        bool NotificationDialogDisplayed { get; }

        /// <summary>
        /// Overload taking an untyped object in the code position and no exception. It has no
        /// optional parameters, so all three arguments are always passed.
        /// </summary>
        void NotifyNoDialog(NotificationLevel error, object notifyReportAddSubTextPartFailed, string v);
    }

    /// <summary>
    /// Provides a value accessor which notifies listeners of value changes.
    /// </summary>
    public interface INotifyingAccessor<T> : IAccessor<T>
    {
        /// <summary>
        /// Notifies listeners when the value changes.
        /// </summary>
        event EventHandler<T> ValueChanged;
    }

    /// <summary>
    /// Provide a means to invoke an operation.
    /// </summary>
    public interface IOperator
    {
        /// <summary>
        /// Invokes the behavior.
        /// </summary>
        void Operate();
    }

    /// <summary>
    /// Represents a point in two dimensions.
    /// </summary>
    public interface IPoint<T>
    {
        /// <summary>
        /// Gets or sets the X value.
        /// </summary>
        T X { get; set; }

        /// <summary>
        /// Gets or sets the Y value.
        /// </summary>
        T Y { get; set; }
    }

    /// <summary>
    /// Supports print operations.
    /// </summary>
    public interface IPrintable
    {
        /// <summary>
        /// Gets a print object.
        /// </summary>
        /// <remarks>Must be cast to System.Drawing.Printing.PrintDocument. This prevents this platform library from having a dependency on System.Drawing</remarks>
        object Print();
    }

    /// <summary>
    /// Supports print operations.
    /// </summary>
    public interface IPrintableEx
    {
        /// <summary>
        /// Gets a print document object.
        /// </summary>
        /// <remarks>Must be cast to System.Drawing.Printing.PrintDocument. This prevents this platform library from having a dependency on System.Drawing</remarks>
        /// <remarks>GetPrintDocument is to be preferred to Print as it provides access to any custom Print document and settings</remarks>
        object GetPrintDocument();

        /// <summary>
        /// Print using a specified print document.
        /// </summary>
        /// <param name="printDocument">Print document to use. Must be cast to System.Drawing.Printing.PrintDocument</param>
        void Print(object printDocument);
    }

    /// <summary>
    /// Represents a rectangle.
    /// </summary>
    public interface IRect<T>
    {
        /// <summary>
        /// Gets or sets the top.
        /// </summary>
        T Top { get; set; }

        /// <summary>
        /// Gets or sets the left value.
        /// </summary>
        T Left { get; set; }

        /// <summary>
        /// Gets or sets the bottom value.
        /// </summary>
        T Bottom { get; set; }

        /// <summary>
        /// Gets or sets the right value.
        /// </summary>
        T Right { get; set; }
    }

    /// <summary>
    /// Supports remove operations.
    /// </summary>
    public interface IRemovable<T>
    {
        /// <summary>
        /// Removes a specified object.
        /// </summary>
        /// <returns>True if successful, false if not.</returns>
        bool Remove(T obj);
    }

    /// <summary>
    /// Represents a request for an object.
    /// </summary>
    public interface IRequest<T>
    {
        /// <summary>
        /// Gets or sets the object queried.
        /// </summary>
        T Object { get; set; }

        /// <summary>
        /// Indicates ability to get the object queried.
        /// </summary>
        bool AllowRequest { get; set; }
    }

    /// <summary>
    /// Supports suspend and resume operations and continue status.
    /// </summary>
    public interface IResumable
    {
        /// <summary>
        /// Suspend and Resume are expected to be called in pairs. Continue reports whether work may
        /// go on.
        /// </summary>
        void Suspend();
        void Resume();
        bool Continue { get; }
    }

    /// <summary>
    /// Supports selection of an object.
    /// </summary>
    public interface ISelectable<T>
    {
        /// <summary>
        /// Selects an object.
        /// </summary>
        void Select(T obj);
    }

    /// <summary>
    /// Represents dimensions.
    /// </summary>
    public interface ISize<T>
    {
        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        T Width { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        T Height { get; set; }
        /// <summary>
        /// Derived from Width and Height. What counts as empty is left to the implementation.
        /// </summary>
        bool IsEmpty { get; }
    }

    /// <summary>
    /// Supports flow of time with elapsed time.
    /// </summary>
    public interface IStopWatch
    {
        /// <summary>
        /// Starts the stop watch.
        /// </summary>
        void Start();
        
        /// <summary>
        /// Restarts the stop watch.
        /// </summary>
        void Restart();

        /// <summary>
        /// Stops the stop watch.
        /// </summary>
        void Stop();
        /// <summary>
        /// The unit is not set by this interface. Callers must agree on it with the implementation.
        /// </summary>
        double ElapsedTime { get; }
    }

    /// <summary>
    /// Provides information about text format.
    /// </summary>
    public interface ITextFormat
    {
        /// <summary>
        /// Gets or sets the font family.
        /// </summary>
        string FontFamily { get; set; }

        /// <summary>
        /// Gets the font size.
        /// </summary>
        IIncrementable<int?> FontSize { get; }

        /// <summary>
        /// Gets or sets the text alignment.
        /// </summary>
        Align Alignment { get; set; }

        /// <summary>
        /// Toggles bold value.
        /// </summary>
        IToggleable<bool?> IsBold { get; }

        /// <summary>
        /// Toggles italic value.
        /// </summary>
        IToggleable<bool?> IsItalic { get; }

        /// <summary>
        /// Toggles underline value.
        /// </summary>
        IToggleable<bool?> IsUnderline { get; }

        /// <summary>
        /// Toggles strikeout value.
        /// </summary>
        IToggleable<bool?> IsStrikeout { get; }

        /// <summary>
        /// Toggles subscript value.
        /// </summary>
        IToggleable<bool?> IsSubscript { get; }

        /// <summary>
        /// Toggles superscript value.
        /// </summary>
        IToggleable<bool?> IsSuperscript { get; }

        /// <summary>
        /// Gets the text ARGB color value.
        /// </summary>
        IAccessor<IColor> TextColor { get; }

        /// <summary>
        /// Get the text ARGB back color value.
        /// </summary>
        IAccessor<IColor> TextBackColor { get; }
    }

    /// <summary>
    /// Monitors the value(s) which can be toggled.
    /// </summary>
    public interface IToggleable<T>
    {
        /// <summary>
        /// Gets the value.
        /// </summary>
        T Value { get; set; }

        /// <summary>
        /// Toggles the value.
        /// </summary>
        T Toggle();
    }
}
