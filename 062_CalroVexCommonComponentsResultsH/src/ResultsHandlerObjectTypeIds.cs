/*
 * Assigns short type ids to the results-handler object kinds in blocks from 8448, well within the
 * short range.
 */
using CalroVex.Common.ResultsHandler;

namespace CalroVex.CommonComponents.ResultsHandler
{
    public enum ResultsHandlerObjectTypeIds : short
    {
        ResultsColumn = 8448,
        /// <summary>
        /// ResultsGroup through ResultsPointFlagsList take 8449 to 8457 by position, so inserting a
        /// member among them shifts every later implicit id; the members from ResultsValueFlagsList
        /// onward have fixed explicit values.
        /// </summary>
        ResultsGroup,
        ResultsFile,
        ResultsZone,
        ResultsMatrix,
        ResultsPoint,
        ResultsColumnList,
        ResultsFileList,
        ResultsZoneList,
        ResultsPointFlagsList,
        ResultsValueFlagsList = 8464,
        ResultsPointAttachments = 8465,
        ResultsPointComments = 8466,
        ResultsMatrixVariableSubset = 8467,
        ResultsMatrixPointSubset = 8468,
        ResultsMatrixSubset = 8469,
        ResultsMatrixSortOrder = 8470,

        GraphTextItem = 8672,

        ResultsLog = 8673,
        ResultsLogItem = 8674,

        Attachment = 8688,

        AttachmentList = 8691,
        AttachmentImage = 8692,
        AttachmentVideo = 8693,
        AttachmentVideoValueList = 8694,
        AttachmentVideoValue = 8695
    }
}
