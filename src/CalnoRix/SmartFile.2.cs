/*
 * Keeps one file open for both reading and writing, and offers text-line, fixed-size
 * binary-record, directory-search and INI-style key/value operations on it. The text and record
 * methods all share one FileStream, with a StreamReader and a StreamWriter over it. So each method
 * that reads the whole file first seeks the shared stream and discards the reader's buffer. Writes
 * come either as immediate calls that flush each time, or as Begin calls closed by a matching End
 * call: line-indexed text goes into arrString_Buffer until WriteString_End rewrites the file, and
 * record writes reuse one pinned buffer until WriteStructure_End frees it. Reads can go straight
 * to the stream or use whole-file caches filled by ReadStringAllBuffer and ReadStructureAllBuffer,
 * while the INI functions are static and open the named file themselves.
 */
#pragma warning disable 108

using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;

using System.Text.RegularExpressions;
using System.Text;


namespace CalnoRix
{
    /// <summary>
    /// One instance works on one file at a time: the one at strFilePath, through the three stream
    /// fields that Open creates.
    /// </summary>
    public class SmartFile : Component
    {

        private enum OPEN_STATE
        {
            /// <summary>
            /// Numbering starts at 3, so the enum's default value of 0 matches none of these
            /// members; Open and Close only compare eOpenState with OPEN_STATE_CLOSE.
            /// </summary>
            OPEN_STATE_CLOSE = 3,
            OPEN_STATE_READ,
            OPEN_STATE_WRITE,
            OPEN_STATE_APPEND_READ,
            OPEN_STATE_APPEND_WRITE,
        }


        /// <summary>
        /// Open and Close read this field to decide whether they act; Open proceeds, and Close does
        /// nothing, unless it equals OPEN_STATE_CLOSE.
        /// </summary>
        private OPEN_STATE eOpenState;             //화일이 열린 방식

        private string strFilePath;                //화일 path  
        private FileStream objQueryFileStream;     //화일 스트림
        private StreamReader objStreamReader;      //화일을 읽고 쓰는 객체
        private StreamWriter objStreamWriter;      //화일을 읽고 쓰는 객체

        /// <summary>
        /// Set true only when Open has created its streams, and false by a failed Open or by Close;
        /// nearly every instance method returns its failure value while this is false.
        /// </summary>
        private bool bLoad;     //화일 존재여부

        private System.ComponentModel.IContainer components;

        //구조체 크기, 구조체 배열, 구조체 배열의 주소
        private int iStructure_size;
        /// <summary>
        /// Created by the first StructToBytes_Single call and pinned through GCH_Sructurehandle, so
        /// IPTR_Structureobj stays valid across calls until WriteStructure_End frees the handle.
        /// </summary>
        private byte[] arrStructure_Buffer;           //구조체를 변환할 버퍼
        private GCHandle GCH_Sructurehandle;
        private System.IntPtr IPTR_Structureobj;

        //화일을 라인으로 읽어 들여 문자열로 변환 버퍼 
        private string[] arrString_Buffer;            //화일 문자열 리드 라인별 할당
        /// <summary>
        /// Filled by ReadStringAllBuffer and cleared by Open and Close; ReadStringBuffer returns
        /// null while it is null.
        /// </summary>
        private string[] GetString_Buffer;            //화일 모두를 문자열로 리드 임시 배열

        //화일을 바이너리로 읽어 들여 버퍼링 
        private byte[] arrStructure_All_Buffer;       //화일 모두를 바이너리로 리드

        //검색 정보를 포함하는 배열 리스트
        private List<SEARCHFILEINFOS> List_FILEINFOS;

        #region 생성자 부분
        
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #endregion

        #region 화일 바이너리 변환 관련 함수

        //바이트 배열을 구조체로 변환한다.
        private object BytesToStruct(byte[] bytes, Type type)
        {
            // Pinning keeps the array from moving while PtrToStructure copies from its address;
            // bytes must hold at least Marshal.SizeOf(type) bytes, or the copy reads past the
            // array.
            GCHandle gch = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            IntPtr IPTR_Addr = gch.AddrOfPinnedObject();
            int iSize = Marshal.SizeOf(type);

            object obj = Marshal.PtrToStructure(IPTR_Addr, type);
            gch.Free();

            return obj;
        }

        //구조체를 바이트 배열로 변환한다.
        private byte[] StructToBytes(object obj)
        {
            int iSize = Marshal.SizeOf(obj);
            byte[] bytes = new byte[iSize];

            GCHandle gch = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            IntPtr IPTR_Addr = gch.AddrOfPinnedObject();

            // The array is new, so there is no old structure to release and fDeleteOld is false.
            Marshal.StructureToPtr(obj, IPTR_Addr, false);
            gch.Free();

            return bytes;
        }

