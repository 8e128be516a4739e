/*
 * Wraps one file that is opened for both reading and writing, and offers three kinds of access
 * over the same FileStream: text lines through a paired StreamReader and StreamWriter, fixed-size
 * binary records marshalled to and from structures, and whole-file snapshots that are loaded once
 * and then indexed. Instance reads and writes work only after Open has succeeded, which happens
 * only when the licence check in the constructor reported Licensed; each of them checks isOpen
 * first. Close releases the writer, reader and stream together. The _Begin methods defer work,
 * either pending line edits or unflushed record writes through a shared pinned buffer, and the
 * matching _End call writes it out. Two static helpers edit and read sectioned settings files
 * without needing an open file.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Licensing;
using LicenseGuard;

namespace CalnoRix
{
    /// <summary>
    /// One instance holds at most one open file at a time; calling Open again replaces the stream,
    /// reader and writer fields.
    /// </summary>
    public class SmartFile : Component
    {
        /// <summary>
        /// Set once in the constructor. Open and Close act only when it equals Licensed; otherwise
        /// isOpen stays false, so the checks on isOpen in the other methods return early.
        /// </summary>
        private LicenseChecker.ExtractResult licenseState;
        private string filePathName;
        private FileStream fileStream;
        private StreamReader reader;
        private StreamWriter writer;
        /// <summary>
        /// Becomes true only after Open has created the stream, reader and writer; Close or a
        /// failed Open clears it.
        /// </summary>
        private bool isOpen;
        private IContainer components;
        /// <summary>
        /// The fields from here to structureBufferPtr form a reusable pinned record buffer for
        /// deferred structure writes. It is sized from the first structure passed after its last
        /// release, pinned once, and unpinned by WriteStructure_End.
        /// </summary>
        private int structureBufferSize;
        private byte[] structureBuffer;
        private GCHandle structureBufferHandle;
        private IntPtr structureBufferPtr;
        /// <summary>
        /// Whole-file line list that WriteString_Begin builds when given a line number, and that
        /// WriteString_End writes back over the file; null means no line edit is pending.
        /// </summary>
        private string[] pendingLines;
        /// <summary>
        /// Line snapshot loaded by ReadStringAllBuffer and read by ReadStringBuffer; Open and Close
        /// reset it to null.
        /// </summary>
        private string[] bufferedLines;
        /// <summary>
        /// Raw copy of the whole file loaded by ReadStructureAllBuffer and sliced into records by
        /// ReadStructureBuffer.
        /// </summary>
        private byte[] structureData;
        /// <summary>
        /// Collects matches across all patterns of one FileSearch call and is cleared at the start
        /// of each call.
        /// </summary>
        private List<SEARCHFILEINFOS> searchResults;
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        public SmartFile()
        {
            // Defaults to Unlicensed, so a failing licence lookup, whose exception is swallowed
            // below, leaves file access disabled.
            licenseState = LicenseChecker.ExtractResult.Unlicensed;
            structureBufferPtr = IntPtr.Zero;
            searchResults = new List<SEARCHFILEINFOS>();
            InitializeComponent();
            isOpen = false;
            try
            {
                licenseState = LicenseChecker.ExtractComponents();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }
        /// <summary>
        /// Closes the file if the component is collected while it is still open.
        /// </summary>
        ~SmartFile()
        {
            if (isOpen == true)
            {
                Close();
            }
        }
        /// <summary>
        /// Pins the byte array so its address stays fixed while PtrToStructure copies the bytes
        /// into a new boxed structure of the given type, then frees the handle. Callers pass an
        /// array of exactly Marshal.SizeOf(structureType) bytes.
        /// </summary>
        private Object BytesToStructure(byte[] data, Type structureType)
        {
            int size = Marshal.SizeOf(structureType);
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            IntPtr pointer = handle.AddrOfPinnedObject();
            object structure = Marshal.PtrToStructure(pointer, structureType);
            handle.Free();
            return structure;
        }
        /// <summary>
        /// Allocates a fresh array of the structure's marshalled size and copies the structure into
        /// it through a temporary pin, so each call returns its own array.
        /// </summary>
        private byte[] StructureToBytes(Object structure)
        {
            int size = Marshal.SizeOf(structure);
            byte[] data = new byte[size];
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            IntPtr pointer = handle.AddrOfPinnedObject();
            Marshal.StructureToPtr(structure, pointer, false);
            handle.Free();
            return data;
        }
        /// <summary>
        /// Unlike StructureToBytes, this reuses one pinned array across calls, and the first
        /// structure fixes its size. Every structure written before WriteStructure_End must
        /// therefore have that same marshalled size.
        /// </summary>
        private byte[] StructureToSharedBuffer(Object structure)
        {
            if (structureBuffer == null)
            {
                structureBufferSize = Marshal.SizeOf(structure);
                structureBuffer = new byte[structureBufferSize];
                structureBufferHandle = GCHandle.Alloc(structureBuffer, GCHandleType.Pinned);
                structureBufferPtr = structureBufferHandle.AddrOfPinnedObject();
            }
            Marshal.StructureToPtr(structure, structureBufferPtr, false);
            return structureBuffer;
        }
        public string FilePathName
        {
            get
            {
                return filePathName;
            }
            set
            {
                filePathName = value;
            }
        }
        public bool Open()
        {
            // The default of 200 is below the 300 threshold, so the reader and writer get their
            // default encoding and buffer size.
            return Open(200);
        }
        public bool Open(int iBufferSize)
        {
            if (licenseState == LicenseChecker.ExtractResult.Licensed)
            {
                try
                {
                    // OpenOrCreate creates a missing file empty instead of failing. The reader and
                    // writer share this one stream and so share its position.
                    fileStream = new FileStream(filePathName, FileMode.OpenOrCreate, FileAccess.ReadWrite);
                    // Below 300 the stream defaults are used. From 300 up, for example 4096, both
                    // use UTF-8 with that buffer size, and the reader detects a byte order mark.
                    if (iBufferSize < 300)
                    {
                        reader = new StreamReader(fileStream);
                        writer = new StreamWriter(fileStream);
                    }
                    else
                    {
                        reader = new StreamReader(fileStream, System.Text.Encoding.UTF8, true, iBufferSize);
                        writer = new StreamWriter(fileStream, System.Text.Encoding.UTF8, iBufferSize);
                    }
                    // Drops any line snapshot of an earlier file, so ReadStringBuffer returns null
                    // until ReadStringAllBuffer runs again.
                    bufferedLines = null;
                }
                catch (Exception c)
                {
                    isOpen = false;
                    c.ToString();
                    return false;
                }
                isOpen = true;
            }
            return true;
        }
        public void Close()
        {
            if (licenseState == LicenseChecker.ExtractResult.Licensed)
            {
                try
                {
                    bufferedLines = null;
                    // The writer is closed first so its buffered text reaches the stream before
                    // the stream itself closes. An exception from any of the three still marks the
                    // component closed.
                    writer.Close();
                    reader.Close();
                    fileStream.Close();
                    isOpen = false;
                }
                catch (Exception c)
                {
                    isOpen = false;
                    c.ToString();
                }
            }
        }
        private bool ReplaceLine(string line, int lineNumber)
        {
            int lineCount;
            string text;
            string[] lines;
            try
            {
                if (isOpen == false)
                {
                    return false;
                }
                // Pending writer output is flushed first so the read below includes it.
                writer.Flush();
                reader.BaseStream.Seek(0, SeekOrigin.Begin);
                reader.DiscardBufferedData();
                text = reader.ReadToEnd();
                lines = text.Split('\n');
                lines[lineNumber] = line;
                // Truncating to zero before the rewrite removes any tail left when the new text is
                // shorter than the old.
                writer.BaseStream.SetLength(0);
                writer.Flush();
                writer.BaseStream.Seek(0, SeekOrigin.Begin);
                // The last split piece is treated as the remainder after the final newline and is
                // written only when it is the replaced line.
                if (lineNumber == (lines.Length - 1))
                {
                    lineCount = lines.Length;
                }
                else
                {
                    lineCount = lines.Length - 1;
                }
                writer.BaseStream.Position = 0;
                for (int i = 0; i < lineCount; i++)
                {
                    // Splitting on '\n' leaves '\r' on CRLF lines. Trimming it before WriteLine
                    // avoids doubled terminators.
                    text = lines[i].TrimEnd(new char[] { '\n', '\r' });
                    writer.WriteLine(text);
                }
                writer.Flush();
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Grows or shrinks the array to iSize and keeps the first min(old, new) elements. A null
        /// array becomes a new empty-valued array, and an equal size leaves the same array in
        /// place.
        /// </summary>
        private void ResizeArray<T>(ref T[] array, int iSize)
        {
            if (iSize < 0)
                throw new ArgumentOutOfRangeException("iSize");
            T[] oldArray = array;
            if (oldArray == null)
                array = new T[iSize];
            else
            {
                if (oldArray.Length != iSize)
                {
                    T[] newArray = new T[iSize];
                    Array.Copy(oldArray, 0, newArray, 0, oldArray.Length > iSize ? iSize : oldArray.Length);
                    array = newArray;
                }
            }
        }
        /// <summary>
        /// Edits the in-memory line list for WriteString_Begin without touching the file; the first
        /// call after WriteString_End loads and splits the whole file. A trailing '\n' and then
        /// '\r' are trimmed, so a final terminator adds no empty entry, while an empty file yields
        /// one empty entry. An index equal to the count appends a line: three lines plus index 3
        /// gives four. A larger index throws, and the method returns false.
        /// </summary>
        private bool SetBufferedLine(string line, int lineNumber)
        {
            string text;
            try
            {
                if (isOpen == false)
                {
                    return false;
                }
                if (pendingLines == null)
                {
                    reader.BaseStream.Seek(0, SeekOrigin.Begin);
                    reader.DiscardBufferedData();
                    text = reader.ReadToEnd();
                    text = text.TrimEnd(new char[] { '\n' });
                    text= text.TrimEnd(new char[] { '\r' });
                    pendingLines = text.Split('\n');
                }
                if (lineNumber == pendingLines.Length)
                {
                    ResizeArray(ref pendingLines, pendingLines.Length + 1);
                }
                pendingLines[lineNumber] = line;
            }
            catch (Exception ex)
            {
                ex.ToString();
                return false;
            }
            return true;
        }
        /// <summary>
        /// Moves the base stream to the end and writes the line with a terminator. When flush is
        /// false, the text stays in the writer's buffer until a later flush such as WriteString_End
        /// or Close.
        /// </summary>
        private bool AppendLine(string line, bool flush)
        {
            try
            {
                if (isOpen == false)
                {
                    return false;
                }
                writer.BaseStream.Seek(0, SeekOrigin.End);
                writer.WriteLine(line);
                if (flush == true)
                {
                    writer.Flush();
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
                return false;
            }
            return true;
        }
        /// <summary>
        /// Replaces one existing line at once by rewriting the file.
        /// </summary>
        public bool WriteString(string strWrite, int iLineNum)
        {
            return ReplaceLine(strWrite, iLineNum);
        }
        /// <summary>
        /// Defers the line change to WriteString_End, so several edits cost one rewrite.
        /// </summary>
        public bool WriteString_Begin(string strWrite, int iLineNum)
        {
            return SetBufferedLine(strWrite, iLineNum);
        }
        /// <summary>
        /// Appends a line and flushes it immediately.
        /// </summary>
        public bool WriteString(string strWrite)
        {
            return AppendLine(strWrite, true);
        }
        /// <summary>
        /// Appends without flushing; the text reaches the file at the next flush.
        /// </summary>
        public bool WriteString_Begin(string strWrite)
        {
            return AppendLine(strWrite, false);
        }
        /// <summary>
        /// Finishes a batch. If lines were edited by number, it truncates the file and writes every
        /// pending line back. In every case it flushes the writer, so deferred appends are also
        /// written.
        /// </summary>
        public void WriteString_End()
        {
            if (isOpen == false)
            {
                return;
            }
            if (pendingLines != null)
            {
                string line;
                writer.BaseStream.SetLength(0);
                writer.Flush();
                writer.BaseStream.Seek(0, SeekOrigin.Begin);
                for (int i = 0; i < pendingLines.Length; i++)
                {

                    line = pendingLines[i].TrimEnd(new char[] { '\n', '\r' });
                    writer.WriteLine(line);
                }
                // Reset so the next numbered WriteString_Begin reloads the rewritten file.
                pendingLines = null;
            }
            
            writer.Flush();
        }
        /// <summary>
        /// Reads the whole file once into bufferedLines, split on '\n', so ReadStringBuffer can
        /// fetch lines without further I/O. An empty file splits into one empty line, and
        /// firstLine[0] then throws. The method returns false, but the split array stays in
        /// bufferedLines.
        /// </summary>
        public bool ReadStringAllBuffer()
        {
            if (isOpen == false)
            {
                return false;
            }
            string text;
            try
            {
                reader.BaseStream.Flush();
                reader.BaseStream.Position = 0;
                reader.DiscardBufferedData();
                text = reader.ReadToEnd();
                bufferedLines = text.Split('\n');
                string firstLine;
                firstLine = "";
                firstLine = bufferedLines[0];
                int firstChar = (int)firstLine[0];
                // Removes a byte order mark character (U+FEFF), or any of the other three listed
                // values, from the start of the first line only.
                if (firstChar == 0xFEFF || firstChar == 0xFFFE || firstChar == 0xFFFF || firstChar == 0xFEFE)
                {
                    firstLine = firstLine.Remove(0, 1);
                    bufferedLines[0] = firstLine;
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns a line from the snapshot with '\r' removed. It returns null when no snapshot
        /// exists or the index is out of range, and an empty string when the file is closed.
        /// </summary>
        public string ReadStringBuffer(int iLineNum)
        {
            if (isOpen == false)
            {
                return "";
            }
            string line;
            try
            {
                if (bufferedLines == null)
                {
                    return null;
                }
                line = bufferedLines[iLineNum].TrimEnd(new char[] { '\n', '\r' });
                return line;
            }
            catch (Exception ex)
            {
                ex.ToString();
                return null;
            }
        }
        /// <summary>
        /// Rereads the whole file on every call and picks one line by zero-based index, so it sees
        /// lines written since the last call. An out-of-range index sets bSuccess false and returns
        /// null. A closed file returns an empty string and leaves bSuccess unchanged.
        /// </summary>
        public string ReadString(int iLineNum, ref bool bSuccess)
        {
            if (isOpen == false)
            {
                return "";
            }
            string text;
            try
            {
                reader.BaseStream.Flush();
                reader.BaseStream.Position = 0;
                reader.DiscardBufferedData();
                text = reader.ReadToEnd();
                string[] lines = text.Split('\n');
                text = lines[iLineNum].TrimEnd(new char[] { '\n', '\r' });
                bSuccess = true;
                return text;
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            bSuccess = false;
            return null;
        }
        /// <summary>
        /// The success flag is discarded, so null is the only failure signal, apart from the empty
        /// string returned for a closed file.
        /// </summary>
        public string ReadString(int iLineNum)
        {
            bool success = true;
            return ReadString(iLineNum, ref success);
        }
        /// <summary>
        /// Sequential read that returns the next line from the shared reader, with a leading byte
        /// order mark character removed. At end of file it returns null and sets bSuccess false.
        /// </summary>
        public string ReadString(ref bool bSuccess)
        {
            string line = "";
            if (isOpen == false)
            {
                return "";
            }
            try
            {
                bSuccess = true;
                line = reader.ReadLine();
                if (line != null && line.Length > 0)
                {
                    int firstChar = (int)line[0];
                    if (firstChar == 0xFEFF || firstChar == 0xFFFE || firstChar == 0xFFFF || firstChar == 0xFEFE)
                    {
                        line = line.Remove(0, 1);
                    }
                }
                if (line == null)
                {
                    bSuccess = false;
                }
                return line;
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            bSuccess = false;
            return null;
        }
        public string ReadString()
        {
            bool success = true;
            return ReadString(ref success);
        }
        /// <summary>
        /// Writes one record at byte offset index times the record size, overwriting existing data
        /// or extending the file; a 12-byte structure at index 3 starts at byte 36. With flush
        /// false, it uses the shared pinned buffer and leaves flushing to WriteStructure_End.
        /// Unlike AppendStructure, stream errors here are not caught and reach the caller.
        /// </summary>
        private bool WriteStructureAt(object structure, int index, bool flush)
        {
            if (isOpen == false)
            {
                return false;
            }
            byte[] data;
            if (flush == true)
            {
                data = StructureToBytes(structure);
            }
            else
            {
                data = StructureToSharedBuffer(structure);
            }
            fileStream.Position = index * data.Length;
            fileStream.Write(data, 0, data.Length);
            if (flush == true)
            {
                fileStream.Flush();
            }
            return true;
        }
        /// <summary>
        /// Seeks to the end and writes one record. Failures are caught and reported as false.
        /// </summary>
        private bool AppendStructure(object structure, bool flush)
        {
            if (isOpen == false)
            {
                return false;
            }
            try
            {
                byte[] data;
                if (flush == true)
                {
                    data = StructureToBytes(structure);
                }
                else
                {
                    data = StructureToSharedBuffer(structure);
                }
                fileStream.Seek(0, SeekOrigin.End);
                fileStream.Write(data, 0, data.Length);
                if (flush == true)
                {
                    fileStream.Flush();
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
                return false;
            }
            return true;
        }
        public bool WriteStructure(object anyType, int iIndex)
        {
            return WriteStructureAt(anyType, iIndex, true);
        }
        public bool WriteStructure(object anyType)
        {
            return AppendStructure(anyType, true);
        }
        public bool WriteStructure_Begin(object anyType, int iIndex)
        {
            return WriteStructureAt(anyType, iIndex, false);
        }
        public bool WriteStructure_Begin(object anyType)
        {
            return AppendStructure(anyType, false);
        }
        /// <summary>
        /// Releases the shared record buffer so the next deferred write sizes and pins a new one.
        /// It then flushes the stream so the batched records are written to the file.
        /// </summary>
        public void WriteStructure_End()
        {
            if (isOpen == false)
            {
                return;
            }
            if (structureBuffer != null)
            {
                structureBuffer = null;
                structureBufferHandle.Free();
            }
            fileStream.Flush();
        }
        /// <summary>
        /// Loads the entire file into structureData for ReadStructureBuffer. An empty file returns
        /// false and leaves any earlier buffer in place.
        /// </summary>
        public bool ReadStructureAllBuffer()
        {
            if (isOpen == false)
            {
                return false;
            }
            try
            {
                fileStream.Flush();
                fileStream.Position = 0;
                long length = fileStream.Length;
                if (length == 0)
                {
                    return false;
                }
                structureData = new byte[length];
                fileStream.Read(structureData, 0, (int)length);
                return true;
            }
            catch (Exception ex)
            {
                ex.ToString();
                return false;
            }
        }
        /// <summary>
        /// Copies the record at iIndex out of the loaded buffer and converts it. It needs only a
        /// prior ReadStructureAllBuffer, not an open file. With 8-byte records in a 20-byte buffer,
        /// index 2 needs bytes 16 to 23, so Array.Copy throws and null is returned.
        /// </summary>
        public Object ReadStructureBuffer(Type anyType, int iIndex)
        {
            try
            {
                if (structureData == null)
                {
                    return null;
                }
                else
                {
                    int size = Marshal.SizeOf(anyType);
                    byte[] data = new byte[size];
                    Array.Copy(structureData, size * iIndex, data, 0, size);
                    return BytesToStructure(data, anyType);
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
                return null;
            }
        }
        /// <summary>
        /// Seeks to the record at iIndex and reads it straight from the file. A closed file returns
        /// null without touching bSuccess.
        /// </summary>
        public Object ReadStructure(int iIndex, Type anyType, ref bool bSuccess)
        {
            if (isOpen == false)
            {
                return null;
            }
            try
            {
                byte[] data;
                int size = Marshal.SizeOf(anyType);
                data = new byte[size];
                fileStream.Position = (long)(iIndex * data.Length);
                if (fileStream.Read(data, 0, data.Length) < data.Length)
                {
                    bSuccess = false;
                    return null;
                }
                bSuccess = true;
                return BytesToStructure(data, anyType);
            }
            catch (Exception ex)
            {
                bSuccess = false;
                ex.ToString();
            }
            return null;
        }
        public Object ReadStructure(int iIndex, Type anyType)
        {
            bool success = true;
            return ReadStructure(iIndex, anyType, ref success);
        }
        /// <summary>
        /// Reads the next record at the stream's current position, which advances by one record
        /// size. ReadStructureFirstPosSet rewinds to the first record.
        /// </summary>
        public Object ReadStructure(Type anyType, ref bool bSuccess)
        {
            if (isOpen == false)
            {
                return null;
            }
            try
            {
                byte[] data;
                int size = Marshal.SizeOf(anyType);
                data = new byte[size];
                if (fileStream.Read(data, 0, data.Length) < data.Length)
                {
                    bSuccess = false;
                    return null;
                }
                bSuccess = true;
                return BytesToStructure(data, anyType);
            }
            catch (Exception ex)
            {
                bSuccess = false;
                ex.ToString();
            }
            return null;
        }
        public Object ReadStructure(Type anyType)
        {
            bool success = true;
            return ReadStructure(anyType, ref success);
        }
        /// <summary>
        /// Rewinds the shared stream to byte 0, which is where the next position-based record read
        /// starts.
        /// </summary>
        public void ReadStructureFirstPosSet()
        {
            if (isOpen == false)
            {
                return;
            }
            try
            {
                fileStream.Position = 0;
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }
        /// <summary>
        /// Counts lines by reading from the start until ReadLine returns null, then restores the
        /// base stream position. "a\nb\n" and "a\nb" both give 2.
        /// </summary>
        public long GetCount()
        {
            long count = 0;
            if (isOpen == false)
            {
                // -1 marks a closed file, which keeps it distinct from the count of 0 for an empty
                // file.
                return -1;
            }
            long position = reader.BaseStream.Position;
            StreamReader countReader = new StreamReader(reader.BaseStream, reader.CurrentEncoding);
            reader.BaseStream.Seek(0, SeekOrigin.Begin);
            do
            {
                if (countReader.ReadLine() == null)
                {
                    break;
                }
                count++;
            } while (true);
            reader.BaseStream.Position = position;
            return count;
        }
        /// <summary>
        /// The record count is the file length divided by the marshalled size, truncated: a 50-byte
        /// file of 12-byte records gives 4 and ignores the 2 extra bytes.
        /// </summary>
        public long GetCount(Type anyType)
        {
            if (isOpen == false)
            {
                return -1;
            }
            long count;
            int size = Marshal.SizeOf(anyType);
            count = fileStream.Length / size;
            return count;
        }
        /// <summary>
        /// Adds matches found in strPath unless bSkipFiles is set. When bSubDirSearch is set, it
        /// also adds matches in each direct subdirectory, then recurses into that subdirectory with
        /// bSkipFiles true because those files were just added; each folder is listed once. Names
        /// are split on '.', keeping the first part as the name and the second as the extension, so
        /// a.b.txt is stored as a and b. A name without a dot makes the index throw, and the catch
        /// ends this call's search.
        /// </summary>
        private void GetAllChildSearch(string strPath, string strPattern, bool bSubDirSearch, bool bSkipFiles)
        {
            try
            {
                SEARCHFILEINFOS fileInfo;
                if (bSkipFiles == false)
                {
                    string[] files = Directory.GetFiles(strPath, strPattern);
                    foreach (string file in files)
                    {
                        // Everything after the last occurrence of the decoded marker string is
                        // taken as the file name. If the marker is absent, LastIndexOf gives -1
                        // and the whole path is used.
                        int nameStart = file.LastIndexOf(ProtectedAssembly.DecodeString(664)) + 1;
                        int nameLength = file.Length - nameStart;
                        string fileName = file.Substring(nameStart, nameLength);
                        string[] nameParts = fileName.Split('.');
                        fileInfo.strFileName = nameParts[0];
                        fileInfo.strFileExtension = nameParts[1];
                        // Stores the folder that was searched, not the full path of the match.
                        fileInfo.strPath = strPath;
                        searchResults.Add(fileInfo);
                    }
                }
                //디렉 토리 검색을 원하면
                if (bSubDirSearch == true)
                {
                    string[] directories = Directory.GetDirectories(strPath);
                    foreach (string directory in directories)
                    {
                        //파일들을 검색
                        string[] files = Directory.GetFiles(directory, strPattern);
                        foreach (string file in files)
                        {
                            int nameStart = file.LastIndexOf(ProtectedAssembly.DecodeString(664)) + 1;
                            int nameLength = file.Length - nameStart;
                            string fileName = file.Substring(nameStart, nameLength);
                            string[] nameParts = fileName.Split('.');
                            fileInfo.strFileName = nameParts[0];
                            fileInfo.strFileExtension = nameParts[1];
                            fileInfo.strPath = directory;
                            searchResults.Add(fileInfo);
                        }
                        GetAllChildSearch(directory, strPattern, bSubDirSearch, true);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
                return;
            }
        }
        /// <summary>
        /// Runs the recursive search once for each ';'-separated pattern and returns all matches
        /// together. "*.txt;*.dat" searches twice, and a file matching both patterns appears twice.
        /// The list is cleared first, so earlier results are not carried over.
        /// </summary>
        public SEARCHFILEINFOS[] FileSearch(string strRefPath, string strFilepattern, bool bSubDirSearch)
        {
            searchResults.Clear();
            string patterns = strFilepattern;
            string[] patternList = patterns.Split(';');
            foreach (string pattern in patternList)
            {
                GetAllChildSearch(strRefPath, pattern, bSubDirSearch, false);
            }
            if (searchResults != null)
            {
                return searchResults.ToArray();
            }
            return null;
        }
        /// <summary>
        /// Sets one key by rebuilding the whole settings text. If the file cannot be read, it
        /// creates a file holding just the section header and the key. Otherwise it copies each
        /// header and its lines into result. Inside the matching section it replaces lines whose
        /// key matches, ignoring case and spaces, or adds the key if none matches. A missing
        /// section is appended. The file is then recreated and written in the system default
        /// encoding.
        /// </summary>
        public static bool WritePrivateProfileString(string strApplicationName, string strKeyName, string strValue, string strFileName)
        {
            string[] lines;
            string content = null;
            string keyLine = null;
            string trimmedLine = null;
            // A null or empty file name fails at once, before any I/O.
            if (strFileName == "" || strFileName == null)
                return false;
            int i, j;
            StreamReader fileReader;

            try
            {
                // A read failure, such as a missing file, is swallowed and leaves content null,
                // which the next step treats as a new file.
                fileReader = new StreamReader(strFileName, System.Text.Encoding.Default);
                content = fileReader.ReadToEnd();
                fileReader.Close();
            }
            catch
            {
            }
            StreamWriter creator, fileWriter;
            if (content == null)
            {
                creator = File.CreateText(strFileName);
                creator.Close();
                fileWriter = new StreamWriter(strFileName, true, System.Text.Encoding.Default);
                fileWriter.WriteLine(ProtectedAssembly.DecodeString(586) + strApplicationName + "]");
                fileWriter.WriteLine(strKeyName + "=" + strValue);
                fileWriter.Close();
                return true;
            }
            // Splits on CRLF only. A trailing CRLF leaves an empty last entry, which lineCount
            // excludes.
            lines = System.Text.RegularExpressions.Regex.Split(content, "\r\n");
            bool sectionFound = false;
            bool headerSeen = false;
            string result = "";
            int lineCount = 0;
            if (lines[lines.Length - 1] == "")
            {
                lineCount = lines.Length - 1;
            }
            else
            {
                lineCount = lines.Length;
            }
            for (i = 0; i < (lineCount); i++)
            {
                trimmedLine = lines[i].Trim();
                // Lines before the first header are copied as they are; after it, copying goes
                // section by section from each header line.
                if (trimmedLine.Length > 0 && trimmedLine[0] == '[' && trimmedLine[trimmedLine.Length - 1] == ']')
                {
                    headerSeen = true;
                    // Entries are joined with CRLF, and no terminator follows the final line.
                    if (result == "")
                    {
                        result = lines[i].ToString();
                    }
                    else
                    {
                        result = result + "\r\n" + lines[i].ToString();
                    }
                    // The header must exactly equal the decoded prefix, the name and ']',
                    // including case and spacing. GetPrivateProfileString instead trims and
                    // ignores case.
                    if (lines[i].ToString() == ProtectedAssembly.DecodeString(586) + strApplicationName + "]")
                    {
                        sectionFound = true; bool keyWritten = false;

                        try
                        {
                            for (j = i + 1; j < lineCount; j++)
                            {
                                keyLine = lines[j].Trim();
                                if (keyLine.Length > 0 && keyLine[0] == '[' && keyLine[keyLine.Length - 1] == ']')
                                {
                                    // At the next header, the key line is added before it only if
                                    // no match was found. The header itself is copied later by the
                                    // outer loop, which skips the non-header lines in between.
                                    if (keyWritten == true)
                                    {
                                        break;
                                    }
                                    keyWritten = true;
                                    result = result + "\r\n" + strKeyName + "=" + strValue;
                                    break;
                                }
                                // Removes spaces, then compares the first name-length-plus-one
                                // characters in upper case with the key and '='. For key Port, "
                                // port = 80" becomes "port=80", whose prefix PORT= matches.
                                keyLine = lines[j].TrimStart().Replace(" ", "");
                                string keyPrefix = keyLine.Substring(0, Math.Min(strKeyName.Length + 1, keyLine.Length)).ToUpper();
                                if (keyPrefix == strKeyName.ToUpper() + "=")
                                {
                                    // Every matching line is replaced, so duplicate keys all
                                    // receive the new value.
                                    keyWritten = true;
                                    result = result + "\r\n" + strKeyName + "=" + strValue;
                                }
                                else
                                {
                                    result = result + "\r\n" + lines[j].ToString();
                                }
                            }
                        }
                        catch (Exception)
                        { }
                        // Reached with keyWritten false only when the section runs to the end of
                        // the file without a matching key.
                        if (keyWritten == false)
                        {
                            keyWritten = true;
                            result = result + "\r\n" + strKeyName + "=" + strValue;
                        }
                    }
                    else
                    {
                        // Other sections are copied unchanged up to their next header.
                        for (j = i + 1; j < lineCount; j++)
                        {
                            keyLine = lines[j].Trim();
                            if (keyLine.Length > 0 && keyLine[0] == '[' && keyLine[keyLine.Length - 1] == ']')
                            {
                                break;
                            }
                            result = result + "\r\n" + lines[j].ToString();
                        }
                    }
                }
                else if (headerSeen == false)
                {
                    result = (i == 0) ? lines[i] : result + "\r\n" + lines[i];
                }
            }
            if (sectionFound == false)
            {
                // The new section is appended after the existing text, starting with a decoded
                // string, and is followed by the key line.
                result = result + ProtectedAssembly.DecodeString(5212) + strApplicationName + "]";
                result = result + "\r\n" + strKeyName + "=" + strValue;
            }
            // CreateText empties the file, and the appending writer then writes the rebuilt text
            // from the start.
            creator = File.CreateText(strFileName);
            creator.Close();
            fileWriter = new StreamWriter(strFileName, true, System.Text.Encoding.Default);
            fileWriter.Write(result);
            fileWriter.Close();
            return true;
        }

        /// <summary>
        /// Finds the first header that matches the section name after trimming and ignoring case,
        /// then scans the following lines up to the next header. The value is everything after the
        /// first '=' on the raw line, untrimmed, so "Port = 80" yields " 80". An unreadable file, a
        /// missing section or a missing key returns false with strDefultValue. Only the first
        /// matching section is searched.
        /// </summary>
        public static bool GetPrivateProfileString(string strApplicationName, string strKeyName, string strDefultValue, out string strReturnValue, string strFileName)
        {
            string[] lines;
            string content, keyLine, keyPrefix;
            int i, j;
            try
            {
                StreamReader fileReader = new StreamReader(strFileName, System.Text.Encoding.Default);
                content = fileReader.ReadToEnd();
                fileReader.Close();
            }
            catch
            {
                strReturnValue = strDefultValue;
                return false;
            }
            lines = System.Text.RegularExpressions.Regex.Split(content, "\r\n");
            for (i = 0; i < lines.GetLength(0); i++)
            {
                if (lines[i].Trim().ToUpper() == '[' + strApplicationName.Trim().ToUpper() + ']')
                {
                    for (j = i + 1; j < lines.GetLength(0); j++)
                    {
                        keyLine = lines[j].Trim();
                        if (keyLine.Length > 0 && keyLine[0] == '[' && keyLine[keyLine.Length - 1] == ']')
                        {
                            strReturnValue = strDefultValue;
                            return false;
                        }
                        keyLine = lines[j].TrimStart().Replace(" ", "");
                        // Uses the same space-free, case-insensitive prefix match as
                        // WritePrivateProfileString, so both methods agree on which line holds the
                        // key.
                        keyPrefix = keyLine.Substring(0, Math.Min(strKeyName.Length + 1, keyLine.Length)).ToUpper();
                        if (keyPrefix == strKeyName.ToUpper() + "=")
                        {
                            strReturnValue = lines[j].Substring(lines[j].IndexOf('=') + 1);
                            return true;
                        }
                    }
                    strReturnValue = strDefultValue;
                    return false;
                }
            }
            strReturnValue = strDefultValue;
            return false;
        }
    }
}
