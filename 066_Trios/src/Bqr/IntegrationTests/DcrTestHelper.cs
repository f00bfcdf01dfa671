/*
 * Groups static helpers for integration tests: one shared logger, modal error dialogs, conversion
 * of text to a list of bytes, and text of an exact length generated from a fixed source string.
 * For errors, the exception-only ShowError overload forwards to the formatted one with a null
 * format. Both error overloads capture the current stack, render it through StackTraceToString and
 * end in a blocking MessageBox. For data, GenerateTestData cuts and repeats SOURCE_TEXT, and
 * TextToBytes can turn any string, including that result, into UTF-8 bytes. The only shared state
 * is the static logger and the static SOURCE_TEXT field, both set when the type's static fields
 * are initialized.
 */
using Immutable2;
using System;
using System.Text;
using System.Windows.Forms;

using D = System.Diagnostics;
using SCCE = System.ComponentModel.CancelEventArgs;

using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes.DcrLogger;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;


namespace Trios.Bqr.IntegrationTests
{
    /// <summary>
    /// Declares no instance fields or methods, so every helper is reached through the type name and
    /// no call depends on an object being created first.
    /// </summary>
    internal sealed class DcrTestHelper
    {
        #region Logger Management
        /// <summary>
        /// Created once by the static field initializer, so every caller in the process gets the
        /// same logger object rather than one per test. The initializer runs no later than the
        /// first access to a static field of this type. An exception thrown by the
        /// ConsoleAndFileLogger or TimeProvider constructors would then surface as a
        /// TypeInitializationException, and the type's static fields would stay unusable for the
        /// rest of the process. The field is not readonly, but no shown code assigns it after
        /// initialization.
        /// </summary>
        private static IDcrLogger _testLogger = new ConsoleAndFileLogger(new TimeProvider());
        /// <summary>
        /// Returns the reference stored in _testLogger instead of building a logger, so two calls
        /// give the same object and ReferenceEquals on their results is true.
        /// </summary>
        public static IDcrLogger GetTestLogger()
        {
            return _testLogger;
        }
        #endregion

        /// <summary>
        /// Shows an error dialog for an exception with no extra message. The dialog text holds the
        /// exception and the current stack, with no message section. The parent must be a control
        /// that can own a dialog, and ex must not be null, because the callee calls ex.ToString()
        /// on it.
        /// </summary>
        public static void ShowError(Control parent, Exception ex)
        {
            // The third argument is null and ex is an Exception, not a string, so only the
            // overload taking (Control, Exception, string, params object[]) applies. It binds in
            // expanded form with format = null and args as an empty array, which sends it down the
            // branch that skips string.Format entirely.
            ShowError(parent, ex, null);
        }