        //구조체를 바이트 배열로 변환한다 - 인스턴스 반복최적화 
        private byte[] StructToBytes_Single(object obj)
        {
            // The size comes from the first object only, so every later call made before
            // WriteStructure_End must pass the same struct type, or StructureToPtr writes more
            // bytes than the pinned buffer holds.
            if (arrStructure_Buffer == null)
            {
                iStructure_size = Marshal.SizeOf(obj);
                arrStructure_Buffer = new byte[iStructure_size];
                GCH_Sructurehandle = GCHandle.Alloc(arrStructure_Buffer, GCHandleType.Pinned);
                IPTR_Structureobj = GCH_Sructurehandle.AddrOfPinnedObject();
            }

            // Each call returns the same array instance, overwritten in place, so the caller must
            // write it out before the next call.
            Marshal.StructureToPtr(obj, IPTR_Structureobj, false);
            return arrStructure_Buffer;
        }

        #endregion

        #region 화일 Property관련 함수

        /// <summary>
        /// Open reads this path; changing it while a file is open does not reopen anything.
        /// </summary>
        public string FilePathName
        {
            set
            {
                strFilePath = value;
            }

            get
            {
                return this.strFilePath;
            }
        }

        #endregion

        #region 화일 열기, 닫기, 쓰기, 읽기 함수

        public bool Open()
        {
            // The default of 200 is below the threshold of 300, so the reader and writer get their
            // default encoding and buffer sizes.
            return Open (200);
        }

        public bool Open(int iBufferSize)
        {
            // Unless eOpenState equals OPEN_STATE_CLOSE, the method returns true at once and
            // creates no streams.
            if (eOpenState != OPEN_STATE.OPEN_STATE_CLOSE)
                return true;

            try
            {
                // OpenOrCreate makes an empty file when none exists, so a missing path still
                // succeeds and reads as empty.
                objQueryFileStream = new FileStream(strFilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite );

                // Sizes below 300 use the default constructors; larger ones use UTF-8 with BOM
                // detection and the given buffer size, for example Open(4096).
                if (iBufferSize < 300)
                {
                    objStreamReader = new StreamReader(objQueryFileStream);
                    // The reader and writer wrap the same FileStream, so any seek by one moves the
                    // position the other sees.
                    objStreamWriter = new StreamWriter(objQueryFileStream);
                }
                else
                {
                    objStreamReader = new StreamReader(objQueryFileStream, Encoding.UTF8, true, iBufferSize);
                    objStreamWriter = new StreamWriter(objQueryFileStream, Encoding.UTF8, iBufferSize);

                }

                // Drops any line cache left from a file that was open earlier.
                GetString_Buffer = null;

            }
            catch (Exception)
            {
                bLoad = false;
                return false;
            }

            bLoad = true;
            

            return true;
        }

        public void Close()
        {
            // Cleanup runs only when eOpenState equals OPEN_STATE_CLOSE.
            if (eOpenState == OPEN_STATE.OPEN_STATE_CLOSE)
            {
                
                try
                {
                    GetString_Buffer = null;

                    // The writer is closed first so that its buffered text reaches the file before
                    // the stream goes away.
                    objStreamWriter.Close();
                    objStreamReader.Close();
                    objQueryFileStream.Close();

                    bLoad = false;
                }
                catch (System.Exception err)
                {
                    bLoad = false;
                    err.ToString();
                }
            }
        }

        //쓰기 함수 
        //일반 쓰기, 신규 쓰기 = String Write, String_Begin Write

        //iLineNum : 몇 번째 라인에 쓸 것인지를 인자로 입력한다.
        //본 함수는 화일 처음부터 등록된 라인까지의 값은 자동으로 계산해서 쓰기 때문에 파일 사이즈에 대해서는 깊게 고려할 필요 없음. 
        private bool WriteString_Single(string strWrite, int iLineNum)
        {
            string[] strArrayFile;                      //해당 파일의 개체 수

            try
            {
                if (bLoad == false)
                    return false;

                //화일 정보 리드            
                objStreamWriter.Flush();
                objStreamReader.BaseStream.Seek(0, SeekOrigin.Begin);
                objStreamReader.DiscardBufferedData();

                string strFileSave = objStreamReader.ReadToEnd();
                // Splitting on '\n' leaves '\r' on each piece, and a trailing newline adds an
                // empty last element: "a\r\nb\r\n" gives ["a\r", "b\r", ""].
                strArrayFile = strFileSave.Split('\n');

                int iWriteEnd;
                int iRemainStringPos;

                // iLineNum must be below the element count; a larger value throws, which the catch
                // turns into false before anything is truncated.
                strArrayFile[iLineNum] = strWrite;
                // The file is truncated to zero and then rebuilt from the array, so the whole file
                // is rewritten on every call.
                objStreamWriter.BaseStream.SetLength(0);
                objStreamWriter.Flush();

                objStreamWriter.BaseStream.Seek(0, SeekOrigin.Begin);

                // Writing to the last element keeps all elements; otherwise the final element is
                // left out, and for a file ending in a newline that is the empty piece after it.
                // For "a\r\nb\r\n", writing "c" at 2 gives three lines and writing "x" at 0 gives
                // "x" and "b".
                if (iLineNum == strArrayFile.Length - 1)
                {
                    iWriteEnd = strArrayFile.Length;
                }
                else
                {
                    iWriteEnd = strArrayFile.Length - 1;
                }

                objStreamWriter.BaseStream.Seek(0, SeekOrigin.Begin);
                for (iRemainStringPos = 0; iRemainStringPos < iWriteEnd; iRemainStringPos++)
                {
                    // TrimEnd removes the '\r' that the split left behind, and WriteLine then adds
                    // the writer's own newline.
                    strFileSave = strArrayFile[iRemainStringPos].TrimEnd('\r', '\n');
                    objStreamWriter.WriteLine(strFileSave);
                }

                objStreamWriter.Flush();
            }
            catch (Exception err)
            {
                err.ToString();
                return false;
            }

            return true;
        }

