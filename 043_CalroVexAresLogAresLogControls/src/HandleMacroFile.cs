using System;
using System.Threading;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.ISLCode.BaseOp;
using ILogMsg = CalroVex.AresLog.AresLogControlsG3.ILogMsg;

namespace CalroVex.AresLog.AresLogControls
{
    /// <summary>
    /// Runs the lines of a macro text against the tart database.
    /// </summary>
    public class HandleMacroFile
    {
        /// <summary>
        /// Given a string, presumably just read from a text file, try to make head or tail
        /// of its command structures.
        /// some examples:
        ///   // comment lines
        ///   @Wait 10
        ///   @save
        ///   @WaitZero SomeTocDef
        /// </summary>
        public static void HandleFile( ISuperTartDB tart, ILogMsg log, string macroString )
        {
            char[] lineSplitter = new char[] { '\r', '\n' };
            // Splitting on both CR and LF with empty entries removed turns CRLF, LF and blank
            // lines alike into nothing, so blank lines never reach the parser.
            foreach ( string bigLine in macroString.Split( lineSplitter, StringSplitOptions.RemoveEmptyEntries ) )
            {
                string aLine = bigLine.Trim();
                if ( aLine.Length == 0 ) continue;
                // An exception or a false result from a handler stops the macro.
                try
                {
                    bool handled = true;
                    // Whole-line comments are echoed to the log so the macro's own notes appear
                    // alongside its steps.
                    if ( aLine.StartsWith( "//" ) ) { log.Append( aLine ); continue; }
                    // If the line contains a comment, chop it off
                    if ( aLine.Contains( "//" ) )
                    {
                        int i = aLine.IndexOf( "//" );
                        aLine = aLine.Substring( 0, i );
                    }
                    // Is this a command
                    if ( aLine.StartsWith( "@" ) )
                    {
                        log.Append( aLine );
                        handled = handleCommand( tart, aLine );
                    }
                    // not a command, so assume it's a TocDef string presumably setting some EMF value
                    else
                    {
                        // A line with a missing field throws, which is logged and stops the macro.
                        handled = handleLine( tart, log, aLine );
                    }
                    // if we failed some part of the above, clean up and break
                    if ( handled == false )
                    {
                        log.Append( "HandleMacroFile line Failed" );
                        // Stops the whole macro at the first line that a handler rejects, so later
                        // steps never run against a half-set instrument.
                        break;
                    }
                }
                catch ( Exception ex )
                {
                    log.Append( "HandleMacroFile Exception: " + ex.Message );
                    break;
                }
            }
            log.Append( "HandleMacroFile done\n" );
        }