        /// <summary>
        /// Builds the dialog text from the full exception text, then the formatted caller message
        /// when a format is given, then the current stack, and shows it modally with one OK button.
        /// Two traces end up in the dialog. ex.ToString() carries the stack recorded where the
        /// exception was thrown, and the appended trace records where ShowError was called from,
        /// such as a catch block higher up. Comparing the two shows both the failing call and the
        /// handling code.
        /// </summary>
        public static void ShowError(Control parent, Exception ex, string format, params object[] args)
        {
            // Captured inside ShowError itself, so the top frame of this trace is this method and
            // the caller's frames follow beneath it. Moving the capture into another helper would
            // add one more frame at the top of the dialog.
            string stackTraceText = StackTraceToString(new D.StackTrace());
            // A null format shows only the exception. Otherwise format and args are formatted
            // first: "Reading {0} of {1}" with args 3 and 10 yields 'Reading 3 of 10' under a
            // message label. Both parts sit in single quotes after their label line. A placeholder
            // index at or beyond args.Length, or an unmatched brace, makes string.Format throw
            // FormatException here, before any dialog appears.
            string message = format == null 
                ? string.Format("Exception:\n'{0}'", ex.ToString())
                : string.Format("Exception:\n'{0}'\n\nmessage:\n'{1}'", ex.ToString(), string.Format(format, args));
            // Appends the captured trace after a blank line under a StackTrace label, so the final
            // layout is exception, optional message, then stack, each block separated by an empty
            // line.
            message = string.Format("{0}\n\nStackTrace:\n{1}", message, stackTraceText);
            // Passing parent makes the box owned by that control's window, and the call blocks the
            // calling thread until OK is pressed, so a test reaching this line waits for someone
            // to close the dialog. MessageBoxIcon.Hand has the same value as MessageBoxIcon.Error.
            MessageBox.Show(parent, message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        /// <summary>
        /// Same dialog as the exception overload but with no exception section; the body is the
        /// formatted message followed by the current stack. A plain string with no args is still
        /// passed through string.Format, so literal braces in it must be written doubled as "{{"
        /// and "}}". Otherwise string.Format throws FormatException before the dialog is shown.
        /// </summary>
        public static void ShowError(Control parent, string format, params object[] args)
        {
            // Taken inside this overload before the message is built, so the top frame is this
            // ShowError and the caller's frame sits directly beneath it.
            string stackTraceText = StackTraceToString(new D.StackTrace());
            // A null format gives an empty message instead of throwing, and the dialog body then
            // starts with two newlines before the StackTrace label. For format "Count {0}" with
            // args 7 the message becomes "message:" then a newline and 'Count 7'.
            string message = format == null ? "" : string.Format("message:\n'{0}'", string.Format(format, args));
            // Joins message and trace exactly as the exception overload does, so both kinds of
            // error dialog are laid out the same way below the message.
            message = string.Format("{0}\n\nStackTrace:\n{1}", message, stackTraceText);
            // Blocks until dismissed, is owned by parent, and uses the same "Error" caption and
            // hand icon as the exception overload.
            MessageBox.Show(parent, message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        /// <summary>
        /// Both ShowError overloads render their trace through this method, so changing how traces
        /// appear in the dialogs means changing only this one place. It calls ToString on its
        /// argument, so a null stackTrace would raise NullReferenceException. Each shown caller
        /// passes a freshly created StackTrace, so that case does not arise from them.
        /// </summary>
        public static string StackTraceToString(D.StackTrace stackTrace)
        {
            // StackTrace.ToString yields the standard text form, one line per frame, with the most
            // recent frame first.
            return stackTrace.ToString();
        }


        #region data helpers
        /// <summary>
        /// Converts a string to its UTF-8 bytes and returns them through ImmutableList&lt;byte&gt;.
        /// Null and empty input both return ImmutableList&lt;byte&gt;.Empty instead of throwing or
        /// encoding. Byte count equals character count only for ASCII text. "Lorem" gives 5 bytes,
        /// while the single character é gives 2 bytes (0xC3 0xA9). A character outside the Basic
        /// Multilingual Plane is two chars and 4 bytes. Encoding.UTF8.GetBytes writes no byte order
        /// mark, so the first element is the first byte of the first character.
        /// </summary>
        public static IImmutableList<byte> TextToBytes(string text)
        {
            // text?.Length is null for a null string, and ?? 0 turns that into 0, so one
            // comparison covers both null and "". Encoding.UTF8.GetBytes is therefore never
            // reached with null, which would throw ArgumentNullException.
            if ((text?.Length ?? 0) == 0)
            {
                // Null and empty input return the same Empty value, so callers see no difference
                // between the two cases.
                return ImmutableList<byte>.Empty;
            }
            else
                return ImmutableList<byte>.Create(Encoding.UTF8.GetBytes(text));
        }
        #endregion

        #region Test data
        /// <summary>
        /// Fixed source text that GenerateTestData slices and repeats. It is one block of
        /// newline-separated paragraphs written out several times in a row. Each block's closing
        /// "congue?" runs straight into the next block's opening "Lorem" with no space or newline,
        /// and the same join appears wherever GenerateTestData places one whole copy after another.
        /// The characters as written are all ASCII, so TextToBytes on any slice of this text gives
        /// exactly one byte per character. The field is static and assignable rather than const or
        /// readonly, so GenerateTestData reads whatever value it holds at the moment of the call.
        /// </summary>
        public static string SOURCE_TEXT = "Lorem ipsum odor amet, consectetuer adipiscing elit. Quis in habitant dis, lectus malesuada justo facilisis proin. Malesuada molestie maecenas lectus ultricies maximus vestibulum augue. Et montes cursus mus augue taciti turpis tellus vestibulum. Vitae placerat vestibulum posuere aenean ante class. Nisl feugiat fringilla consequat senectus duis senectus. Litora purus mauris netus lacinia fermentum rhoncus. Sit inceptos pulvinar; sapien habitasse nam tortor.\n" +
            "Adipiscing conubia urna, ut magna convallis interdum enim. Vulputate consequat ad natoque morbi, volutpat mus sapien. Dis elementum purus orci platea laoreet nam himenaeos. Diam sem montes sem leo quam ullamcorper. Mus vestibulum varius senectus, sem habitant nunc nec. Class sem id pulvinar sem per finibus, potenti nostra. Eros ornare libero gravida platea volutpat mollis lacinia. Eu maecenas rutrum nullam metus auctor eget tellus tempus.\n" +
            "Vestibulum dis tincidunt posuere porta nisl dapibus. Torquent vestibulum fusce porttitor montes ultrices hac convallis ligula. Blandit aliquam eu sapien fringilla consectetur. Maecenas eros condimentum efficitur venenatis; tellus pharetra malesuada. Eros luctus pulvinar vulputate hac dapibus tempor proin tincidunt. Primis sit ante proin suscipit tellus mauris. Habitasse cursus nisl malesuada vivamus; risus ullamcorper.\n" +
            "Auctor sollicitudin inceptos, cubilia dignissim sit finibus gravida himenaeos. Feugiat habitant fames ligula efficitur feugiat; morbi laoreet. Non eget aliquet praesent libero malesuada mi sagittis vitae. Penatibus curabitur diam etiam orci finibus condimentum inceptos habitasse orci. Posuere auctor nisl convallis mattis pulvinar, mi nunc libero. Volutpat lorem lacus varius nulla, rhoncus rhoncus lorem. Ipsum nunc eget suscipit et eleifend. Adipiscing iaculis magna massa, elementum dignissim a. Nec magnis libero ultricies viverra ligula mattis.\n" +
            "Vitae sem euismod vitae ante inceptos id. Vel neque felis sagittis facilisi imperdiet mi ridiculus. Pretium sociosqu diam facilisis dapibus augue natoque habitasse vivamus. Nulla rutrum vestibulum turpis urna pharetra massa facilisis potenti. Iaculis sapien vivamus tempus viverra nascetur dictum. Orci nibh justo cursus fermentum integer est. Libero est vivamus nec a diam.\n" +
            "Tincidunt aliquet diam orci dis luctus. Ex maximus dictum nunc pellentesque nunc. Felis aliquam senectus tempor fringilla ut sagittis tristique finibus. Dictum egestas nascetur dignissim sapien mattis pellentesque suspendisse. Interdum accumsan congue; eu odio lobortis dis. Gravida maximus suscipit quis hendrerit litora dis quis nunc. Dapibus sagittis magna elit taciti; ante montes egestas dictum.\n" +
            "Nullam gravida dignissim dapibus vehicula ornare eget interdum tortor orci. Facilisi volutpat lectus mollis augue integer mollis semper. Duis dapibus nam sed tortor euismod ligula tristique netus. Porttitor semper odio; habitasse amet lacus eu. Maecenas sociosqu curabitur cursus tempus porttitor orci nisl; pharetra varius. Curabitur ut litora eleifend condimentum sed fermentum integer. Vulputate conubia lorem elementum ac nisi vel venenatis interdum parturient.\n" +
            "Eu rutrum commodo libero torquent dui orci mattis sit consequat. Molestie facilisis laoreet dapibus at lacinia diam orci fermentum. Porta proin morbi cursus feugiat pharetra. Suspendisse varius odio ullamcorper auctor nibh montes fusce cras. Vestibulum eros enim felis interdum est lacus suspendisse hac. Consectetur odio dui tristique facilisi magna odio dictum. Cursus ante vivamus laoreet habitasse conubia tempus class facilisis. Suspendisse montes tellus ligula phasellus sollicitudin, libero dapibus. Neque sed aliquam cubilia magnis laoreet blandit litora nisi etiam.\n" +
            "Sem conubia sagittis odio est purus sem diam aenean tortor. Parturient erat consectetur quam tempus hac nibh mauris pulvinar arcu. Per habitasse elit fusce conubia aliquam est. Sagittis lacus penatibus mattis suspendisse; molestie proin. Ad ex ac et litora commodo. Pellentesque risus malesuada molestie curabitur hendrerit euismod porttitor dapibus facilisis. Malesuada curabitur eleifend purus sagittis maecenas convallis. Dictumst curabitur maecenas auctor congue et cubilia himenaeos.\n" +
            "Ullamcorper magna at mauris dui suspendisse adipiscing vitae id. Curabitur turpis orci, lorem facilisis ullamcorper hendrerit. Cubilia in vivamus viverra etiam eros eleifend purus maecenas. Consequat condimentum aptent netus semper porta ultricies feugiat. Duis orci fames sit lacinia dis nam. Quisque natoque urna venenatis mus; augue nisi consequat ligula auctor. Ullamcorper urna eros congue eget id etiam, porttitor neque. Rhoncus gravida ante posuere aptent duis eget integer at. Dolor velit commodo praesent est nostra nec est mus. Dui nisi aliquam turpis felis lacinia; proin placerat interdum.\n" +
            "Imperdiet litora convallis fames tempor neque. Nunc imperdiet pharetra tempus in proin sit proin fusce vulputate. Sodales orci nibh mattis interdum augue sed. Torquent non montes mollis lacinia neque facilisis. Neque adipiscing nisl leo mus praesent non a. Non nam molestie facilisis dignissim nec orci.\n" +
            "Penatibus arcu ultricies suspendisse id iaculis proin dictumst porttitor. Conubia dignissim iaculis dis ut congue eros. Pellentesque justo elementum pharetra mattis eget tincidunt sagittis molestie sed. Molestie integer semper neque sollicitudin facilisi taciti dolor? Ullamcorper pulvinar aliquam eu gravida; nulla hac dis scelerisque. Adapibus a metus habitasse vehicula et. Curae donec lorem vivamus; gravida dictumst interdum. Dolor dignissim fames cursus ridiculus himenaeos.\n" +
            "Sollicitudin vitae himenaeos porttitor consectetur turpis mauris ac senectus condimentum. Rutrum ultricies montes tempor consequat phasellus; ut blandit mauris. Imperdiet gravida et himenaeos praesent sodales gravida vitae tempus. Dapibus parturient taciti cursus aptent lacinia; turpis porta. Dui sollicitudin ultricies taciti justo augue. Egestas sagittis rutrum netus enim tempor consectetur commodo viverra.\n" +
            "Dolor cursus ac auctor vehicula habitant convallis. Sem diam faucibus pretium mollis quisque volutpat volutpat. Vulputate efficitur id tincidunt fames suscipit velit ultrices. Semper ornare eros fermentum purus dolor sapien, euismod non. Lacinia sociosqu ante orci ante sed sollicitudin. Eget turpis tortor morbi adipiscing leo class posuere eleifend. Sollicitudin lectus lobortis lobortis fringilla nisl conubia orci faucibus. Varius ultrices laoreet egestas integer id. Justo laoreet est sollicitudin hac erat cursus sollicitudin interdum. Sodales amet mi; diam lacinia etiam ad.\n" +
            "Etiam sociosqu himenaeos gravida lobortis fames vulputate dui. Libero tempus gravida bibendum, aliquet enim libero. Suspendisse porta vel sollicitudin eros elit ultrices ornare rhoncus. Auctor magnis morbi rhoncus tellus facilisis sit. Sit malesuada lectus a phasellus mi tellus curae. Tortor ex primis, cras hac inceptos dictum laoreet penatibus. Urna dolor dis accumsan natoque augue hac magna congue?Lorem ipsum odor amet, consectetuer adipiscing elit. Quis in habitant dis, lectus malesuada justo facilisis proin. Malesuada molestie maecenas lectus ultricies maximus vestibulum augue. Et montes cursus mus augue taciti turpis tellus vestibulum. Vitae placerat vestibulum posuere aenean ante class. Nisl feugiat fringilla consequat senectus duis senectus. Litora purus mauris netus lacinia fermentum rhoncus. Sit inceptos pulvinar; sapien habitasse nam tortor.\n" +
            "Adipiscing conubia urna, ut magna convallis interdum enim. Vulputate consequat ad natoque morbi, volutpat mus sapien. Dis elementum purus orci platea laoreet nam himenaeos. Diam sem montes sem leo quam ullamcorper. Mus vestibulum varius senectus, sem habitant nunc nec. Class sem id pulvinar sem per finibus, potenti nostra. Eros ornare libero gravida platea volutpat mollis lacinia. Eu maecenas rutrum nullam metus auctor eget tellus tempus.\n" +
            "Vestibulum dis tincidunt posuere porta nisl dapibus. Torquent vestibulum fusce porttitor montes ultrices hac convallis ligula. Blandit aliquam eu sapien fringilla consectetur. Maecenas eros condimentum efficitur venenatis; tellus pharetra malesuada. Eros luctus pulvinar vulputate hac dapibus tempor proin tincidunt. Primis sit ante proin suscipit tellus mauris. Habitasse cursus nisl malesuada vivamus; risus ullamcorper.\n" +
            "Auctor sollicitudin inceptos, cubilia dignissim sit finibus gravida himenaeos. Feugiat habitant fames ligula efficitur feugiat; morbi laoreet. Non eget aliquet praesent libero malesuada mi sagittis vitae. Penatibus curabitur diam etiam orci finibus condimentum inceptos habitasse orci. Posuere auctor nisl convallis mattis pulvinar, mi nunc libero. Volutpat lorem lacus varius nulla, rhoncus rhoncus lorem. Ipsum nunc eget suscipit et eleifend. Adipiscing iaculis magna massa, elementum dignissim a. Nec magnis libero ultricies viverra ligula mattis.\n" +
            "Vitae sem euismod vitae ante inceptos id. Vel neque felis sagittis facilisi imperdiet mi ridiculus. Pretium sociosqu diam facilisis dapibus augue natoque habitasse vivamus. Nulla rutrum vestibulum turpis urna pharetra massa facilisis potenti. Iaculis sapien vivamus tempus viverra nascetur dictum. Orci nibh justo cursus fermentum integer est. Libero est vivamus nec a diam.\n" +
            "Tincidunt aliquet diam orci dis luctus. Ex maximus dictum nunc pellentesque nunc. Felis aliquam senectus tempor fringilla ut sagittis tristique finibus. Dictum egestas nascetur dignissim sapien mattis pellentesque suspendisse. Interdum accumsan congue; eu odio lobortis dis. Gravida maximus suscipit quis hendrerit litora dis quis nunc. Dapibus sagittis magna elit taciti; ante montes egestas dictum.\n" +
            "Nullam gravida dignissim dapibus vehicula ornare eget interdum tortor orci. Facilisi volutpat lectus mollis augue integer mollis semper. Duis dapibus nam sed tortor euismod ligula tristique netus. Porttitor semper odio; habitasse amet lacus eu. Maecenas sociosqu curabitur cursus tempus porttitor orci nisl; pharetra varius. Curabitur ut litora eleifend condimentum sed fermentum integer. Vulputate conubia lorem elementum ac nisi vel venenatis interdum parturient.\n" +
            "Eu rutrum commodo libero torquent dui orci mattis sit consequat. Molestie facilisis laoreet dapibus at lacinia diam orci fermentum. Porta proin morbi cursus feugiat pharetra. Suspendisse varius odio ullamcorper auctor nibh montes fusce cras. Vestibulum eros enim felis interdum est lacus suspendisse hac. Consectetur odio dui tristique facilisi magna odio dictum. Cursus ante vivamus laoreet habitasse conubia tempus class facilisis. Suspendisse montes tellus ligula phasellus sollicitudin, libero dapibus. Neque sed aliquam cubilia magnis laoreet blandit litora nisi etiam.\n" +
            "Sem conubia sagittis odio est purus sem diam aenean tortor. Parturient erat consectetur quam tempus hac nibh mauris pulvinar arcu. Per habitasse elit fusce conubia aliquam est. Sagittis lacus penatibus mattis suspendisse; molestie proin. Ad ex ac et litora commodo. Pellentesque risus malesuada molestie curabitur hendrerit euismod porttitor dapibus facilisis. Malesuada curabitur eleifend purus sagittis maecenas convallis. Dictumst curabitur maecenas auctor congue et cubilia himenaeos.\n" +
            "Ullamcorper magna at mauris dui suspendisse adipiscing vitae id. Curabitur turpis orci, lorem facilisis ullamcorper hendrerit. Cubilia in vivamus viverra etiam eros eleifend purus maecenas. Consequat condimentum aptent netus semper porta ultricies feugiat. Duis orci fames sit lacinia dis nam. Quisque natoque urna venenatis mus; augue nisi consequat ligula auctor. Ullamcorper urna eros congue eget id etiam, porttitor neque. Rhoncus gravida ante posuere aptent duis eget integer at. Dolor velit commodo praesent est nostra nec est mus. Dui nisi aliquam turpis felis lacinia; proin placerat interdum.\n" +
            "Imperdiet litora convallis fames tempor neque. Nunc imperdiet pharetra tempus in proin sit proin fusce vulputate. Sodales orci nibh mattis interdum augue sed. Torquent non montes mollis lacinia neque facilisis. Neque adipiscing nisl leo mus praesent non a. Non nam molestie facilisis dignissim nec orci.\n" +
            "Penatibus arcu ultricies suspendisse id iaculis proin dictumst porttitor. Conubia dignissim iaculis dis ut congue eros. Pellentesque justo elementum pharetra mattis eget tincidunt sagittis molestie sed. Molestie integer semper neque sollicitudin facilisi taciti dolor? Ullamcorper pulvinar aliquam eu gravida; nulla hac dis scelerisque. Adapibus a metus habitasse vehicula et. Curae donec lorem vivamus; gravida dictumst interdum. Dolor dignissim fames cursus ridiculus himenaeos.\n" +
            "Sollicitudin vitae himenaeos porttitor consectetur turpis mauris ac senectus condimentum. Rutrum ultricies montes tempor consequat phasellus; ut blandit mauris. Imperdiet gravida et himenaeos praesent sodales gravida vitae tempus. Dapibus parturient taciti cursus aptent lacinia; turpis porta. Dui sollicitudin ultricies taciti justo augue. Egestas sagittis rutrum netus enim tempor consectetur commodo viverra.\n" +
            "Dolor cursus ac auctor vehicula habitant convallis. Sem diam faucibus pretium mollis quisque volutpat volutpat. Vulputate efficitur id tincidunt fames suscipit velit ultrices. Semper ornare eros fermentum purus dolor sapien, euismod non. Lacinia sociosqu ante orci ante sed sollicitudin. Eget turpis tortor morbi adipiscing leo class posuere eleifend. Sollicitudin lectus lobortis lobortis fringilla nisl conubia orci faucibus. Varius ultrices laoreet egestas integer id. Justo laoreet est sollicitudin hac erat cursus sollicitudin interdum. Sodales amet mi; diam lacinia etiam ad.\n" +
            "Etiam sociosqu himenaeos gravida lobortis fames vulputate dui. Libero tempus gravida bibendum, aliquet enim libero. Suspendisse porta vel sollicitudin eros elit ultrices ornare rhoncus. Auctor magnis morbi rhoncus tellus facilisis sit. Sit malesuada lectus a phasellus mi tellus curae. Tortor ex primis, cras hac inceptos dictum laoreet penatibus. Urna dolor dis accumsan natoque augue hac magna congue?Lorem ipsum odor amet, consectetuer adipiscing elit. Quis in habitant dis, lectus malesuada justo facilisis proin. Malesuada molestie maecenas lectus ultricies maximus vestibulum augue. Et montes cursus mus augue taciti turpis tellus vestibulum. Vitae placerat vestibulum posuere aenean ante class. Nisl feugiat fringilla consequat senectus duis senectus. Litora purus mauris netus lacinia fermentum rhoncus. Sit inceptos pulvinar; sapien habitasse nam tortor.\n" +
            "Adipiscing conubia urna, ut magna convallis interdum enim. Vulputate consequat ad natoque morbi, volutpat mus sapien. Dis elementum purus orci platea laoreet nam himenaeos. Diam sem montes sem leo quam ullamcorper. Mus vestibulum varius senectus, sem habitant nunc nec. Class sem id pulvinar sem per finibus, potenti nostra. Eros ornare libero gravida platea volutpat mollis lacinia. Eu maecenas rutrum nullam metus auctor eget tellus tempus.\n" +
            "Vestibulum dis tincidunt posuere porta nisl dapibus. Torquent vestibulum fusce porttitor montes ultrices hac convallis ligula. Blandit aliquam eu sapien fringilla consectetur. Maecenas eros condimentum efficitur venenatis; tellus pharetra malesuada. Eros luctus pulvinar vulputate hac dapibus tempor proin tincidunt. Primis sit ante proin suscipit tellus mauris. Habitasse cursus nisl malesuada vivamus; risus ullamcorper.\n" +
            "Auctor sollicitudin inceptos, cubilia dignissim sit finibus gravida himenaeos. Feugiat habitant fames ligula efficitur feugiat; morbi laoreet. Non eget aliquet praesent libero malesuada mi sagittis vitae. Penatibus curabitur diam etiam orci finibus condimentum inceptos habitasse orci. Posuere auctor nisl convallis mattis pulvinar, mi nunc libero. Volutpat lorem lacus varius nulla, rhoncus rhoncus lorem. Ipsum nunc eget suscipit et eleifend. Adipiscing iaculis magna massa, elementum dignissim a. Nec magnis libero ultricies viverra ligula mattis.\n" +
            "Vitae sem euismod vitae ante inceptos id. Vel neque felis sagittis facilisi imperdiet mi ridiculus. Pretium sociosqu diam facilisis dapibus augue natoque habitasse vivamus. Nulla rutrum vestibulum turpis urna pharetra massa facilisis potenti. Iaculis sapien vivamus tempus viverra nascetur dictum. Orci nibh justo cursus fermentum integer est. Libero est vivamus nec a diam.\n" +
            "Tincidunt aliquet diam orci dis luctus. Ex maximus dictum nunc pellentesque nunc. Felis aliquam senectus tempor fringilla ut sagittis tristique finibus. Dictum egestas nascetur dignissim sapien mattis pellentesque suspendisse. Interdum accumsan congue; eu odio lobortis dis. Gravida maximus suscipit quis hendrerit litora dis quis nunc. Dapibus sagittis magna elit taciti; ante montes egestas dictum.\n" +
            "Nullam gravida dignissim dapibus vehicula ornare eget interdum tortor orci. Facilisi volutpat lectus mollis augue integer mollis semper. Duis dapibus nam sed tortor euismod ligula tristique netus. Porttitor semper odio; habitasse amet lacus eu. Maecenas sociosqu curabitur cursus tempus porttitor orci nisl; pharetra varius. Curabitur ut litora eleifend condimentum sed fermentum integer. Vulputate conubia lorem elementum ac nisi vel venenatis interdum parturient.\n" +
            "Eu rutrum commodo libero torquent dui orci mattis sit consequat. Molestie facilisis laoreet dapibus at lacinia diam orci fermentum. Porta proin morbi cursus feugiat pharetra. Suspendisse varius odio ullamcorper auctor nibh montes fusce cras. Vestibulum eros enim felis interdum est lacus suspendisse hac. Consectetur odio dui tristique facilisi magna odio dictum. Cursus ante vivamus laoreet habitasse conubia tempus class facilisis. Suspendisse montes tellus ligula phasellus sollicitudin, libero dapibus. Neque sed aliquam cubilia magnis laoreet blandit litora nisi etiam.\n" +
            "Sem conubia sagittis odio est purus sem diam aenean tortor. Parturient erat consectetur quam tempus hac nibh mauris pulvinar arcu. Per habitasse elit fusce conubia aliquam est. Sagittis lacus penatibus mattis suspendisse; molestie proin. Ad ex ac et litora commodo. Pellentesque risus malesuada molestie curabitur hendrerit euismod porttitor dapibus facilisis. Malesuada curabitur eleifend purus sagittis maecenas convallis. Dictumst curabitur maecenas auctor congue et cubilia himenaeos.\n" +
            "Ullamcorper magna at mauris dui suspendisse adipiscing vitae id. Curabitur turpis orci, lorem facilisis ullamcorper hendrerit. Cubilia in vivamus viverra etiam eros eleifend purus maecenas. Consequat condimentum aptent netus semper porta ultricies feugiat. Duis orci fames sit lacinia dis nam. Quisque natoque urna venenatis mus; augue nisi consequat ligula auctor. Ullamcorper urna eros congue eget id etiam, porttitor neque. Rhoncus gravida ante posuere aptent duis eget integer at. Dolor velit commodo praesent est nostra nec est mus. Dui nisi aliquam turpis felis lacinia; proin placerat interdum.\n" +
            "Imperdiet litora convallis fames tempor neque. Nunc imperdiet pharetra tempus in proin sit proin fusce vulputate. Sodales orci nibh mattis interdum augue sed. Torquent non montes mollis lacinia neque facilisis. Neque adipiscing nisl leo mus praesent non a. Non nam molestie facilisis dignissim nec orci.\n" +
            "Penatibus arcu ultricies suspendisse id iaculis proin dictumst porttitor. Conubia dignissim iaculis dis ut congue eros. Pellentesque justo elementum pharetra mattis eget tincidunt sagittis molestie sed. Molestie integer semper neque sollicitudin facilisi taciti dolor? Ullamcorper pulvinar aliquam eu gravida; nulla hac dis scelerisque. Adapibus a metus habitasse vehicula et. Curae donec lorem vivamus; gravida dictumst interdum. Dolor dignissim fames cursus ridiculus himenaeos.\n" +
            "Sollicitudin vitae himenaeos porttitor consectetur turpis mauris ac senectus condimentum. Rutrum ultricies montes tempor consequat phasellus; ut blandit mauris. Imperdiet gravida et himenaeos praesent sodales gravida vitae tempus. Dapibus parturient taciti cursus aptent lacinia; turpis porta. Dui sollicitudin ultricies taciti justo augue. Egestas sagittis rutrum netus enim tempor consectetur commodo viverra.\n" +
            "Dolor cursus ac auctor vehicula habitant convallis. Sem diam faucibus pretium mollis quisque volutpat volutpat. Vulputate efficitur id tincidunt fames suscipit velit ultrices. Semper ornare eros fermentum purus dolor sapien, euismod non. Lacinia sociosqu ante orci ante sed sollicitudin. Eget turpis tortor morbi adipiscing leo class posuere eleifend. Sollicitudin lectus lobortis lobortis fringilla nisl conubia orci faucibus. Varius ultrices laoreet egestas integer id. Justo laoreet est sollicitudin hac erat cursus sollicitudin interdum. Sodales amet mi; diam lacinia etiam ad.\n" +
            "Etiam sociosqu himenaeos gravida lobortis fames vulputate dui. Libero tempus gravida bibendum, aliquet enim libero. Suspendisse porta vel sollicitudin eros elit ultrices ornare rhoncus. Auctor magnis morbi rhoncus tellus facilisis sit. Sit malesuada lectus a phasellus mi tellus curae. Tortor ex primis, cras hac inceptos dictum laoreet penatibus. Urna dolor dis accumsan natoque augue hac magna congue?Lorem ipsum odor amet, consectetuer adipiscing elit. Quis in habitant dis, lectus malesuada justo facilisis proin. Malesuada molestie maecenas lectus ultricies maximus vestibulum augue. Et montes cursus mus augue taciti turpis tellus vestibulum. Vitae placerat vestibulum posuere aenean ante class. Nisl feugiat fringilla consequat senectus duis senectus. Litora purus mauris netus lacinia fermentum rhoncus. Sit inceptos pulvinar; sapien habitasse nam tortor.\n" +
            "Adipiscing conubia urna, ut magna convallis interdum enim. Vulputate consequat ad natoque morbi, volutpat mus sapien. Dis elementum purus orci platea laoreet nam himenaeos. Diam sem montes sem leo quam ullamcorper. Mus vestibulum varius senectus, sem habitant nunc nec. Class sem id pulvinar sem per finibus, potenti nostra. Eros ornare libero gravida platea volutpat mollis lacinia. Eu maecenas rutrum nullam metus auctor eget tellus tempus.\n" +
            "Vestibulum dis tincidunt posuere porta nisl dapibus. Torquent vestibulum fusce porttitor montes ultrices hac convallis ligula. Blandit aliquam eu sapien fringilla consectetur. Maecenas eros condimentum efficitur venenatis; tellus pharetra malesuada. Eros luctus pulvinar vulputate hac dapibus tempor proin tincidunt. Primis sit ante proin suscipit tellus mauris. Habitasse cursus nisl malesuada vivamus; risus ullamcorper.\n" +
            "Auctor sollicitudin inceptos, cubilia dignissim sit finibus gravida himenaeos. Feugiat habitant fames ligula efficitur feugiat; morbi laoreet. Non eget aliquet praesent libero malesuada mi sagittis vitae. Penatibus curabitur diam etiam orci finibus condimentum inceptos habitasse orci. Posuere auctor nisl convallis mattis pulvinar, mi nunc libero. Volutpat lorem lacus varius nulla, rhoncus rhoncus lorem. Ipsum nunc eget suscipit et eleifend. Adipiscing iaculis magna massa, elementum dignissim a. Nec magnis libero ultricies viverra ligula mattis.\n" +
            "Vitae sem euismod vitae ante inceptos id. Vel neque felis sagittis facilisi imperdiet mi ridiculus. Pretium sociosqu diam facilisis dapibus augue natoque habitasse vivamus. Nulla rutrum vestibulum turpis urna pharetra massa facilisis potenti. Iaculis sapien vivamus tempus viverra nascetur dictum. Orci nibh justo cursus fermentum integer est. Libero est vivamus nec a diam.\n" +
            "Tincidunt aliquet diam orci dis luctus. Ex maximus dictum nunc pellentesque nunc. Felis aliquam senectus tempor fringilla ut sagittis tristique finibus. Dictum egestas nascetur dignissim sapien mattis pellentesque suspendisse. Interdum accumsan congue; eu odio lobortis dis. Gravida maximus suscipit quis hendrerit litora dis quis nunc. Dapibus sagittis magna elit taciti; ante montes egestas dictum.\n" +
            "Nullam gravida dignissim dapibus vehicula ornare eget interdum tortor orci. Facilisi volutpat lectus mollis augue integer mollis semper. Duis dapibus nam sed tortor euismod ligula tristique netus. Porttitor semper odio; habitasse amet lacus eu. Maecenas sociosqu curabitur cursus tempus porttitor orci nisl; pharetra varius. Curabitur ut litora eleifend condimentum sed fermentum integer. Vulputate conubia lorem elementum ac nisi vel venenatis interdum parturient.\n" +
            "Eu rutrum commodo libero torquent dui orci mattis sit consequat. Molestie facilisis laoreet dapibus at lacinia diam orci fermentum. Porta proin morbi cursus feugiat pharetra. Suspendisse varius odio ullamcorper auctor nibh montes fusce cras. Vestibulum eros enim felis interdum est lacus suspendisse hac. Consectetur odio dui tristique facilisi magna odio dictum. Cursus ante vivamus laoreet habitasse conubia tempus class facilisis. Suspendisse montes tellus ligula phasellus sollicitudin, libero dapibus. Neque sed aliquam cubilia magnis laoreet blandit litora nisi etiam.\n" +
            "Sem conubia sagittis odio est purus sem diam aenean tortor. Parturient erat consectetur quam tempus hac nibh mauris pulvinar arcu. Per habitasse elit fusce conubia aliquam est. Sagittis lacus penatibus mattis suspendisse; molestie proin. Ad ex ac et litora commodo. Pellentesque risus malesuada molestie curabitur hendrerit euismod porttitor dapibus facilisis. Malesuada curabitur eleifend purus sagittis maecenas convallis. Dictumst curabitur maecenas auctor congue et cubilia himenaeos.\n" +
            "Ullamcorper magna at mauris dui suspendisse adipiscing vitae id. Curabitur turpis orci, lorem facilisis ullamcorper hendrerit. Cubilia in vivamus viverra etiam eros eleifend purus maecenas. Consequat condimentum aptent netus semper porta ultricies feugiat. Duis orci fames sit lacinia dis nam. Quisque natoque urna venenatis mus; augue nisi consequat ligula auctor. Ullamcorper urna eros congue eget id etiam, porttitor neque. Rhoncus gravida ante posuere aptent duis eget integer at. Dolor velit commodo praesent est nostra nec est mus. Dui nisi aliquam turpis felis lacinia; proin placerat interdum.\n" +
            "Imperdiet litora convallis fames tempor neque. Nunc imperdiet pharetra tempus in proin sit proin fusce vulputate. Sodales orci nibh mattis interdum augue sed. Torquent non montes mollis lacinia neque facilisis. Neque adipiscing nisl leo mus praesent non a. Non nam molestie facilisis dignissim nec orci.\n" +
            "Penatibus arcu ultricies suspendisse id iaculis proin dictumst porttitor. Conubia dignissim iaculis dis ut congue eros. Pellentesque justo elementum pharetra mattis eget tincidunt sagittis molestie sed. Molestie integer semper neque sollicitudin facilisi taciti dolor? Ullamcorper pulvinar aliquam eu gravida; nulla hac dis scelerisque. Adapibus a metus habitasse vehicula et. Curae donec lorem vivamus; gravida dictumst interdum. Dolor dignissim fames cursus ridiculus himenaeos.\n" +
            "Sollicitudin vitae himenaeos porttitor consectetur turpis mauris ac senectus condimentum. Rutrum ultricies montes tempor consequat phasellus; ut blandit mauris. Imperdiet gravida et himenaeos praesent sodales gravida vitae tempus. Dapibus parturient taciti cursus aptent lacinia; turpis porta. Dui sollicitudin ultricies taciti justo augue. Egestas sagittis rutrum netus enim tempor consectetur commodo viverra.\n" +
            "Dolor cursus ac auctor vehicula habitant convallis. Sem diam faucibus pretium mollis quisque volutpat volutpat. Vulputate efficitur id tincidunt fames suscipit velit ultrices. Semper ornare eros fermentum purus dolor sapien, euismod non. Lacinia sociosqu ante orci ante sed sollicitudin. Eget turpis tortor morbi adipiscing leo class posuere eleifend. Sollicitudin lectus lobortis lobortis fringilla nisl conubia orci faucibus. Varius ultrices laoreet egestas integer id. Justo laoreet est sollicitudin hac erat cursus sollicitudin interdum. Sodales amet mi; diam lacinia etiam ad.\n" +
            "Etiam sociosqu himenaeos gravida lobortis fames vulputate dui. Libero tempus gravida bibendum, aliquet enim libero. Suspendisse porta vel sollicitudin eros elit ultrices ornare rhoncus. Auctor magnis morbi rhoncus tellus facilisis sit. Sit malesuada lectus a phasellus mi tellus curae. Tortor ex primis, cras hac inceptos dictum laoreet penatibus. Urna dolor dis accumsan natoque augue hac magna congue?Lorem ipsum odor amet, consectetuer adipiscing elit. Quis in habitant dis, lectus malesuada justo facilisis proin. Malesuada molestie maecenas lectus ultricies maximus vestibulum augue. Et montes cursus mus augue taciti turpis tellus vestibulum. Vitae placerat vestibulum posuere aenean ante class. Nisl feugiat fringilla consequat senectus duis senectus. Litora purus mauris netus lacinia fermentum rhoncus. Sit inceptos pulvinar; sapien habitasse nam tortor.\n" +
            "Adipiscing conubia urna, ut magna convallis interdum enim. Vulputate consequat ad natoque morbi, volutpat mus sapien. Dis elementum purus orci platea laoreet nam himenaeos. Diam sem montes sem leo quam ullamcorper. Mus vestibulum varius senectus, sem habitant nunc nec. Class sem id pulvinar sem per finibus, potenti nostra. Eros ornare libero gravida platea volutpat mollis lacinia. Eu maecenas rutrum nullam metus auctor eget tellus tempus.\n" +
            "Vestibulum dis tincidunt posuere porta nisl dapibus. Torquent vestibulum fusce porttitor montes ultrices hac convallis ligula. Blandit aliquam eu sapien fringilla consectetur. Maecenas eros condimentum efficitur venenatis; tellus pharetra malesuada. Eros luctus pulvinar vulputate hac dapibus tempor proin tincidunt. Primis sit ante proin suscipit tellus mauris. Habitasse cursus nisl malesuada vivamus; risus ullamcorper.\n" +
            "Auctor sollicitudin inceptos, cubilia dignissim sit finibus gravida himenaeos. Feugiat habitant fames ligula efficitur feugiat; morbi laoreet. Non eget aliquet praesent libero malesuada mi sagittis vitae. Penatibus curabitur diam etiam orci finibus condimentum inceptos habitasse orci. Posuere auctor nisl convallis mattis pulvinar, mi nunc libero. Volutpat lorem lacus varius nulla, rhoncus rhoncus lorem. Ipsum nunc eget suscipit et eleifend. Adipiscing iaculis magna massa, elementum dignissim a. Nec magnis libero ultricies viverra ligula mattis.\n" +
            "Vitae sem euismod vitae ante inceptos id. Vel neque felis sagittis facilisi imperdiet mi ridiculus. Pretium sociosqu diam facilisis dapibus augue natoque habitasse vivamus. Nulla rutrum vestibulum turpis urna pharetra massa facilisis potenti. Iaculis sapien vivamus tempus viverra nascetur dictum. Orci nibh justo cursus fermentum integer est. Libero est vivamus nec a diam.\n" +
            "Tincidunt aliquet diam orci dis luctus. Ex maximus dictum nunc pellentesque nunc. Felis aliquam senectus tempor fringilla ut sagittis tristique finibus. Dictum egestas nascetur dignissim sapien mattis pellentesque suspendisse. Interdum accumsan congue; eu odio lobortis dis. Gravida maximus suscipit quis hendrerit litora dis quis nunc. Dapibus sagittis magna elit taciti; ante montes egestas dictum.\n" +
            "Nullam gravida dignissim dapibus vehicula ornare eget interdum tortor orci. Facilisi volutpat lectus mollis augue integer mollis semper. Duis dapibus nam sed tortor euismod ligula tristique netus. Porttitor semper odio; habitasse amet lacus eu. Maecenas sociosqu curabitur cursus tempus porttitor orci nisl; pharetra varius. Curabitur ut litora eleifend condimentum sed fermentum integer. Vulputate conubia lorem elementum ac nisi vel venenatis interdum parturient.\n" +
            "Eu rutrum commodo libero torquent dui orci mattis sit consequat. Molestie facilisis laoreet dapibus at lacinia diam orci fermentum. Porta proin morbi cursus feugiat pharetra. Suspendisse varius odio ullamcorper auctor nibh montes fusce cras. Vestibulum eros enim felis interdum est lacus suspendisse hac. Consectetur odio dui tristique facilisi magna odio dictum. Cursus ante vivamus laoreet habitasse conubia tempus class facilisis. Suspendisse montes tellus ligula phasellus sollicitudin, libero dapibus. Neque sed aliquam cubilia magnis laoreet blandit litora nisi etiam.\n" +
            "Sem conubia sagittis odio est purus sem diam aenean tortor. Parturient erat consectetur quam tempus hac nibh mauris pulvinar arcu. Per habitasse elit fusce conubia aliquam est. Sagittis lacus penatibus mattis suspendisse; molestie proin. Ad ex ac et litora commodo. Pellentesque risus malesuada molestie curabitur hendrerit euismod porttitor dapibus facilisis. Malesuada curabitur eleifend purus sagittis maecenas convallis. Dictumst curabitur maecenas auctor congue et cubilia himenaeos.\n" +
            "Ullamcorper magna at mauris dui suspendisse adipiscing vitae id. Curabitur turpis orci, lorem facilisis ullamcorper hendrerit. Cubilia in vivamus viverra etiam eros eleifend purus maecenas. Consequat condimentum aptent netus semper porta ultricies feugiat. Duis orci fames sit lacinia dis nam. Quisque natoque urna venenatis mus; augue nisi consequat ligula auctor. Ullamcorper urna eros congue eget id etiam, porttitor neque. Rhoncus gravida ante posuere aptent duis eget integer at. Dolor velit commodo praesent est nostra nec est mus. Dui nisi aliquam turpis felis lacinia; proin placerat interdum.\n" +
            "Imperdiet litora convallis fames tempor neque. Nunc imperdiet pharetra tempus in proin sit proin fusce vulputate. Sodales orci nibh mattis interdum augue sed. Torquent non montes mollis lacinia neque facilisis. Neque adipiscing nisl leo mus praesent non a. Non nam molestie facilisis dignissim nec orci.\n" +
            "Penatibus arcu ultricies suspendisse id iaculis proin dictumst porttitor. Conubia dignissim iaculis dis ut congue eros. Pellentesque justo elementum pharetra mattis eget tincidunt sagittis molestie sed. Molestie integer semper neque sollicitudin facilisi taciti dolor? Ullamcorper pulvinar aliquam eu gravida; nulla hac dis scelerisque. Adapibus a metus habitasse vehicula et. Curae donec lorem vivamus; gravida dictumst interdum. Dolor dignissim fames cursus ridiculus himenaeos.\n" +
            "Sollicitudin vitae himenaeos porttitor consectetur turpis mauris ac senectus condimentum. Rutrum ultricies montes tempor consequat phasellus; ut blandit mauris. Imperdiet gravida et himenaeos praesent sodales gravida vitae tempus. Dapibus parturient taciti cursus aptent lacinia; turpis porta. Dui sollicitudin ultricies taciti justo augue. Egestas sagittis rutrum netus enim tempor consectetur commodo viverra.\n" +
            "Dolor cursus ac auctor vehicula habitant convallis. Sem diam faucibus pretium mollis quisque volutpat volutpat. Vulputate efficitur id tincidunt fames suscipit velit ultrices. Semper ornare eros fermentum purus dolor sapien, euismod non. Lacinia sociosqu ante orci ante sed sollicitudin. Eget turpis tortor morbi adipiscing leo class posuere eleifend. Sollicitudin lectus lobortis lobortis fringilla nisl conubia orci faucibus. Varius ultrices laoreet egestas integer id. Justo laoreet est sollicitudin hac erat cursus sollicitudin interdum. Sodales amet mi; diam lacinia etiam ad.\n" +
            "Etiam sociosqu himenaeos gravida lobortis fames vulputate dui. Libero tempus gravida bibendum, aliquet enim libero. Suspendisse porta vel sollicitudin eros elit ultrices ornare rhoncus. Auctor magnis morbi rhoncus tellus facilisis sit. Sit malesuada lectus a phasellus mi tellus curae. Tortor ex primis, cras hac inceptos dictum laoreet penatibus. Urna dolor dis accumsan natoque augue hac magna congue?";

        /// <summary>
        /// Returns a string of exactly size characters for any positive size by laying copies of
        /// SOURCE_TEXT end to end and cutting the last one short. Whole copies are appended while
        /// more characters are still needed than the text holds, then a prefix of the text supplies
        /// the rest. Let L be SOURCE_TEXT.Length and size be 2L + 10. Two passes append the full
        /// text, leaving remainder 10, and the third appends the first 10 characters and stops,
        /// giving length 2L + 10. Zero or negative size returns "".
        /// </summary>
        public static string GenerateTestData(int size)
        {
            // Collects the full copies and the final prefix in order; the single result string is
            // produced only once, by ToString at the end.
            StringBuilder builder = new StringBuilder();
            // Counts the characters still to produce. Each pass lowers it by SOURCE_TEXT.Length
            // for a full copy or sets it to 0 after the last piece, and the loop stops once it is
            // no longer positive.
            int remainder = size;
            // A size of 0 or below never enters the loop, so negative values behave like 0 and
            // raise no exception; the method returns an empty string for them.
            while (remainder > 0)
            {
                // The test is strictly greater-than. When remainder equals SOURCE_TEXT.Length
                // exactly, control takes the else branch, where Substring(0, remainder) is the
                // whole text. So size = L still yields one full copy, in a single pass, and ends
                // the loop.
                if (remainder > SOURCE_TEXT.Length)
                {
                    // Adds one complete copy, which ends with "congue?" and is followed directly
                    // by whatever is appended next, with no separator between copies.
                    builder.Append(SOURCE_TEXT);
                    // This branch runs only when remainder exceeds L, so the subtraction leaves
                    // remainder positive and the loop continues; remainder 2L + 10 becomes L + 10,
                    // then 10.
                    remainder -= SOURCE_TEXT.Length;
                }
                else
                {
                    // Here remainder lies between 1 and L, so Substring(0, remainder) stays in
                    // range and cannot throw ArgumentOutOfRangeException. For remainder 10 it
                    // appends "Lorem ipsu", the first 10 characters of the text.
                    builder.Append(SOURCE_TEXT.Substring(0, remainder));
                    // Setting remainder to 0 ends the loop after this pass. The cut is by
                    // character count only, so the last piece may stop in the middle of a word or
                    // line.
                    remainder = 0;
                }
            }
            // The returned string's length equals size for positive size and is 0 otherwise, since
            // every appended piece was counted against remainder.
            return builder.ToString();
        }
        #endregion
    }
}