        // 라인 버퍼에 문자열을 기록한다. 화일 쓰기는 WriteString_End에서 수행한다.
        private bool WriteString_Begin_Single(string strWrite, int iLineNum)
        {
            string strFileData;
            try
            {
                if (bLoad == false)
                    return false;

                // The file is read only for the first call of a batch; later calls edit the same
                // array until WriteString_End writes it and sets it back to null.
                if (arrString_Buffer == null)
                {
                    objStreamReader.BaseStream.Seek(0, SeekOrigin.Begin);
                    objStreamReader.DiscardBufferedData();

                    strFileData = objStreamReader.ReadToEnd();
                    // Trimming the trailing newline keeps an empty last element out of the array:
                    // "a\r\nb\r\n" becomes ["a\r", "b"], while an empty file gives one empty line.
                    strFileData = strFileData.TrimEnd('\n');
                    strFileData = strFileData.TrimEnd('\r');
                    arrString_Buffer = strFileData.Split('\n');
                }

                // An index equal to the line count grows the array by one, so a line can be
                // appended; any larger index throws and returns false. With 2 lines, index 2 works
                // and index 3 fails.
                if (iLineNum == arrString_Buffer.Length)
                {
                    Array.Resize(ref arrString_Buffer, arrString_Buffer.Length + 1);
                }

                arrString_Buffer[iLineNum] = strWrite;
            }
            catch (Exception err)
            {
                err.ToString();
                return false;
            }

            return true;
        }

        private bool WriteString_Base(string strWrite, bool bTerminal)
        {
            try
            {
                if (bLoad == false)
                    return false;

                // Seeking to the end makes every call append, whatever the current position.
                objStreamWriter.BaseStream.Seek(0, SeekOrigin.End);
                objStreamWriter.WriteLine(strWrite);
                
                // Without the flush the text stays in the writer's buffer until WriteString_End or
                // another flush.
                if (bTerminal)
                {
                    objStreamWriter.Flush();
                }

            }
            catch (Exception err)
            {
                err.ToString();
                return false;
            }

            return true;
        }

        //blocking write function
        public bool WriteString(string strWrite, int iLineNum)
        {
            return WriteString_Single(strWrite, iLineNum);

        }

        //blocking write function / non blocking write function begin
        public bool WriteString_Begin(string strWrite, int iLineNum)
        {
            return WriteString_Begin_Single(strWrite, iLineNum);

        }

        //blocking write function

        public bool WriteString(string strWrite)
        {
            return WriteString_Base(strWrite, true);

        }

        //non blocking write function begin
        public bool WriteString_Begin(string strWrite)
        {
            return WriteString_Base(strWrite, false);
        }

        //non blocking write function end

        public void WriteString_End()
        {
            string strRemainFile;
            int iCount;

            if (bLoad == false)
                return;

            // A line batch from WriteString_Begin(string, int) is rewritten in full here; with no
            // batch, only appended text is flushed.
            if (arrString_Buffer != null)
            {
                // Truncating before the rewrite drops old content beyond the new last line.
                objStreamWriter.BaseStream.SetLength(0);
                objStreamWriter.Flush();
                objStreamWriter.BaseStream.Seek(0, SeekOrigin.Begin);

                for (iCount = 0; iCount < arrString_Buffer.Length; iCount++)
                {
                    strRemainFile = arrString_Buffer[iCount].TrimEnd('\r', '\n');
                    objStreamWriter.WriteLine(strRemainFile);
                }

                // Clearing the batch makes the next WriteString_Begin read the file again.
                arrString_Buffer = null;
            }

            objStreamWriter.Flush();

        }

        //전체 화일을 다 읽어 들인다.
        public bool ReadStringAllBuffer()
        {
            if (bLoad == false)
                return false;

            try
            {
                string strFileIn;
                int iData;

                // Rewinding and discarding the reader's buffer makes ReadToEnd start from the
                // first byte, whatever was read before.
                objStreamReader.BaseStream.Flush();
                objStreamReader.BaseStream.Position = 0;
                objStreamReader.DiscardBufferedData();

                strFileIn = objStreamReader.ReadToEnd();
                // Each cached line keeps its '\r'; ReadStringBuffer trims it when the line is
                // returned.
                GetString_Buffer = strFileIn.Split('\n');

                strFileIn = GetString_Buffer[0];

                // For an empty file the cache becomes one empty line, and indexing its first
                // character throws, so the method returns false while the cache is still set.
                iData = strFileIn[0];
                // Removes the first character when it equals one of the four listed values, one of
                // which is the byte order mark U+FEFF.
                if (iData == 0xfeff || iData == 0xfefe || iData == 0xfffe || iData == 0xffff)
                {
                    strFileIn = strFileIn.Remove(0, 1);
                    GetString_Buffer[0] = strFileIn;
                }
            }
            catch (Exception err)
            {
                err.ToString();
                return false;
            }

            return true;
        }

