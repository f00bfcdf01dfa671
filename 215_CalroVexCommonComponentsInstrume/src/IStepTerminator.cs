using CalroVex.CommonComponents.ResultsHandler;


namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// IStepTerminator:  Build and handle step terminator dictionary
    /// 
    /// File            : IStepTerminator.cs
    /// 
    /// Created         : 2013 
    /// </summary>

    public interface IStepTerminator
    {

        // return T means end of step reached, stop pump

        bool CheckPoint(ResultsMatrix rm);

        // must be called from Dataread after Subgap calcs

        bool ReBuildInfo();

    };


}
