using System;
using System.IO;
using CalroVex.ISLCode.BaseOp;

namespace CalroVex.ISLCode.BinOp
{
    /// <summary>
    /// Helper to assist with serializing/desirializing a protocol file with an IBinOpList.
    /// </summary>
    public class ISEBinFile : BinOpList, IISEBinFile, IBinOpList
    {
        private readonly bool isLoaded;
        private readonly CodeError fileError;

        /// <summary>
        /// File-based CTOR
        /// </summary>
        /// <param name="fileName">file to parse</param>
        public ISEBinFile (string fileName)
        {
            FileName = fileName;

            FileStream fs = null;
            // Every failure leaves isLoaded false and records a CodeError. Read stops quietly where
            // the stream ends, so a file without its end-of-file record is an IO error here.
            this.isLoaded = false;


            BinaryReader r = null;
            try
            {
                fs = new FileStream (FileName, FileMode.Open, FileAccess.Read);
                r = new BinaryReader (fs);
                Read (r);
                if (Count == 0 || this[Count - 1].ID != OpId.ENDOFFILE)
                    fileError = CodeError.FileIOError;
                else
                    this.isLoaded = true;
            }
            catch (FileNotFoundException)
            {
                fileError = CodeError.FileNotFound;
            }
            catch (DirectoryNotFoundException)
            {
                fileError = CodeError.DirNotFound;
            }
            catch (IOException)
            {
                fileError = CodeError.FileIOError;
            }
            catch (Exception)
            {
                fileError = CodeError.FileMiscEx;
            }
            finally
            {
                if (r != null)
                    r.Close ();
                if (fs != null)
                    fs.Close ();
            }
        }

        /// <summary>
        /// File name
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// True after successful read
        /// </summary>
        public bool IsLoaded
        {
            get
            {
                return this.isLoaded;
            }
        }

        /// <summary>
        /// File error, returned if parsing of the file process fails due to file access issues.
        /// </summary>
        public CodeError FileError
        {
            get
            {
                return this.fileError;
            }
        }

        void IBinOpList.AddRange(System.Collections.Generic.IEnumerable<IBinOp> src) => AddRange(src);
    }
}