        public string ReadStringBuffer(int iLineNum)
        {
            string strFileData;
            string strReturnData;

            try
            {
                if (bLoad == false)
                    return "";

                // Returns null when no cache exists, "" when no file is open, and null through the
                // catch when iLineNum is out of range.
                if (GetString_Buffer == null)
                    strReturnData = null;
                else
                {
                    strFileData = GetString_Buffer[iLineNum];
                    strFileData = strFileData.TrimEnd('\n', '\r');
                    strReturnData = strFileData;
                }

            }
            catch (Exception err)
            {
                err.ToString();
                strReturnData = null;
            }

            return strReturnData;
        }

        //화일에서 스트링을 읽어들인다.
        public string ReadString(int iLineNum, ref bool bSuccess)
        {
            string strFileData;

            if (bLoad == false)
                return "";
            try
            {
                string[] strFileArraySave;

                objStreamReader.BaseStream.Flush();

                //화일 정보 리드
                objStreamReader.BaseStream.Position = 0;
                objStreamReader.DiscardBufferedData();
                // The whole file is read again on every call, so reading N lines this way costs N
                // full reads; ReadStringAllBuffer with ReadStringBuffer reads it once.
                strFileData = objStreamReader.ReadToEnd();

                //화일 정보 리드
                strFileArraySave = strFileData.Split('\n');
                // An out-of-range index throws here, which sets bSuccess false and returns null;
                // when no file is open, "" comes back and bSuccess is left unchanged.
                strFileData = strFileArraySave[iLineNum];

                strFileData = strFileData.TrimEnd('\n', '\r');
                bSuccess = true;
            }
            catch (Exception err)
            {
                err.ToString();
                bSuccess = false;
                strFileData = null;
            }

            return strFileData;
        }

        public string ReadString(int iLineNum)
        {
            bool bSuccess = true;

            return ReadString(iLineNum, ref bSuccess);
        }

        public string ReadString(ref bool bSuccess)
        {
            String aLine;
            int iData;

            //화일이 제대로 열리지 않았죠...
            if (bLoad == false)
                return "";

            try
            {
                bSuccess = true;
                // Reads the next line from wherever the reader stands, so calls in a row walk the
                // file line by line.
                aLine = objStreamReader.ReadLine();

                // ReadLine returns null at the end of the file, which is reported as bSuccess
                // false.
                if (aLine == null)
                {
                    bSuccess = false;
                    return null;
                }

                if (aLine.Length > 0)
                {
                    iData = aLine[0];
                    // The same first-character check runs on every line read this way, not only on
                    // the first line of the file.
                    if (iData == 0xfeff || iData == 0xfefe || iData == 0xfffe || iData == 0xffff)
                    {
                        aLine = aLine.Remove(0, 1);
                    }
                }

                return aLine;
            }
            catch (Exception err)
            {
                err.ToString();
            }

            bSuccess = false;
            return null;
        }

        /// <summary>
        /// The success flag is dropped, so callers detect the end of the file by the null return.
        /// </summary>
        public String ReadString()
        {
            bool bSuccess = true;

            return ReadString(ref bSuccess);
        }

        //화일에서 구조체를 기록 / 일반 쓰기, 신규 쓰기 (WriteStructure/WriteStructure_Begin)
        private bool WriteStructure_Single(object ObjAnyType, int iIndex, bool bIndex_Use)
        {
            byte[] arrBuffer;

            if (bLoad == false)
                return false;

            // With bIndex_Use true, a fresh array is used and the stream is flushed; with false,
            // the shared pinned buffer is used and nothing is flushed until WriteStructure_End. No
            // try block is present here, so stream exceptions reach the caller.
            if (bIndex_Use == true)
                arrBuffer = StructToBytes(ObjAnyType);
            else
                arrBuffer = StructToBytes_Single(ObjAnyType);

            // Records sit at index times record size: with a 24-byte struct, index 3 starts at
            // byte 72, and writing past the end makes the file longer.
            objQueryFileStream.Seek(iIndex * arrBuffer.Length, SeekOrigin.Begin);
            objQueryFileStream.Write(arrBuffer, 0, arrBuffer.Length);

            if (bIndex_Use == true)
                objQueryFileStream.Flush();

            return true;

        }

        private bool WriteStructure_Base(object ObjAnyType, bool Last_Write_Data)
        {
            byte[] arrBuffer;

            try
            {
                if (bLoad == false)
                    return false;

                if (Last_Write_Data == true)
                    arrBuffer = StructToBytes(ObjAnyType);
                else
                    arrBuffer = StructToBytes_Single(ObjAnyType);

                // Each record is appended at the current end of the stream.
                objQueryFileStream.Seek(0, SeekOrigin.End);
                objQueryFileStream.Write(arrBuffer, 0, arrBuffer.Length);

                if (Last_Write_Data == true)
                    objQueryFileStream.Flush();
            }
            catch (Exception err) { err.ToString(); return false; }

            return true;
        }

