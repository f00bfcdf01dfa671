/*
 * Extends the printable light list view with exports of its notify records to TLG, XML, HTML and
 * CSV files, an open-in-browser action built on the HTML export, and a sort override for time
 * columns. Every export walks rows 0 to RowCount-1 through GetRecord and skips rows that are not
 * LightListViewNotifyRecord. The XML, HTML and CSV exports write only visible headers, keyed by
 * each header's DataColumnNumber. HTML and CSV cells go through the header's IStringFormatter,
 * while XML writes the raw value's ToString. Only the HTML export drops hidden records.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using CalroVex.Common.RenmeDor;
using System.Diagnostics;
using CalroVex.Common.LightListView;
using CalroVex.CommonComponents.UI.Properties;
using CalroVex.Common.TAXmlRpcLib;

namespace CalroVex.CommonComponents.UI;
public partial class NotifyListView : PrintableLightListView
    {
    /// <summary>
    /// Starts at MinValue so the first ViewInHtml call always clears the five-second check.
    /// </summary>
    DateTime lastViewInHtml = DateTime.MinValue;
    public NotifyListView()
        {
        FitToWidthForPrint = true;
        IconIsNotCollapsible = true;
        InitializeComponent();
        }

    /// <summary>
    /// start an external process to view in a web browser.
    /// Use a 5 second delay to eat the double clicks.
    /// </summary>
    public void ViewInHtml()
        {
        // Both this reading and the stamp use local DateTime.Now, so a call 3 seconds after the
        // last accepted one does nothing.
        TimeSpan elapsedTime = DateTime.Now.Subtract(lastViewInHtml);
        if (elapsedTime.TotalSeconds > 5)
            {
            // The stamp is set before the export, so an attempt that fails still blocks retries
            // for five seconds.
            lastViewInHtml = DateTime.Now;
            try
                {
                // GetTempFileName creates an empty file at its own path; appending .htm gives a
                // separate name, which the HTML export creates because it opens in Append mode.
                string tempFileName = Path.GetTempFileName() + ".htm";
                SaveDataToHtmlFile(tempFileName);
                Process p = new Process { EnableRaisingEvents = false,
                                      StartInfo = { FileName = tempFileName }
                                  };
                // Any failure in writing or launching is swallowed by the empty catch, so the
                // caller gets no signal that nothing opened.
                p.Start();
                }
            catch
                {
                }
            }        
        }
    /// <summary>
    /// Calls SaveData with the same fileName for each notify record in row order, hidden records
    /// included.
    /// </summary>
    public void SaveDataToTLGFile(string fileName)
        {
        for(int i = 0; i < RowCount; i++)
            {
            if (GetRecord(i) is LightListViewNotifyRecord record)
                {
                NotifyRecord rec = record;
                rec.SaveData(fileName);
                }

            }
        }
        /// <summary>
        /// Each row yields a LOGENTRY element, left empty when the row is not a notify record;
        /// inside it, a visible header with DataColumnNumber 4 and title Time produces a Column4
        /// element whose Name attribute is Time and whose text is the cell value.
        /// </summary>
        public void SaveDataToXMLFile(string fileName)
        {
        using var xmlw = new XmlTextWriter(fileName, null);
        xmlw.WriteStartDocument();
        // write comments
        xmlw.WriteComment(CalroVex.CommonComponents.UI.Properties.Resources.NotifyListView_SaveDataToXMLFile_Notification_Messages_sent_from_CalroVex_TRIOS_Application);
        xmlw.WriteStartElement("root");
        for(int i = 0; i < RowCount; i++)
            {
            // Writing the element
            xmlw.WriteStartElement("LOGENTRY","");

            if (GetRecord(i) is LightListViewNotifyRecord record)
                {
                foreach (object o in LightHeaders)
                    {
                    if (o is LightListViewHeader header && header.Visible)
                        {
                        xmlw.WriteStartElement($"Column{header.DataColumnNumber}", "");
                        // Writing the attribute value
                        xmlw.WriteStartAttribute("Name");
                        xmlw.WriteString(header.Title);
                        xmlw.WriteEndAttribute();
                        // Unlike the HTML and CSV exports, this writes the value's own ToString,
                        // not the header's StringFormatter output.
                        xmlw.WriteString(record.GetColumnObjectData(header.DataColumnNumber).ToString());
                        xmlw.WriteEndElement();
                        }
                    }
                }
            xmlw.WriteEndElement(); // end row (LOGENTRY)
            }
        xmlw.WriteEndElement(); // end root element
        xmlw.WriteEndDocument();
        xmlw.Close();        
        }

    /// <summary>
    /// The file is opened in Append mode, so writing to an existing file adds a second complete
    /// html document after its content rather than replacing it.
    /// </summary>
    public void SaveDataToHtmlFile(String fileName)
        {
        using Stream objStream = new FileStream( fileName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
        using TextWriter objWriter = new StreamWriter(objStream);
        // Write html code for checklistdatagrid
        objWriter.WriteLine("<html><head>");
        objWriter.WriteLine("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=UTF-8\" />");
        // set up fonts for Asian culture to specific style with 
        // proper lighter weight
        if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "zh-CN" ||
             System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ja-JP") 
            {
            objWriter.WriteLine("<style>th{font-weight:normal}</style>");
            }
        objWriter.WriteLine("</head>");
        objWriter.WriteLine("<title>");
        objWriter.WriteLine(Resources.NotifyListView_SaveDataToHtmlFile__html__Title_Notification_View__Title__body_);
        objWriter.WriteLine("</title><body>");
        objWriter.WriteLine("<Table border=1>");
        // write header
        objWriter.WriteLine("<tr bgcolor=lightblue>");
        foreach (object o in LightHeaders)
            {
            if (o is LightListViewHeader header && header.Visible)
                {
                // write each header item
                objWriter.Write("<th width=" + header.Width.ToString() + "><font size=3>");                
                objWriter.Write(header.Title);
                objWriter.WriteLine("</font></th>");
                }
            }
        objWriter.WriteLine("</tr>");
        // write body from light data into Html file
        bool bOdd = true;
        // bOdd starts true and flips before each visible row, so the first row written is plain,
        // the second light yellow, and so on; hidden rows do not advance the stripe.
        for(int j=0;j<RowCount;j++)
            {
            if (GetRecord(j) is LightListViewNotifyRecord record && record.Visible)
                {
                bOdd = !bOdd;
                objWriter.WriteLine("<tr>");
                // loop table headers
                foreach (object o in LightHeaders)
                    {
                    if (o is LightListViewHeader header && header.Visible)
                        {
                        // A visible column whose header has no IStringFormatter gets an empty
                        // cell in this row.
                        objWriter.Write("<td align=center" +(bOdd ? " bgcolor=lightyellow" : "")+ " > <font size=2>");                            
                        if (header.StringFormatter is IStringFormatter formatter)
                            {
                            // and actual cell data
                            objWriter.Write(formatter.GetString(record.GetColumnObjectData(header.DataColumnNumber)));
                            }
                        objWriter.WriteLine("</font></td>");

                        }
                    }
                objWriter.WriteLine("</tr>");
                }
            }
        objWriter.WriteLine("</Table>");
        objWriter.WriteLine("</body></html>");
        objWriter.Dispose();
        objStream.Dispose();
        }

    /// <summary>
    /// Like the HTML export this appends to an existing file instead of replacing it, and it writes
    /// hidden records as well as visible ones.
    /// </summary>
    public void SaveDataToCSVFile(string fileName)
        {
        using Stream objStream = new FileStream(fileName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
        using TextWriter objWriter = new StreamWriter(objStream);
        // write header
        bool firstField = true;
        for (int i = 0; i < LightHeaders.Count; i++)
            {
            if (LightHeaders[i] is LightListViewHeader header && header.Visible)
                {
                // The comma is written only after a field has already been written.
                // With column 0 hidden and titles A and B visible, the header reads "A,B".
                if (!firstField) objWriter.Write(",");
                firstField = false;
                objWriter.Write(header.Title);
                }
            }
        for (int j = 0; j < RowCount; j++)
            {
            // write the data needed as string out of the datalightlistview into the text file
            if (GetRecord(j) is LightListViewNotifyRecord record)
                {
                // Each record starts with a line break rather than ending with one, so the header
                // line is closed only when the first record begins and the file has no trailing
                // newline.
                objWriter.WriteLine("");
                firstField = true;
                for (int i = 0; i < LightHeaders.Count; i++)
                    {
                    if (LightHeaders[i] is LightListViewHeader header && header.Visible)
                        {
                        // get the string from the appropriate data column
                        if (!firstField) objWriter.Write(",");
                        firstField = false;
                        // A header without an IStringFormatter leaves an empty field, but its
                        // comma is still written so later fields stay in their columns.
                        if (header.StringFormatter is IStringFormatter formatter)
                            {
                            objWriter.Write(formatter.GetString(record.GetColumnObjectData(header.DataColumnNumber)));
                            }
                        }
                    }
                }
            }
        objWriter.Dispose();
        objStream.Dispose();
        }

    /// <summary>
    /// ColumnSorted holds a 1-based header position whose sign gives the direction; for a
    /// CompareTime column the row is placed at one end of LightData instead of being sorted into
    /// position, and every other case goes to the base insert.
    /// </summary>
    protected override void AddRowItemWithSort(object o)
        {
        // if column sorting is off
        // or
        // invalid column sorting parameter
        // then do nothing and return from the function
        bool addRowResult = false;
        if ((ColumnsSortable) && (Math.Abs(ColumnSorted) > 0) && (Math.Abs(ColumnSorted) <= LightHeaders.Count))
            {
            //find the appropriate sort method
            int j = Math.Abs(ColumnSorted) - 1;
            if (LightHeaders[j] is LightListViewHeader header)
                {
                System.Collections.IComparer comparer = header.Compare;
                if (comparer is CompareTime)
                    {
                    // insert ascending if decending (bigger first)
                    if (ColumnSorted < 0)
                        {
                        // Only the change to LightData is made while holding dataLock.
                        lock (dataLock)
                            {
                            LightData.Insert(0, o);
                            }
                        }
                    // add decending if ascending (bigger last)
                    else
                        {
                        lock (dataLock)
                            {
                            LightData.Add(o);
                            }
                        }
                    // Set only on the CompareTime path; a header that is not a
                    // LightListViewHeader, or that uses another comparer, falls through to the
                    // base insert.
                    addRowResult = true;
                    }
                }
            }
        if (!addRowResult)
            {
            base.AddRowItemWithSort(o);
            }
        }
    }
