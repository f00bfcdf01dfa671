/*
 * Export formats numbered from 1; the later members are aliases, so Docx, DOCX and WordDocX all
 * equal ExportDocx (1).
 */
namespace CalroVex.Common.PublicInterfaces.Reports.Model.Enums
{
    public enum ExportType { ExportDocx = 1, ExportDoc, ExportTxt, Native, ExportPdf, Xml, Docx = ExportDocx, Doc = ExportDoc, Pdf = ExportPdf, DOCX = ExportDocx, DOC = ExportDoc, PDF = ExportPdf, WordDocX = ExportDocx, WordDocument = ExportDoc, Text = ExportTxt, Trios = Native }
}