        public bool WriteStructure(object anyType, int iIndex)
        {
            return WriteStructure_Single(anyType, iIndex, true);
        }

        public bool WriteStructure(object anyType)
        {
            return WriteStructure_Base(anyType, true);
        }

        public bool WriteStructure_Begin(object anyType, int iIndex)
        {
            return WriteStructure_Single(anyType, iIndex, false);
        }

        public bool WriteStructure_Begin(object anyType)
        {
            return WriteStructure_Base(anyType, false);
        }

        public void WriteStructure_End()
        {
            if (bLoad == false)
                return;

            // Freeing the handle and clearing the buffer lets the next Begin call measure its
            // struct size again, so a different type can follow.
            if (arrStructure_Buffer != null)
            {
                arrStructure_Buffer = null;
                GCH_Sructurehandle.Free();
            }

            objQueryFileStream.Flush();
        }

        public bool ReadStructureAllBuffer()
        {
            try
            {
                if (bLoad == false)
                    return false;

                long lFileLength;

                // Flushing first puts any pending record writes into the file before it is read
                // back.
                objQueryFileStream.Flush();
                objQueryFileStream.Position = 0;

                lFileLength = objQueryFileStream.Length;
                // An empty file returns false and leaves any earlier cache in place.
                if (lFileLength == 0)
                    return false;

                //화일 바이트 배열 리드
                arrStructure_All_Buffer = new byte[lFileLength];
                // The file is read with one Read call into an array the size of the whole file.
                objQueryFileStream.Read(arrStructure_All_Buffer, 0, (int)lFileLength);
            }
            catch (Exception err)
            {
                err.ToString();
                return false;
            }

            return true;
        }

        public object ReadStructureBuffer(Type anyType, int iIndex)
        {
            try
            {
                // Works from the cache alone without checking bLoad, so cached records stay
                // readable after Close.
                if (arrStructure_All_Buffer == null)
                    return null;

                int iSizeof = Marshal.SizeOf(anyType);
                byte[] arrBuffer = new byte[iSizeof];

                // Record i is copied from offset size times i: with 16-byte records, index 2 takes
                // bytes 32 to 47. An index past the cache throws, and the catch turns that into
                // null.
                Array.Copy(arrStructure_All_Buffer, iSizeof * iIndex, arrBuffer, 0, iSizeof);
                return BytesToStruct(arrBuffer, anyType);
            }
            catch (Exception err)
            {
                err.ToString();
                return null;
            }
        }

        public object ReadStructure(int iIndex, Type anyType, ref bool bSuccess)
        {
            byte[] arrBuffer;

            if (bLoad == false)
                return null;

            try
            {
                int size = Marshal.SizeOf(anyType);

                arrBuffer = new byte[size];
                // The stream is left just after this record, so a following ReadStructure(Type)
                // returns the next one.
                objQueryFileStream.Position = iIndex * arrBuffer.Length;
                // A short read means the index is at or past the last whole record, so null is
                // returned with bSuccess false.
                if (objQueryFileStream.Read(arrBuffer, 0, arrBuffer.Length) < arrBuffer.Length)
                {
                    bSuccess = false;
                    return null;
                }
                bSuccess = true;
                return BytesToStruct(arrBuffer, anyType);
            }
            catch (Exception err)
            {
                bSuccess = false;
                err.ToString();
            }
            return null;
        }

        //구조체 주소 인자 추가 
        public object ReadStructure(int iIndex, Type anyType)
        {
            bool bSuccess = true;
            return ReadStructure(iIndex, anyType, ref bSuccess);
        }

        public object ReadStructure(Type anyType, ref bool bSuccess)
        {
            byte[] arrBuffer;

            if (bLoad == false)
                return null;

            try
            {
                //화일 바이트 배열 리드
                int iSize = Marshal.SizeOf(anyType);

                arrBuffer = new byte[iSize];
                // Reads the record at the current position and moves past it;
                // ReadStructureFirstPosSet rewinds to the first record.
                if (objQueryFileStream.Read(arrBuffer, 0, arrBuffer.Length) < arrBuffer.Length)
                {
                    bSuccess = false;
                    return null;
                }

                bSuccess = true;
                return BytesToStruct(arrBuffer, anyType);
            }
            catch (Exception err)
            {
                bSuccess = false;
                err.ToString();
            }
            return null;
        }

        public object ReadStructure(Type anyType)
        {
            bool bSuccess = true;
            return ReadStructure(anyType, ref bSuccess);
        }

        //화일 포인터를 맨 처음으로 되돌린다. 
        public void ReadStructureFirstPosSet()
        {

            if (bLoad == false)
                return;

            try
            {
                objQueryFileStream.Position = 0;
            }
            catch (Exception err)
            {
                err.ToString();
            }
        }