        /// <summary>
        /// given a non-command line look to see if it's a "make a Toc set an EMF value
        /// if it is, do the work and return true, else return false
        /// approx format
        /// Esi[0] 1234
        /// </summary>
        /// <param name="aLine"></param>
        /// <returns></returns>
        private static bool handleLine( ISuperTartDB tart, ILogMsg log, string macroLine )
        {
            char[] tabSpaceSep = new char[] { '\t', ' ' };
            string[] cf = macroLine.Split( tabSpaceSep, StringSplitOptions.RemoveEmptyEntries );
            // A line with a name and no value throws here; the caller logs it and stops the macro.
            string tdName = cf[ 0 ];
            string tdValue = cf[ 1 ];
            TocDef tocD = TocDef.None;
            int offset = 0;

            //capture quoted strings, including those with a space in the middle
            if ( cf[ 1 ].StartsWith( "\"" ) ) // i.e. has quotes, possibly with a space separator, and needs them taken off
            {
                int loq = macroLine.IndexOf( '"' );
                int compareStart = macroLine.LastIndexOf( '"' );
                int len = compareStart - loq - 1;
                tdValue = macroLine.Substring( loq + 1, len );
            }

            if ( tdName.Contains( "[" ) && tdName.Contains( "]" ) )
            {
                int os1 = tdName.IndexOf( '[' );
                // Length of the text between the brackets, e.g. Esi[12] gives '[' at 3 and ']' at
                // 6, so length 2 and offset 12.
                int os2 = tdName.IndexOf( ']' ) - os1 - 1;
                if ( !int.TryParse( tdName.Substring( os1 + 1, os2 ), out offset ) )
                {
                    // A non-numeric index rejects the line rather than writing to offset 0.
                    return false;
                }
                tdName = tdName.Substring( 0, os1 ); // trim off the [2] part
            }
            // The name may be a plain number, which is cast to a TocDef without checking it is
            // defined.
            tocD = getTocDef( tdName );
            if ( tocD == TocDef.None ||
                 !pokeTocDef( tart, log, tocD, offset, tdValue ) )
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Given a Toc and offset
        /// try to set the object there, and pass the object to the server too
        /// </summary>
        /// <param name="tart"></param>
        /// <param name="td"></param>
        /// <param name="iOffset"></param>
        /// <param name="valueStr"></param>
        /// <returns></returns>
        private static bool pokeTocDef( ISuperTartDB tart, ILogMsg log, TocDef td, int iOffset, string valueStr )
        {
            TartCast tartType = tart.GetObjType( td );
            object obj = null;
            int tocStrLen = -1;
            switch ( tartType )
            {
                case TartCast.INT32:
                    // can be +0x1234 or -40 style, too
                    if ( valueStr.StartsWith( "0x" ) )
                    {
                        valueStr = valueStr.Substring( 2 );
                        if ( Int32.TryParse( valueStr, System.Globalization.NumberStyles.AllowHexSpecifier, null, out var foo ) )
                        {
                            obj = foo;
                        }
                    }
                    else
                    {
                        if ( int.TryParse( valueStr, out var foo ) )
                        {
                            obj = foo;
                        }
                    }
                    break;
                case TartCast.t_unit:
                    if ( valueStr.StartsWith( "0x" ) )
                    {
                        valueStr = valueStr.Substring( 2 );
                        if ( UInt32.TryParse( valueStr, System.Globalization.NumberStyles.AllowHexSpecifier, null, out var foo ) )
                        {
                            obj = foo;
                        }
                    }
                    else
                    {
                        if ( UInt32.TryParse( valueStr, out var foo ) )
                        {
                            obj = foo;
                        }
                    }
                    break;
                case TartCast.FLOAT:
                    if ( float.TryParse( valueStr, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out var foo1 ) )
                    {
                        obj = foo1;
                    }
                    break;
                case TartCast.STRING:
                    obj = valueStr;
                    // Strings are pushed with the object's quantity as their length; every other
                    // type uses the plain push.
                    tocStrLen = tart.GetObjQty( td );
                    break;
                // raise some alarm, but for now, just bail
                case TartCast.NONE:
                    break;
                case TartCast.t_error:
                    break;
            }
            // If the value failed to parse or the type is none or error, obj is still null here
            // and the line is rejected without setting or pushing anything.
            if ( obj == null )
            {
                return false;
            }
            tart.SetObject( td, iOffset, obj );
            if ( tocStrLen == -1 )
            {
                tart.PushObjectToServer( td, iOffset );
            }
            else
            {
                tart.PushObjectToServer( td, iOffset, tocStrLen );
            }
            // obj is never null here, so ToString is safe.
            log.Append( td.ToString() + "[" + iOffset.ToString() + "] = " + obj.ToString() );
            return true;
        }

        /// <summary>
        /// given a command-style line find the api within this class
        /// to do the trick.
        /// @Wait with x seconds
        /// @Save on its own
        /// @WaitZero on a TocDef
        /// @Pause, accepted but does nothing
        /// </summary>
        /// <param name="aLine"></param>
        /// <returns></returns>
        private static bool handleCommand( ISuperTartDB tart, string macroLine )
        {
            char[] delims = new char[] { '@', '\t', ' ' };
            // Splitting on '@' as well as whitespace leaves the command word first, e.g. "@Wait
            // 10" gives "Wait" and "10".
            string[] dm = macroLine.Split( delims, StringSplitOptions.RemoveEmptyEntries );
            bool handled = true;
            // Command words match in any case, so @save and @Save are the same.
            switch ( dm[ 0 ].ToLower() )
            {
                case "wait":
                    // A missing or non-numeric count still returns handled, so the macro carries
                    // on without waiting.
                    if ( int.TryParse( dm[ 1 ], out var secs ) )
                    {
                        Thread.Sleep( secs * 1000 );
                    }
                    break;
                case "save":
                    tdbSave( tart );
                    break;
                case "waitzero":
                    // A value that never reaches zero or an unknown name stops the macro.
                    handled = waitZero( tart, dm[ 1 ] );
                    break;
                case "pause":
                    break;
                default:
                    handled = false;
                    break;
            }
            return handled;
        }

        /// <summary>
        /// Issue the remote cmd to Save the test.  Works only if a test is
        /// running, a file is already open (meaning a "new" already done 
        /// and "save as" done)
        /// </summary>
        /// <param name="tart"></param>
        private static void tdbSave( ISuperTartDB tart )
        {
            // Fixed two-second gaps around each remote command; the step key is sent only when the
            // save command reports success.
            Thread.Sleep( 2000 );
            if ( tart.SetCmdOpRemote( OpId.ST_SAVE ) )
            {
                Thread.Sleep( 2000 );
                tart.SetCmdOpRemote( OpId.ST_REMOTECMD_RUNSTEPKEY );
                Thread.Sleep( 2000 );
            }
        }

        /// <summary>
        /// Given a string for a TocDef, try to find it
        /// </summary>
        /// <param name="tdStr"></param>
        /// <returns></returns>
        /// 
        private static TocDef getTocDef( string tdStr )
        {
            TocDef td = TocDef.None;
            // Numbers are tried first, so a numeric string is always taken as an index, never as a
            // name.
            if ( int.TryParse( tdStr, out var idx ) )
            {
                td = ( TocDef )idx;
            }
            else if ( Enum.IsDefined( typeof( TocDef ), tdStr ) )
            {
                td = ( TocDef )Enum.Parse( typeof( TocDef ), tdStr );
            }
            return td;
        }

        /// <summary>
        /// The WaitZero command. Wait till the object has 0 for
        /// its value.
        /// </summary>
        /// <param name="tart"></param>
        /// <param name="parameters"></param>
        private static bool waitZero( ISuperTartDB tart, string tdStr )
        {
            TocDef toc = getTocDef( tdStr );
            if ( toc != TocDef.None )
            {
                if ( tart.GetObjType( toc ) == TartCast.t_unit ||
                     tart.GetObjType( toc ) == TartCast.INT32 )
                {

                    // Polls at most ten times, one second apart, so the wait is capped at about
                    // ten seconds; the first read comes after the first sleep.
                    for ( int i = 0; i++ < 10; )
                    {
                        Thread.Sleep( 1000 );
                        if ( tart.PullIntObject( toc ) == 0 )
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }
}
