namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
}