        //기타 레코드 관련 함수 
        public long GetCount()
        {
            long iCountRecord = 0;
            long iCurFilePoint;

            if (bLoad == false)
                return -1;

            // The position is saved and put back afterwards, so counting does not move the stream
            // for the caller.
            iCurFilePoint = objStreamReader.BaseStream.Position;

            // A second reader counts lines without touching the main reader's buffer; it is left
            // open because closing it would also close the shared stream.
            StreamReader objCountReader = new StreamReader(objStreamReader.BaseStream, objStreamReader.CurrentEncoding);
            for (objStreamReader.BaseStream.Seek(0, SeekOrigin.Begin); ; )
            {
                // A trailing newline adds no extra count: "a\nb\n" and "a\nb" both give 2.
                if (objCountReader.ReadLine() == null)
                    break;

                iCountRecord++;
            }

            objStreamReader.BaseStream.Position = iCurFilePoint;

            return iCountRecord;
        }

        public long GetCount(Type anyType)
        {
            long lCount = 0;
            int iSize;

            if (bLoad == false)
                return -1;

            iSize = Marshal.SizeOf(anyType);

            // Integer division ignores a partial last record: 100 bytes of 24-byte records gives
            // 4.
            lCount = objQueryFileStream.Length / iSize;

            return lCount;
        }

        // 디렉토리에 화일을 찾아서 경로와 화일 제목과 확장자를 한번에 보내줌
        // 디렉토리 경로, 화일패턴, 서브 디렉토리 검색 플래그로 설정한다. 

        private void FileSearch_Before(String addPath, string strFilepattern, bool bSubDirSearch,
                                bool bSub_Directory)
        {

            try
            {
                // The top-level call passes false and lists its own files, while recursive calls
                // pass true because the parent's loop below has already listed that directory's
                // files.
                if (bSub_Directory == false)
                {
                    string[] strSearchFile_Forward = Directory.GetFiles(addPath, strFilepattern);
                    for (int i = 0; i < strSearchFile_Forward.Length; i++)
                    {
                        string strFileNameRemain = strSearchFile_Forward[i];
                        // The name is taken after the last backslash, so paths are expected to use
                        // that separator.
                        int iIndex = strFileNameRemain.LastIndexOf("\\") + 1;
                        int iStringLength = strFileNameRemain.Length - iIndex;
                        string strFileNameAfter = strFileNameRemain.Substring(iIndex, iStringLength);
                        string[] mArrayFileExt = strFileNameAfter.Split('.');

                        SEARCHFILEINFOS mOneStructFile;

                        // The name runs up to the last dot and the extension follows it:
                        // "report.v2.txt" gives "report.v2" and "txt", and a name with no dot gets
                        // an empty extension.
                        mOneStructFile.strFileName = strFileNameAfter.Substring(0, mArrayFileExt.Length > 1 ? strFileNameAfter.LastIndexOf('.') : strFileNameAfter.Length);
                        mOneStructFile.strFileExtension = mArrayFileExt.Length > 1 ? mArrayFileExt[mArrayFileExt.Length - 1] : "";
                        mOneStructFile.strPath = addPath;

                        List_FILEINFOS.Add(mOneStructFile);
                    }
                }

                if (bSubDirSearch == false)
                    return;

                string[] strDirectories = Directory.GetDirectories(addPath);

                for (int iDirectory = 0; iDirectory < strDirectories.Length; iDirectory++)
                {
                    string strSubPath = strDirectories[iDirectory];
                    string[] strSearchFiles = Directory.GetFiles(strSubPath, strFilepattern);

                    for (int i = 0; i < strSearchFiles.Length; i++)
                    {
                        string strFileNameRemain = strSearchFiles[i];

                        int iIndex = strFileNameRemain.LastIndexOf("\\") + 1;

                        int iStringLength = strFileNameRemain.Length - iIndex;
                        string strFileNameAfter = strFileNameRemain.Substring(iIndex, iStringLength);
                        string[] mArrayFileExt = strFileNameAfter.Split('.');

                        SEARCHFILEINFOS mOneStructFile;

                        mOneStructFile.strFileName = strFileNameAfter.Substring(0, mArrayFileExt.Length > 1 ? strFileNameAfter.LastIndexOf('.') : strFileNameAfter.Length);
                        mOneStructFile.strFileExtension = mArrayFileExt.Length > 1 ? mArrayFileExt[mArrayFileExt.Length - 1] : "";
                        mOneStructFile.strPath = strSubPath;

                        List_FILEINFOS.Add(mOneStructFile);
                    }

                    // Recursion goes one level deeper at a time, with each level listing the files
                    // of its child directories before descending into them.
                    FileSearch_Before(strSubPath, strFilepattern, bSubDirSearch, true);
                }


            }
            catch (Exception err)
            {
                // Any exception, such as a directory that cannot be read, ends the search at this
                // level; entries already added stay in the list.
                err.ToString();
            }

        }


