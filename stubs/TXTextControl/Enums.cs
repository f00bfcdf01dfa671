// Stand-in for TXTextControl (TX Text Control, a word-processing control): the enumerations the
// callers use.
using System;

namespace TXTextControl
{
    /// <summary>File formats of Load and Save: InternalUnicodeFormat and XMLFormat are the
    /// stand-in's own XML document format; MSWord and WordprocessingML are Word (DOCX) documents
    /// and AdobePDF is PDF (see OfficeDocuments).</summary>
    public enum StreamType
    {
        InternalUnicodeFormat,
        XMLFormat,
        MSWord,
        WordprocessingML,
        AdobePDF,
    }

    public enum BinaryStreamType
    {
        InternalUnicodeFormat,
    }

    /// <summary>The tab the section format dialog opens on.</summary>
    public enum PageSetupDialogsTabs
    {
        Page,
        Columns,
    }

    /// <summary>The unit of page sizes and margins.</summary>
    public enum MeasuringUnit
    {
        HundredthsOfAnInch,
        Centimeters,
        Millimeters,
        Points,
        Twips,
    }

    [Flags]
    public enum ImageInsertionMode
    {
        AsCharacter = 0x1,
        DisplaceText = 0x2,
        DisplaceCompleteLines = 0x4,
        MoveWithText = 0x8,
        KeepOriginalSize = 0x10,
    }

    public enum ImageSaveMode
    {
        SaveAsData,
    }

    public enum HorizontalAlignment
    {
        Left,
        Center,
    }

    public enum TextFrameInsertionMode
    {
        MoveWithText,
    }

    public enum RulerBarAlignment
    {
        Top,
        Left,
    }

    /// <summary>Kinds of headers and footers; FirstPageHeader and FirstPageFooter are other names of
    /// HeaderFirstPage and FooterFirstPage.</summary>
    public enum HeaderFooterType
    {
        Header = 1,
        HeaderFirstPage = 2,
        FirstPageHeader = HeaderFirstPage,
        Footer = 4,
        FooterFirstPage = 8,
        FirstPageFooter = FooterFirstPage,
    }

    public enum SectionBreakKind
    {
        BeginAtNewLine,
        BeginAtNewPage,
    }

    public enum TableAddPosition
    {
        After,
    }

    /// <summary>Where the input position stands when it is at the edge of a text field.</summary>
    public enum TextFieldPosition
    {
        OutsideTextField,
    }

    public enum HighlightMode
    {
        Never,
        Always,
    }

    public enum EditMode
    {
        Edit,
        ReadAndSelect,
    }
}
