using System.Text;


using System.Text;


namespace CalroVex.AresLog.AresLogControlsG3
{
///<summary>
/// An interface for logging messages in a StringBuilder of a Live Log UC
///</summary>
public interface ILogMsg
{
///<summary>
///Flush a StringBuilder containing a process log message and concats it 
///to the corresponding StringBuilder
///</summary>
void Flush();

///<summary>
///Adds a given message to the specific StringBuilder of a Live Log UC
///</summary>
///<Params name="msg">Message string to be logged</Params>
void Append(string msg);

///<summary>
///Append a new line character to a string containing log messages
///</summary>
void Append();
}
}