        public SEARCHFILEINFOS[] FileSearch(String strRefPath, string strFilepattern, bool bSubDirSearch)
        {
            //strFilePattern이 ;으로 다수가 나오면 배열을 만들어서 배열의 내용을 기준으로 
            //아래의 동작을 진행한다.

            string[] strArrayPattern;

            // The list is shared across calls and cleared here, so each call returns only its own
            // results.
            List_FILEINFOS.Clear();

            // A pattern such as "*.txt;*.log" gives one search pass per part, so a file that
            // matches two parts is listed twice.
            strArrayPattern = strFilepattern.Split(';');

            foreach (string mString in strArrayPattern)
            {
                FileSearch_Before(strRefPath, mString, bSubDirSearch, false);
            }

            if (List_FILEINFOS != null)
            {
                return List_FILEINFOS.ToArray();
            }

            return null;
        }

        #endregion

        #region 화일 Ini 처리 함수

        //인수설명 : Seclion(Table), key, 저장문자열. 경로 리턴
        public static bool WritePrivateProfileString(string strApplicationName,
                                                    string strKeyName,
                                                    string strValue,
                                                    string strFileName)
        {
            string[] strcArray;                     //파일 전체 내용을 라인별로 배열에 할당한다.
            string    strLine_Save;                 //라인을 저장하기 위한 버퍼
            int i;
            int iLineCount;
            int iSubLine;
            bool bKey_Write;
            
            string    strFileSave = null;           //파일에서 읽어 들인 전체 내용

            //해당 섹션에 도착했느냐를 저장하는 값
            bool    bSection_result;
            bool    bHeader_Found = false;

            //라인 비교를 처리하기 위한 값    
            string  WhileGet_String_Section;

            if (strFileName == "" || strFileName == null)
                return false;

            // A missing or unreadable file leaves strFileSave null, which leads to the new-file
            // branch below.
            try
            {
                //화일 정보 리드 
                StreamReader objStreamReader = new StreamReader(strFileName, Encoding.Default);

                //어플리케이션 초기값 문자열을 가져 옴
                strFileSave = objStreamReader.ReadToEnd();
                objStreamReader.Close();

            }
            catch  {}

            if (strFileSave == null)
            {

                // CreateText creates or empties the file, which then gets one section header and
                // one key line.
                StreamWriter objCreateWriter = File.CreateText(strFileName);
                objCreateWriter.Close();

                StreamWriter objStreamWriter = new StreamWriter(strFileName, true, Encoding.Default);
                objStreamWriter.WriteLine("[" + strApplicationName + "]");
                objStreamWriter.WriteLine(strKeyName + "=" + strValue);

                objStreamWriter.Close();

                return true;
            }

            //strcArray는 파일 문장을 각 라인별로 분리 시키는 배열 함수이다.
            //Regex.Split은 문장이 줄바뀜 문장이(\r\n)으로 되어 있을 때 이를 배열처리 함
            strcArray = System.Text.RegularExpressions.Regex.Split(strFileSave, "\r\n");

            //임시 변수 초기값and동작 설정           
            bSection_result = false;                            //스위치 초기값 설정                    
            strLine_Save = "";                                  //지역 변수 초기값

            //파일의 마지막 라인이 '\r\n'으로 끝나 있기 때문에 배열을 실제 라인 수보다 하나 많게 할당되어 있음
            if (strcArray[strcArray.Length - 1] == "")
                iLineCount = strcArray.Length - 1;
            else
                iLineCount = strcArray.Length;

            for (i = 0; i < iLineCount; i++)
            {
                WhileGet_String_Section = strcArray[i].Trim();
                if (WhileGet_String_Section.Length == 0
                    || WhileGet_String_Section[0] != '['
                    || WhileGet_String_Section[WhileGet_String_Section.Length - 1] != ']')
                {
                    // Only lines before the first header are copied here; lines after a header
                    // have already been copied by the inner loops below, so skipping them keeps
                    // them from being written twice.
                    if (bHeader_Found == false)
                        strLine_Save = (i == 0) ? strcArray[i] : strLine_Save + "\r\n" + strcArray[i];
                    continue;
                }

                bHeader_Found = true;

                if (strLine_Save == "")
                    strLine_Save = strcArray[i];
                else
                    strLine_Save = strLine_Save + "\r\n" + strcArray[i];

                // This section match is exact and case-sensitive on the untrimmed line, while
                // GetPrivateProfileString trims and ignores case; any other section's body is
                // copied unchanged up to the next header.
                if (strcArray[i] != "[" + strApplicationName + "]")
                {
                    for (iSubLine = i + 1; iSubLine < iLineCount; iSubLine++)
                    {
                        WhileGet_String_Section = strcArray[iSubLine].Trim();
                        if (WhileGet_String_Section.Length > 0
                            && WhileGet_String_Section[0] == '['
                            && WhileGet_String_Section[WhileGet_String_Section.Length - 1] == ']')
                            break;

                        strLine_Save = strLine_Save + "\r\n" + strcArray[iSubLine];
                    }

                    continue;
                }

                bSection_result = true;
                bKey_Write = false;

                try
                {
                    for (iSubLine = i + 1; iSubLine < iLineCount; iSubLine++)
                    {
                        WhileGet_String_Section = strcArray[iSubLine].Trim();
                        if (WhileGet_String_Section.Length > 0
                            && WhileGet_String_Section[0] == '['
                            && WhileGet_String_Section[WhileGet_String_Section.Length - 1] == ']')
                        {
                            // Reaching the next header without a match adds the key as the last
                            // line of the target section.
                            if (bKey_Write == false)
                            {
                                bKey_Write = true;
                                strLine_Save = strLine_Save + "\r\n" + strKeyName + "=" + strValue;
                            }
                            break;
                        }

                        // Spaces are removed and the first key-length-plus-one characters are
                        // compared without case: for key "Port", the line " port = 80" becomes
                        // "port=80" and matches "PORT=".
                        WhileGet_String_Section = strcArray[iSubLine].TrimStart().Replace(" ", "");
                        string strKeyCompare = WhileGet_String_Section.Substring(0,
                                    Math.Min(strKeyName.Length + 1, WhileGet_String_Section.Length)).ToUpper();

                        // Every matching line in the section is replaced, so duplicate keys each
                        // get the new value.
                        if (strKeyCompare == strKeyName.ToUpper() + "=")
                        {
                            bKey_Write = true;
                            strLine_Save = strLine_Save + "\r\n" + strKeyName + "=" + strValue;
                        }
                        else
                        {
                            strLine_Save = strLine_Save + "\r\n" + strcArray[iSubLine];
                        }
                    }
                }
                catch (Exception) { }

                // When the target section is the last one in the file, a key not found there is
                // appended at its end.
                if (bKey_Write == false)
                {
                    strLine_Save = strLine_Save + "\r\n" + strKeyName + "=" + strValue;
                }
            }

            // With no matching section, a new header and key are appended at the end of the
            // rebuilt text.
            if (bSection_result == false)
            {
                strLine_Save = strLine_Save + "\r\n[" + strApplicationName + "]" + "\r\n" + strKeyName + "=" + strValue;
            }

            // The file is emptied and the rebuilt text written with Write, so it ends without a
            // trailing newline.
            StreamWriter objClearWriter = File.CreateText(strFileName);
            objClearWriter.Close();

            StreamWriter objStreamWriter1 = new StreamWriter(strFileName, true, Encoding.Default);
            objStreamWriter1.Write(strLine_Save);
            objStreamWriter1.Close();		//Apply changed

            return true;
        }

