/*
 * Reads an ISL source file, compiles it through the inherited OpList reading and resolving, and
 * can save the result as a binary .ISI file. The constructor does all the work: it keeps the raw
 * text in Source, reads the file a second time through a StreamReader from address 0, and then
 * resolves. Any exception in those steps is caught and stored as one FileError code rather than
 * thrown. Callers must therefore check both FileError and HasErrors before calling SaveBinary,
 * which writes the ops followed by an end-of-file op.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.CompOp;

namespace CalroVex.ISLCode.ISLRecords
{
    /// <summary>
    /// An ISL source file read and compiled into ops, numbered from 0 so that an op's sequence
    /// number is its source line.
    /// </summary>
    public class FileOpList : OpList, ISLFile
    {
        /// <summary>
        /// Keeps its default value when construction succeeds; HasErrors does not look at it.
        /// </summary>
        private readonly CodeError fileError;

        public FileOpList(string fileName) : this(fileName, false, false)
        {
        }

        public FileOpList(string fileName, bool bAddSrc, bool bAddCmts)
        {
            FileName = fileName;
            AddSrc = bAddSrc;
            AddComments = bAddCmts;
            try
            {
                // The whole text is kept for display, and the file is then opened again as a
                // stream for Read.
                Source = File.ReadAllText(fileName);
                using (StreamReader r = new StreamReader(fileName))
                    Read(0, r);
                // Runs only if reading finished without an exception.
                Resolve();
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
                // This comes after its two subclasses above, so missing files and missing folders
                // keep their own codes.
                fileError = CodeError.FileIOError;
            }
            catch (Exception e)
            {
                Trace.WriteLine("FileOpList: " + e.Message);
                fileError = CodeError.FileMiscEx;
            }
        }

        public string FileName { get; private set; }
        public string Source { get; private set; }

        public CodeError FileError
        {
            get { return fileError; }
        }

        public bool HasErrors
        {
            get { return Errors.Count != 0; }
        }

        /// <summary>
        /// One line per error: the source line (counted from 1) and the error's text.
        /// </summary>
        public List<string> ErrorStrings()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<int, List<CodeError>> entry in Errors)
            {
                foreach (CodeError err in entry.Value)
                    lines.Add(string.Format("Line {0}: {1}", entry.Key + 1, OpFactory.Instance.CodeErrStr(err)));
            }
            return lines;
        }

        /// <summary>
        /// Writes the compiled ops, closed by an end-of-file op, to the .ISI file beside the source.
        /// </summary>
        public bool SaveBinary()
        {
            // Example: prog.isl gives prog.ISI in the same folder.
            string isiName = Path.ChangeExtension(FileName, "ISI");
            try
            {
                using (BinaryWriter w = new BinaryWriter(new FileStream(isiName, FileMode.Create)))
                {
                    // Returns false before the end-of-file op is written; the using block still
                    // closes the stream.
                    if (!WriteOps(w))
                        return false;
                    BinOp.BinOp eof = new BinOp.BinOp(OpId.ENDOFFILE);
                    // Numbers the end op right after the last op: with Base 0 and 10 ops it gets
                    // 10.
                    eof.SeqNum = Base + Count;
                    OpHdrBuilder.SetChksum(eof);
                    w.Write(eof.ToBytes());
                }
                return true;
            }
            catch (Exception e)
            {
                Trace.WriteLine("SaveBinary: " + e.Message);
                return false;
            }
        }
    }
}
