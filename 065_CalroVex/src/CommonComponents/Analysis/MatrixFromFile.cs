using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.Analysis
{
	public class MatrixFromFile{
		List<List<double>> columns;
		TAMatrix matrix;
		textFormat tf;
		char[] delim;
        private readonly Char[] wsDelim = new char[] { '\t', ' ' };
        private readonly Char[] tabDelim = new char[] { '\t' };
        private readonly Char[] csvDelim = new char[] { ',' };
		private readonly Char[] newlineDelim = new char[]{'\n', '\r'};
		int colCnt;
		double[] currLine;

		enum textFormat{invalid, tab = 1, csv, whitespace=3}
		/// <summary>
		/// This routine reads a ascii file(tab, csv, or whitespace delimited) into a TAMatrix object
		/// </summary>
		/// <param name="fileName">
		/// .csv or .txt ending indicates the type of file
		/// tabbed .txt and whitespace .txt supported
		/// </param>
		/// <param name="ColumnCnt">
		/// Requires the caller to know the column count.
		/// </param>
		public MatrixFromFile(string fileName, int ColumnCnt){
			allocWorkSpace(ColumnCnt);
			tf = getFormat(fileName);
			// An unknown format or a missing file leaves the columns empty, which produces a 0-row
			// matrix.
			if (File.Exists(fileName) && tf !=  textFormat.invalid){
				try{
					using( StreamReader sr = new StreamReader(fileName) ){
						string line;
						while((line = sr.ReadLine()) != null)
							parseLine(line);
					}
				}
				catch(System.Exception e){
					Trace.WriteLine("Got exception: " + e.Message);
                }
			}
			matrix = buildMatrix();
		}
		/// <summary>
		/// This Constructors tries to build a matrix from the clipboard contents;
		/// First we detect if contents are comma separated, then check for whitespace ('\t' or ' ')
		/// </summary>
		/// <param name="ColumnCnt"></param>
		public MatrixFromFile( int ColumnCnt){
			allocWorkSpace(ColumnCnt);
			// Comma-separated clipboard data is tried first. Plain text is the fallback, parsed as
			// whitespace.
			if(!fromClipboard(ColumnCnt, TextDataFormat.CommaSeparatedValue))
				fromClipboard(ColumnCnt, TextDataFormat.Text);
			matrix = buildMatrix();
		}

		private bool fromClipboard(int ColumnCnt, TextDataFormat tdf){
			if(Clipboard.ContainsText(tdf)){
				string cb = Clipboard.GetText(tdf);
				// getFormat is not called in this path, so delim is set here from the clipboard format.
				tf =  tdf == TextDataFormat.CommaSeparatedValue ? textFormat.csv : textFormat.whitespace;// can be a mix of whitespace and tabs
				delim = tf == textFormat.csv ? csvDelim : wsDelim;
				string[] lines = cb.Split(newlineDelim, StringSplitOptions.RemoveEmptyEntries);				
				 try{
					foreach(string l in lines)
						parseLine(l);
				}
				catch(System.Exception e){
					Trace.WriteLine("Got exception: " + e.Message);
					return false;
				}
			}
			// Success means at least one full row was parsed, not just that text was present.
			return columns[0].Count > 0;
		}

		public TAMatrix Matrix{get{return matrix;}}
		public bool IsValid{get{
			if(matrix == null)
				return false;
			else return matrix.RowCount > 0;}}

		private void allocWorkSpace(int ColumnCnt){
			colCnt = ColumnCnt;
			columns = new List<List<double>>(ColumnCnt);
			for(int i = 0;i < ColumnCnt; i ++)
				columns.Add(new List<double>());
			currLine = new double[colCnt];
		}

		private textFormat getFormat( string fileName){
			textFormat tf = textFormat.invalid;
			if(File.Exists(fileName)){
				// Any extension other than .csv is treated as whitespace-delimited, so tab-only
				// parsing is never selected here.
				tf = Path.GetExtension(fileName).ToLower() == ".csv" ? textFormat.csv : textFormat.whitespace;
				if(tf == textFormat.csv)
					delim = csvDelim;
                else if (tf == textFormat.whitespace)
                    delim = wsDelim;
                else if (tf == textFormat.tab)
                    delim = tabDelim;
				else delim = null;
			}
			return tf;
		}
		/// <summary>
		/// Attempt to parse doubles in current line, using the delimiter specified in GetFormat.
		/// If the line does not contain ColumnCnting n or n+1 entries, we do not add the entries,
		/// in fact we abort the current line altogether.
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		private bool parseLine(string s){
			// The split count is capped at colCnt, so any extra fields end up inside the last
			// entry and make that entry fail to parse.
			string[] l = s.Split(delim, colCnt, StringSplitOptions.RemoveEmptyEntries );
			if(l.Length == colCnt){
				int dblCount = 0;
				for(int i = 0; i < colCnt; i++){
					double d = double.NaN;
					if(double.TryParse(l[i], out d))
						dblCount ++;
					currLine[i] = d;
				}
				//Warning: Make sure every entry has an n+1's column number of entries.s
				// example "-1.1e5\t\t\t " will fail if all we parsed was [-1.1e5, not a  double].
				if(dblCount == colCnt){
					for(int i = 0; i < colCnt;i++)
						columns[i].Add(currLine[i]);
				}
				// True only means the field count matched, even when the row itself was dropped.
				return true;
			}
			else
				return false;
		}
		/// <summary>
		/// Convert List<double> array to a matrix.
		/// </summary>
		/// <returns>A new matrix.</returns>
		private TAMatrix buildMatrix(){
			int rows = columns[0].Count;
			bool doit = true;
			for(int k = 0; k < colCnt;k++){
				// If the column lengths differ, an empty rows-by-colCnt matrix is still returned,
				// filled with default values.
				if(!(columns[k].Count == rows))
					doit = false;// hopefully never.
			}
			matrix = new TAMatrix(rows, colCnt);
			if(doit){
				for(int i = 0; i < rows;i++){
					for(int j = 0; j < colCnt;j++)
						matrix[i,j] = columns[j][i];
				}
			}
			return matrix;
		}
	}
}