        //파일 내용일 읽어들이는 함수
        //인수설명 : Seclion(Table), key, 저장문자열. 경로 리턴
        public static bool GetPrivateProfileString(string strApplicationName,
                                                string strKeyName,
                                                string strDefultValue,
                                                out string strReturnValue,
                                                string strFileName)
        {
            string[] strLineArray;
            string data;				//강제로 변환해서 넣는 문자열
            string str_semi_official_date;		//정식으로 인정되는 문자열
            int iFindLocation;

            // A missing or unreadable file returns the default value and false.
            try
            {
                // 파일 정보 읽기
                StreamReader objStreamReader = new StreamReader(strFileName, Encoding.Default);

                //어플리케이션 초기값 문자열을 읽어 들임
                data = objStreamReader.ReadToEnd();
                objStreamReader.Close();
            }
            catch
            {
                //파일이 없을 때는 디폴트 string 배출 
                strReturnValue = strDefultValue;
                return false;
            }

            strLineArray = System.Text.RegularExpressions.Regex.Split(data, "\r\n");

            for (int i = 0; i < strLineArray.GetLength(0); i++)
            {
                // Section names are compared after trimming and without case.
                if (strLineArray[i].Trim().ToUpper() == '[' + strApplicationName.Trim().ToUpper() + ']')
                {
                    iFindLocation = i + 1;
                    while (true)
                    {
                        // Running off the end of the file, or reaching the next header at 1091,
                        // ends the search with the default value. Only the first matching section
                        // is searched.
                        if (iFindLocation >= strLineArray.GetLength(0))
                        {
                            strReturnValue = strDefultValue;
                            return false;
                        }

                        if (strLineArray[iFindLocation].Trim().Length > 0)
                        {
                            if (strLineArray[iFindLocation].Trim().StartsWith("[") && strLineArray[iFindLocation].Trim().EndsWith("]"))
                            {
                                strReturnValue = strDefultValue;
                                return false;
                            }
                        }

                        str_semi_official_date = strLineArray[iFindLocation].TrimStart().Replace(" ", "");
                        //제일 왼쪽문자를 " "를 포함하지 않고 찾아낸다.
                        //먼저, 레프트 트림으로 스트링 앞에 자리에 " "를 소거함

                        String str_temp_before_day =
                                       str_semi_official_date.Substring(0, Math.Min(strKeyName.Length + 1, str_semi_official_date.Length));

                        // The comparison covers key length plus one characters, so "PortX=1" does
                        // not match the key "Port".
                        if (str_temp_before_day.ToUpper() == strKeyName.ToUpper() + '=')
                        {
                            //=을 포함한 위치 값을 넘기는 것
                            strReturnValue = strLineArray[iFindLocation].Substring(strLineArray[iFindLocation].IndexOf('=') + 1);
                            return true;
                        }

                        iFindLocation++;
                    }

                }
            }
            
            strReturnValue = strDefultValue;
            return false;
        }
        #endregion	

    }

}
